/*
 * File-backed document contract: open, save and save-as with a logger and progress flag, a Dirty
 * state with its change event, and the filter and icon for the file type.
 */
using System;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IIsiImageFile
	{
		string FileName {get;}
		bool Dirty { get; }
		bool AllowDirtyChanges { get; }
		string FileFilter { get; }
		Icon DocumentIcon { get; }

		event System.EventHandler DirtyChanged;

		void OpenFile(string fileName, IRAccess.IDebuggingLogger log, bool showProgressBar);
		void SaveFile(IRAccess.IDebuggingLogger log, bool showProgressBar);
		void SaveFileAs(string newFileName, IRAccess.IDebuggingLogger log, bool showProgressBar);

	}
}
