/*
 * Contract for a temperature histogram. Axis range modes, bin count, tick counts, axis visibility
 * and colors are settable options. The image's calibration, display and temperature ranges and its
 * palette are read-only. Per frame and unit it returns bin values or a rendered image, and
 * HistogramValuesChanged signals updates.
 */
using System;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// ImageRange, DisplayRange and CalibrationRange name ranges that IHistogram also exposes as
	/// TempRange, DisplayRange and CalRange.
	/// </summary>
	public enum XAxisRangeMode
	{
		Auto,
		Manual,
		ImageRange,
		DisplayRange,
		CalibrationRange
	}

	public enum YAxisRangeMode
	{
		Auto,
		Manual
	}

	public enum YTickCountMode
	{
		Auto,
		Manual
	}

	public interface IHistogram
	{
		event System.EventHandler HistogramValuesChanged;
		bool SupportsHistogram {get;}
		XAxisRangeMode XAxisRangeMode {get; set;}
		TemperatureRange XAxisRange {get; set;}
		BinCountMode BinCountMode {get; set;}
		int BinCount {get; set;}
		bool ShowXAxis {get; set;}
		bool ShowUnits {get; set;}
		YAxisRangeMode YAxisRangeMode {get; set;}
		int YAxisMin {get; set;}
		int YAxisMax {get; set;}
		YTickCountMode YTickCountMode {get; set;}
		int YTickCount {get; set;}
		bool ShowYAxis {get; set;}
		HistogramColorMode HistogramColorMode {get; set;}
		Color BarColor {get;set;}
		Color BarBorderColor {get; set;}
		Color BackColor {get; set;}

		TemperatureRange CalRange {get;}
		TemperatureRange DisplayRange {get;}
		TemperatureRange TempRange {get;}
		IRadiometricPalette Palette {get;}
		
		/// <summary>
		/// The unit is passed on each call rather than stored, so one histogram can be read in
		/// Celsius and Fahrenheit without changing its state.
		/// </summary>
		double[] GetValues(int frameIndex, TemperatureUnit unit);
		Image GetHistogramImage(int frameIndex, TemperatureUnit unit);
		Image GetHistogramImage(int frameIndex, TemperatureUnit unit, Size size);
	}
}
