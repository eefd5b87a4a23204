using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.SmartView.Components;
using Xunit;

namespace Selmetra.Tests
{
    /// <summary>
    /// ImageLoader as a reference image from a file uses it.
    /// </summary>
    public class ImageLoaderTests
    {
        [Fact]
        public void ReferenceImageFromFileLoadsThePictureOnceAndUnloadsIt()
        {
            // A fresh random name, so no earlier run's file or cache entry can answer for this
            // one.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (Bitmap picture = new Bitmap(4, 3))
            {
                picture.SetPixel(2, 1, Color.Red);
                // The picture is saved inside the using block, so the Bitmap is released before
                // the loader opens the file.
                picture.Save(path, ImageFormat.Png);
            }

            ReferenceImageFromFile reference = new ReferenceImageFromFile(path);
            IsiImage image = reference.IsiImage;
            Bitmap main = (Bitmap)image.MainImage;
            Assert.Equal(new Size(4, 3), main.Size);
            // The red pixel at (2, 1) shows that the content was read, not only the 4 x 3 size.
            Assert.Equal(Color.Red.ToArgb(), main.GetPixel(2, 1).ToArgb());
            // The file is read once: a second load, under any case of its name, is the cached image.
            Assert.Same(image, ImageLoader.LoadImage(path.ToUpperInvariant(), null, false));
            // The image is already in memory, so deleting its file is allowed; only the Dispose
            // below is expected to clear the cache entry.
            File.Delete(path);

            reference.Dispose();
            Assert.Null(ImageLoader.Cache.Peek(path));
        }

        [Fact]
        public void AFileThatIsNoPictureGivesTheNotFoundImage()
        {
            // GetTempFileName creates an empty file; the text written into it makes it non-empty
            // but still no picture.
            string path = Path.GetTempFileName();
            File.WriteAllText(path, "not a picture");

            Assert.Throws<NotSupportedException>(() => ImageLoader.LoadImage(path, null, false));
            // Where a direct load throws, ReferenceImageFromFile gives a ReferenceImageNotFound
            // image instead.
            Assert.Equal("ReferenceImageNotFound", new ReferenceImageFromFile(path).IsiImage.GetType().Name);
            Assert.Null(ImageLoader.Cache.Peek(path));
        }

        [Fact]
        public void FileFiltersLeaveOutIS3WhenAddingIRReferenceImages()
        {
            ImageTypes ir = ImageTypes.IS3 | ImageTypes.PJPEG | ImageTypes.IS1;
            Assert.Contains("*.IS3", ImageLoader.GetFileFilters(ir, false));
            string filter = ImageLoader.GetFileFilters(ir, true);
            Assert.DoesNotContain("*.IS3", filter);
            // Entries come as "description|pattern" pairs; with IS3 left out, IS1 comes first,
            // followed by JPEG.
            Assert.StartsWith("IS1 (*.IS1)|*.IS1|JPEG (*.JPG;*.JPEG)|*.JPG;*.JPEG|", filter);
        }
    }
}
