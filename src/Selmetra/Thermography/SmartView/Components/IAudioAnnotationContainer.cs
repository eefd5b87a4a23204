/*
 * Contract for an object holding an audio annotation. It reports the annotation's length in
 * milliseconds and whether one exists, and exposes its stream, a new player, drop, import, extend
 * and export; the overload taking a file name exports to that file.
 */
using Selmetra.Thermography.AudioLib;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IAudioAnnotationContainer
	{
		int DurationMs { get; }
		bool HasAudioAnnotation { get; }
		AudioDataStream AudioAnnotationStream { get; }
		string DefaultAudioAnnotationExportFileName { get; }

		AudioPlayer CreateAudioAnnotationPlayer();
		

		void DropAudioAnnotation();

		/// <summary>
		/// Import and Extend share the same parameters, including the flag for enforcing a maximum
		/// length; that limit is the seconds value in ICapabilities.
		/// </summary>
		void ImportFromAudioFile(string fileName, bool enforceMaxAudioAnnotationLength);
		void ExtendFromAudioFile(string fileName, bool enforceMaxAudioAnnotationLength);

		string ExportToAudioFile();

		// for batch export - don't pop up UI
		void ExportToAudioFile(string fileName);
	}
}
