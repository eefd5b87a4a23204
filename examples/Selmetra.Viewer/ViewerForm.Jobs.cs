using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.SmartView.Components;

namespace Selmetra.Viewer
{
    /// <summary>
    /// The window's part for reference images, the voice note, fusion, a second grid under one
    /// palette and emissivity, the annotations editor and saving the images as pictures.
    /// </summary>
    public partial class ViewerForm
    {
        public readonly MenuStrip JobsMenu = new MenuStrip();
        public readonly ReferenceImagesCtrl ReferenceImages = new ReferenceImagesCtrl();
        public readonly AudioAnnotationControl VoiceAnnotation = new AudioAnnotationControl();
        public readonly FusionCtrl FusionCtrl = new FusionCtrl();
        public readonly PictureBox FusionView = new PictureBox();
        public readonly TrackBar FusionBlend = new TrackBar();
        private TabControl tabs;
        private TabPage fusionPage;

        public GridImage SecondImage { get; private set; }
        public MultiplePalettesProxyManager Palettes { get; private set; }
        public MultipleEmissivitiesProxy Emissivities { get; private set; }

        private void AddJobs()
        {
            const TemperatureUnit unit = TemperatureUnit.Celsius;
            string folder = Path.GetDirectoryName(Path.GetFullPath(Image.FileName));
            tabs = (TabControl)ImageInfo.Parent.Parent;

            ReferenceImages.InfraredImagesFolder = folder;
            ReferenceImages.VisibleLightImagesFolder = folder;
            ReferenceImages.ReferenceImagesContainer = Image;
            AddTab("Reference images", ReferenceImages);

            VoiceAnnotation.ImportExportFolder = folder;
            VoiceAnnotation.Initialize(Image, Image);
            AddTab("Voice annotation", VoiceAnnotation);

            // Fusion: the blended view, the blend level between full infrared and full visible, and FusionCtrl.
            FusionView.SetBounds(5, 5, 320, 320 * Image.MainImage.Height / Image.MainImage.Width);
            FusionView.BorderStyle = BorderStyle.FixedSingle;
            FusionBlend.SetBounds(5, FusionView.Bottom + 5, 320, 45);
            FusionBlend.Minimum = Image.FullInfraredAlpha;
            FusionBlend.Maximum = Image.FullVisibleAlpha;
            FusionBlend.TickFrequency = 32;
            FusionBlend.Value = Image.Alpha;
            FusionBlend.ValueChanged += delegate { Image.Alpha = FusionBlend.Value; };
            FusionCtrl.Location = new Point(FusionView.Right + 5, 5);
            FusionCtrl.TemperatureUnit = unit;
            FusionCtrl.Fusion = Image;
            // The alarm's thresholds start at the grid's range.
            Image.ColorAlarm.ThresholdValues.SetMinMaxValues(Image.TempRange);
            fusionPage = AddTab("Fusion", null);
            fusionPage.Controls.AddRange(new Control[] { FusionView, FusionBlend, FusionCtrl });
            EventHandler redraw = delegate { ShowFusion(); };
            Image.AlphaLevelChanged += redraw;
            Image.DisplayModeChanged += redraw;
            Image.ColorAlarm.TemperatureAlarmChanged += redraw;
            // The palette scale shows the fusion's alarm while its mode is Range, that is while the
            // Fusion tab has it on.
            Image.ColorAlarm.TemperatureAlarmChanged += delegate
            {
                Image.ColorAlarm.AlarmMode = Image.ColorAlarm.Enabled ? ColorAlarmMode.Range : ColorAlarmMode.Disabled;
            };
            PaletteScale.Fusion = Image;
            Image.IsiImageChanged += redraw;
            ((ParallaxAdjustmentCtrl)FusionCtrl.Controls.Find("parallaxAdjustmentCtrl", true)[0]).Changed += delegate { ShowFusion(); };
            tabs.SelectedIndexChanged += redraw;

            ToolStripMenuItem file = new ToolStripMenuItem("&File");
            file.DropDownItems.Add("&Compare with grid...", null, delegate { OpenSecondGrid(); });
            file.DropDownItems.Add("&Save image as picture", null, delegate { SaveImageAsPicture(); });
            file.DropDownItems.Add("Save &all as pictures", null, delegate { SaveAllAsPictures(); });
            ToolStripMenuItem tools = new ToolStripMenuItem("&Tools");
            tools.DropDownItems.Add("&Annotations...", null, delegate
            {
                using (AnnotationsEditor editor = new AnnotationsEditor())
                {
                    editor.AnnotationsFolder = folder;
                    editor.ShowDialog(this);
                }
            });
            JobsMenu.Items.AddRange(new ToolStripItem[] { file, tools });
            foreach (Control control in Controls)
            {
                control.Top += JobsMenu.Height;
            }
            ClientSize = new Size(ClientSize.Width, ClientSize.Height + JobsMenu.Height);
            Controls.Add(JobsMenu);
            MainMenuStrip = JobsMenu;
        }

