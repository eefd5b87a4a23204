/*
 * Contract for an image loader plug-in: identity, file filters, version and image type. It grades
 * its confidence for a given reference, then loads, saves or imports images with a logger and
 * progress-bar flag. It also contributes tools, download sources and preference controls to the
 * host.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IImageLoaderPlugIn
	{
		string Name {get;}
		string FileFilter {get;}
		string IRReferenceImageFileFilter {get;}
		string Description {get;}
		Version Version {get;}
		ImageTypes ImageType {get;}
		ImageLoadingConfidence GetConfidenceToLoadImage(object imageReference);
		IsiImage LoadImage(object imageReference, IDebuggingLogger log, bool showProgressBar);
		void SaveImage(IsiImage image, IDebuggingLogger log, bool showProgressBar);
		void SaveImageAs(IsiImage image, object imageReference, IDebuggingLogger log, bool showProgressBar);
		/// <summary>
		/// destinationFileName is passed by ref, so the plug-in may replace the caller's file name.
		/// </summary>
		bool ImportIRBFile(string sourceFileName, ref string destinationFileName, IDebuggingLogger log, bool showProgressBar);
		List<IPlugInTool> GetPlugInTools();
		List<IDownloadSource> GetDownloadSources();
		List<Control> GetPlugInPreferencesControls();
		bool PluginSupportedOnThisOS { get; }
	}
}
