/*
 * Marks an assembly, at most once, with the name of a plug-in type given as a string. The name is
 * set by the constructor and can be changed through the property.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	using System;

	/// <summary>
	/// Summary description for ImageLoaderPlugInAttribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false)]
	public sealed class ImageLoaderPlugInAttribute: Attribute
	{
		private string plugInTypeName;

		public string PlugInTypeName { get { return plugInTypeName; } set { plugInTypeName = value; } }
		public ImageLoaderPlugInAttribute(string initPlugInTypeName)
		{
			PlugInTypeName = initPlugInTypeName;
		}
	}
}
