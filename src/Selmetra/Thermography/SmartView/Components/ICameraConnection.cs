/*
 * Contract for a camera connection component with events for connect, disconnect, remote session
 * and found firmware updates. It also carries firmware-update control, toolbar presentation
 * (tooltip, icon, button and click handler), Unload and a list of connected devices.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface ICameraConnection
	{
		event EventHandler FirmwareUpdateFound;
		event EventHandler CameraConnected;
		event EventHandler CameraDisconnected;
		event System.EventHandler CameraRemoteSessionEstablished;

		// not called from UI
		void StartFirmwareManager();

		bool CameraScanningActive { get; set; }
		void ShowFirmwareUpdateDialog();
		// end not called from UI

		bool IsCameraConnected();
		void CheckForFirmwareUpdates();
		bool PreventFirmwareUpdates { get; set; }
		string ToolTip { get; }
		Icon ToolbarImage { get; }
		/// <summary>
		/// Write-only: the host hands the button in, and the interface gives no way to read it
		/// back.
		/// </summary>
		ToolBarButton SetToolBarButton { set; }
		EventHandler ExecuteTool { get; }
		bool Unload();
		List<ConnectedDeviceInfo> GetConnectedDeviceInfo();
	}
}
