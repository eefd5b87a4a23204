/*
 * Tests for loading component descriptors through ComponentFactory and for writing them with
 * ComponentSerialize. A factory is pointed at a folder, Build(id) loads a descriptor, and the
 * result is read from factory.Component. The serialize test writes XML and loads it back by
 * placing it at folder/Gain/Gain.xml. Find reads properties from both lists that Build fills.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace CalteZa.Gde.Tests
{
    public class ComponentTests
    {
        /// <summary>
        /// The "components" folder beside the test output; the first two tests expect it to hold an
        /// "Mpy" descriptor.
        /// </summary>
        private static readonly string SampleFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "components");

        /// <summary>
        /// Design properties are searched before runtime ones, so a name present in both gives the
        /// design one. If no property has the name, First throws InvalidOperationException, and the
        /// test fails with that instead of an assertion.
        /// </summary>
        private static Property Find(Component component, string name)
        {
            return component.DesignProperties.Concat(component.RuntimeProperties).First(p => p.Name == name);
        }

        [Fact]
        public void Build_LoadsTheSampleDescriptor()
        {
            ComponentFactory factory = new ComponentFactory(SampleFolder);
            factory.Build("Mpy");
            Component component = factory.Component;

            Assert.Equal("Multiplier", component.ComponentName);
            Assert.Equal(3, component.Revision);
            Assert.Equal(2, component.Connectors.Count);
            Assert.Equal("16", Find(component, "gain").Value);
            // GetEnumValue maps an enum item's name to its number; the sample expects DTS16 to map
            // to 7.
            Assert.Equal(7, Find(component, "fmt").GetEnumValue("DTS16"));
            Assert.Equal("0.5", Find(component, "vol").Value);
            // A delay property keeps one value per sample rate, and GetValue picks the 48 kHz one.
            Assert.Equal("12", Find(component, "delay").GetValue(Property.SampleRate.Rate48));
        }

        [Fact]
        public void Build_MissingDescriptorThrowsAndKeepsTheLastComponent()
        {
            ComponentFactory factory = new ComponentFactory(SampleFolder);
            factory.Build("Mpy");
            Component loaded = factory.Component;

            // ThrowsAny also accepts subclasses such as FileNotFoundException. The next line
            // checks that a failed Build leaves the previously built component in place.
            Assert.ThrowsAny<IOException>(() => factory.Build("Missing"));
            Assert.Same(loaded, factory.Component);
        }

        [Fact]
        public void Serialize_PrunesFieldsByTypeAndLoadsBack()
        {
            Component component = new Component { ComponentId = "Gain", ComponentName = "Gain" };
            component.DesignProperties.Add(new Property(Property.PropType.Int, "gain", "0x10"));
            Property format = new Property(Property.PropType.Enum) { Name = "fmt" };
            format.AddEnumItem("PCM", 0);
            format.Value = "PCM";
            component.DesignProperties.Add(format);

            StringWriter writer = new StringWriter();
            ComponentSerialize.Serialize(writer, component);
            string xml = writer.ToString();

            Assert.Contains("encoding=\"utf-8\"", xml.Split('\n')[0]);
            Assert.Contains("<value>16</value>", xml);
            // Splitting on a tag and skipping the first piece counts its occurrences. With one Int
            // and one Enum property, each type's fields appear exactly once, and no float or
            // fixed-point fields are written.
            Assert.Single(xml.Split(new[] { "<min_int_val>" }, StringSplitOptions.None).Skip(1));
            Assert.Single(xml.Split(new[] { "<enumnames>" }, StringSplitOptions.None).Skip(1));
            Assert.DoesNotContain("min_float_val", xml);
            Assert.DoesNotContain("min_fix_val", xml);

            // A GUID-named temp folder keeps runs from sharing files.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Gain"));
            File.WriteAllText(Path.Combine(folder, "Gain", "Gain.xml"), xml);
            ComponentFactory factory = new ComponentFactory(folder);
            factory.Build("Gain");
            // The folder can be deleted before the assertions because Build has already read the
            // descriptor into factory.Component.
            Directory.Delete(folder, true);
            Assert.Equal("16", Find(factory.Component, "gain").Value);
            Assert.Equal("PCM", Find(factory.Component, "fmt").Value);
        }
    }
}
