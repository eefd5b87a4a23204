using System;
using System.Collections;
using System.Globalization;
using System.ComponentModel;
using System.Text.RegularExpressions;
using CalteZa.Common;
using System.Collections.Generic;
using System.Xml.Serialization;


//** This module contains various classes that are used to model a module componentimage,

namespace CalteZa.Gde
{
    /************************************************************************************
     *                        PROPERTIES COMPONENT                                      *
     ************************************************************************************/

    /* The Property class represents the "Properties Category of information that is grouped together under one unique type."
     * name ----------- property name, a unique identifier
     * type ------------ type of property, property can be Integer, Enumerator, Float, or String
     * descripiton ----- brief description of the property and how it is used
     * int_lo ---------- minimum value for property, property type must be Integer
     * int_hi ---------- maximum value for property, property type must be Integer
     *		   ------------------------------------------------------------
     *		   below are parameters specific to Enumerator properties
     * enum_names ------ array of the language understandable accepted enumerators
     * enum_value ------ array of values recognized by system for the enumerators named in enum_names
     *                   for example, the Enumerator property type may be  an "Audio Format"
     *                   the possible enum_names may be PCM, IEC60958PCM, or DTS16
     *                   where the PCM enumerator has a enum_value of 0xrr
     *                     and the IEC60958PCM enumerator has a enum_value of 0xss
     *                     and the DTS16 enumerator has a enum_value of 0xee
     *           ------------------------------------------------------------
     *		   below are parameters specific to DAP Dependent properties
     * dap_short_delta -- the step size of short fixed-point values
     * dap_long_delta --- the step size of long fixed-point values
     */
    [Serializable]
    [XmlRootAttribute("property")]
    public class Property
    {
        //////////////////////////////////////////BASIC PROPERTIES////////////////////////////////////////////

        //Enums
        public enum PropType
        {
            /// <summary>
            /// Sample and Delay values are validated like Int, against IntLO, IntHI and IntDelta;
            /// DapShort and DapLong use FixLO, FixHI and their own step sizes.
            /// </summary>
            String, Int, Enum, DapShort, DapLong, Float, Sample, Delay
        };

        private string name;

        private PropType type;

        private string description;

        //Used to signal delay width of instances... needed becuase property can't reference instancelist
        public enum DelayWidthType
        {
            Delay24bit, Delay48bit
        };
        /// <summary>
        /// Stored and serialized here only; nothing in this class reads it, so it has no effect on
        /// validation.
        /// </summary>
        private DelayWidthType delayWidth;
        [Browsable(false), XmlElement("delay_width")]
        public DelayWidthType DelayWidth
        {
            get { return this.delayWidth; }
            set { this.delayWidth = value; }
        }

        // Enumerated Type Parameters
        private List<string> enumNames;          // list of custom mapping or "Enum names"
        private List<int> enumValues;           // list of corresponding values according to "Enum name"

        /// <summary>
        /// With the full-int defaults any parsed integer passes the range check until limits are
        /// set.
        /// </summary>
        private int intLO = Int32.MinValue;       // min value of integer type, default is the least int
        private int intHI = Int32.MaxValue;        // max value of integer type, default is the most int

        private double floatLO = Double.MinValue;     // min value of float type, default is the least double
        private double floatHI = Double.MaxValue;     // max value of float type, default is the most double

        private FixedPoint fixLO;
        private FixedPoint fixHI;

        private bool readOnly;

        private bool hidden;

        private int instanceNumber;                 // Users can now create more than one instance of an algorithm,
        // this id helps to determine what instance a property is a member of

        private int channelNumber;                  // since certain algorithms have a channel_c property, this field keeps
        // track of the channel for each channel_c property instance
        private int inputChannelNumber;             // referring to the inputs and outputs, inout, or other

        private int outputChannelNumber;

        /// <summary>
        /// Values are rounded down to a multiple of this step, so a zero step would divide by zero
        /// in ValidateValue.
        /// </summary>
        private int intDelta = 1;       // Initialize to 1, should never be 0
        private DapShortFixed dapShortDelta;              // Initialize just to be safe...shouldn't be 0
        private DapLongFixed dapLongDelta;

		public enum SampleRate
		{
		    RateAll,
			[Description("32kHz")] Rate32,
			[Description("44.1kHz")] Rate44,
			[Description("48kHz")] Rate48,
            [Description("88.2kHz")] Rate88,
            [Description("96kHz")] Rate96,
            [Description("176.4kHz")] Rate176,
            [Description("192kHz")] Rate192
		}

