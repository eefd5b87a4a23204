/*
 * Holds the default single-frame index, zero, as a shared static value.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	public class RadiometricConstants
	{
		#region Static Master Data
		public static int DEFAULT_SINGLE_FRAME_INDEX = 0;
		#endregion
	}
}
