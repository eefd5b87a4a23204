// Stand-in for the thermal-image SDK's MarkersCollection and IRMarker: the markers stored in an image file
// over the image's temperature frames. A host builds the collection (the real SDK reads both from its files);
// GetMarkerStatistics computes the statistics for real.
using System.Collections.Generic;
using System.Drawing;

namespace Selmetra.Thermography.IRAccess
{
    /// <summary>A marker of an image: its type, its index among the file's markers of that kind (-1 for a
    /// standard marker such as the center or hot spot) and the pixels it covers.</summary>
    public class IRMarker
    {
        public IRMarker(IR_MARKER_TYPE markerType, int indexInFile, Point[] pixels)
        {
            this.MarkerType = markerType;
            this.IndexInFile = indexInFile;
            this.Pixels = pixels;
        }

        public IR_MARKER_TYPE MarkerType { get; private set; }

        public int IndexInFile { get; private set; }

        public Point[] Pixels { get; private set; }
    }

    public class MarkersCollection
    {
        private int width;
        private float[][] frames;
        private List<IRMarker> markers;

        /// <summary>frames[f][y * width + x] is the temperature of pixel (x, y) in frame f.</summary>
        public MarkersCollection(int width, float[][] frames, IEnumerable<IRMarker> markers)
        {
            this.width = width;
            this.frames = frames;
            this.markers = new List<IRMarker>(markers);
        }

        public IRMarker GetStdMarker(IR_MARKER_TYPE markerType)
        {
            return this.Find(markerType, -1);
        }

        public IRMarker GetPointMarkerByIndex(int indexInFile)
        {
            return this.Find(IR_MARKER_TYPE.IR_POINT, indexInFile);
        }

        public IRMarker GetLineMarkerByIndex(int indexInFile)
        {
            return this.Find(IR_MARKER_TYPE.IR_LINE, indexInFile);
        }

        public IRMarker GetRectangleMarkerByIndex(int indexInFile)
        {
            return this.Find(IR_MARKER_TYPE.IR_BOX, indexInFile);
        }

        public IRMarker GetEllipseMarkerByIndex(int indexInFile)
        {
            return this.Find(IR_MARKER_TYPE.IR_ELLI, indexInFile);
        }

        public IRMarker GetPolygonMarkerByIndex(int indexInFile)
        {
            return this.Find(IR_MARKER_TYPE.IR_POLY, indexInFile);
        }

        /// <summary>
        /// For each marker i, writes statistic stats[i] of every skipFrames-th frame into data[i], one value a frame,
        /// as far as data[i] reaches. A null marker (not found) leaves its row as it is.
        /// </summary>
        public void GetMarkerStatistics(IRMarker[] markers, MarkerStatisticType[] stats, int skipFrames, float[][] data)
        {
            for (int i = 0; i < markers.Length; i++)
            {
                if (markers[i] == null || markers[i].Pixels.Length == 0)
                {
                    continue;
                }
                int slot = 0;
                for (int f = 0; f < this.frames.Length && slot < data[i].Length; f += skipFrames)
                {
                    data[i][slot++] = this.Statistic(markers[i], stats[i], this.frames[f]);
                }
            }
        }

        private float Statistic(IRMarker marker, MarkerStatisticType stat, float[] frame)
        {
            // The hot and cold cursors stand on each frame's hottest and coldest pixel.
            if (marker.MarkerType == IR_MARKER_TYPE.IR_HOT || marker.MarkerType == IR_MARKER_TYPE.IR_COLD)
            {
                float extreme = frame[0];
                foreach (float t in frame)
                {
                    extreme = marker.MarkerType == IR_MARKER_TYPE.IR_HOT ? System.Math.Max(extreme, t) : System.Math.Min(extreme, t);
                }
                return extreme;
            }
            float first = frame[marker.Pixels[0].Y * this.width + marker.Pixels[0].X];
            float min = first, max = first;
            double sum = 0;
            foreach (Point p in marker.Pixels)
            {
                float t = frame[p.Y * this.width + p.X];
                min = t < min ? t : min;
                max = t > max ? t : max;
                sum += t;
            }
            switch (stat)
            {
                case MarkerStatisticType.Average:
                    return (float)(sum / marker.Pixels.Length);
                case MarkerStatisticType.Min:
                    return min;
                case MarkerStatisticType.Max:
                    return max;
                default:
                    // CurrentValue and Point: the temperature at the marker's (first) pixel.
                    return first;
            }
        }

        private IRMarker Find(IR_MARKER_TYPE markerType, int indexInFile)
        {
            foreach (IRMarker marker in this.markers)
            {
                if (marker.MarkerType == markerType && marker.IndexInFile == indexInFile)
                {
                    return marker;
                }
            }
            return null;
        }
    }
}