        private TabPage AddTab(string text, Control control)
        {
            TabPage page = new TabPage(text);
            if (control != null)
            {
                control.Dock = DockStyle.Fill;
                page.Controls.Add(control);
            }
            tabs.TabPages.Add(page);
            return page;
        }

        private void ShowFusion()
        {
            if (tabs.SelectedTab == fusionPage)
            {
                System.Drawing.Image old = FusionView.Image;
                FusionView.Image = Image.GetViewSettingsImage(FusionView.ClientSize);
                if (old != null) old.Dispose();
            }
        }

        private void OpenSecondGrid()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.InitialDirectory = Path.GetDirectoryName(Path.GetFullPath(Image.FileName));
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    CompareWith(dialog.FileName);
                }
            }
        }

        /// <summary>
        /// Shows a second grid beside the first; from then on the palette scale, its pointers and
        /// the emissivity control work on both images through the library's proxies.
        /// </summary>
        public void CompareWith(string gridFile)
        {
            SecondImage = new GridImage(gridFile);
            Palettes = new MultiplePalettesProxyManager();
            Palettes.Add(Image);
            Palettes.Add(SecondImage);
            Palettes.FinalizeBuilding();
            Emissivities = new MultipleEmissivitiesProxy();
            Emissivities.Add(Image);
            Emissivities.Add(SecondImage);
            ((MultipleEmissivitiesProxy.EmissivityObject)Emissivities.Proxy).EBTEditable = Emissivities.Editable;

            IRadiometricPalette proxy = (IRadiometricPalette)Palettes.Proxy;
            // Both images start at the range that spans them both. The proxy hands its range on
            // only when it changes, and it may equal the union already, so each image takes it here.
            proxy.Palette.Range.SetMinMaxValues(proxy.AutoScaleRange);
            foreach (GridImage image in new[] { Image, SecondImage })
            {
                image.Palette.Range.SetMinMaxValues(proxy.Palette.Range);
            }
            PaletteScale.PaletteInterface = proxy;
            MaxCtrl.TemperatureLimits = MinCtrl.TemperatureLimits = proxy.PaletteLimits;
            MaxCtrl.Temperature = proxy.Palette.Range.Max;
            MinCtrl.Temperature = proxy.Palette.Range.Min;
            EmissivityCtrl.EmissivityInterface = Emissivities.Proxy;

            IsiImageCtrl second = new IsiImageCtrl();
            second.TemperatureUnit = TemperatureUnit.Celsius;
            second.IsiImage = SecondImage;
            tabs.SelectedTab = AddTab(Path.GetFileName(gridFile), second);
        }

        private static string PictureFileName(GridImage image)
        {
            return Path.ChangeExtension(Path.GetFullPath(image.FileName), ".png");
        }

        private void SavePicture(GridImage image, string path)
        {
            using (Bitmap picture = image.GetCompositeBitmap(ImageCtrl.Size))
            {
                picture.Save(path, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Saves the viewed image with its markers next to its grid file; a picture that is there
        /// already is replaced only when SaveFileForm is answered Yes.
        /// </summary>
        public void SaveImageAsPicture()
        {
            string path = PictureFileName(Image);
            if (!File.Exists(path) ||
                SaveFileForm.ShowDialog(string.Format("{0} exists. Replace it?", Path.GetFileName(path))) == SaveFileForm.SaveFileResult.Yes)
            {
                SavePicture(Image, path);
            }
        }

        /// <summary>
        /// Saves each loaded grid as a picture beside it, with a progress bar; SaveAllFilesManager
        /// asks through SaveAllFilesForm before a picture is replaced.
        /// </summary>
        public void SaveAllAsPictures()
        {
            List<GridImage> images = new List<GridImage> { Image };
            if (SecondImage != null) images.Add(SecondImage);
            SaveAllFilesManager manager = new SaveAllFilesManager();
            bool cancel = false;
            using (ProgressBarForm progress = new ProgressBarForm())
            {
                progress.Text = "Save all as pictures";
                progress.NumberOfObjects = images.Count;
                progress.Show(this);
                for (int i = 0; i < images.Count && !cancel && !progress.Canceled; i++)
                {
                    string path = PictureFileName(images[i]);
                    progress.ProgressStatusDescription = Path.GetFileName(path);
                    if (manager.ShouldFileBeSaved(path, string.Format("{0} exists. Replace it?", Path.GetFileName(path)), ref cancel))
                    {
                        SavePicture(images[i], path);
                    }
                    progress.CurrentValue = i + 1;
                    Application.DoEvents();
                }
            }
        }
    }
}
