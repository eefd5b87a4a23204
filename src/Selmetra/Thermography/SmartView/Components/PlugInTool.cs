/*
 * Holds the menu text, tool tip, toolbar image and the EventHandler to run for one plug-in tool.
 * The values come only from the public constructor; the private parameterless one prevents
 * creating a tool without them.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	using System.Drawing;
	using System;

	/// <summary>
	/// Summary description for PlugInTool.
	/// </summary>
	public class PlugInTool : IPlugInTool
	{
		string menuItemName;
		string toolTip;
		Image toolbarImage;
		EventHandler exectuteTool;
		// Prevent inappropriate publicly visible default constructor	
		private PlugInTool()
		{
		}

		public PlugInTool(string menuItemName, string toolTip, Image toolbarImage, EventHandler exectuteTool)
		{
			this.menuItemName = menuItemName;
			this.toolTip = toolTip;
			this.toolbarImage = toolbarImage;
			this.exectuteTool = exectuteTool;
		}
		public string MenuItemName { get { return menuItemName; } }
		public string ToolTip { get { return toolTip; } }
		public Image ToolbarImage { get { return toolbarImage; } }

		public EventHandler ExecuteTool { get { return exectuteTool; } }
	}
}
