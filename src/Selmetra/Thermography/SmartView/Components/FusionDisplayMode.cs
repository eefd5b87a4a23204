namespace Selmetra.Thermography.SmartView.Components
{
	#region Enumerators
	/// <summary>
	/// An enumeration of the Display Modes a Fusion Image can be displayed in.
	/// </summary>
	public enum FusionDisplayMode
	{
		/// <summary>
		/// Full screen mode.
		/// </summary>
		FullScreen,
		/// <summary>
		/// Picture-In-Picture Mode.
		/// </summary>
		PictureInPicture
	}
	#endregion Enumerators
}
