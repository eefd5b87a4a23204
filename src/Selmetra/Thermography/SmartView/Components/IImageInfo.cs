/*
 * Image metadata contract: ImageInfoTypes flags name each metadata item, ImageLoadingConfidence
 * grades a loader's fit, and IImageInfo exposes the values with formatted-string companions and a
 * change event.
 */
using System;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Handler type for IImageInfo.ImageInfoChanged.
	/// </summary>
	public delegate void ImageInfoChangedEventHandler(object sender, ImageInfoChangedEventArgs e);
	/// <summary>
	/// Bit flags, so values combine: Emissivity | BackgroundTemp is 0x4 | 0x8 = 0xC, and a test for
	/// either bit still succeeds.
	/// </summary>
	[Flags]
	public enum ImageInfoTypes
	{
		None						= 0x0,
		FileName 					= 0x1,
		ImageTime 					= 0x2,
		Emissivity					= 0x4,
		/// <summary>
		/// This value is a single bit of its own, so flag tests against it match no other
		/// value; it lies outside All.
		/// </summary>
		HumidityCompensation		= 0x8000000,
		/// <summary>
		/// Values are not in bit order; HumidityCompensation above uses bit 27 (0x8000000), one
		/// past LaserDistanceReading at bit 26 (0x4000000).
		/// </summary>
		BackgroundTemp				= 0x8,
		ImageRange					= 0x10,
		AverageTemp					= 0x20,
		Model						= 0x40,
		Manufacturer				= 0x80,
		CalRange					= 0x100,
		DisplayRange				= 0x200,
		CameraSerialNum				= 0x400,
		LensDescription				= 0x800,
		LensSerialNum				= 0x1000,
		DspVersion					= 0x2000,
		OcaVersion					= 0x4000,
		TemperatureUnit				= 0x8000,
		Comments					= 0x10000,
		ImageHeader					= 0x20000,
		GraphConfiguration			= 0x40000,
		Transmission				= 0x80000,
		PresentationSettings		= 0x100000,
		CompassReading              = 0x200000,
		Severity					= 0x400000,
		GPSReading					= 0x800000,
		AirTemperatureAdjustment	= 0x1000000,
		HumidityAdjustment			= 0x2000000,
		LaserDistanceReading		= 0x4000000,
		/// <summary>
		/// 0x1FFFFF sets bits 0 through 20, covering FileName up to PresentationSettings
		/// (0x100000). CompassReading (0x200000) and every later flag fall outside it, so All &amp;
		/// GPSReading is None.
		/// </summary>
		All							= 0x1FFFFF
	}

	/// <summary>
	/// Graded result of IImageLoaderPlugIn.GetConfidenceToLoadImage, letting a loader accept an
	/// image with reduced features instead of a plain yes or no.
	/// </summary>
	public enum ImageLoadingConfidence
	{
		No,
		LimitedFunctionality,
		Yes
	}

	/// <summary>
	/// Most temperature items pair a raw value with a GetFormatted method that takes the display
	/// unit.
	/// </summary>
	public interface IImageInfo
	{
		event ImageInfoChangedEventHandler ImageInfoChanged;

		string FileName { get; }
		DateTime ImageTime { get; }

		Emissivity Emissivity { get; }
		string GetFormattedEmissivity();

		Temperature BackgroundTemp { get; }
		string GetFormattedBackgroundTemp(TemperatureUnit unit);

		TemperatureRange TempRange { get; }
		string GetFormattedTempRange(TemperatureUnit unit);

		Temperature AverageTemp { get; }
		string GetFormattedAverageTemp(TemperatureUnit unit);

		string Model { get; }
		Size DisplayableIRSize { get; }
		string Manufacturer { get; }

		TemperatureRange CalRange { get; }
		string GetFormattedCalRange(TemperatureUnit unit);

		TemperatureRange DisplayRange { get; }
		string GetFormattedDisplayRange(TemperatureUnit unit);

		string CameraSerialNum { get; }
		string LensDescription { get; }
		string LensSerialNum { get; }
		IRLens_Type LensType { get; }
		Version DspVersion { get; }
		string DspVersionLabel { get; }
		Version OcaVersion { get; }

		/// <summary>
		/// These four are the only settable properties here, and each has a matching ImageInfoTypes
		/// flag.
		/// </summary>
		string Comments { get; set; }
		string Severity { get; set; }
		string ImageHeader { get; set; }
		string GraphConfiguration { get; set; }

		/// <summary>
		/// Free key/value store; the PresentationSettings flag shares its name.
		/// </summary>
		void SetPresentationSetting(string key, string value);
		string GetPresentationSetting(string key);

		Transmission Transmission { get; }
		HumidityCompensation HumidityCompensation { get; }

		/// <summary>
		/// Compass, GPS and distance readings are per frame, and each has a Get...Valid check for
		/// that frame.
		/// </summary>
		bool GetCompassReadingValid(int frameIndex);
		double GetCompassBearing(int frameIndex);
		double GetCompassPitch(int frameIndex);
		string GetCompassBearingString(int frameIndex);
		string GetCompassPitchString(int frameIndex);

		bool GetGPSReadingValid(int frameIndex);
		string GetGPSReading(int frameIndex);
		string GetGPSReadingString(int frameIndex);

		double GetAirTemperature();
		/// <summary>
		/// Unlike a plain setter, SetAirTemperature and SetRelativeHumidity return a double.
		/// </summary>
		double SetAirTemperature(double value);
		string GetAirTemperatureString();
		double GetRelativeHumidity();
		double SetRelativeHumidity(double value);
		string GetRelativeHumidityString();
		double GetDewpoint();

		bool GetDistanceMeasurementValid(int frameIndex);
		double GetDistanceMeasurementInMillimeters(int frameIndex);
		/// <summary>
		/// units is nullable, so callers may pass null instead of a MeasurementUnitSystem value.
		/// </summary>
		string GetDistanceMeasurementInMillimetersString(int frameIndex, IRAccess.MeasurementUnitSystem? units);

		string GetAssetTagString(int frameIndex);
		string GetAssetFlagString(int frameIndex);
	}
}
