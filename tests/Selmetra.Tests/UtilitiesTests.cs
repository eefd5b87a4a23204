/*
 * Checks the helper classes. History keeps recent items in order. StatisticsCalculator gives
 * running statistics. ExtendedMath rounds to nice numbers and clips values. XmlUtilities stores
 * points under XPath-like paths. FileUtilities reports problems before a save. MarkerLine turns a
 * line into the pixel points that lie on the canvas. Each test builds its own objects; the file
 * test works in a throwaway folder that it deletes afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.SmartView.Components;
using Xunit;

namespace Selmetra.Tests
{
    public class UtilitiesTests
    {
        [Fact]
        public void History_keeps_latest_first_without_repeats_up_to_its_depth()
        {
            // Depth 3 holds at most three items.
            IHistory<string> h = new History<string>(3);
            // Trace: a; b a; c b a; the repeated a moves to the front as a c b; the empty string
            // is not added; d pushes b out, leaving d a c.
            foreach (string s in new[] { "a", "b", "c", "a", "", "d" })
            {
                h.AddItem(s);
            }
            Assert.Equal(new[] { "d", "a", "c" }, h.ToArray());
            Assert.Equal("d", h.LastItem);
            ((IHistory)h).HistoryDepth = 1;
            Assert.Equal(1, ((IHistory)h).Count);
        }

        [Fact]
        public void StatisticsCalculator_computes_min_max_average_and_sample_deviation()
        {
            StatisticsCalculator c = new StatisticsCalculator();
            c.AddDatum(2);
            c.AddDatum(4);
            Assert.Equal(2, c.Min);
            Assert.Equal(4, c.Max);
            Assert.Equal(3, c.Avg);
            // The sample deviation divides by n - 1: the mean is 3, the squared deviations sum to
            // 1 + 1 = 2, divided by 1 and rooted this gives the square root of 2.
            Assert.Equal(Math.Sqrt(2), c.Stdev, 9);
            c.ResetData();
            c.AddDatum(10);
            Assert.Equal(10, c.Min);
            Assert.Equal(10, c.Avg);
            // A single datum gives a deviation of 0 rather than dividing by n - 1 = 0.
            Assert.Equal(0, c.Stdev);
            // Ten equal values whose variance rounds below zero.
            c.ResetData();
            for (int i = 0; i < 10; i++)
                c.AddDatum(80.1);
            // A square root of that small negative variance would give NaN; the expected result is
            // 0.
            Assert.Equal(0, c.Stdev);
        }

        [Fact]
        public void ExtendedMath_makes_nice_numbers_in_every_mode()
        {
            // 347 lies between the nice numbers 200 and 500 and is nearer 200 (147 against 153).
            // Ceil goes to 500 and Floor to 200.
            Assert.Equal(200, ExtendedMath.MakeNiceNumber(347), 9);
            Assert.Equal(500, ExtendedMath.MakeNiceNumber(347, ExtendedMath.RoundMode.Ceil), 9);
            Assert.Equal(200, ExtendedMath.MakeNiceNumber(347, ExtendedMath.RoundMode.Floor), 9);
            // For negatives, Ceil rounds towards zero (-200) and Floor away from it (-500).
            Assert.Equal(-200, ExtendedMath.MakeNiceNumber(-347, ExtendedMath.RoundMode.Ceil), 9);
            Assert.Equal(-500, ExtendedMath.MakeNiceNumber(-347, ExtendedMath.RoundMode.Floor), 9);
            // Large and Small pick the larger and the smaller nice number: 0.5 and 0.2 for 0.347.
            Assert.Equal(0.5, ExtendedMath.MakeNiceNumber(0.347, ExtendedMath.RoundMode.Large), 9);
            Assert.Equal(0.2, ExtendedMath.MakeNiceNumber(0.347, ExtendedMath.RoundMode.Small), 9);
            // AnyDigit keeps one significant digit of any value, so 3.4 becomes 3; zero stays
            // zero.
            Assert.Equal(3, ExtendedMath.MakeNiceNumber(3.4, ExtendedMath.AnyDigit), 9);
            Assert.Equal(0, ExtendedMath.MakeNiceNumber(0));
            Assert.Equal(5, ExtendedMath.Clip(9, 0, 5));
            // When the lower bound (7) is above the upper (5), the upper bound wins.
            Assert.Equal(5, ExtendedMath.Clip(1, 7, 5));
        }

        [Fact]
        public void XmlUtilities_creates_paths_and_round_trips_points()
        {
            XmlDocument doc = new XmlDocument();
            // SetPoint creates the missing elements along the path; the second call overwrites the
            // same node's values, so it still has only two attributes.
            XmlUtilities.SetPoint(doc, "settings/window/location", new Point(3, 4));
            XmlUtilities.SetPoint(doc, "settings/window/location", new Point(5, -6));
            Assert.Equal(new Point(5, -6), XmlUtilities.GetPoint(doc, "settings/window/location"));
            Assert.Equal(2, XmlUtilities.GetNode(doc, "settings/window/location").Attributes.Count);
            // A missing path reads as the point (0, 0).
            Assert.Equal(new Point(0, 0), XmlUtilities.GetPoint(doc, "settings/missing"));
            // The parent of a top-level path is empty, the child name is the last segment, and a
            // null document has no nodes.
            Assert.Equal("", XmlUtilities.GetXPathParent("/a"));
            Assert.Equal("c", XmlUtilities.GetChildNodeName("a/b/c"));
            Assert.False(XmlUtilities.NodeExists(null, "a"));
        }

        [Fact]
        public void FileUtilities_reports_save_issues()
        {
            // A unique folder, so no other run's files change what is reported.
            string dir = Path.Combine(Path.GetTempPath(), "selmetra-save-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // A free path reports None, and the check itself creates no file.
                Assert.Equal(FileUtilities.ImageSaveIssues.None, FileUtilities.CheckForSaveIssues(Path.Combine(dir, "a.is2")));
                Assert.Empty(Directory.GetFiles(dir));
                // A path whose folder does not exist is reported as such.
                Assert.Equal(FileUtilities.ImageSaveIssues.PathDoesNotExist, FileUtilities.CheckForSaveIssues(Path.Combine(dir, "no", "a.is2")));
                string readOnly = Path.Combine(dir, "b.is2");
                File.WriteAllText(readOnly, "x");
                File.SetAttributes(readOnly, FileAttributes.ReadOnly);
                Assert.Equal(FileUtilities.ImageSaveIssues.ReadOnly, FileUtilities.CheckForSaveIssues(readOnly));
                // The attribute is cleared so the folder can be deleted in the finally block.
                File.SetAttributes(readOnly, FileAttributes.Normal);
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void MarkerLine_traces_lines_inside_the_canvas()
        {
            // Only GetLinePoints is used here, so nulls and empty rectangles are enough to
            // construct the line.
            MarkerLine line = new MarkerLine(null, null, null, TemperatureUnit.Celsius, new RectangleF(), new RectangleF());
            // From (0, 0) to (4, 2) there is one point per x step, with y rounded half up: 0, 0.5
            // to 1, 1, 1.5 to 2, 2.
            Assert.Equal(new[] { new Point(0, 0), new Point(1, 1), new Point(2, 1), new Point(3, 2), new Point(4, 2) },
                line.GetLinePoints(0, 0, 4, 2, 10, 10));
            // Drawn right to left, the points come out left to right.
            Assert.Equal(new Point(0, 0), line.GetLinePoints(4, 2, 0, 0, 10, 10)[0]);
            // A steep line running off the canvas is cut at its border.
            List<Point> steep = line.GetLinePoints(5, -3, 5, 20, 10, 10);
            // On a 10 x 10 canvas, the line at x = 5 from y = -3 to 20 keeps only y = 0 to 9,
            // giving ten points.
            Assert.Equal(10, steep.Count);
            Assert.All(steep, p => Assert.Equal(5, p.X));
            // A line whose start and end are the same gives one point.
            Assert.Single(line.GetLinePoints(2, 2, 2, 2, 10, 10));
        }
    }
}
