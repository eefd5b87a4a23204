/*
 * Wraps an IsiImage with editable description and label, a Permanent flag, a change event and XML
 * serialization into a given node.
 */
using System;
using System.Xml;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IReferenceImage
	{
		IsiImage IsiImage {get;}
		string Description {get;set;}
		string Label {get;set;}
		bool Permanent {get;}
		void Serialize(XmlDocument doc, XmlNode referenceImageNode);
		event EventHandler ReferenceImageChanged;
	}
}
