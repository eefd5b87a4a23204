/*
 * Basic palette contract: allowed color schemes keyed by int, the current scheme, an
 * ultra-contrast switch, a scale image, and SelectImage taking an IsiImage and returning bool.
 * IRadiometricPalette extends it.
 */
using System.Drawing;
using System.Collections.Generic;

using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface ISimplePalette
	{
		Dictionary<int, PaletteColorScheme> AllowedColorSchemes {get;}
		PaletteColorScheme ColorScheme {get;set;}
		bool UltraContrastEnabled {get;set;}
		Image GetPaletteScaleImage();
		bool SelectImage(IsiImage image);
	}
}
