/*
 * Menu and toolbar entry for a plug-in tool, with its click handler.
 */
using System;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IPlugInTool
	{
		string MenuItemName { get; }
		string ToolTip { get; }
		Image ToolbarImage { get; }
		EventHandler ExecuteTool { get; }
	}
}
