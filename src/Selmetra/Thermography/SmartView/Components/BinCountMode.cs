namespace Selmetra.Thermography.SmartView.Components
{
	#region Enumerators
	/// <summary>
	/// An enumeration of available bin counting modes.
	/// </summary>
	public enum BinCountMode
	{
		/// <summary>
		/// Let the Smart view decide.
		/// </summary>
		Auto,
		/// <summary>
		/// Ask the user to decide.
		/// </summary>
		Manual
	}
	#endregion Enumerators
}
