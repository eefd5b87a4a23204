using System;
using System.Globalization;
using System.Xml.Serialization;

namespace CalteZa.Common
{
    /// <summary>
    /// Two's-complement fixed-point number with 23 fraction bits, kept as a raw count of
    /// 1/2^23 steps. Values are not wrapped to the format's width, so a range check can see
    /// them; only ToUInt and ToULong give the masked bit pattern. Instances are shared by
    /// reference (Property.Copy), so they are treated as immutable once built.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(DapShortFixed)), XmlInclude(typeof(DapLongFixed))]
    public abstract class FixedPoint
    {
        public const int FractionBits = 23;
        private const long FractionMask = (1L << FractionBits) - 1;
        private const decimal Scale = 1L << FractionBits;

        private long raw;

        protected FixedPoint()
        {
        }

        protected FixedPoint(long raw)
        {
            this.raw = raw;
        }

        protected FixedPoint(long whole, int fraction)
        {
            this.raw = whole * (1L << FractionBits) + fraction;
        }

        /// <summary>
        /// Parses decimal text such as "-1.25"; the result is rounded to the nearest step.
        /// Text that is no number throws FormatException.
        /// </summary>
        protected FixedPoint(string text)
        {
            decimal number = decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            this.raw = (long)Math.Round(number * Scale, MidpointRounding.AwayFromZero);
        }

        /// <summary>Width of the format in bits, sign included.</summary>
        protected abstract int Width { get; }

        /// <summary>The signed value in steps of 1/2^23, not wrapped to the format's width.</summary>
        public long Raw
        {
            get { return raw; }
        }

        /// <summary>Integer part, rounded toward minus infinity, so Whole + Fraction/2^23 is the value.</summary>
        [XmlElement("whole")]
        public long Whole
        {
            get { return raw >> FractionBits; }
            set { raw = value * (1L << FractionBits) + (raw & FractionMask); }
        }

        /// <summary>The 23 fraction bits, 0 to 0x7FFFFF.</summary>
        [XmlElement("fraction")]
        public int Fraction
        {
            get { return (int)(raw & FractionMask); }
            set { raw = (raw >> FractionBits) * (1L << FractionBits) + value; }
        }

        /// <summary>The two's-complement bit pattern of the format's width (low 32 bits of it).</summary>
        public uint ToUInt()
        {
            return (uint)ToULong();
        }

        /// <summary>The two's-complement bit pattern of the format's width.</summary>
        public ulong ToULong()
        {
            return (ulong)(raw & ((1L << Width) - 1));
        }

        /// <summary>
        /// The shortest decimal text that parses back to the same value, e.g. "1.5" or
        /// "15.99999988".
        /// </summary>
        public override string ToString()
        {
            decimal exact = raw / Scale;
            for (int digits = 0; ; digits++)
            {
                decimal shortened = Math.Round(exact, digits, MidpointRounding.AwayFromZero);
                if ((long)Math.Round(shortened * Scale, MidpointRounding.AwayFromZero) == raw)
                {
                    return shortened.ToString(CultureInfo.InvariantCulture);
                }
            }
        }

        public static bool operator <(FixedPoint left, FixedPoint right)
        {
            return left.raw < right.raw;
        }

        public static bool operator >(FixedPoint left, FixedPoint right)
        {
            return left.raw > right.raw;
        }

        public static bool operator <=(FixedPoint left, FixedPoint right)
        {
            return left.raw <= right.raw;
        }

        public static bool operator >=(FixedPoint left, FixedPoint right)
        {
            return left.raw >= right.raw;
        }
    }

    /// <summary>
    /// 28-bit fixed point (5 integer bits, 23 fraction bits): -16 to 15.99999988.
    /// </summary>
    [Serializable]
    public class DapShortFixed : FixedPoint
    {
        public DapShortFixed()
        {
        }

        /// <summary>Raw value in steps of 1/2^23.</summary>
        public DapShortFixed(int raw)
            : base(raw)
        {
        }

        public DapShortFixed(int whole, int fraction)
            : base(whole, fraction)
        {
        }

        public DapShortFixed(string text)
            : base(text)
        {
        }

        protected override int Width
        {
            get { return 28; }
        }

        /// <summary>
        /// Number of whole divisor steps in the dividend, truncated toward zero; a count past the
        /// int range is held at its limit, which still lies outside the format's range.
        /// </summary>
        public static int operator /(DapShortFixed dividend, DapShortFixed divisor)
        {
            long count = dividend.Raw / divisor.Raw;
            return (int)Math.Max(int.MinValue, Math.Min(int.MaxValue, count));
        }

        public static DapShortFixed operator *(DapShortFixed step, int count)
        {
            return new DapShortFixed(step.Raw * count);
        }

        /// <summary>Raw value that may lie past the int range, as products do.</summary>
        private DapShortFixed(long raw)
            : base(raw)
        {
        }
    }

    /// <summary>
    /// 48-bit fixed point (25 integer bits, 23 fraction bits): -16777216 to 16777215.99999988.
    /// </summary>
    [Serializable]
    public class DapLongFixed : FixedPoint
    {
        public DapLongFixed()
        {
        }

        /// <summary>Raw value in steps of 1/2^23.</summary>
        public DapLongFixed(long raw)
            : base(raw)
        {
        }

        public DapLongFixed(long whole, int fraction)
            : base(whole, fraction)
        {
        }

        public DapLongFixed(string text)
            : base(text)
        {
        }

        protected override int Width
        {
            get { return 48; }
        }

        /// <summary>Number of whole divisor steps in the dividend, truncated toward zero.</summary>
        public static long operator /(DapLongFixed dividend, DapLongFixed divisor)
        {
            return dividend.Raw / divisor.Raw;
        }

        public static DapLongFixed operator *(DapLongFixed step, long count)
        {
            return new DapLongFixed(step.Raw * count);
        }
    }
}
