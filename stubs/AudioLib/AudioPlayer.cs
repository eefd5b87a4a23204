// Stand-in for the audio library's player (namespace Selmetra.Thermography.AudioLib). It plays no
// sound: playing moves a position through the stream's duration in real time, with pause, resume,
// seek and stop, and raises progress events every 100 ms and a completion event at the end, on a
// worker thread.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;

namespace Selmetra.Thermography.AudioLib
{
    public delegate void AudioPlaybackCompletedEventHandler(object sender, AsyncCompletedEventArgs e);

    /// <summary>The playback position of a player: a clock over the stream's duration.</summary>
    public sealed class AudioPlaybackControl
    {
        readonly object sync = new object();
        readonly Stopwatch clock = new Stopwatch();
        int startMs;
        bool functional;
        bool paused;

        public int DurationMs { get; private set; }

        /// <summary>True from the start of playback until it stops or completes.</summary>
        public bool IsFunctional {
            get { lock (sync) { return functional; } }
        }

        public bool IsPaused {
            get { lock (sync) { return paused; } }
        }

        public int ApproximateAudioPositionMs {
            get { lock (sync) { return (int)Math.Min(DurationMs, startMs + clock.ElapsedMilliseconds); } }
        }

        /// <summary>Pauses; false when nothing is playing.</summary>
        public bool Pause() {
            lock (sync) {
                if (functional && !paused) {
                    startMs = ApproximateAudioPositionMs;
                    clock.Reset();
                    paused = true;
                }
                return functional;
            }
        }

        /// <summary>Resumes a pause; false when nothing is playing.</summary>
        public bool Resume() {
            lock (sync) {
                if (functional && paused) {
                    paused = false;
                    clock.Restart();
                }
                return functional;
            }
        }

        /// <summary>
        /// Moves to the position, kept within the duration, and returns it; -1 when nothing is
        /// playing. The move is always immediate here.
        /// </summary>
        public int AdjustAudioPositionMs(int positionMs, bool immediately) {
            lock (sync) {
                if (!functional) {
                    return -1;
                }
                startMs = Math.Max(0, Math.Min(DurationMs, positionMs));
                clock.Reset();
                if (!paused) {
                    clock.Start();
                }
                return startMs;
            }
        }

        internal void Start(int durationMs) {
            lock (sync) {
                DurationMs = durationMs;
                startMs = 0;
                paused = false;
                functional = true;
                clock.Restart();
            }
        }

        /// <summary>Ends playback at the current position; false if it had already ended.</summary>
        internal bool End() {
            lock (sync) {
                if (!functional) {
                    return false;
                }
                startMs = ApproximateAudioPositionMs;
                clock.Reset();
                functional = false;
                paused = false;
                return true;
            }
        }
    }

    public sealed class AudioPlayer : IDisposable
    {
        const int ProgressIntervalMs = 100;
        Timer timer;

        public AudioPlayer() : this(2) { }

        public AudioPlayer(int maxBufferSizeSecs) {
            MaxBufferSizeSecs = maxBufferSizeSecs;
        }

        public event ProgressChangedEventHandler ProgressChanged;
        public event AudioPlaybackCompletedEventHandler AudioPlaybackCompleted;

        public int MaxBufferSizeSecs { get; }
        public AudioPlaybackControl PlaybackControl { get; } = new AudioPlaybackControl();

        /// <summary>True while playback runs or is paused.</summary>
        public bool IsPlaying {
            get { return PlaybackControl.IsFunctional; }
        }

        public bool IsPaused {
            get { return PlaybackControl.IsPaused; }
        }

        /// <summary>Starts playing the stream and returns at once. The buffer size has no effect here.</summary>
        public void PlayAsync(AudioDataStream data, int maxBufferSizeSecs) {
            if (data == null) {
                throw new ArgumentNullException(nameof(data));
            }
            if (IsPlaying) {
                throw new InvalidOperationException("The player is already playing.");
            }
            PlaybackControl.Start(data.DurationMs);
            timer = new Timer(Tick, null, ProgressIntervalMs, ProgressIntervalMs);
        }

        public bool Pause() {
            return PlaybackControl.Pause();
        }

        public bool Resume() {
            return PlaybackControl.Resume();
        }

        /// <summary>Stops playback without a completion event.</summary>
        public void Stop() {
            StopTimer();
            PlaybackControl.End();
        }

        public void Dispose() {
            Stop();
        }

        void Tick(object state) {
            int durationMs = PlaybackControl.DurationMs;
            int positionMs = PlaybackControl.ApproximateAudioPositionMs;
            if (PlaybackControl.IsFunctional && !PlaybackControl.IsPaused) {
                ProgressChanged?.Invoke(this, new ProgressChangedEventArgs(durationMs == 0 ? 100 : (int)(positionMs * 100L / durationMs), null));
            }
            if (positionMs >= durationMs && PlaybackControl.End()) {
                StopTimer();
                AudioPlaybackCompleted?.Invoke(this, new AsyncCompletedEventArgs(null, false, null));
            }
        }

        void StopTimer() {
            Timer running = Interlocked.Exchange(ref timer, null);
            if (running != null) {
                running.Dispose();
            }
        }
    }
}