        /// <summary>
        /// Models a method parameter as a rate-value pair, and is used for streamlined serialization
        /// into an XML format.
        /// </summary>
        [XmlRoot("rate_value_pair")]
        public class Pair
        {
            [XmlElement("rate")]
            public string Key;
            [XmlElement("value")]
            public string Value;

			public Pair() {}

            public Pair(string key, string val)
            {
                this.Key = key;
                this.Value = val;
            }
        }

        /// <summary>
        /// Holds one value per sample rate; the RateAll entry marks a rate-independent value and
        /// takes priority in GetValue.
        /// </summary>
        private Dictionary<SampleRate, string> values;

        //////////////////////////////////////////////////////////////////////////////////////////////////////

        private static Regex hexValue = new Regex(@"
            ^                       # beginning of line
            \s*                     # optional whitespace
            0x                      # '0x'
            (?<number>[0-9a-fA-F]+) # valid hex digits
            $                       # end of line                   
            ",
            RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.Compiled | RegexOptions.IgnorePatternWhitespace);

        /// <summary>
        /// The parameterless constructor leaves the type at its default (String) but presets the
        /// long fixed-point range, so a deserialized DapShort still gets its own range when the
        /// Type setter runs.
        /// </summary>
        public Property()
        {
            enumNames = new List<string>();
            enumValues = new List<int>();

            fixLO = new DapLongFixed(-16777216, 0);
            fixHI = new DapLongFixed(16777215, 0x7FFFFF);

            readOnly = false;
            hidden = false;

            instanceNumber = -1;
            channelNumber = -1;
            inputChannelNumber = -1;
            outputChannelNumber = -1;

            dapShortDelta = new DapShortFixed(1);
            dapLongDelta = new DapLongFixed(1L);

            intDelta = 1;

            this.values = new Dictionary<SampleRate, string>();
        }

        /// <summary>
        /// Starts from the defaults of the parameterless constructor, then applies the type.
        /// </summary>
        public Property(PropType type)
            : this()
        {
			this.values = new Dictionary<SampleRate, string>();

            // Assigning Type also sets the fixed-point limits; the switch below repeats that work
            // for the fixed-point types.
            this.Type = type;
            switch (type)
            {
                case PropType.Enum:
                    enumNames = new List<string>();
                    enumValues = new List<int>();
                    break;
                case PropType.DapShort:
                    fixLO = new DapShortFixed(-16, 0);
                    fixHI = new DapShortFixed(15, 0x7FFFFF);
                    break;
                case PropType.DapLong:
                    fixLO = new DapLongFixed(-16777216, 0);
                    fixHI = new DapLongFixed(16777215, 0x7FFFFF);
                    break;
            }
            dapShortDelta = new DapShortFixed(1);
            dapLongDelta = new DapLongFixed(1L);

            intDelta = 1;            
        }

        public Property(PropType type, string name, string propVal)
            : this(type)
        {
            this.Name = name;
            // Set after the type so that the value is validated by the rules of that type.
            this.Value = propVal;
        }

        [Browsable(false), XmlElement("name")]
        public string Name
        {
            get
            {
                return name;
            }

            set
            {
                name = value;
            }
        }

		/// <summary>
		/// Dictionaries cannot be serialized to XML, so the rate map goes in and out as an array of
		/// pairs.
		/// </summary>
		[XmlArray("values"), XmlArrayItem("rate_value_pair")]
		public Pair[] Pairs {
			get {
				int i = 0;
				Pair[] pairs = new Pair[values.Keys.Count];
				foreach (KeyValuePair<SampleRate, string> pair in values)
				{
					pairs[i++] = new Pair(pair.Key.ToString(), pair.Value);
				}
				return pairs;
			}
            set
            {
                int count = value.Length;
                values.Clear();
				for (int i = 0; i < count; i++)
				{
					// The rate text must match a SampleRate name exactly, or Enum.Parse throws; a
					// duplicate rate makes Add throw.
					values.Add((SampleRate)Enum.Parse(typeof(SampleRate), value[i].Key), value[i].Value);
				}
            }
		}

        [XmlElement("description")]
        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        // non-rate-dependent properties only
        [XmlElement("value")]
        public string Value
        {
            get 
            {
                string val;
                values.TryGetValue(SampleRate.RateAll, out val);
                return val;
            }
            set 
            {
                // Every assignment passes through validation, so the stored text may differ from
                // what was given, for example rounded down to the step.
                values[SampleRate.RateAll] = ValidateValue(value);
            }
        }

