/*
 * A drawable marker with label, color, selection, move, delete and visibility flags. ChildMarkers
 * nests further markers, and Draw paints into a Graphics within a parent rectangle.
 */
using System.Drawing;
using System.Collections.Generic;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IMarker
	{
		string Label { get; set; }
		bool DisplayLabel { get; set; }
		Color Color { get; set; }
		bool Selected { get; set; }
		bool Moveable { get; set; }
		bool Deleteable { get; set; }
		bool Visible { get; set; }
		List<IMarker> ChildMarkers {get;}

		void Draw(Graphics g, Rectangle parentArea);
	}
}
