using System;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// The temperature at a single image point; a change raises RadiometryChanged.
	/// </summary>
	public interface IPointRadiometry
	{
		Point RadiometricPoint {get;}
		Temperature Temperature { get; }
		/// <summary>
		/// AccurateRange and ApproximateRange both come from the same TemperatureRange
		/// type.
		/// </summary>
		TemperatureRange AccurateRange { get; }
		TemperatureRange ApproximateRange { get; }
		
		TemperatureRange CalculationsRange { get; }

		event EventHandler RadiometryChanged;
	}
}
