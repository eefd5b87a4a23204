/*
 * Exercises the Property class of CalteZa.Common for each of its kinds (Int, Float, Enum, Delay,
 * DapShort, DapLong): how a text value is parsed, rounded to the step and checked against the
 * limits, and which exception each kind of bad input raises. Each test builds a fresh Property and
 * sets values in an order that the assertions depend on, because every assertion sees the state
 * left by the steps before it.
 */
using System;
using CalteZa.Common;
using Xunit;

namespace CalteZa.Gde.Tests
{
    public class PropertyTests
    {
        [Fact]
        public void Int_ParsesHexRoundsToStepAndChecksRange()
        {
            // "0x1F" is read as hexadecimal, so 1*16 + 15 = 31 is stored and returned in decimal.
            Property property = new Property(Property.PropType.Int, "g", "0x1F");
            Assert.Equal("31", property.Value);

            property.IntDelta = 4;
            // -10 is not a multiple of the step 4, and the test expects the multiple -8 back.
            property.Value = "-10";
            Assert.Equal("-8", property.Value);

            // The value is brought inside 0..100 before the limits are set, since the next test
            // shows that a limit may not pass the current value.
            property.Value = "10";
            property.IntLO = 0;
            property.IntHI = 100;
            // The message names the property ("g") and both limits.
            OutOfBoundsException error = Assert.Throws<OutOfBoundsException>(() => property.Value = "105");
            Assert.Equal("g: Value not within the accepted range 0 to 100", error.Message);
            Assert.Throws<InvalidDataException>(() => property.Value = "abc");
            // An Int property takes the empty string and keeps it, unlike Float and DapLong below,
            // which reject "".
            property.Value = "";
            Assert.Equal("", property.Value);
        }

        [Fact]
        public void Int_LimitCannotPassTheCurrentValue()
        {
            Property property = new Property(Property.PropType.Int, "g", "5");
            // The current value is 5, so a low limit of 6 or a high limit of 4 would leave it
            // outside the range.
            Assert.Throws<OutOfBoundsException>(() => property.IntLO = 6);
            Assert.Throws<OutOfBoundsException>(() => property.IntHI = 4);
            property.IntHI = 10;
            // Once the high limit is 10, a step of 20 is refused.
            Assert.Throws<OutOfBoundsException>(() => property.IntDelta = 20);
            // A zero step falls back to 1.
            property.IntDelta = 0;
            property.Value = "7";
            Assert.Equal("7", property.Value);
        }

        [Fact]
        public void Float_ChecksRangeAndFormat()
        {
            // The object initializer sets the name and limits after the constructor, so the name
            // "f" is in place before any value is checked.
            Property property = new Property(Property.PropType.Float) { Name = "f", FloatLO = 0, FloatHI = 1 };
            property.Value = "0.5";
            Assert.Equal("0.5", property.Value);
            Assert.Throws<OutOfBoundsException>(() => property.Value = "1.5");
            // An empty Float value raises InvalidDataException, unlike the Int case, which keeps
            // "".
            Assert.Throws<InvalidDataException>(() => property.Value = "");
        }

        [Fact]
        public void Enum_AcceptsOnlyListedNames()
        {
            Property property = new Property(Property.PropType.Enum) { Name = "fmt" };
            property.AddEnumItem("PCM", 0);
            property.AddEnumItem("DTS16", 7);

            property.Value = "DTS16";
            Assert.Equal(7, property.GetEnumValue(property.Value));
            property.SetEnumValue(0);
            Assert.Equal("PCM", property.Value);
            // Names are compared with their case, so "pcm" does not match "PCM".
            Assert.Throws<OutOfBoundsException>(() => property.Value = "pcm");
            // A name that was never added raises ArgumentOutOfRangeException rather than giving a
            // default number.
            Assert.Throws<ArgumentOutOfRangeException>(() => property.GetEnumValue("AC3"));
        }

        [Fact]
        public void Rates_KeepOneValuePerRateUntilARateIndependentValueIsSet()
        {
            Property property = new Property(Property.PropType.Delay) { Name = "delay" };
            property.SetValue(Property.SampleRate.Rate48, "5");
            Assert.Equal("5", property.GetValue(Property.SampleRate.Rate48));

            // A rate-independent value overrides what GetValue returns for every rate, including
            // the 5 stored for Rate48.
            property.Value = "7";
            Assert.Equal("7", property.GetValue(Property.SampleRate.Rate48));
            // While a rate-independent value is set, a per-rate value cannot be stored for any
            // rate.
            Assert.Throws<ArgumentException>(() => property.SetValue(Property.SampleRate.Rate32, "1"));

            property.ClearRateIndependentValue();
            // Clearing the rate-independent value brings back the per-rate value that was stored
            // before it.
            Assert.Equal("5", property.GetValue(Property.SampleRate.Rate48));
        }

