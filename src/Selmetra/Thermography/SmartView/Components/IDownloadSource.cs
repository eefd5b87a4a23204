/*
 * One download entry for menus and toolbars with its label, tooltip, image and DownloadHandler;
 * IImageLoaderPlugIn.GetDownloadSources returns lists of these.
 */
using System.Drawing;
using Selmetra.Thermography.SmartView.Components;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IDownloadSource
	{
		string MenuItemName { get; }
		string ToolTip { get; }
		Image ToolbarImage { get; }
		DownloadHandler DownloadHandler { get; }
	}
}
