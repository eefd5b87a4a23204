namespace Selmetra.Thermography.SmartView.Components
{
	#region Enumerators
	/// <summary>
	/// An enumeration of Fusion Image Types
	/// </summary>
	public enum FusionImageType
	{
		/// <summary>
		/// User defined view-settings.
		/// </summary>
		ViewSettings,
		/// <summary>
		/// Infrared only.
		/// </summary>
		InfraredOnly,
		/// <summary>
		/// Visible light only.
		/// </summary>
		VisibleLightOnly
	}
	#endregion Enumerators
}
