using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	#region Interfaces
	/// <summary>
	/// An interface describing the byproducts of Fused Image drawing effects for an underlying.
	/// control or object.
	/// </summary>
	public interface FusionImageDrawingAttributes
	{
		#region Accessors
		/// <summary>
		/// Gets or sets the Picture In Picture Flag - Picture In Picture mode or Full Screen mode.
		/// </summary>
		bool PIPMode { get; set; }
		
		/// <summary>
		/// Returns true if the underlying image supports Picture In Picture (PIP) mode, false if it does not.
		/// </summary>
		bool IsPIPModeSupported { get; }
		
		/// <summary>
		/// Returns true if the underlying image requires Picture In Picture (PIP) mode, false if it does not.
		/// </summary>
		bool IsPIPModeRequired { get; }
		
		/// <summary>
		/// Returns true if the underlying image requires FullScreen (FS) mode, false if it does not.
		/// </summary>
		bool IsFSModeRequired { get; }
		
		/// <summary>
		/// Gets the nominal fused image size.
		/// </summary>
		/// <value>The nominal size of the fused image.</value>
		Size NominalFusedImageSize { get; }
		
		/// <summary>
		/// Gets the Region where the infrared image can be displayed.
		/// </summary>
		Rectangle IRRegion { get; }

		/// <summary>
		/// Gets the size of the IR sensor.
		/// </summary>
		Size IRSensorSize { get; }
		#endregion Accessors
	}
	#endregion Interfaces
}
