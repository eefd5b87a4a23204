/*
 * Per-frame sensor arrays of original or expanded temperatures and expanded colors. sensorAreaSize
 * is passed by ref, so each call can write back the array's dimensions.
 */
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IRSensorBulkData
	{
		double[] GetOriginalSensorPixelTemperatures(int frameIndex, ref Size sensorAreaSize);
		double[] GetExpandedSensorPixelTemperatures(int frameIndex, ref Size sensorAreaSize);
		uint[] GetExpandedSensorPixelColors(int frameIndex, ref Size sensorAreaSize);
	}
}
