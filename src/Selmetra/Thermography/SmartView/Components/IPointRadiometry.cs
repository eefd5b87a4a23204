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
		IRAccess.Temperature Temperature { get; }
		/// <summary>
		/// AccurateRange and ApproximateRange both come from the same IRAccess.TemperatureRange
		/// type.
		/// </summary>
		IRAccess.TemperatureRange AccurateRange { get; }
		IRAccess.TemperatureRange ApproximateRange { get; }
		
		IRAccess.TemperatureRange CalculationsRange { get; }

		event EventHandler RadiometryChanged;
	}
}
