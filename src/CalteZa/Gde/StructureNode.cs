using System;
using System.Xml.Serialization;
using System.Collections.Generic;

using Common;
using System.Text;
using CalteZa.Common.Enums;

namespace CalteZa.Gde
{
    /// <summary>
    /// This class represent a node in the structural tree of components.
    /// This is structural tree created from .dap file stored as XML.
    /// </summary>
    [Serializable()]
    [XmlRoot("node")]
    public class StructureNode
    {
        /// <summary>
        /// Every list starts empty, so PrintListing and graph walks can enumerate without null
        /// checks; XmlSerializer runs this constructor first and then fills or replaces the lists
        /// from the file.
        /// </summary>
        public StructureNode()
        {
            designProperties = new List<Property>();

            runtimeProperties = new List<Property>();

            i2cProperties = new List<Property>();

            // Predecessors and successors are never serialized, so after loading a file the links
            // stay empty until something rebuilds them from the schematic.
            predecessors = new List<StructureNode>();
            successors = new List<StructureNode>();
        }

        private string instanceId;


        /// <summary>
        /// Represent unique id of this component instance on the schematic.
        /// </summary>
        [XmlElement("instance_id")]
        public string InstanceId
        {
            set { instanceId = value; }
            get { return instanceId; }
        }

        private string componentId;

        /// <summary>
        /// Id of parent component type.
        /// </summary>
        [XmlElement("component_id")]
        public string ComponentId
        {
            set { componentId = value; }
            get { return componentId; }
        }

        /// <summary>
        /// Status is not saved, so every node loaded from XML starts as NotGenerated regardless of
        /// what was generated before saving.
        /// </summary>
        private CodeStatus status = CodeStatus.NotGenerated;

        /// <summary>
        /// Represent a status of code generation related to this node.
        /// </summary>
        [XmlIgnore()]
        public CodeStatus Status
        {
            set { status = value; }
            get { return status; }
        }

        public enum CodeStatus
        {
            Generated,
            NotGenerated
        }

        private List<StructureNode> predecessors;
        private List<StructureNode> successors;

        [XmlIgnore()]
        public List<StructureNode> Predecessors
        {
            get { return predecessors; }
        }

        [XmlIgnore()]
        public List<StructureNode> Successors
        {
            get { return successors; }
        }

        /// <summary>
        /// VisitLock is not saved and is only flipped by callers, so whoever sets it during a walk
        /// must reset it before the next walk.
        /// </summary>
        private bool visitLock;

        /// <summary>
        /// Flag if this node was visited or not.
        /// </summary>
        [XmlIgnore()]
        public bool VisitLock
        {
            set { visitLock = value; }
            get { return visitLock; }
        }

        private List<Property> designProperties;

        [XmlArray("design_properties")]
        [XmlArrayItem("design_property", typeof(Property))]
        public List<Property> DesignProperties
        {
            set { designProperties = value; }
            get { return designProperties; }
        }

        private List<Property> runtimeProperties;

        [XmlArray("runtime_properties")]
        [XmlArrayItem("runtime_property", typeof(Property))]
        public List<Property> RuntimeProperties
        {
            set { runtimeProperties = value; }
            get { return runtimeProperties; }
        }

        private List<Property> i2cProperties;

        [XmlArray("i2c_properties")]
        [XmlArrayItem("i2c_property", typeof(Property))]
        public List<Property> I2CProperties
        {
            set { i2cProperties = value; }
            get { return i2cProperties; }
        }

        /// <summary>
        /// Unlike the other runtime flags this one has no XmlIgnore, so XmlSerializer writes and
        /// reads it as a public element.
        /// </summary>
        private bool cycleChecked = false;

        /// <summary>
        /// Flag if this node was checked for a cycle in topology or not.
        /// </summary>
        public bool CycleChecked
        {
            set { cycleChecked = value; }
            get { return cycleChecked; }
        }

        private Property.SampleRate currentRate;

        /// <summary>
        /// Current sample rate of this node.
        /// </summary>
        [XmlElement("current_rate")]
        public Property.SampleRate CurrentRate
        {
            set { currentRate = value; }
            get { return currentRate; }
        }

