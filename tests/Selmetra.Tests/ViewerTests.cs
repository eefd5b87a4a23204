/*
 * Exercises the viewer's GridImage, an image read from a whitespace-separated text grid of Celsius
 * values, through the library's WinForms controls and marker classes. Each test loads a fresh
 * image with Load and wires a control to it through the control's interface property. It then
 * either adds markers or changes a named child control found with Child, and checks readings
 * computed by hand from the 4 x 4 grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;
using Selmetra.Thermography.SmartView.Components;
using Selmetra.Viewer;
using Xunit;

namespace Selmetra.Tests
{
    /// <summary>
    /// The viewer's host image (examples/Selmetra.Viewer) handed to the library's controls.
    /// </summary>
    public class ViewerTests
    {
        // Coldest pixel (0,0) = 10, hottest (3,3) = 40.
        private const string Grid = "10 11 12 13\n14 15 16 17\n18 19 20 21\n30 31 32 40\n";

        private static GridImage Load()
        {
            // A temporary file is used because GridImage is built from a path.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, Grid);
            GridImage image = new GridImage(path);
            // The file is removed once the constructor returns, so the tests rely on the image
            // having read it already.
            File.Delete(path);
            return image;
        }

        private static T Child<T>(Control parent, string name) where T : Control
        {
            // Find with true searches nested controls as well. Single throws when the name matches
            // no control or more than one, so a renamed or duplicated child fails the test at
            // once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// The relative rectangle is the absolute one divided by the grid's 4-pixel size: 1 / 4 =
        /// 0.25 and 1.6 / 4 = 0.4.
        /// </summary>
        private static MarkerRectangle Rectangle(GridImage image)
        {
            // Pixels x 1..2, y 1..2 of the 4 x 4 grid: 15, 16, 19, 20.
            return new MarkerRectangle(image.AccurateRange, image.ApproximateRange, image.CalculationsRange, TemperatureUnit.Celsius,
                new RectangleF(1, 1, 1.6f, 1.6f), new RectangleF(0.25f, 0.25f, 0.4f, 0.4f));
        }

        [Fact]
        public void RectangleMarkerGetsTheGridsReadingsAndTheTableShowsThem()
        {
            GridImage image = Load();
            MarkerDataCtrl table = new MarkerDataCtrl();
            table.TemperatureUnit = TemperatureUnit.Celsius;
            // The table is attached before the marker is added, so the row below comes from the
            // image reporting the new marker.
            table.MarkersInterface = image;

            MarkerRectangle marker = Rectangle(image);
            image.AddMarker(marker);

            // Minimum 15 and maximum 20 of the four cells; the average is (15 + 16 + 19 + 20) / 4
            // = 70 / 4 = 17.5.
            Assert.Equal(15, marker.TempRange.Min.Celsius, 6);
            Assert.Equal(20, marker.TempRange.Max.Celsius, 6);
            Assert.Equal(17.5, marker.AverageTemp.Celsius, 6);
            // The table's first child is taken as its list; Single requires exactly one row,
            // tagged with the marker itself.
            ListViewItem row = ((ListView)table.Controls[0]).Items.Cast<ListViewItem>().Single();
            Assert.Same(marker, row.Tag);
            // Columns 3, 4 and 5 must match the marker's own minimum, average and maximum,
            // formatted with the same unit and ranges.
            Assert.Equal(marker.TempRange.Min.ToString(TemperatureUnit.Celsius, image.AccurateRange, image.ApproximateRange, false), row.SubItems[3].Text);
            Assert.Equal(marker.AverageTemp.ToString(TemperatureUnit.Celsius, image.AccurateRange, image.ApproximateRange, false), row.SubItems[4].Text);
            Assert.Equal(marker.TempRange.Max.ToString(TemperatureUnit.Celsius, image.AccurateRange, image.ApproximateRange, false), row.SubItems[5].Text);

            // The exported grid holds the marker's own cells.
            MemoryStream exported = new MemoryStream();
            // Disposing the writer flushes it into the stream; MemoryStream.ToArray still works
            // after the stream is closed.
            using (StreamWriter writer = new StreamWriter(exported))
            {
                marker.ExportData('\t', TemperatureUnit.Celsius, writer, null, null, null, null, null, null, null, null, "Points");
            }
            Assert.Contains("R1\t15.0\t16.0" + Environment.NewLine + "R2\t19.0\t20.0", System.Text.Encoding.UTF8.GetString(exported.ToArray()));

            // Ellipses and polygons read the cells inside them: an ellipse over the whole grid
            // leaves out the four corners (sum 93 of 319), a triangle on the top-left corner holds
            // 10, 11, 12, 14, 15 and 18.
            MarkerEllipse ellipse = new MarkerEllipse(image.AccurateRange, image.ApproximateRange, image.CalculationsRange, TemperatureUnit.Celsius,
                new RectangleF(0, 0, 4, 4), new RectangleF(0, 0, 1, 1));
            image.AddMarker(ellipse);
            // The grid sums to 46 + 62 + 78 + 133 = 319 and its corners to 10 + 13 + 30 + 40 = 93,
            // leaving 226 over 12 cells, about 18.83.
            Assert.Equal((319 - 93) / 12.0, ellipse.AverageTemp.Celsius, 6);
            MarkerPolygon triangle = new MarkerPolygon(image.AccurateRange, image.ApproximateRange, image.CalculationsRange, TemperatureUnit.Celsius);
            foreach (PointF corner in new[] { new PointF(0, 0), new PointF(0.9f, 0), new PointF(0, 0.9f) })
                triangle.Points.Add(corner);
            // The polygon is closed before it is added, so its readings cover the enclosed area.
            triangle.CompletePolygon = true;
            image.AddMarker(triangle);
            // 10 + 11 + 12 + 14 + 15 + 18 = 80 over six cells.
            Assert.Equal(80 / 6.0, triangle.AverageTemp.Celsius, 6);
        }

        [Fact]
        public void HotAndColdMarkersLandOnTheHottestAndColdestPixels()
        {
            GridImage image = Load();
            MarkersCtrl markersCtrl = new MarkersCtrl();
            markersCtrl.MarkersInterface = image;

            // Ticking the boxes is what creates the hot and cold markers; the two Single calls
            // below require exactly one of each.
            Child<CheckBox>(markersCtrl, "showHotPointCheckBox").Checked = true;
            Child<CheckBox>(markersCtrl, "showColdPointCheckBox").Checked = true;

            MarkerHot hot = image.Markers.OfType<MarkerHot>().Single();
            MarkerCold cold = image.Markers.OfType<MarkerCold>().Single();
            Size size;
            // Each cursor covers a single sensor point, the grid's extreme cell.
            Assert.Equal(new Point(3, 3), image.GetAllSensorPoints(hot, out size).Single());
            Assert.Equal(new Point(0, 0), image.GetAllSensorPoints(cold, out size).Single());
            Assert.Equal(40, hot.AverageTemp.Celsius, 6);
            Assert.Equal(10, cold.AverageTemp.Celsius, 6);

            // With the cold spot as the delta reference, the hot spot's label shows the 30 °C
            // difference, 54 °F; a reference not yet placed, without a reading, leaves the spot's
            // own temperature.
            image.DeltaTRefMarker = cold;
            hot.TemperatureUnit = TemperatureUnit.Fahrenheit;
            hot.DisplayTemperatureOnLabel = true;
            // 40 - 10 = 30 °C, and a difference of 30 °C is 30 × 1.8 = 54 °F; F2 formatting
            // follows the current culture.
            Assert.Equal(hot.deltaSymbol + 54.0.ToString("F2"), hot.Label.Text);
            // This point is never added to the image, so it has no reading.
            image.DeltaTRefMarker = new MarkerPoint(image.AccurateRange, image.ApproximateRange, image.CalculationsRange,
                TemperatureUnit.Celsius, PointF.Empty, PointF.Empty);
            // The label is rebuilt explicitly before it is read.
            hot.SetLabelText();
            Assert.Equal(hot.Temperature.ToString(TemperatureUnit.Fahrenheit, hot.AccurateRange, hot.ApproximateRange, false), hot.Label.Text);
            // A label never given text is copied without one.
            Assert.Null(((MarkerText)new MarkerText().Clone).Text);

            // Over the frames of a recording the cursors take each frame's hottest and coldest
            // pixel, and the calibration range spans all frames (1 to 50 °C, 10 °C wider).
            string path = Path.GetTempFileName();
            // A blank line separates frames: frame one is 10 20 / 30 40 and frame two is 50 5 / 1
            // 2.
            File.WriteAllText(path, "10 20\n30 40\n\n50 5\n1 2\n");
            GridImage movie = new GridImage(path);
            movie.AddHotMarker();
            movie.AddColdMarker();
            MarkersCollection collection = movie.GetMarkersCollection();
            // One row per marker and one column per frame.
            float[][] trend = { new float[2], new float[2] };
            collection.GetMarkerStatistics(new[] { collection.GetStdMarker(IR_MARKER_TYPE.IR_HOT), collection.GetStdMarker(IR_MARKER_TYPE.IR_COLD) },
                new[] { MarkerStatisticType.Average, MarkerStatisticType.Average }, 1, trend);
            // The hot cursor gives 40 in frame one and 50 in frame two; the cold cursor gives 10
            // and 1.
            Assert.Equal(new float[] { 40, 50 }, trend[0]);
            Assert.Equal(new float[] { 10, 1 }, trend[1]);
            // The hottest value over all frames is 50, and the range reaches 10 °C above it.
            Assert.Equal(60, movie.CalculationsRange.Max.Celsius, 6);
        }

        [Fact]
        public void PaletteScaleAndImageColoursFollowAChangedSpan()
        {
            GridImage image = Load();
            TemperatureCtrl maxCtrl = new TemperatureCtrl();
            maxCtrl.TemperatureUnit = TemperatureUnit.Celsius;
            maxCtrl.TemperatureLimits = image.PaletteLimits;
            maxCtrl.Temperature = image.Palette.Range.Max;
            // The colour of the 40 °C maximum is taken before the span changes.
            Color hottest = image.GetColorFromTemp(image.TempRange.Max);
            Bitmap scaleBefore = (Bitmap)image.GetPaletteScaleImage(TemperatureUnit.Celsius);
            // At first, pixel (1,1) at 15 °C is not drawn in the maximum colour.
            Assert.NotEqual(hottest, ((Bitmap)image.MainImage).GetPixel(1, 1));

            // The pointer's spin box sets the palette maximum to pixel (1,1)'s 15 °C.
            ((NumericUpDown)maxCtrl.Controls[0]).Value = 15;

            Assert.Equal(15, image.Palette.Range.Max.Celsius, 6);
            // With the span's top lowered to 15 °C, pixel (1,1) now takes the colour that 40 °C
            // had.
            Assert.Equal(hottest, ((Bitmap)image.MainImage).GetPixel(1, 1));
            Bitmap scaleAfter = (Bitmap)image.GetPaletteScaleImage(TemperatureUnit.Celsius);
            bool differs = false;
            // The scan stops at the first differing pixel. It assumes the new scale is no larger
            // than the old one, since GetPixel throws outside the old bitmap.
            for (int y = 0; y < scaleAfter.Height && !differs; y++)
                for (int x = 0; x < scaleAfter.Width && !differs; x++)
                    differs = scaleAfter.GetPixel(x, y) != scaleBefore.GetPixel(x, y);
            Assert.True(differs);
        }

        [Fact]
        public void EmissivityEditReachesTheMarkers()
        {
            GridImage image = Load();
            EmissivityCtrl emissivityCtrl = new EmissivityCtrl();
            emissivityCtrl.TemperatureUnit = TemperatureUnit.Celsius;
            emissivityCtrl.EmissivityInterface = image;
            MarkerRectangle marker = Rectangle(image);
            image.AddMarker(marker);

            Child<NumericUpDown>(emissivityCtrl, "emissivitySpinCtrl").Value = 0.80m;

            Assert.Equal(0.80m, image.Emissivity.Value);
            // The marker follows the image's emissivity without being edited itself.
            Assert.Equal(0.80m, marker.Emissivity.Value);
            // Below the 20 °C background a grey body is colder than its apparent 15 °C.
            Assert.True(marker.TempRange.Min.Celsius < 15);
            // The marker's minimum must equal the image's own conversion of that pixel under the
            // new emissivity.
            Assert.Equal(image.GetTemperature(0, 1, 1).Celsius, marker.TempRange.Min.Celsius, 6);

            // The marker's own emissivity, as its property dialog sets it, gives its readings.
            marker.Emissivity.Value = 0.50m;
            // The second overload is given emissivity 0.50 and the 20 °C background, matching the
            // marker's own setting.
            Assert.Equal(image.GetTemperature(0, 1, 1, 0.50, 20).Celsius, marker.TempRange.Min.Celsius, 6);
        }

        [Fact]
        public void TypedEmissivityAboveTheRangeIsClippedToOne()
        {
            GridImage image = Load();
            EmissivityCtrl emissivityCtrl = new EmissivityCtrl();
            emissivityCtrl.EmissivityInterface = image;
            // Starting at 0.90 makes the clip to 1.00 visible.
            image.Emissivity.Value = 0.90m;
            NumericUpDown spin = Child<NumericUpDown>(emissivityCtrl, "emissivitySpinCtrl");

            spin.Text = "1.5";
            // Typing only sets Text; reading Value makes NumericUpDown parse the text and clamp it
            // to its Maximum, which is 1.00 here.
            decimal shown = spin.Value;

            Assert.Equal(1.00m, shown);
            // The clamped value reaches the image as well.
            Assert.Equal(1.00m, image.Emissivity.Value);
        }

        [Fact]
        public void LineProfileCarriesTheGridsValues()
        {
            GridImage image = Load();
            // Row 1 from x = 0 to x = 3.
            MarkerLine line = new MarkerLine(image.AccurateRange, image.ApproximateRange, image.CalculationsRange, TemperatureUnit.Celsius,
                new RectangleF(0, 1, 3, 0), new RectangleF(0.1f, 0.3f, 0.8f, 0f));
            image.AddMarker(line);

            Size size;
            // The cast relies on the result being a List at runtime.
            List<SensorTemperaturePoint> profile = (List<SensorTemperaturePoint>)image.GetAllSensorTemperatures(0, line, out size);

            // Points are sorted by X, so the check does not depend on the order they are returned
            // in.
            Assert.Equal(new double[] { 14, 15, 16, 17 }, profile.OrderBy(p => p.X).Select(p => Math.Round(p.TemperatureValue.Celsius, 6)));
            Assert.Equal(14, line.TempRange.Min.Celsius, 6);
            Assert.Equal(17, line.TempRange.Max.Celsius, 6);

            // A vertical line is found under the pointer, as a click selects it.
            MarkerLine vertical = new MarkerLine(image.AccurateRange, image.ApproximateRange, image.CalculationsRange, TemperatureUnit.Celsius,
                new RectangleF(2, 0, 0, 3), new RectangleF(0.6f, 0.1f, 0f, 0.8f));
            image.AddMarker(vertical);
            Rectangle view = new Rectangle(0, 0, 400, 400);
            // The relative rectangle puts the line at 0.6 of the width, so x = 240 - 3 = 237. The
            // pointer lands 3 pixels off the line and must still hit it.
            int x = (int)(vertical.Location.LocationRel.X * view.Width) - 3;
            Assert.Contains(vertical, image.GetChildrenFromPoint(new Point(x, 200), view, IsiImage.SortMode.SortByZOrder));
        }

        [Fact]
        public void HistogramCountsTheGridsPixels()
        {
            GridImage image = Load();

            double[] values = image.GetValues(0, TemperatureUnit.Celsius);

            // Splitting on spaces and newlines, with empty entries removed to drop the trailing
            // newline, yields the 16 values in row order, which GetValues must match.
            Assert.Equal(Grid.Split(new[] { ' ', '\n' }, StringSplitOptions.RemoveEmptyEntries).Select(double.Parse), values.Select(v => Math.Round(v, 6)));

            // ProfileCtrl offers the Surface graph too, and hands the grid's values (15 °C at (1,1)) to the chart.
            ProfileCtrl profile = new ProfileCtrl();
            profile.TemperatureUnit = TemperatureUnit.Celsius;
            profile.IsiImage = image;
            ComboBox graphs = Child<ComboBox>(profile, "graphDisplayComboBox");
            // The entry is looked up by its localised text, so the match holds in any language. If
            // the text is absent, IndexOf returns -1, nothing is selected, and the Single below
            // fails.
            graphs.SelectedIndex = graphs.Items.IndexOf(LanguageLookup.GetString("SURFACE"));
            NTriangulatedSurfaceSeries surface = Child<NChartControl>(profile, "profileChartControl").Charts[0].Series.OfType<NTriangulatedSurfaceSeries>().Single();
            // Values are rounded to four places before 15 is looked for.
            Assert.Contains(15, surface.Values.Select(v => Math.Round(v, 4)));
        }
    }
}
