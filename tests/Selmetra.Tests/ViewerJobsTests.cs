/*
 * Drives a shown ViewerForm and its child controls from generated input: grid text files, a blank
 * PNG and a small WAV file. The test thread runs a Windows Forms timer through Answering, which
 * lets the test get past calls that block in a modal dialog. Modal dialogs run a message loop, so
 * the timer ticks while the call is blocked. Each tick hands each modal open form to a callback,
 * which finds controls by name or type and posts clicks or file names back. Message boxes are
 * recognised by reading a private field through reflection. The assembly attribute runs all test
 * classes one after another.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;
using Selmetra.Thermography.SmartView.Components;
using Selmetra.Viewer;
using Xunit;

// Windows Forms under Mono is not safe for windows made on several threads at once, so the test
// classes, which open windows, run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Selmetra.Tests
{
    /// <summary>
    /// The viewer's remaining jobs: annotations, reference images, the voice note, parallax, one
    /// palette over two grids, the trend over frames and saving all as pictures. The library's
    /// modal dialogs are answered from a timer, as a user would answer them.
    /// </summary>
    public class ViewerJobsTests
    {
        private static string NewFolder()
        {
            // A random folder name, so the files of separate tests never meet.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// A grid of the given size; frame f is 10 °C warmer than frame f - 1.
        /// </summary>
        private static string WriteGrid(int size, int frames)
        {
            // Each frame is size lines of numbers followed by a blank line; cell (x, y) of frame f
            // holds 10f + x + 2y, so on an 8-grid cell (4, 4) is 12 and cell (3, 3) is 9.
            StringBuilder text = new StringBuilder();
            for (int f = 0; f < frames; f++)
            {
                for (int y = 0; y < size; y++)
                {
                    text.AppendLine(string.Join(" ", Enumerable.Range(0, size).Select(x => (10 * f + x + 2 * y).ToString())));
                }
                text.AppendLine();
            }
            // Each grid gets its own folder, so files written beside it, such as saved pictures,
            // do not clash.
            string path = Path.Combine(NewFolder(), "grid.txt");
            File.WriteAllText(path, text.ToString());
            return path;
        }

        private static ViewerForm Show(string gridFile)
        {
            // Showing the form creates and lays out the controls that the tests look up by name.
            ViewerForm form = new ViewerForm(new GridImage(gridFile));
            form.Show();
            return form;
        }

        private static T Child<T>(Control parent, string name) where T : Control
        {
            // The search covers all descendants; Single throws if the name is missing or found
            // more than once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Brings the tab page holding the control to the front, as a user would before clicking in it.
        /// </summary>
        private static void ShowPage(Control control)
        {
            // The control's direct parent must be a TabPage inside a TabControl, or the casts
            // throw.
            TabPage page = (TabPage)control.Parent;
            ((TabControl)page.Parent).SelectedTab = page;
        }

        /// <summary>
        /// Runs a call that opens modal dialogs; each open modal form is handed to answer, at most
        /// once a second, and the clicks it makes are posted so that the timer returns at once.
        /// </summary>
        private static void Answering(Action call, Action<Form> answer)
        {
            // The time of the last answer for each form, so a dialog still open after a click is
            // answered again only after a second and not on every 100 ms tick.
            Dictionary<Form, DateTime> answered = new Dictionary<Form, DateTime>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // ToArray takes a snapshot, because an answer can close forms and change
                    // OpenForms while it is being read.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                    {
                        DateTime last;
                        if (!answered.TryGetValue(form, out last) || DateTime.Now - last > TimeSpan.FromSeconds(1))
                        {
                            answered[form] = DateTime.Now;
                            answer(form);
                        }
                    }
                };
                timer.Start();
                // The call blocks in its modal loops while the timer answers them; leaving the
                // using disposes the timer, so later dialogs are not answered.
                call();
            }
        }

        private static void Click(Form form, IButtonControl button)
        {
            // The click is posted rather than made at once, so a click that opens another modal
            // dialog does not hold the tick handler inside a nested loop.
            form.BeginInvoke((Action)button.PerformClick);
        }

        private static void Click(Form form, string buttonText)
        {
            // First throws if no button has that text.
            Click(form, AllControls(form).OfType<Button>().First(b => b.Text == buttonText));
        }

        /// <summary>
        /// Yields the controls depth first, each before its own children.
        /// </summary>
        private static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                yield return child;
                foreach (Control grandChild in AllControls(child))
                {
                    yield return grandChild;
                }
            }
        }

        /// <summary>
        /// Types the file name into a file dialog and presses its Open button.
        /// </summary>
        private static void AcceptFile(Form dialog, string fileName)
        {
            // The editable (DropDown) combo box is taken as the file name field.
            AllControls(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = fileName;
            Click(dialog, dialog.AcceptButton);
        }

        private static bool IsMessageBox(Form form, out string message)
        {
            // Only message box forms have the private msgbox_text field, so a null field means the
            // form is some other dialog.
            FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            message = text == null ? null : (string)text.GetValue(form);
            return text != null;
        }

        [Fact]
        public void AnAnnotationsFileIsOpenedEditedAndSavedThroughAnnotationsCtrl()
        {
            string folder = NewFolder();
            string path = Path.Combine(folder, "notations.txt");
            Annotations annotations = new Annotations();
            AnnotationCategory weather = new AnnotationCategory { Name = "Weather", CategoryType = "one" };
            weather.AnnotationItems.Insert(0, new AnnotationItem { Text = "Sunny" });
            annotations.Categories.Add(weather);
            // One category holding one item, saved to the file that the control opens next.
            annotations.Save(path, false, false);

            using (AnnotationsCtrl ctrl = new AnnotationsCtrl())
            {
                ctrl.AnnotationsFolder = folder;
                ctrl.Annotations = new Annotations();
                // OnOpen shows a file dialog, which the timer answers with the saved file.
                Answering(ctrl.OnOpen, dialog => AcceptFile(dialog, path));
                Assert.Equal("notations.txt", ctrl.FileCaption);
                AnnotationCategory read = ctrl.Annotations["Weather"];
                Assert.Equal("Sunny", read.AnnotationItems.Single().Text);

                // Inserting at index 1 places Cloudy after Sunny, checked.
                read.AnnotationItems.Insert(1, new AnnotationItem { Text = "Cloudy", IsChecked = true });
                // OnSave returns true and clears Dirty.
                Assert.True(ctrl.OnSave());
                Assert.False(ctrl.Dirty);
            }
            Annotations saved = new Annotations();
            // The saved text is read as UTF-16 and parsed through the Xml setter.
            saved.Xml = File.ReadAllText(path, Encoding.Unicode);
            Assert.Equal(new[] { "Sunny", "Cloudy" }, saved["Weather"].AnnotationItems.Select(i => i.Text));
            Assert.Equal(new[] { false, true }, saved["Weather"].AnnotationItems.Select(i => i.IsChecked));

            // Tools > Annotations... with no stored size (Mono reads it as empty) opens the editor
            // at the helper's 800 x 600.
            FormSettings fresh = new FormSettings();
            fresh.Size = Size.Empty;
            // The empty size is stored before the viewer opens, so the editor finds it.
            fresh.Save();
            Size editorSize = Size.Empty;
            ViewerForm viewer = Show(WriteGrid(4, 1));
            // Items[1] of the jobs menu is Tools, and its first entry opens the annotations
            // editor.
            ToolStripMenuItem tools = (ToolStripMenuItem)viewer.JobsMenu.Items[1];
            // The answer records the editor's size and closes it by a posted call, which ends its
            // modal loop.
            Answering(tools.DropDownItems[0].PerformClick, editor => { editorSize = editor.Size; editor.BeginInvoke((Action)editor.Close); });
            viewer.Close();
            Assert.Equal(new Size(800, 600), editorSize);

            // A marker's property dialog keeps its OK button inside its button bar.
            using (MarkerShapeProperties properties = new MarkerShapeProperties())
            {
                properties.Show();
                Button ok = Child<Button>(properties, "okButton");
                // The OK button must lie within its parent's height.
                Assert.True(ok.Top >= 0 && ok.Bottom <= ok.Parent.Height);
            }
        }

        [Fact]
        public void AVisiblePictureAddedInReferenceImagesCtrlIsCountedForTheFusion()
        {
            string picture = Path.Combine(NewFolder(), "photo.png");
            using (Bitmap bmp = new Bitmap(40, 30))
            {
                bmp.Save(picture, ImageFormat.Png);
            }
            using (ViewerForm form = Show(WriteGrid(8, 1)))
            {
                ShowPage(form.ReferenceImages);
                // The add button opens a file dialog, which the timer answers with the blank 40 x
                // 30 picture.
                Answering(Child<Button>(form.ReferenceImages, "addVisibleButton").PerformClick, dialog => AcceptFile(dialog, picture));

                Assert.Single(form.Image.VisibleReferenceImages);
                Assert.Equal(1, form.ReferenceImages.ReferenceImageThumbnails.Images.Count);
                Assert.Equal(1, form.Image.GetVLReferenceImageCount());
                // The visible picture, asked for at size (-1, -1) with CropSize.Complete, comes
                // back at its own 40 x 30.
                Assert.Equal(new Size(40, 30), form.Image.GetVisibleLightImage(new Size(-1, -1), CropSize.Complete, 0).Size);
            }
        }

        private static void WriteWav(string path, int samples)
        {
            // A minimal WAV: the RIFF size is 36 header bytes plus the data, then a 16-byte fmt
            // chunk, then the data chunk of samples zero bytes.
            using (BinaryWriter writer = new BinaryWriter(File.Create(path)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + samples);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                // PCM, mono, 8000 samples of 8 bits a second.
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(8000);
                // The byte rate is 8000, since each sample is one byte; the block align is 1.
                writer.Write(8000);
                writer.Write((short)1);
                writer.Write((short)8);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(samples);
                writer.Write(new byte[samples]);
            }
        }

        [Fact]
        public void AWavFileIsImportedWithItsLengthShownAndAnotherFileIsRefused()
        {
            string folder = NewFolder();
            string wav = Path.Combine(folder, "note.wav");
            // 20000 samples at 8000 a second last 2.5 s, which gives DurationMs 2500 and shows as
            // 00:02.
            WriteWav(wav, 20000);
            string text = Path.Combine(folder, "note.txt");
            File.WriteAllText(text, "no sound");
            List<string> messages = new List<string>();
            using (ViewerForm form = Show(WriteGrid(8, 1)))
            {
                ShowPage(form.VoiceAnnotation);
                Answering(Child<Button>(form.VoiceAnnotation, "btnImport").PerformClick, dialog =>
                {
                    string message;
                    if (IsMessageBox(dialog, out message))
                    {
                        messages.Add(message);
                        Click(dialog, dialog.AcceptButton);
                    }
                    else
                    {
                        // The first file dialog gets the text file; once its refusal has been
                        // recorded, the dialog that follows gets the WAV.
                        AcceptFile(dialog, messages.Count == 0 ? text : wav);
                    }
                });

                Assert.Equal(new[] { LanguageLookup.GetString("VOICE_ANNOTATION_CAN_NOT_BE_IMPORTED_FROM_THE_SELECTED_AUDIO_FILE") }, messages);
                Assert.Equal(2500, form.Image.DurationMs);
                Assert.Equal(" [00:00/00:02] ", Child<GroupBox>(form.VoiceAnnotation, "info").Text);

                // An export that cannot be written is reported.
                Answering(Child<Button>(form.VoiceAnnotation, "btnExport").PerformClick, dialog =>
                {
                    string message;
                    if (IsMessageBox(dialog, out message))
                    {
                        messages.Add(message);
                        Click(dialog, dialog.AcceptButton);
                    }
                    else
                    {
                        // No file can be created under /proc, so the export fails and is reported.
                        AcceptFile(dialog, "/proc/note.wav");
                    }
                });
                // Two messages: the refused import and the failed export.
                Assert.Equal(2, messages.Count);
                Assert.Contains("/proc/note.wav", messages[1]);
            }
        }

        [Fact]
        public void TheParallaxArrowMovesTheVisiblePictureByTheStepTurnedWithTheImage()
        {
            using (ViewerForm form = Show(WriteGrid(8, 1)))
            {
                ShowPage(form.FusionCtrl);
                // At 90 degrees, one step right moves the offset by (0, -1); at 0 degrees, one
                // step down moves it by (0, 1), back to (0, 0).
                form.Image.Angle = 90;
                Child<Button>(form.FusionCtrl, "rightButton").PerformClick();
                Assert.Equal(new Point(0, -1), form.Image.ImageOffset);

                form.Image.Angle = 0;
                Child<Button>(form.FusionCtrl, "downButton").PerformClick();
                Assert.Equal(new Point(0, 0), form.Image.ImageOffset);

                // The colour alarm draws the grid only where it is in alarm: with the hot limit only
                // above it (cell (4,4) is 12 °C, (3,3) is 9 °C), with the cold limit only below it.
                // The palette scale keeps its colours where the grid is drawn and blanks the rest.
                Func<int, bool> drawn = xy =>
                {
                    // An 8 x 8 view maps each grid cell to one pixel; black means the grid is not
                    // drawn there.
                    using (Bitmap view = (Bitmap)form.Image.GetViewSettingsImage(new Size(8, 8)))
                        return view.GetPixel(xy, xy).ToArgb() != Color.Black.ToArgb();
                };
                // A snapshot of the scale before any alarm is set; kept compares a fresh rendering
                // with it at x = 8.
                Bitmap scale = new Bitmap(form.PaletteScale.Width, form.PaletteScale.Height);
                form.PaletteScale.DrawToBitmap(scale, new Rectangle(Point.Empty, scale.Size));
                // Rows at one third and two thirds of the scale's height; the assertions show the
                // upper one on the hot side.
                int upper = scale.Height / 3, lower = 2 * scale.Height / 3;
                Func<int, bool> kept = y =>
                {
                    using (Bitmap now = new Bitmap(scale.Width, scale.Height))
                    {
                        form.PaletteScale.DrawToBitmap(now, new Rectangle(Point.Empty, scale.Size));
                        return now.GetPixel(8, y) == scale.GetPixel(8, y);
                    }
                };
                TemperatureAlarm alarm = form.Image.ColorAlarm;
                alarm.Enabled = true;
                // Hot limit only, with 10.5 between cell (3, 3) at 9 and cell (4, 4) at 12.
                alarm.AlarmRange = ColorAlarmModeStateManager.GetAlarmMode(false, true, false);
                alarm.MaxThreshold = new Temperature(TemperatureUnit.Celsius, 10.5);
                Assert.Equal(new[] { true, false, true, false }, new[] { drawn(4), drawn(3), kept(upper), kept(lower) });
                // Cold limit only, at the same 10.5.
                alarm.AlarmRange = ColorAlarmModeStateManager.GetAlarmMode(true, false, false);
                alarm.MinThreshold = new Temperature(TemperatureUnit.Celsius, 10.5);
                Assert.Equal(new[] { false, true, false, true }, new[] { drawn(4), drawn(3), kept(upper), kept(lower) });
            }
        }

        [Fact]
        public void TheProxysPaletteAndEmissivityReachBothGrids()
        {
            using (ViewerForm form = Show(WriteGrid(6, 1)))
            {
                // The second grid's range, 0 to 21 °C, already spans both.
                form.CompareWith(WriteGrid(8, 1));
                // The palette proxy is the very object that the palette scale draws from.
                IRadiometricPalette proxy = (IRadiometricPalette)form.Palettes.Proxy;
                Assert.Same(proxy, form.PaletteScale.PaletteInterface);
                // The 6-grid alone reaches only 15 (5 + 2 * 5); its palette's maximum of 21 (7 + 2
                // * 7) comes from the 8-grid.
                Assert.Equal(21, form.Image.Palette.Range.Max.Celsius, 6);
                // The level and span pointers run beside the scale, below the menu.
                Assert.True(form.PaletteScale.Bounds.Contains(form.MaxCtrl.PixelLimits));
                // A pixel of the second image, kept to show that it is drawn again after the
                // change.
                Color before = ((Bitmap)form.SecondImage.MainImage).GetPixel(1, 1);

                // As the level and span pointers do.
                form.MaxCtrl.Temperature.Celsius = 12;
                // Both images take the new maximum, and the second image's pixel changes with it.
                Assert.Equal(12, form.Image.Palette.Range.Max.Celsius, 6);
                Assert.Equal(12, form.SecondImage.Palette.Range.Max.Celsius, 6);
                Assert.NotEqual(before, ((Bitmap)form.SecondImage.MainImage).GetPixel(1, 1));

                // An emissivity set on the proxy reaches both images.
                form.Emissivities.Proxy.Emissivity.Value = 0.9m;
                Assert.Equal(0.9m, form.Image.Emissivity.Value);
                Assert.Equal(0.9m, form.SecondImage.Emissivity.Value);
            }
        }

        [Fact]
        public void TheTrendHoldsEachFramesAverageOfTheMarkerChosenInTheDialog()
        {
            // Three frames of a 10-grid; the viewer reads it as MeasureIR.
            using (ViewerForm form = Show(WriteGrid(10, 3)))
            {
                Assert.Equal(ImageTypes.MeasureIR, form.Image.ImageType);
                form.Image.AddCenterBoxMarker();
                // The marker's average in the first frame, the base of the expected trend.
                double average = ((MarkerRadiometric)form.Image.Markers.Single()).AverageTemp.Celsius;

                Answering(Child<Button>(form.Profile, "selectTrendMarkersButton").PerformClick, dialog =>
                {
                    // The first child of the first root node is the marker; its AVG child is
                    // checked.
                    TreeNode marker = Child<TreeView>(dialog, "treeViewMarkers").Nodes[0].Nodes[0];
                    marker.Nodes.Cast<TreeNode>().Single(n => n.Text == LanguageLookup.GetString("AVG")).Checked = true;
                    Click(dialog, Child<Button>(dialog, "btnOK"));
                });

                NSeries series = Child<NChartControl>(form.Profile, "profileChartControl").Charts[0].Series.Single();
                // One value per frame, each 10 °C above the last, since every cell warms by 10 per
                // frame.
                Assert.Equal(3, series.Values.Count);
                for (int frame = 0; frame < 3; frame++)
                {
                    Assert.Equal(average + 10 * frame, series.Values[frame], 3);
                }

                // A trend graph gives no picture to copy, so Copy leaves the clipboard alone.
                Child<NChartControl>(form.Profile, "profileChartControl").ContextMenu.MenuItems[0].PerformClick();
            }
        }

        [Fact]
        public void SaveAllAnsweredNoToAllKeepsEveryPictureAndYesToAllReplacesThem()
        {
            using (ViewerForm form = Show(WriteGrid(8, 1)))
            {
                form.CompareWith(WriteGrid(6, 1));
                // The PNG names beside both grids, filled with text first so that saving has files
                // to replace.
                string[] pictures = { Path.ChangeExtension(form.Image.FileName, ".png"), Path.ChangeExtension(form.SecondImage.FileName, ".png") };
                foreach (string picture in pictures)
                {
                    File.WriteAllText(picture, "old");
                }

                int asked = 0;
                // One question covers both files, and No to all leaves both unchanged.
                Answering(form.SaveAllAsPictures, dialog => { asked++; Click(dialog, LanguageLookup.GetString("NO_ALL")); });
                Assert.Equal(1, asked);
                Assert.All(pictures, p => Assert.Equal("old", File.ReadAllText(p)));

                asked = 0;
                Answering(form.SaveAllAsPictures, dialog => { asked++; Click(dialog, LanguageLookup.GetString("YES_ALL")); });
                Assert.Equal(1, asked);
                // Yes to all replaces both with real PNGs; each is opened in a using block so that
                // it is released afterwards.
                Assert.All(pictures, p => { using (Image saved = Image.FromFile(p)) Assert.Equal(ImageFormat.Png, saved.RawFormat); });
            }
        }
    }
}