        public void foo()
        {
            Hashtable table = new Hashtable();
            object bar = table["yo"];
            System.Console.WriteLine(bar);
        }

        /// <summary>
        /// Checks to see if the value provided is in a valid format, and conforms to any constraints on the property (such as falling into a certain range or set of values).  Also, some property values might be sanitized (such as rounding down to the step size) in this method to conform to a certain format.
        /// </summary>
        /// <param name="value">The value to be checked for validity.</param>
        /// <returns>The value provided (possibly sanitized/modified).</returns>
        private string ValidateValue(string value)
        {
			int hexNumber;
			Match match;
            switch (type)
            {
                case PropType.Int:
                case PropType.Sample:
                case PropType.Delay:
                    // only check for things when value is not empty
                    if (!value.Equals(""))
                    {
                        try
                        {
							match = hexValue.Match(value);
							if (match.Success) {
								// A hex value such as "0x1F" is stored as its decimal form, here
								// "31".
								hexNumber = int.Parse(match.Groups["number"].Value, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
								value = hexNumber.ToString();
							} else
                            hexNumber = int.Parse(value, CultureInfo.InvariantCulture);

                            // round down to the step size
                            hexNumber = (hexNumber / IntDelta) * IntDelta;
                            value = hexNumber.ToString();
                        }
                        catch (FormatException)
                        {
                            throw new InvalidDataException(String.Format("{0}: Value not in the correct format, expecting integer in the range {1} to {2}", this.Name, this.intLO, this.intHI));
                        }
                        catch (OverflowException)
                        {
                            throw new OutOfBoundsException(String.Format("{0}: Value not within the accepted range {1} to {2}", this.Name, this.intLO, this.intHI));
                        }

                        // The range is checked after rounding, so a value just past a limit can
                        // pass once it is rounded toward zero.
                        if (hexNumber < this.intLO || hexNumber > this.intHI)
                            throw new OutOfBoundsException(String.Format("{0}: Value not within the accepted range {1} to {2}", this.Name, this.intLO, this.intHI));
                    }
                    break;

                case PropType.Float:
                    double doubleNumber;
                    try
                    {
                        doubleNumber = double.Parse(value, CultureInfo.InvariantCulture);
                    }
                    catch (FormatException)
                    {
                        throw new InvalidDataException(String.Format("{0}: Value not in the correct format, expecting float in the range {1} to {2}", this.Name, this.floatLO, this.floatHI));
                    }
                    catch (OverflowException)
                    {
                        throw new OutOfBoundsException(String.Format("Value not within the accepted range {0} to {1}", this.floatLO, this.floatHI));
                    }

                    if (doubleNumber < this.floatLO || doubleNumber > this.floatHI)
                        throw new OutOfBoundsException(String.Format("{0}: Value not within the accepted range {1} to {2}", this.Name, this.floatLO, this.floatHI));
                    break;

                case PropType.Enum:
                    // Enum values are stored by name, not number; matching is case-sensitive.
                    if (!this.enumNames.Contains(value))
                    {
                        throw new OutOfBoundsException(String.Format("{0}: Value ({1}) was not found in the Enumeration Values list.", this.Name, value));
                    }
                    break;

                case PropType.DapShort:
                    FixedPoint sFixedNumber;
					int sFixNumber = 0;
					
					match = hexValue.Match(value);
					if (match.Success) {
						sFixNumber = int.Parse(match.Groups["number"].Value,
                                   NumberStyles.HexNumber,
                                   CultureInfo.InvariantCulture);
						sFixedNumber = new DapShortFixed(sFixNumber);
					} else
                    sFixedNumber = new DapShortFixed(value);

                    // Number of whole steps in the value; multiplying back gives the value rounded
                    // to the step size.
                    int sFixInt = (DapShortFixed)sFixedNumber / dapShortDelta;
					sFixedNumber = dapShortDelta * sFixInt; //bump it down

                    // Unlike the integer case, an empty fixed-point value is not skipped and goes
                    // to the DapShortFixed parser.
                    if (sFixedNumber < fixLO || sFixedNumber > fixHI)
                        throw new OutOfBoundsException(String.Format("{0}: Value not within the accepted range {1} to {2}", this.Name, this.fixLO, this.fixHI));
                    value = sFixedNumber.ToString();
                    break;

                case PropType.DapLong:
                    FixedPoint LfixedNumber;
                    long lFixNumber = 0;
					match = hexValue.Match(value);
					if (match.Success) {
						lFixNumber = long.Parse(match.Groups["number"].Value,
                                   NumberStyles.HexNumber,
                                   CultureInfo.InvariantCulture);
						LfixedNumber = new DapLongFixed(lFixNumber);
					} else
                    LfixedNumber = new DapLongFixed(value);

                    long lFixInt = (DapLongFixed)LfixedNumber / dapLongDelta;
					LfixedNumber = dapLongDelta * lFixInt; //bump it down

                    if (LfixedNumber < fixLO || LfixedNumber > fixHI)
                        throw new OutOfBoundsException(String.Format("{0}: Value not within the accepted range {1} to {2}", this.Name, this.fixLO, this.fixHI));
                    value = LfixedNumber.ToString();
                    break;
            }

            return value;
        }

        [Browsable(false), XmlElement("type")]
        public PropType Type
        {
            get
            {
                return type;
            } 
            
            set
            {
                this.type = value;
                // The fixed-point limits are reset whenever the type is assigned, which replaces
                // any FixLO or FixHI set earlier.
                switch (type)
                {
                    case PropType.DapShort:
                        this.fixLO = new DapShortFixed(-16, 0);
                        this.fixHI = new DapShortFixed(15, 0x7FFFFF);
                        break;
                    case PropType.DapLong:
                        this.fixLO = new DapLongFixed(-16777216, 0);
                        this.fixHI = new DapLongFixed(16777215, 0x7FFFFF);
                        break;
                }

                return; //I don't think there's anything else we need to do for the other types...
            }
        }

        //ENUMS ONLY
        [Browsable(false), XmlArray("enumnames"), XmlArrayItem(typeof(string))]
        public List<string> EnumNames
        {
            get
            {
                return enumNames;
            }
        }

        [Browsable(false), XmlArray("enumvalues"), XmlArrayItem(typeof(int))]
        public List<int> EnumValues
        {
            get
            {
                return enumValues;
            }
        }


        //INTS, DAPINT, SAMPLE, DELAY, & other ints
        [Browsable(false), XmlElement("min_int_val")]
        public int IntLO
        {
            get
            {
                return intLO;
            }
            set
            {
                int num;
                // Only a rate-independent value that parses as an integer is checked; per-rate
                // values are ignored.
                if (int.TryParse(this.Value, out num) && (num < value))
                    throw new OutOfBoundsException(String.Format("{0}: Minimum cannot be set greater than current value", this.Name));

                intLO = value;
            }
        }

        [Browsable(false), XmlElement("max_int_val")]
        public int IntHI
        {
            get
            {
                return intHI;
            }
            set
            {
                int num;
                if (int.TryParse(this.Value, out num) && (num > value))
                    throw new OutOfBoundsException(String.Format("{0}: Maximum cannot be set less than current value", this.Name));

                intHI = value;
            }
        }


        //FLOATS
        [XmlElement("min_float_val")]
        public double FloatLO
        {
            get
            {
                return floatLO;
            }
            set
            {
                floatLO = value;               
            }
        }

        [XmlElement("max_float_val")]
        public double FloatHI
        {
            get
            {
                return floatHI;
            }
            set
            {
                floatHI = value;
            }
        }

        //DEPRECATED DAP FIX - Will not be OBSOLETE because need serialization
        [XmlElement("min_fix_val")]
        public FixedPoint FixLO
        {
            get
            {
                return fixLO;
            }
            set
            {
                fixLO = value;                           
            }
        }

        [XmlElement("max_fix_val")]
        public FixedPoint FixHI
        {
            get
            {
                return fixHI;
            }
            set
            {
                fixHI = value;
            }
        }

        [Browsable(false), XmlElement("readonly")]
        public bool ReadOnly
        {
            get
            {
                return readOnly;
            }
            set
            {
                readOnly = value;
            }
        }

        [Browsable(false), XmlElement("hidden")]
        public bool Hidden
        {
            get
            {
                return hidden;
            }
            set
            {
                hidden = value;
            }
        }

        [XmlIgnore]
		public System.Collections.ICollection SupportedRates
		{
			get
			{
                return values.Keys;
			}
        }

        [Browsable(false), XmlElement("instance_number")]
        public int InstanceNumber
        {
            get
            {
                return instanceNumber;
            }
            set
            {
                instanceNumber = value;
            }
        }

        [Browsable(false), XmlElement("channel_number")]
        public int ChannelNumber
        {
            get
            {
                return channelNumber;
            }
            set
            {
                channelNumber = value;
            }
        }

        [Browsable(false), XmlElement("input_channel_number")]
        public int InputChannelNumber
        {
            get
            {
                return this.inputChannelNumber;
            }
            set
            {
                inputChannelNumber = value;
            }
        }

        [Browsable(false), XmlElement("output_channel_number")]
        public int OutputChannelNumber
        {
            get
            {
                return outputChannelNumber;
            }
            set
            {
                outputChannelNumber = value;
            }
        }

        [Browsable(false), XmlElement("int_delta_val")]
        public int IntDelta
        {
            get { return this.intDelta; }
            set
            {
                this.intDelta = value;
                // A zero step, or a negative one on any type but Int, falls back to 1; a negative
                // Int step is refused below.
                if (this.intDelta == 0 || (this.intDelta < 0 && this.Type != PropType.Int))
                {
                    this.intDelta = 1;
                }

                // The step may not exceed the maximum.
                if (this.intDelta < 0 || this.intDelta > this.IntHI)
                {
                    throw new OutOfBoundsException(String.Format("{0}: Delta value not within the accepted range {1} to {2}", this.intDelta, 0, this.intHI));
                }

                // The existing value is revalidated so that it is rounded to the new step.
                if (this.Value != null && !this.Value.Equals(""))
                {
                    this.Value = this.ValidateValue(this.Value);
                }
            }
        }

        [Browsable(false), XmlElement("dap_short_delta_val")]
        public DapShortFixed DapShortDelta
        {
            get { return this.dapShortDelta; }
            set
            {
                this.dapShortDelta = value;
                if (this.dapShortDelta <= new DapShortFixed(0) && this.Type != PropType.DapShort)
                    this.dapShortDelta = new DapShortFixed(1);

                // The step and both limits are compared as signed values.
                long lowValue = FixLO.Raw;
                long highValue = FixHI.Raw;
                // The message shows FixHI as the upper bound, although the test compares the step
                // against the larger limit magnitude.
                long delta = this.dapShortDelta.Raw;
                if (delta > Math.Max(Math.Abs(lowValue), Math.Abs(highValue)) || dapShortDelta < new DapShortFixed(0))
                {
                    throw new OutOfBoundsException(String.Format("{0}: Delta value not within the accepted range {1} to {2}", this.dapShortDelta, 0, this.FixHI));
                }
                if (this.Value != null)
                {
                    this.Value = this.ValidateValue(this.Value);
                }
            }
        }

        [Browsable(false), XmlElement("dap_long_delta_val")]
        public DapLongFixed DapLongDelta
        {
            get { return this.dapLongDelta; }
            set
            {
                this.dapLongDelta = value;
                if (this.dapLongDelta <= new DapLongFixed(0L) && this.Type != PropType.DapLong)
                    this.dapLongDelta = new DapLongFixed(1L);

                // The step and both limits are compared as signed values.
                long lowValue = FixLO.Raw;
                long highValue = FixHI.Raw;
                long delta = this.dapLongDelta.Raw;
                if (delta > Math.Max(Math.Abs(lowValue), Math.Abs(highValue)) || dapLongDelta < new DapLongFixed(0L))
                {
                    throw new OutOfBoundsException(String.Format("{0}: Delta value not within the accepted range {1} to {2}", this.dapLongDelta, 0, this.FixHI));
                }
                if (this.Value != null)
                {
                    this.Value = this.ValidateValue(this.Value);
                }
            }
        }

        /*********************************************************************************************************/
        public string GetValue(SampleRate rate)
		{
            string val;
            if (values.TryGetValue(SampleRate.RateAll, out val) && !String.IsNullOrEmpty(val))
            {
                return val;
            }

            values.TryGetValue(rate, out val);
            return val;
		}

		public void SetValue(SampleRate rate, string value)
		{    		    
            string val;
            // Once a non-empty RateAll value exists, per-rate values are refused. Clear it with
            // ClearRateIndependentValue or RemoveIndependentValue first.
            if (rate != SampleRate.RateAll && values.TryGetValue(SampleRate.RateAll, out val) && !String.IsNullOrEmpty(val))
            {
                throw new ArgumentException("Cannot assign values to a specific rate when the property is rate-independent.");
            }
            values[rate] = ValidateValue(value);
        }

        /// <summary>
        /// Names and values are kept as parallel lists; the same index links a name to its number.
        /// </summary>
        public void AddEnumItem(string enumName, int enumValue)
        {
            enumNames.Add(enumName);
            enumValues.Add(enumValue);
        }

        public int GetEnumValue(string val)
        {
            if (this.type == PropType.Enum)
            {
                // An unknown name gives index -1, and indexing with -1 throws
                // ArgumentOutOfRangeException.
                return enumValues[enumNames.IndexOf(val)];
            }
            else
            {
                return 0;
            }
        }

        public void SetEnumValue(int val)
        {
            if (this.type == PropType.Enum)
            {
                // Only the first name with this number is used; an unknown number throws through
                // index -1.
                this.Value = enumNames[enumValues.IndexOf(val)];
            }
        }

        /// <summary>
        /// The RateAll value is kept, or null if it was missing, and every per-rate value is
        /// dropped.
        /// </summary>
        public void ClearRateDependentValues()
		{
            string val = this.Value;
            this.values.Clear();
            this.values[SampleRate.RateAll] = val;
        }

		public void ClearRateIndependentValue()
		{
			// Leaves a null RateAll entry, unlike RemoveIndependentValue. GetValue then falls
			// through to the per-rate value, and Value returns null.
			this.values[SampleRate.RateAll] = null;
		}

        public void RemoveIndependentValue()
        {
            this.values.Remove(SampleRate.RateAll);
        }

        public override string ToString()
        {
			return Value;
        }

        /// <summary>
        /// Field-wise copy that skips the setters, so nothing is revalidated and no limits are
        /// reset. Fixed-point limits and steps are assigned, not cloned.
        /// </summary>
        public Property Copy()
        {
            Property property = new Property();

            property.name = this.name;
            property.type = this.type;
            property.description = this.description;

            if (this.EnumNames != null)
            {
				foreach (string enumName in this.enumNames)
				{
					property.enumNames.Add(enumName);
				}
            }

            if (this.EnumValues != null)
            {
                foreach (int enumValue in this.enumValues)
                {
                    property.enumValues.Add(enumValue);
                }
            }

            property.intLO = this.intLO;
            property.intHI = this.intHI;

            property.floatLO = this.floatLO;
            property.floatHI = this.floatHI;

            property.fixLO = this.fixLO;
            property.fixHI = this.fixHI;
            property.dapLongDelta = this.dapLongDelta;
            property.dapShortDelta = this.dapShortDelta;

            property.intDelta = this.intDelta;

            property.readOnly = this.readOnly;
            property.hidden = this.hidden;

            property.instanceNumber = this.instanceNumber;
            property.channelNumber = this.channelNumber;

            property.inputChannelNumber = this.inputChannelNumber;
            property.outputChannelNumber = this.outputChannelNumber;

            foreach (KeyValuePair<SampleRate, string> pair in values)
            {
                property.values.Add(pair.Key, pair.Value);
            }

            property.delayWidth = this.delayWidth;

            return property;
        }

        /// <summary>
        /// Overwrites this instance with the field values of the source; the enum lists and the
        /// rate map are emptied and refilled instead of being shared.
        /// </summary>
        public void CopyValues(Property copy)
        {
            
            this.name = copy.name;
            this.type = copy.type;
            this.description = copy.description;

            this.EnumNames.Clear();
            if (copy.EnumNames != null)
            {
                foreach (string enumName in copy.enumNames)
                {
                    this.enumNames.Add(enumName);
                }
            }

            this.EnumValues.Clear();
            if (copy.EnumValues != null)
            {
                foreach (int enumValue in copy.enumValues)
                {
                    this.enumValues.Add(enumValue);
                }
            }

            this.intLO = copy.intLO;
            this.intHI = copy.intHI;

            this.floatLO = copy.floatLO;
            this.floatHI = copy.floatHI;

            this.fixLO = copy.fixLO;
            this.fixHI = copy.fixHI;
            this.dapLongDelta = copy.dapLongDelta;
            this.dapShortDelta = copy.dapShortDelta;

            this.intDelta = copy.intDelta;

            this.readOnly = copy.readOnly;
            this.hidden = copy.hidden;

            this.instanceNumber = copy.instanceNumber;
            this.channelNumber = copy.channelNumber;

            this.inputChannelNumber = copy.inputChannelNumber;
            this.outputChannelNumber = copy.outputChannelNumber;

            this.values.Clear();
            foreach (KeyValuePair<SampleRate, string> pair in copy.values)
            {
                this.values.Add(pair.Key, pair.Value);
            }

            this.delayWidth = copy.delayWidth;
        }
    }


}
