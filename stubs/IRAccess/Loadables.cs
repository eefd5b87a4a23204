// Stand-in for the thermal-image SDK's loadable objects (IRLoadable, IRImg, IRMovie, FrameMapEntry, IRFileExObject,
// IRImageCommonAttributes). The real SDK fills them from its image and movie files, whose formats are not here;
// a host program creates and fills these plain objects instead.
using System.IO;

namespace Selmetra.Thermography.IRAccess
{
    /// <summary>Something loaded from an image file: the open file object and the kind of image.</summary>
    public class IRLoadable
    {
        public object File { get; set; }

        public ImageTypes ImageType { get; set; }
    }

    public interface IRImageCommonAttributes
    {
        ISelmetraWirelessMeterData MeterData { get; }
    }

    /// <summary>A still image with its reference images and wireless meter data.</summary>
    public class IRImg : IRLoadable, IRImageCommonAttributes
    {
        public ReferenceImages ReferenceImagesList { get; set; }

        public ISelmetraWirelessMeterData MeterData { get; set; }
    }

    /// <summary>A movie; its frame map has one entry per frame after the first, so that ProfileCtrl, which
    /// allots the map's length plus one trend values, gets one value per frame.</summary>
    public class IRMovie : IRLoadable, IRImageCommonAttributes
    {
        private FrameMapEntry[] frameMap = new FrameMapEntry[0];

        public IRMovie()
        {
            this.ImageType = ImageTypes.Movie;
        }

        public IRMovie(int frameCount) : this()
        {
            this.frameMap = new FrameMapEntry[frameCount - 1];
            for (int i = 0; i < frameCount - 1; i++)
            {
                this.frameMap[i] = new FrameMapEntry();
            }
        }

        public ISelmetraWirelessMeterData MeterData { get; set; }

        public FrameMapEntry[] GetFrameMap()
        {
            return (FrameMapEntry[])this.frameMap.Clone();
        }
    }

    public class FrameMapEntry
    {
    }

    /// <summary>An image file held open by a reader; CloseIS3Reader releases it.</summary>
    public class IRFileExObject
    {
        public Stream IS3Reader { get; set; }

        public void CloseIS3Reader()
        {
            if (this.IS3Reader != null)
            {
                this.IS3Reader.Dispose();
                this.IS3Reader = null;
            }
        }
    }
}
