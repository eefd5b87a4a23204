/*
 * Holds infrared and visible reference images in two separate lists with add and remove methods
 * for each. The lists are exposed as List properties, so callers can also change them directly.
 */
using System.Collections.Generic;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IReferenceImagesContainer
	{
		List<IReferenceImage> InfraredReferenceImages { get; }
		List<IReferenceImage> VisibleReferenceImages { get; }
		void AddVisible(IReferenceImage referenceImage);
		void RemoveVisible(IReferenceImage referenceImage);
		void AddIR(IReferenceImage referenceImage);
		void RemoveIR(IReferenceImage referenceImage);
	}
}
