/*
 * Builds two categories with TwoCategories: Weather, with a category type and two items (one text
 * holding XML-special characters), and Parts, with one checked item. The file test saves them and
 * reads them back through the Xml property. The collection tests subscribe after the fixture is
 * built, so building it records no events.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Selmetra.Thermography.SmartView.Components;
using Xunit;

namespace Selmetra.Tests
{
    /// <summary>
    /// Annotations with its categories and items: the file they are saved to and read from, and
    /// the insert, remove and move rules of the two collections.
    /// </summary>
    public class AnnotationTests
    {
        private static AnnotationItem Item(string text, bool isChecked)
        {
            return new AnnotationItem { Text = text, IsChecked = isChecked };
        }

        private static Annotations TwoCategories()
        {
            Annotations annotations = new Annotations();
            // The type is set only on Weather, so the read-back can show it does not spill onto
            // Parts.
            AnnotationCategory weather = new AnnotationCategory { Name = "Weather", CategoryType = "one" };
            weather.AnnotationItems.Insert(0, Item("Sunny", false));
            // The '&' and '<' check that saving escapes item text and reading restores it.
            weather.AnnotationItems.Insert(1, Item("Cloudy & <wet>", true));
            AnnotationCategory parts = new AnnotationCategory { Name = "Parts" };
            parts.AnnotationItems.Insert(0, Item("Motor", true));
            annotations.Categories.Add(weather);
            annotations.Categories.Add(parts);
            return annotations;
        }

        [Fact]
        public void SavedAnnotationsAreReadBackFromTheFile()
        {
            string path = Path.GetTempFileName();
            TwoCategories().Save(path, false, false);

            // Read back as the control's Open does: Unicode text into the Xml property.
            Annotations read = new Annotations();
            // Encoding.Unicode is UTF-16 little-endian; the test expects Save to write a file
            // readable that way.
            read.Xml = File.ReadAllText(path, Encoding.Unicode);

            Assert.Equal(new[] { "Weather", "Parts" }, read.Categories.Select(c => c.Name));
            Assert.Equal("one", read["Weather"].CategoryType);
            Assert.NotEqual("one", read["Parts"].CategoryType);
            Assert.Equal(new[] { "Sunny", "Cloudy & <wet>" }, read["Weather"].AnnotationItems.Select(i => i.Text));
            Assert.Equal(new[] { false, true }, read["Weather"].AnnotationItems.Select(i => i.IsChecked));
            Assert.True(read["Parts"].AnnotationItems.Single().IsChecked);
            // Lookup by name is case-sensitive, so "weather" finds nothing.
            Assert.Null(read["weather"]);
        }

        [Fact]
        public void AFileThatIsNotAnAnnotationsFileGivesNoCategories()
        {
            Annotations annotations = TwoCategories();
            // Text that is no XML throws before anything is cleared.
            Assert.ThrowsAny<XmlException>(() => annotations.Xml = "Sunny, Cloudy");
            Assert.Equal(2, annotations.Categories.Count);

            // XML with another root replaces the categories by none.
            annotations.Xml = "<markers><anncat name=\"Weather\"/></markers>";
            Assert.Empty(annotations.Categories);
        }

        [Fact]
        public void CategoryCollectionRaisesAddAndRemoveButNotMove()
        {
            Annotations annotations = TwoCategories();
            List<string> events = new List<string>();
            annotations.CategoryAdded += (s, e) => events.Add("added " + ((AnnotationCategory)s).Name);
            annotations.CategoryRemoved += (s, e) => events.Add("removed " + ((AnnotationCategory)s).Name);
            // The sender here is the changed item, not the category; its ToString is expected to
            // give the full type name.
            annotations.CategoryChanged += (s, e) => events.Add("changed " + s);
            AnnotationCategory weather = annotations["Weather"];
            AnnotationCategory parts = annotations["Parts"];

            // Moving the first up or the last down is a no-op and does not throw.
            annotations.Categories.MoveUp(weather);      // first stays first
            annotations.Categories.MoveDown(parts);      // last stays last
            Assert.Equal(new[] { weather, parts }, annotations.Categories);
            annotations.Categories.MoveDown(weather);
            Assert.Equal(new[] { parts, weather }, annotations.Categories);
            // Moves raise no events.
            Assert.Empty(events);

            // An added category is hooked: a change to one of its items is a category change.
            AnnotationCategory tools = new AnnotationCategory { Name = "Tools" };
            // Inserting hooks the category, so the item inserted next raises CategoryChanged.
            annotations.Categories.Insert(1, tools);
            tools.AnnotationItems.Insert(0, Item("Ladder", false));
            Assert.Equal(new[] { parts, tools, weather }, annotations.Categories);
            // With three entries, index 5 is past the end and throws.
            Assert.Throws<ArgumentOutOfRangeException>(() => annotations.Categories.Insert(5, new AnnotationCategory()));

            // Removing an equal copy removes nothing: entries are found by reference.
            annotations.Categories.Remove(tools.Clone);
            annotations.Categories.Remove(tools);
            // Removal unhooks the category, so renaming it raises nothing.
            tools.Name = "Unhooked";
            Assert.Equal(new[] { "added Tools", "changed Selmetra.Thermography.SmartView.Components.AnnotationItem", "removed Tools" }, events);
            Assert.Equal(new[] { parts, weather }, annotations.Categories);
        }

        [Fact]
        public void ItemCollectionRaisesTheCategorysItemEvents()
        {
            AnnotationCategory weather = TwoCategories()["Weather"];
            AnnotationItem sunny = weather.AnnotationItems.First();
            AnnotationItem cloudy = weather.AnnotationItems.Last();
            List<string> events = new List<string>();
            weather.ItemAdded += (s, e) => events.Add("added " + ((AnnotationItem)s).Text);
            weather.ItemRemoved += (s, e) => events.Add("removed " + ((AnnotationItem)s).Text);
            weather.ItemChanged += (s, e) => events.Add("changed " + ((AnnotationItem)s).Text);

            // MoveDown on the last item does nothing; MoveUp then puts Cloudy before Sunny.
            weather.AnnotationItems.MoveDown(cloudy);
            weather.AnnotationItems.MoveUp(cloudy);
            Assert.Equal(new[] { cloudy, sunny }, weather.AnnotationItems);
            // Changing an item still in the category raises ItemChanged.
            sunny.IsChecked = true;
            weather.AnnotationItems.Remove(sunny);
            sunny.Text = "Gone";                         // no longer in the category: no event
            weather.AnnotationItems.Insert(1, Item("Fog", false));
            // Clear raises ItemRemoved for each item in list order.
            weather.AnnotationItems.Clear();

            Assert.Equal(new[] { "changed Sunny", "removed Sunny", "added Fog", "removed Cloudy & <wet>", "removed Fog" }, events);
            Assert.Empty(weather.AnnotationItems);
        }
    }
}
