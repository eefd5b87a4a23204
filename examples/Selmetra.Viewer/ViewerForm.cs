/*
 * Builds one viewer window around a single GridImage. The constructor creates the library's
 * display controls, gives each one fixed bounds and the Celsius unit, and links each one to the
 * same image through its data property. The image control is scaled to fit 480 x 360, and the
 * scale, the pointers and the marker list are placed from its right edge and height. Three info
 * controls go onto tabs, and the pointers' pixel track is set last, after AddJobs.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.SmartView.Components;

namespace Selmetra.Viewer
{
    /// <summary>
    /// One window that hands the grid image to the library's controls.
    /// </summary>
    public partial class ViewerForm : Form
    {
        public readonly IsiImageCtrl ImageCtrl = new IsiImageCtrl();
        public readonly PaletteScaleCtrl PaletteScale = new PaletteScaleCtrl();
        public readonly TemperatureCtrl MaxCtrl = new TemperatureCtrl();
        public readonly TemperatureCtrl MinCtrl = new TemperatureCtrl();
        public readonly MarkersCtrl MarkersCtrl = new MarkersCtrl();
        public readonly EmissivityCtrl EmissivityCtrl = new EmissivityCtrl();
        public readonly MarkerDataCtrl MarkerData = new MarkerDataCtrl();
        public readonly ProfileCtrl Profile = new ProfileCtrl();
        public readonly ImageInfoCtrl ImageInfo = new ImageInfoCtrl();
        public readonly ImageHeaderCtrl ImageHeader = new ImageHeaderCtrl();
        public readonly ImageCommentsCtrl ImageComments = new ImageCommentsCtrl();
        public readonly GridImage Image;

        public ViewerForm(GridImage image)
        {
            Image = image;
            Text = "Selmetra Viewer - " + image.FileName;
            // The fixed bounds below fit this client area: the lower controls end at y 890, and
            // the tab control ends at x 1250.
            ClientSize = new Size(1260, 900);
            const TemperatureUnit unit = TemperatureUnit.Celsius;

            // The image keeps its aspect ratio within 480 x 360.
            Size grid = image.MainImage.Size;
            // The smaller ratio keeps the aspect ratio, e.g. a 640 x 240 grid gives min(0.75, 1.5)
            // = 0.75 and is shown at 480 x 180.
            float scale = Math.Min(480f / grid.Width, 360f / grid.Height);
            ImageCtrl.SetBounds(10, 10, (int)(grid.Width * scale), (int)(grid.Height * scale));
            ImageCtrl.TemperatureUnit = unit;
            ImageCtrl.IsiImage = image;

            // Level and span: pointers on the palette's maximum and minimum beside the scale.
            PaletteScale.SetBounds(ImageCtrl.Right + 90, 10, 80, ImageCtrl.Height);
            PaletteScale.TemperatureUnit = unit;
            PaletteScale.PaletteInterface = image;
            foreach (TemperatureCtrl pointer in new[] { MaxCtrl, MinCtrl })
            {
                // Both pointers start with the same bounds beside the image's right edge; only
                // PixelLimits, set at the end, ties them to the scale.
                pointer.SetBounds(ImageCtrl.Right + 8, 10, 80, 18);
                pointer.Alignment = LeftRightAlignment.Left;
                // 9 is half of the 18-pixel height set above, so the hot spot sits on the
                // pointer's middle row.
                pointer.VerticalHotSpot = 9;
                pointer.TemperatureUnit = unit;
                pointer.TemperatureLimits = image.PaletteLimits;
            }
            // The pointers start at the palette's current top and bottom temperatures.
            MaxCtrl.Temperature = image.Palette.Range.Max;
            MinCtrl.Temperature = image.Palette.Range.Min;

            MarkersCtrl.SetBounds(PaletteScale.Right + 10, 10, 344, 440);
            MarkersCtrl.TemperatureUnit = unit;
            MarkersCtrl.IsiImageCtrl = ImageCtrl;
            MarkersCtrl.MarkersInterface = image;

            EmissivityCtrl.SetBounds(MarkersCtrl.Right + 10, 10, 120, 100);
            EmissivityCtrl.TemperatureUnit = unit;
            EmissivityCtrl.EmissivityInterface = image;

            // The lower row starts at y 460, below the tallest control of the top row
            // (MarkersCtrl, 10 + 440 = 450).
            MarkerData.SetBounds(10, 460, 680, 150);
            MarkerData.TemperatureUnit = unit;
            MarkerData.AllowMarkerChanges = true;
            MarkerData.MarkersInterface = image;

            Profile.SetBounds(10, 620, 680, 270);
            Profile.TemperatureUnit = unit;
            Profile.IsiImage = image;

            TabControl info = new TabControl();
            info.SetBounds(700, 460, 550, 430);
            foreach (Control page in new Control[] { ImageInfo, ImageHeader, ImageComments })
            {
                // The tab caption is the control's type name, e.g. "ImageInfoCtrl".
                TabPage tab = new TabPage(page.GetType().Name);
                page.Dock = DockStyle.Fill;
                tab.Controls.Add(page);
                info.TabPages.Add(tab);
            }
            ImageInfo.TemperatureUnit = unit;
            ImageInfo.ImageInfo = image;
            ImageHeader.ImageInfo = image;
            ImageComments.ImageInfo = image;

            // The three info controls are not listed here; they reach the form through the tab
            // pages of info.
            Controls.AddRange(new Control[] { ImageCtrl, MaxCtrl, MinCtrl, PaletteScale, MarkersCtrl, EmissivityCtrl, MarkerData, Profile, info });
            // This call has to come after AddRange and before the PixelLimits line, which reads
            // PaletteScale.Top and Height as they stand after it.
            AddJobs();
            // The pointers' track beside the scale's bar, measured after AddJobs has moved the controls below its menu.
            MaxCtrl.PixelLimits = MinCtrl.PixelLimits = new Rectangle(PaletteScale.Left, PaletteScale.Top + 8, 16, PaletteScale.Height - 40);
        }
    }
}
