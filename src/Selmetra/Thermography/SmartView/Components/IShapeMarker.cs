/*
 * Report text for an area marker: name, annotation, emissivity and background, plus minimum,
 * maximum and average temperature strings in a chosen unit. Every method except StdevDisplayString
 * has an overload taking includeUnit. The first five members match IPointMarker's.
 */
using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IShapeMarker
	{
		string Name {get;}
		string AnnotationText {get;}
		string EmissivityDisplayString { get;}
		string GetBackgroundTempDisplayString(TemperatureUnit unit);
		string GetBackgroundTempDisplayString(TemperatureUnit unit, bool includeUnit);

		string GetMinTempDisplayString(TemperatureUnit unit);
		string GetMinTempDisplayString(TemperatureUnit unit, bool includeUnit);
		string GetMaxTempDisplayString(TemperatureUnit unit);
		string GetMaxTempDisplayString(TemperatureUnit unit, bool includeUnit);
		string GetAvgTempDisplayString(TemperatureUnit unit);
		string GetAvgTempDisplayString(TemperatureUnit unit, bool includeUnit);
		string StdevDisplayString(TemperatureUnit unit);
	}
}
