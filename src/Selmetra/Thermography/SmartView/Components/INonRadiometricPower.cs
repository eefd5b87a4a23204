using System;
using System.Drawing;
using System.Collections.Generic;
using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// For images without calibration, values are raw power stored in Temperature types.
	/// </summary>
	public interface INonRadiometricPower
	{
		Rectangle PowerArea {get;}
		IEnumerable<Point> GetAllSensorPoints(out Size sensorSize);
		// There can no longer be an attempt to convert a non-radiometric power value to 
		// temperature in C or F. Anything that was power needs to be changed to Nrep. Nrep is all that is allowed.
		Color GetColor(int frameIndex, int x, int y);

		// by lazy convention, Power Range is "power in whole Nreps" stored in a TemperatureRange
		// max power range should be 0-16777215s
		TemperatureRange PowerRange {get;}

		/// <summary>
		/// Like PowerRange, this holds power rather than a temperature.
		/// </summary>
		Temperature AveragePower {get;}

		double Stdev {get;}
		
		Point ColdPoint {get;}

		Point HotPoint {get;}


		TemperatureRange CalculationsRange { get; }

		event System.EventHandler PowerChanged;

		MarkersCollection GetMarkersCollection();

	}
}
