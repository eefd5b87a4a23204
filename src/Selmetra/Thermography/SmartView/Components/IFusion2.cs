/*
 * Extends IFusion with a single read-only flag for parallax adjustment support.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	public interface IFusion2 : IFusion
	{
		bool SupportsParallaxAdjustment {get;}
	}
}
