/*
 * Event data carrying which ImageInfoTypes changed; the value is fixed when the arguments are
 * created and is read-only afterwards.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	using System;

	/// <summary>
	/// Summary description for ImageInfoChangedEventArgs.
	/// </summary>
	public class ImageInfoChangedEventArgs : System.EventArgs
	{
		private ImageInfoTypes imageInfoTypes;
		public ImageInfoChangedEventArgs(ImageInfoTypes initImageInfoTypes)
		{
			imageInfoTypes = initImageInfoTypes;
	  }
		public ImageInfoTypes ImageInfoTypes { get { return (imageInfoTypes); } }
	}
}
