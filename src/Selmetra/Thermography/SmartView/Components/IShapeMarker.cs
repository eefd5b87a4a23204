using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Report text for an area marker, giving min, max, average and standard deviation.
	/// </summary>
	public interface IShapeMarker
	{
		string Name {get;}
		string AnnotationText {get;}
		string EmissivityDisplayString { get;}
		string GetBackgroundTempDisplayString(IRAccess.TemperatureUnit unit);
		string GetBackgroundTempDisplayString(IRAccess.TemperatureUnit unit, bool includeUnit);

		string GetMinTempDisplayString(IRAccess.TemperatureUnit unit);
		string GetMinTempDisplayString(IRAccess.TemperatureUnit unit, bool includeUnit);
		string GetMaxTempDisplayString(IRAccess.TemperatureUnit unit);
		string GetMaxTempDisplayString(IRAccess.TemperatureUnit unit, bool includeUnit);
		string GetAvgTempDisplayString(IRAccess.TemperatureUnit unit);
		string GetAvgTempDisplayString(IRAccess.TemperatureUnit unit, bool includeUnit);
		/// <summary>
		/// Unlike the other getters here, this has no includeUnit overload.
		/// </summary>
		string StdevDisplayString(IRAccess.TemperatureUnit unit);
	}
}
