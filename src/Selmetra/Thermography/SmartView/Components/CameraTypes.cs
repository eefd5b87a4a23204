namespace Selmetra.Thermography.SmartView.Interfaces.CameraTypes
{
	/// <summary>
	/// Kinds of camera an image can come from.
	/// </summary>
	public enum CameraType_enum
	{
		/// <summary>
		/// A camera that takes visible-light pictures only, so it has no IR sensor.
		/// </summary>
		GenericVISUAL
	}

	/// <summary>
	/// Implemented by image information that knows the camera it came from.
	/// </summary>
	public interface CameraType_Interface
	{
		CameraType_enum CameraType { get; }
	}
}