        /// <summary>
        /// Returns true if sample rate is supported for this node, else false will be
        /// returned.
        /// </summary>
        /// <param name="rate">Sample rate for checking</param>
        /// <returns></returns>
        public bool IsSupportedRate(Property.SampleRate rate)
        {
            // RateAll is always accepted; a value not listed here is treated as unsupported, not
            // as an error.
            switch (rate)
            {
                case Property.SampleRate.RateAll:
                    return true;
                case Property.SampleRate.Rate32:
                    return rate32;

                case Property.SampleRate.Rate44:
                    return rate44;

                case Property.SampleRate.Rate48:
                    return rate48;

                case Property.SampleRate.Rate88:
                    return rate88;

                case Property.SampleRate.Rate96:
                    return rate96;

                case Property.SampleRate.Rate176:
                    return rate176;

                case Property.SampleRate.Rate192:
                    return rate192;

                // Any other SampleRate member falls here and is reported as unsupported.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Represent a symbol instance model.
        /// This is only name of the class derived from the abstract symbol model.
        /// Sample symbol models are: ArrowSymbol, PolygonSymbol, RectangleSymbol, ...
        /// </summary>
        private string symbolModel;

        /// <summary>
        /// Represent a class name of the symbol model for drawing this object
        /// on the schematic.
        /// </summary>
        [XmlElement("symbol_model")]
        public string SymbolModel
        {
            set { symbolModel = value; }
            get { return symbolModel; }
        }

        private float x_coordinate;
        private float y_coordinate;

        /// <summary>
        /// Represent X coordinate of this node on the schematic.
        /// </summary>
        [XmlElement("x_coordinate")]
        public float X_coordinate
        {
            set { x_coordinate = value; }
            get { return x_coordinate; }
        }

        /// <summary>
        /// Represent Y coordinate of this node on the schematic.
        /// </summary>
        [XmlElement("y_coordinate")]
        public float Y_coordinate
        {
            set { y_coordinate = value; }
            get { return y_coordinate; }
        }

        private string fillColor;

        /// <summary>
        /// Represent a color for drawing this instance as a hex value.
        /// </summary>
        [XmlElement("fill_color")]
        public string FillColor
        {
            set { fillColor = value; }
            get { return fillColor; }
        }

        private string labelText;

        /// <summary>
        /// Represent a text in the label of this node.
        /// </summary>
        [XmlElement("label_text")]
        public string LabelText
        {
            set { labelText = value; }
            get { return labelText; }
        }

        private string instanceName;

        /// <summary>
        /// Instance name.
        /// </summary>
        [XmlElement("instance_name")]
        public string InstanceName
        {
            set { instanceName = value; }
            get { return instanceName; }
        }

        /// <summary>
        /// Each rate flag defaults to false, so a node whose XML omits a rate element does not
        /// support that rate.
        /// </summary>
        private bool rate32;

        [XmlElement("rate32")]
        public bool Rate32
        {
            set { rate32 = value; }
            get { return rate32; }
        }

        private bool rate44;

        [XmlElement("rate44")]
        public bool Rate44
        {
            set { rate44 = value; }
            get { return rate44; }
        }

        private bool rate48;

        [XmlElement("rate48")]
        public bool Rate48
        {
            set { rate48 = value; }
            get { return rate48; }
        }

        private bool rate88;

        [XmlElement("rate88")]
        public bool Rate88
        {
            set { rate88 = value; }
            get { return rate88; }
        }

        private bool rate96;

        [XmlElement("rate96")]
        public bool Rate96
        {
            set { rate96 = value; }
            get { return rate96; }
        }

        private bool rate176;

        [XmlElement("rate176")]
        public bool Rate176
        {
            set { rate176 = value; }
            get { return rate176; }
        }

        private bool rate192;

        [XmlElement("rate192")]
        public bool Rate192
        {
            set { rate192 = value; }
            get { return rate192; }
        }

        private string aliasOf;

        /// <summary>
        /// To which component this one is alias of.
        /// </summary>
        [XmlElement("alias_of")]
        public string AliasOf
        {
            set { aliasOf = value; }
            get { return aliasOf; }
        }

        private TargetType currentTarget;

        /// <summary>
        /// Represent current device target.
        /// </summary>
        [XmlElement("current_target")]
        public TargetType CurrentTarget
        {
            set { currentTarget = value; }
            get { return currentTarget; }
        }

        /// <summary>
        /// Returns a listing with all essential information
        /// of the component instance.
        /// </summary>
        /// <returns></returns>
        public string PrintListing()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Format("Component name: {0}", labelText));
            sb.AppendLine("================================================================================");
            sb.AppendLine(string.Format("ComponentVersion: {0}", componentId));

            // The alias line appears only when aliasOf holds text; null and empty both suppress
            // it.
            if (!string.IsNullOrEmpty(aliasOf))
            {
                sb.AppendLine(string.Format("AliasOf: {0}", aliasOf));
            }

            sb.AppendLine();
            sb.AppendLine("[Design properties]");

            // Hidden design properties are left out of the listing but stay in the model.
            foreach (Property property in designProperties)
            {
                if (!property.Hidden)
                {
                    sb.AppendLine(string.Format("{0}: {1}", property.Name, property.Value));
                }
            }

            sb.AppendLine();
            sb.AppendLine("[Runtime properties]");

            // An empty runtime list prints "(none)" so the section is never blank.
            if (runtimeProperties.Count == 0)
            {
                sb.AppendLine("(none)");
            }
            else
            {
                foreach (Property property in runtimeProperties)
                {
                    // A property with fewer than two pairs prints its single Value; Pairs must not
                    // be null here or Length throws.
                    if (property.Pairs.Length < 2)
                    {
                        // Hidden applies only to single-value properties; properties with per-rate
                        // pairs are printed even when hidden.
                        if(property.Hidden == false)
                        sb.AppendLine(string.Format("{0}: {1}", property.Name, property.Value));
                    }
                    else
                    {

                        StringBuilder propertyStrings = new StringBuilder();

                        // Pairs are walked from last to first, so the printed order is the reverse
                        // of the stored order.
                        for (int index = property.Pairs.Length - 1; index >= 0; index--)
                        {
                            Property.Pair pair = property.Pairs[index];
                            // Each pair key must be the exact name of a SampleRate member; any
                            // other key makes Enum.Parse throw and aborts the whole listing.
                            Property.SampleRate propertyRate =
                                (Property.SampleRate)Enum.Parse(typeof(Property.SampleRate), pair.Key);

                            // Rates this node does not support are skipped, so only enabled rates
                            // appear in the line.
                            if (IsSupportedRate(propertyRate))
                            {
                                propertyStrings.Append(string.Format("{0} ({1}), ", pair.Value,
                                   SDS_TypeUtils.GetEnumDescription(propertyRate)));
                            }
                        }

                        string valueString = propertyStrings.ToString();
                        if (valueString.Length > 0)
                        {
                            // Removes the trailing ", " from the last entry; for example "1 (A), 2
                            // (B), " becomes "1 (A), 2 (B)". If no rate matched, the property
                            // prints with an empty value.
                            valueString = valueString.TrimEnd(new char[] { ',', ' ' });
                        }

                        sb.AppendLine(string.Format("{0}: {1}", property.Name, valueString));
                    }
                }
            }

            return sb.ToString();
        }
    }
}
