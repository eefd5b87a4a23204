namespace Selmetra.Thermography.SmartView.Components
{
	#region Enumerators
	/// <summary>
	/// An enumeration of the sizes an image can be cropped to.
	/// </summary>
	public enum CropSize
	{
		/// <summary>
		/// The complete image.
		/// </summary>
		Complete,
		/// <summary>
		/// The Picture-In-Picture area.
		/// </summary>
		PictureInPicture,
		/// <summary>
		/// The infrared overlay area.
		/// </summary>
		IROverlay,
		/// <summary>
		/// Sized automatically.
		/// </summary>
		AutoSize
	}
	#endregion Enumerators
}
