/*
 * Report text for a point marker: name, annotation, emissivity, and background and measured
 * temperature strings per unit, each with an overload taking includeUnit.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	public interface IPointMarker
	{
		string Name {get;}
		string AnnotationText {get;}
		string EmissivityDisplayString { get;}
		string GetBackgroundTempDisplayString(TemperatureUnit unit);
		string GetBackgroundTempDisplayString(TemperatureUnit unit, bool includeUnit);
		string GetTemperatureDisplayString(TemperatureUnit unit);
		string GetTemperatureDisplayString(TemperatureUnit unit, bool includeUnit);
	}
}
