/*
 * Exposes a single read-only Image for the infrared picture.
 */
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IInfraredImage
	{
		Image Image { get; }
	}
}
