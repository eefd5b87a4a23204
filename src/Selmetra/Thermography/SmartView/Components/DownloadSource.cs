/*
 * Holds the menu text, tool tip, toolbar image and download handler for one download entry. All
 * four are fixed by the public constructor and are only read afterwards; the private parameterless
 * constructor stops callers from creating an instance without them.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	using System.Drawing;

	/// <summary>
	/// Summary description for DownloadSource.
	/// </summary>
	public class DownloadSource : IDownloadSource
	{
		string menuItemName;
		string toolTip;
		Image toolbarImage;
		DownloadHandler downloadHandler;
		// Prevent inappropriate publicly visible default constructor	
		private DownloadSource()
		{
		}

		/// <summary>
		/// Stores each argument as given; none of them is checked for null.
		/// </summary>
		public DownloadSource(string menuItemName, string toolTip, Image toolbarImage, DownloadHandler downloadHandler)
		{
			this.menuItemName = menuItemName;
			this.toolTip = toolTip;
			this.toolbarImage = toolbarImage;
			this.downloadHandler = downloadHandler;
		}
		public string MenuItemName { get { return menuItemName; } }
		public string ToolTip { get { return toolTip; } }
		public Image ToolbarImage { get { return toolbarImage; } }

		public DownloadHandler DownloadHandler { get { return downloadHandler; } }
	}
}
