/*
 * Exposes the bitmaps in the assembly's Images resources as static properties, each fetched by
 * name through one shared ResourceManager.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// The button bitmaps kept in Images.resx.
	/// </summary>
	internal class Images
	{
		private static global::System.Resources.ResourceManager resourceMan;

		internal Images()
		{
		}

		internal static global::System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Created on first use and then reused for every later lookup.
				if (object.ReferenceEquals(resourceMan, null))
				{
					resourceMan = new global::System.Resources.ResourceManager("Selmetra.Thermography.SmartView.Components.Images", typeof(Images).Assembly);
				}
				return resourceMan;
			}
		}

		internal static System.Drawing.Bitmap PlayHS
		{
			// ResourceManager.GetObject returns null for a name it cannot find, so a missing
			// bitmap comes back as null here.
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("PlayHS"); }
		}

		internal static System.Drawing.Bitmap PauseHS
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("PauseHS"); }
		}

		internal static System.Drawing.Bitmap RestartPlay
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RestartPlay"); }
		}

		internal static System.Drawing.Bitmap StopHS
		{
			get { return (System.Drawing.Bitmap)ResourceManager.GetObject("StopHS"); }
		}
	}
}