        [Fact]
        public void DapShort_ReadsDecimalAndHexRoundsToStepAndChecksRange()
        {
            Property property = new Property(Property.PropType.DapShort, "vol", "1.5");
            Assert.Equal("1.5", property.Value);
            // 0x400000 is 2^22, and reading it as 0.5 implies a scale of 2^23 raw units per 1.0.
            property.Value = "0x400000";
            Assert.Equal("0.5", property.Value);
            // -16 is accepted while 16 at 642 is refused, so the lower limit is included and the
            // upper limit lies below 16.
            property.Value = "-16";
            Assert.Equal("-16", property.Value);

            property.DapShortDelta = new DapShortFixed("0.25");
            // With a step of 0.25, 1.3 is expected to come back as 1.25.
            property.Value = "1.3";
            Assert.Equal("1.25", property.Value);
            Assert.Throws<OutOfBoundsException>(() => property.Value = "16");
            Assert.Throws<OutOfBoundsException>(() => property.Value = "512");
            Assert.Throws<FormatException>(() => property.Value = "abc");
        }

        [Fact]
        public void DapLong_RoundsToStepAndChecksRange()
        {
            // -16777216 is -2^24 and is accepted, while 2^24 = 16777216 at 656 is refused.
            Property property = new Property(Property.PropType.DapLong, "big", "-16777216");
            Assert.Equal("-16777216", property.Value);

            property.DapLongDelta = new DapLongFixed("0.5");
            property.Value = "1000.7";
            Assert.Equal("1000.5", property.Value);
            Assert.Throws<OutOfBoundsException>(() => property.Value = "16777216");
            Assert.Throws<FormatException>(() => property.Value = "");
        }

        [Fact]
        public void FixedPointStep_LargerThanTheRangeIsRefused()
        {
            Property small = new Property(Property.PropType.DapShort, "vol", "1.5");
            Assert.Throws<OutOfBoundsException>(() => small.DapShortDelta = new DapShortFixed("20"));
            // A refused step leaves the stored value as it was.
            Assert.Equal("1.5", small.Value);

            Property big = new Property(Property.PropType.DapLong, "big", "1000");
            Assert.Throws<OutOfBoundsException>(() => big.DapLongDelta = new DapLongFixed("20000000"));
            Assert.Equal("1000", big.Value);

            Property negative = new Property(Property.PropType.DapShort, "trim", "1.5")
            {
                FixLO = new DapShortFixed("-4"), FixHI = new DapShortFixed("3.875")
            };
            // A step of 5 is refused here even though the span from -4 to 3.875 is 7.875.
            Assert.Throws<OutOfBoundsException>(() => negative.DapShortDelta = new DapShortFixed("5"));
            Assert.Throws<OutOfBoundsException>(() => small.DapShortDelta = new DapShortFixed("40"));
            Assert.Equal("1.5", negative.Value);
            big.FixLO = new DapLongFixed("-1000");
            big.FixHI = new DapLongFixed("200000");
            Assert.Throws<OutOfBoundsException>(() => big.DapLongDelta = new DapLongFixed("300000"));
        }

        [Fact]
        public void CopyAndCopyValues_TakeOverEveryField()
        {
            // The object initializer sets IntHI and Hidden after the constructor has stored "3";
            // the high limit of 10 stays above that value.
            Property source = new Property(Property.PropType.Int, "gain", "3") { IntHI = 10, Hidden = true };
            Property copy = source.Copy();
            Property target = new Property(Property.PropType.Float, "other", "5");
            // The target starts as a Float named "other", so the loop checks that CopyValues
            // replaces its name, type and value too.
            target.CopyValues(source);

            foreach (Property property in new[] { copy, target })
            {
                Assert.Equal("gain", property.Name);
                Assert.Equal(Property.PropType.Int, property.Type);
                Assert.Equal("3", property.Value);
                Assert.Equal(10, property.IntHI);
                Assert.True(property.Hidden);
                // The test expects InstanceNumber to be -1 on both the copy and the target.
                Assert.Equal(-1, property.InstanceNumber);
            }
        }
    }
}
