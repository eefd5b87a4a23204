/*
 * Read-only support flags and limits; the audio limit is in seconds, while
 * IAudioAnnotationContainer.DurationMs is in milliseconds.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	public interface ICapabilities
	{
		bool HasControlSegment { get; }
		bool AreAudioAnnotationsSupported { get; }
		int MaxCameraAllowableAudioAnnotationLengthSecs { get; }

		bool SupportsRotation { get; }

		bool PixelFieldIsExportable { get; }

	}
}
