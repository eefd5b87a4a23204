namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Report text for a point marker.
	/// </summary>
	public interface IPointMarker
	{
		string Name {get;}
		string AnnotationText {get;}
		string EmissivityDisplayString { get;}
		string GetBackgroundTempDisplayString(IRAccess.TemperatureUnit unit);
		/// <summary>
		/// The overload without includeUnit lets the implementation decide on the unit suffix.
		/// </summary>
		string GetBackgroundTempDisplayString(IRAccess.TemperatureUnit unit, bool includeUnit);
		string GetTemperatureDisplayString(IRAccess.TemperatureUnit unit);
		string GetTemperatureDisplayString(IRAccess.TemperatureUnit unit, bool includeUnit);
	}
}
