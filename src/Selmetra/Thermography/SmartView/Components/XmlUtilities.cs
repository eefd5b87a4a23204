/*
 * Reads and writes values in an XmlDocument addressed by slash-separated paths. GetNode and
 * NodeExists wrap SelectSingleNode and treat a null document as holding no nodes. EnsureExists
 * builds any missing elements by splitting the path with GetXPathParent and GetChildNodeName.
 * GetPoint and SetPoint store a Point as X and Y attributes, written and parsed with the invariant
 * culture.
 */
using System;
using System.Xml;
using System.Drawing;
using System.Globalization;

namespace Selmetra.Thermography.SmartView.Components
{
	public static class XmlUtilities
	{
		#region Constants
		public const string xPathSeparator = "/";
		#endregion  Constants
		
		#region Public Methods
		public static bool NodeExists(XmlDocument doc, string xPath)
		{
			bool itExists = false;

			if (null != doc)
			{
				itExists = (null != GetNode(doc, xPath)); 
			}

			return itExists;
		}

		public static XmlNode GetNode(XmlDocument doc, string xPath)
		{
			XmlNode node = null;

			if (null != doc)
			{
				node = doc.SelectSingleNode(xPath); 
			}

			return node;
		}

		public static void EnsureExists(XmlDocument doc, string xPath)
		{
			if (!NodeExists(doc, xPath))
			{
				string parentXPath = GetXPathParent(xPath);
				// The element is created before its parent exists; recursion makes every missing
				// ancestor first, then the parent is looked up again and the new element appended.
				// A path with no parent makes the element a child of the document itself.
				XmlNode node = doc.CreateNode(XmlNodeType.Element, GetChildNodeName(xPath), string.Empty);

				if (string.IsNullOrEmpty(parentXPath))
				{
					doc.AppendChild(node);
				}
				else
				{
					EnsureExists(doc, parentXPath);
					XmlNode parentNode = GetNode(doc, parentXPath);

					if (null != parentNode)
					{
						parentNode.AppendChild(node);
					}
				}
			}
		}

		public static string GetChildNodeName(string xPath)
		{
			string childNodeName = xPath;
			// For "Settings/Window/Location" this yields "Location"; a path without a separator is
			// returned whole.
			int index = xPath.LastIndexOf(xPathSeparator);
			if (0 <= index)
			{
				childNodeName = xPath.Substring(index + 1);
			}

			return childNodeName;
		}

		public static string GetXPathParent(string xPath)
		{
			string parentXPath = string.Empty;
			int index = xPath.LastIndexOf(xPathSeparator);
			// The test is 0 < index, so a leading separator as in "/Settings" gives an empty
			// parent, just as "Settings" does; "Settings/Window/Location" gives "Settings/Window".
			if (0 < index)
			{
				parentXPath = xPath.Substring(0, index);
			}

			return parentXPath;
		}

		private const string pointXAttribute = "X";
		private const string pointYAttribute = "Y";

		public static Point GetPoint(XmlDocument doc, string xPath)
		{
			// A missing node or null document gives Point(0, 0).
			Point location = new Point();
			XmlNode node = GetNode(doc, xPath);

			if (null != node)
			{
				location = GetPoint(node);
			}

			return location;
		}

		private static Point GetPoint(XmlNode node)
		{
			Point location = new Point();

			if (null != node)
			{
				// Attributes other than X and Y are ignored, and a missing one leaves its
				// coordinate at 0; int.Parse throws on text that is not an integer.
				foreach (XmlAttribute attrib in node.Attributes)
				{
					switch (attrib.Name)
					{
						case pointXAttribute:
							location.X = int.Parse(attrib.InnerText, CultureInfo.InvariantCulture);
							break;
						case pointYAttribute:
							location.Y = int.Parse(attrib.InnerText, CultureInfo.InvariantCulture);
							break;
					}
				}
			}

			return location;
		}
		
		public static void SetPoint(XmlDocument doc, string xPath, Point point)
		{
			if (null != doc)
			{
				EnsureExists(doc, xPath);
				XmlNode node = GetNode(doc, xPath);
				XmlAttribute attrib = null;
				
				attrib = doc.CreateAttribute(pointXAttribute);
				attrib.InnerText = point.X.ToString(CultureInfo.InvariantCulture);
				// Appending an attribute whose name is already present replaces the old one, so
				// repeated calls overwrite X and Y instead of duplicating them.
				node.Attributes.Append(attrib);

				attrib = doc.CreateAttribute(pointYAttribute);
				attrib.InnerText = point.Y.ToString(CultureInfo.InvariantCulture);
				node.Attributes.Append(attrib);
			}
		}
		#endregion  Public Methods
	}
}
