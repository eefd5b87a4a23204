// Stand-in for the audio library's sound device and data classes (namespace
// Selmetra.Thermography.AudioLib): WaveFile reads a real WAV file (RIFF header, format and data
// chunks), AudioDataStream holds its sound data, and AudioAPI reports the one silent output device
// that AudioPlayer provides.
using System;
using System.IO;
using System.Text;

namespace Selmetra.Thermography.AudioLib
{
    public static class AudioAPI
    {
        /// <summary>The silent player of this stand-in counts as one wave-out device.</summary>
        public static int NumWaveOutDevices {
            get { return 1; }
        }
    }

    /// <summary>
    /// An open WAV file. The constructor throws InvalidDataException for a file that is not a
    /// RIFF/WAVE file with a format and a data chunk.
    /// </summary>
    public sealed class WaveFile : IDisposable
    {
        readonly FileStream file;

        public WaveFile(string path) {
            file = File.OpenRead(path);
            try {
                ReadHeader(new BinaryReader(file));
            }
            catch (EndOfStreamException) {
                file.Dispose();
                throw new InvalidDataException("The file ends inside its RIFF header: " + path);
            }
            catch {
                file.Dispose();
                throw;
            }
        }

        public short FormatTag { get; private set; }
        public short Channels { get; private set; }
        public int SamplesPerSecond { get; private set; }
        public int AverageBytesPerSecond { get; private set; }
        public short BlockAlign { get; private set; }
        public short BitsPerSample { get; private set; }
        public int DataLength { get; private set; }
        long DataOffset { get; set; }

        public int DurationMs {
            get { return (int)(DataLength * 1000L / AverageBytesPerSecond); }
        }

        /// <summary>Reads the whole data chunk.</summary>
        public byte[] ReadData() {
            file.Position = DataOffset;
            return new BinaryReader(file).ReadBytes(DataLength);
        }

        public void Dispose() {
            file.Dispose();
        }

        void ReadHeader(BinaryReader reader) {
            if (ReadId(reader) != "RIFF") {
                throw new InvalidDataException("Not a RIFF file.");
            }
            reader.ReadInt32();
            if (ReadId(reader) != "WAVE") {
                throw new InvalidDataException("Not a WAVE file.");
            }
            bool hasFormat = false;
            while (true) {
                string id = ReadId(reader);
                long size = reader.ReadUInt32();
                long next = file.Position + size + (size & 1);
                if (id == "fmt ") {
                    FormatTag = reader.ReadInt16();
                    Channels = reader.ReadInt16();
                    SamplesPerSecond = reader.ReadInt32();
                    AverageBytesPerSecond = reader.ReadInt32();
                    BlockAlign = reader.ReadInt16();
                    BitsPerSample = reader.ReadInt16();
                    hasFormat = AverageBytesPerSecond > 0 && BlockAlign > 0;
                }
                else if (id == "data") {
                    if (!hasFormat) {
                        throw new InvalidDataException("The WAVE file has no valid format chunk before its data.");
                    }
                    DataOffset = file.Position;
                    DataLength = (int)Math.Min(size, file.Length - file.Position);
                    return;
                }
                file.Position = next;
            }
        }

        static string ReadId(BinaryReader reader) {
            byte[] id = reader.ReadBytes(4);
            if (id.Length < 4) {
                throw new EndOfStreamException();
            }
            return Encoding.ASCII.GetString(id);
        }
    }

    /// <summary>The sound data of a WAV file, in memory, with its byte rate.</summary>
    public sealed class AudioDataStream : MemoryStream
    {
        public AudioDataStream(WaveFile wave) : base(wave.ReadData(), false) {
            AverageBytesPerSecond = wave.AverageBytesPerSecond;
        }

        public int AverageBytesPerSecond { get; }

        public int DurationMs {
            get { return (int)(Length * 1000L / AverageBytesPerSecond); }
        }
    }
}
