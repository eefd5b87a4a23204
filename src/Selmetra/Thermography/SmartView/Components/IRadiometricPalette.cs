using System;
using System.Drawing;

using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Marked as flags so AllowedSaturationColorTypes can combine several types; None is 0x1, so it
	/// is a bit of its own.
	/// </summary>
	[Flags]
	public enum PaletteSaturationType
	{
		None = 0x1,
		Standard = 0x2,
		WhiteBlack = 0x4,
		RedBlue = 0x8,
		Custom = 0x10
	};

	/// <summary>
	/// Tells listeners what changed so they can limit their work; Unknown means refresh everything.
	/// </summary>
	public enum PaletteChangedHint
	{
		Unknown = 0,
		RangeChanged = 1,				// the range max/min has changed
		IsothermChanged,				// the isotherm level has changed
		ColorSchemeChanged,				// color scheme has changed
		SaturationColorsChanged,		// saturation color type has changed
		ColorAlarmChanged,				// color alarm has changed
		UltraContrastChanged,			// ultracontrast has changed
		AutoscaleChanged				// the auto scale settings have changed
	};

	/// <summary>
	/// A temperature-mapped palette built on ISimplePalette.
	/// </summary>
	public interface IRadiometricPalette : ISimplePalette
	{
		Palette Palette { get; }
		TemperatureRange AutoScaleRange { get; }
		TemperatureRange PaletteLimits { get; }
		bool SupportsIsotherm { get;}
		bool SupportsUltracontrast { get;}
		/// <summary>
		/// When true, ultracontrast stays on regardless of the user.
		/// </summary>
		bool UltraContrastRequired {get;}

		bool SupportsAlphaBlendingAdjustment { get;}
		bool SupportsLevelSpan { get;}
		bool SupportsColorAlarm { get;}

		/// <summary>
		/// Only these types may be offered to the user.
		/// </summary>
		PaletteSaturationType AllowedSaturationColorTypes {get;}

		bool IsFixedImage { get;set;}


		Image GetPaletteScaleImage(TemperatureUnit unit);
		Image GetPaletteScaleImage(TemperatureUnit unit, Size sz);
		
		/// <summary>
		/// Maps a temperature onto the palette's current range.
		/// </summary>
		Color GetColorFromTemp(Temperature t);
		

	}
}
