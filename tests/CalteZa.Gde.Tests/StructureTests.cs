/*
 * Tests for EnumList name lookup, StructureNode's text listing and rate check, and an
 * XmlSerializer round trip of a ProcessFlowStructure. MultiplierNode builds the shared node: one
 * visible and one hidden int property, plus a delay with values at three rates, while the node
 * supports only 44.1 and 48 kHz. The round trip compares listings before and after, so it relies
 * on the listing format checked in the test above it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using CalteZa.Common.Enums;
using Xunit;

namespace CalteZa.Gde.Tests
{
    public class StructureTests
    {
        private static StructureNode MultiplierNode()
        {
            // Rate96 is left unset, so the 96 kHz delay value is stored but left out of the
            // listing.
            StructureNode node = new StructureNode { LabelText = "Mul1", ComponentId = "Mpy", Rate44 = true, Rate48 = true };
            node.DesignProperties.Add(new Property(Property.PropType.Int, "gain", "3"));
            // Hidden properties are expected to be left out of PrintListing.
            node.DesignProperties.Add(new Property(Property.PropType.Int, "secret", "1") { Hidden = true });
            Property delay = new Property(Property.PropType.Delay) { Name = "delay" };
            delay.SetValue(Property.SampleRate.Rate44, "10");
            delay.SetValue(Property.SampleRate.Rate48, "12");
            delay.SetValue(Property.SampleRate.Rate96, "20");
            node.RuntimeProperties.Add(delay);
            return node;
        }

        [Fact]
        public void EnumList_LooksEntriesUpByName()
        {
            EnumList list = new EnumList { new EnumEntry("A", 1), new EnumEntry("B", 2) };

            Assert.True(list.Contains("B"));
            Assert.Equal(1, list.IndexOf("B"));
            Assert.Equal(2, list.GetValue("B"));
            // IndexOf(name, start, count) searches only that window. Start 0 with count 1 covers
            // "A" alone, so "B" gives -1.
            Assert.Equal(-1, list.IndexOf("B", 0, 1));
            Assert.Equal(-1, list.IndexOf("Z"));
            // Unlike IndexOf, which returns -1, GetValue throws for an unknown name.
            Assert.Throws<ArgumentOutOfRangeException>(() => list.GetValue("Z"));
        }

        [Fact]
        public void StructureNode_ListsVisiblePropertiesAndSupportedRates()
        {
            StructureNode node = MultiplierNode();

            // Expected listing: a header with the label and 80 '=' signs, then the ComponentId
            // after "ComponentVersion:". Next come the design and runtime sections, each ending in
            // a blank line. The delay shows 48 kHz before 44.1 kHz and omits 96 kHz. The trailing
            // empty entry makes the text end with a newline.
            string expected = string.Join(Environment.NewLine,
                "Component name: Mul1", new string('=', 80), "ComponentVersion: Mpy", "",
                "[Design properties]", "gain: 3", "",
                "[Runtime properties]", "delay: 12 (48kHz), 10 (44.1kHz)", "");
            Assert.Equal(expected, node.PrintListing());
            // RateAll is expected to count as supported, while Rate96 is not.
            Assert.True(node.IsSupportedRate(Property.SampleRate.RateAll));
            Assert.False(node.IsSupportedRate(Property.SampleRate.Rate96));
        }

        [Fact]
        public void ProcessFlowStructure_RoundTripsThroughXml()
        {
            ProcessFlowStructure structure = new ProcessFlowStructure();
            StructureNode node = MultiplierNode();
            node.CurrentTarget = TargetType.Device;
            // Added third, so after loading it is DesignProperties[2], and its string "0.75" must
            // come back unchanged.
            node.DesignProperties.Add(new Property(Property.PropType.DapShort, "vol", "0.75"));
            structure.SymbolNodes.Add(node);
            structure.LinkNodes.Add(new StructureLink { FromSymbol = "$1", ToSymbol = "$2", Points = new[] { new PointF(1, 2) } });
            structure.Model.Bounds = new RectangleF(0, 0, 640, 480);

            XmlSerializer serializer = new XmlSerializer(typeof(ProcessFlowStructure));
            StringWriter writer = new StringWriter();
            serializer.Serialize(writer, structure);
            ProcessFlowStructure loaded = (ProcessFlowStructure)serializer.Deserialize(new StringReader(writer.ToString()));

            StructureNode loadedNode = loaded.SymbolNodes[0];
            // CurrentTarget is written as the element current_target, with the enum value spelled
            // by name.
            Assert.Contains("<current_target>Device</current_target>", writer.ToString());
            Assert.Equal(TargetType.Device, loadedNode.CurrentTarget);
            // Comparing listings checks the label, id, supported rates, visible values and
            // hidden-property exclusion in one step.
            Assert.Equal(node.PrintListing(), loadedNode.PrintListing());
            Assert.Equal("0.75", loadedNode.DesignProperties[2].Value);
            Assert.Equal("$2", loaded.LinkNodes[0].ToSymbol);
            Assert.Equal(new PointF(1, 2), loaded.LinkNodes[0].Points[0]);
            Assert.Equal(640, loaded.Model.Bounds.Width);
        }
    }
}
