namespace Selmetra.Thermography.SmartView.Components
{
	#region Enumerators
	/// <summary>
	/// An enumeration of valid Color ModesSpec for a histogram.
	/// </summary>
	public enum HistogramColorMode
	{
		/// <summary>
		/// The current/default color spec for the Histogram
		/// </summary>
		Default,
		/// <summary>
		/// A specifically configured color mode
		/// </summary>
		Manual
	}
	#endregion Enumerators
}
