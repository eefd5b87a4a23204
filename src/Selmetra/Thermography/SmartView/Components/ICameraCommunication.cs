using System;
using System.Collections.Generic;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// A live link to a camera; callers dispose it to release the connection.
	/// </summary>
	public interface ICameraCommunication : IDisposable
	{
		// Downloads all the IRB images from the camera
		List<IsiImage> DownloadAllImages();

		// Deletes all IRB images on the camera
		void ClearAllImages();

		/// <summary>
		/// Returns whether the camera answered.
		/// </summary>
		bool WakeUp();

		/// <summary>
		/// Settable, so implementations decide what assigning a count does on the camera.
		/// </summary>
		int ImageCount { get; set; }

		DateTime CameraDateTime { get; set; }

		bool Paused { get; set; }
	}
}
