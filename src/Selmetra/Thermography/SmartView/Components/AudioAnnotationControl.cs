using System;
using System.Drawing;
using System.Windows.Forms;
using System.Configuration;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using Selmetra.Thermography.AudioLib;
using Selmetra.Thermography.IRAccess.Language;
using Selmetra.Thermography;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Class representing a control which offers playback and export/import capabilities for
	/// voice annotations. It requires a proper setup via calling its <code>Initialize</code> method.
	/// Different aspects of the system are hidden from the control via the provided interfaces.
	/// </summary>
	public sealed class AudioAnnotationControl : System.Windows.Forms.UserControl, IUpdateableTranslation
	{
		#region internal state management
		/// <summary>
		/// Enumeration of different states to manage the internal control.
		/// </summary>
		enum InternalState
		{
			/// <summary>
			/// State in which the control has not yet been initialized. Usually the control will only get 
			/// into this state if the user forgot to initialize it by calling Initialize.
			/// </summary>
			Uninitialized,
			/// <summary>
			/// State in which the control has been properly initialized. This will be the standard state,
			/// if no audio playback or positioning is ongoing. Even is no audio annotation container is found, 
			/// the control can be in this state.
			/// </summary>
			Initialized,
			/// <summary>
			/// State in which the audio playback is running. 
			/// </summary>
			AudioPlayback,
			/// <summary>
			/// State in which the audio playback is paused. 
			/// </summary>
			AudioPlaybackPaused,
			/// <summary>
			/// State in which the audio stream position is updated due to user interaction.
			/// </summary>
			AudioPlaybackUpdatePos
		}

		/// <summary>
		/// Stores the current control state.
		/// </summary>
		InternalState _state = InternalState.Uninitialized;

		/// <summary>
		/// Toggles whether user changes of the playback position are applied to the audio stream.
		/// </summary>
		bool posAdjustmentEnabled = false;
		/// <summary>
		/// This one toggles between slow and fast positioning for progress eventing. 
		/// </summary>
		bool autoStreamPosAdjustment = false;
		#endregion internal state management

		#region State handling
		/// <summary>
		/// Internal method to cleanup and stop a running audio playback.
		/// </summary>
		private void StopPlayback()
		{
			// _player and _audioData are created and cleared together, so checking _player alone
			// is enough to decide whether both need disposing. Calling this with nothing playing
			// does nothing.
			if (_player != null)
			{
				// stop play back
				_player.Stop();

				// dispose objects
				_player.Dispose();
				_audioData.Dispose();

				_player = null;
				_audioData = null;
			}
		}

		/// <summary>
		/// Internal property to look up and change control state.
		/// </summary>
		private InternalState InternalControlState
		{
			get
			{
				return _state;
			}
			set
			{
				switch (value)
				{
						// state uninitialized
					case InternalState.Uninitialized:
						info.Visible = false;
						btnImport.Visible = false;
						btnExport.Visible = false;
						btnDrop.Visible = false;
						noAudioCardInfo.Visible = true;
						noAudioCardInfo.Text = "Audio Annotation Control is not yet initialized";

						posAdjustmentEnabled = false;

						_state = value;
						break;

						// state initialized
					case InternalState.Initialized:
					{
						// Resetting the trackbar here happens before posAdjustmentEnabled is
						// cleared. Any ValueChanged it raises while a player exists is therefore
						// still treated as a seek.
						playbackPosition.Value = playbackPosition.Minimum;

						StopPlayback();

						posAdjustmentEnabled = false;
						autoStreamPosAdjustment = false;

						// The resource bitmap gets black keyed out on every state change. The same
						// transparency is applied for the pause and restart images.
						Bitmap playImage = Images.PlayHS;
						playImage.MakeTransparent(Color.Black);
						btnPlayPause.Image = playImage;

						// Without a wave-out device the whole playback group and all file buttons
						// are hidden. Only the explanatory label stays visible.
						if (AudioAPI.NumWaveOutDevices == 0)
						{
							info.Visible = false;
							noAudioCardInfo.Visible = true;
							noAudioCardInfo.Text = LanguageLookup.GetString("NO_AUDIO_PLAYBACK_DEVICE_AVAILABLE");
							btnImport.Visible = false;
							btnExport.Visible = false;
							btnDrop.Visible = false;
						}
						else
						{
							btnImport.Visible = true;
							btnExport.Visible = true;
							btnDrop.Visible = true;
							
							noAudioCardInfo.Visible = false;
							info.Visible = true;
							playbackPosition.Visible = true;
							playbackPosition.Value = 0;
							btnPlayPause.Visible = true;
							btnStop.Visible = true;
						}
											
						playbackPosition.Enabled = false;
						btnImport.Enabled = true;

						// Import stays enabled whether or not an annotation exists. Play, export
						// and delete need an existing annotation, and stop is only enabled once
						// playback has started.
						if (_container.HasAudioAnnotation == false)
						{
							btnPlayPause.Enabled = false;
							btnStop.Enabled = false;
							btnImport.Enabled = true;
							btnExport.Enabled = false;
							btnDrop.Enabled = false;
						} 
						else
						{
							btnPlayPause.Enabled = true;
							btnStop.Enabled = false;
							btnExport.Enabled = true;
							btnDrop.Enabled = true;
						}

						// _state is assigned last, so this case also serves as the fallback target
						// from every other state.
						UpdateDurationAndPosInfo(InternalState.Initialized);

						_state = value;
						break;
					}
						
						// state audio playback
					case InternalState.AudioPlayback:
					{
						// Re-entering the running state is a no-op. UpdateControls relies on this
						// to leave an active playback untouched.
						if (value == _state)
							return;

						// while playing we must allow user to pause the thing
						if (_state != InternalState.AudioPlaybackPaused)
						{ 
							// we must change button image
							Bitmap pauseImage = Images.PauseHS;
							// From Initialized this starts a new playback. Resuming from a pause
							// is handled in the else branch below.
							pauseImage.MakeTransparent(Color.Black);
							btnPlayPause.Image = pauseImage;
							btnStop.Enabled = true;
							playbackPosition.Enabled = true;
							posAdjustmentEnabled = true;
							btnImport.Enabled = false;
							btnExport.Enabled = false;
							btnDrop.Enabled = false;						

							// start audio stream
							try
							{
								// get the audio stream
								_audioData = _container.AudioAnnotationStream;

								// create the player
								_player = _container.CreateAudioAnnotationPlayer();

								// play audio stream
								_state = value;

								playbackPosition.Minimum = 0;
								playbackPosition.Value = 0;
								// The trackbar counts tenths of a second. The +1 leaves room for
								// the final partial step, e.g. DurationMs 12345 gives Maximum 124.
								playbackPosition.Maximum = _container.DurationMs / 100 + 1;

								_player.ProgressChanged += new ProgressChangedEventHandler(_player_ProgressChanged);
								_player.AudioPlaybackCompleted += new AudioPlaybackCompletedEventHandler(_player_AudioPlaybackCompleted);

								// Playback runs asynchronously. Progress and completion arrive
								// through the two handlers attached above, possibly on another
								// thread.
								_player.PlayAsync(_audioData, _player.MaxBufferSizeSecs);
							}
							catch(Exception)
							{
								// release audio stream
								if (_player != null)
								{
									// If any step of the start fails, everything created so far is
									// released. The control then falls back to Initialized, so the
									// UI never shows playback without a player.
									_player.Dispose();
									_player = null;	
								}

								// free audio data
								if (_audioData != null)
								{
									_audioData.Dispose();
									_audioData = null;
								}

								// remove connection to file
								InternalControlState = InternalState.Initialized;
							}
						}
						else
						{ // state goes from AudioPlaybackPaused to AudioPlayback
							Bitmap pauseImage = Images.PauseHS;
							pauseImage.MakeTransparent(Color.Black);
							btnPlayPause.Image = pauseImage;

							// reactivate playback
							_player.PlaybackControl.Resume();

							UpdateDurationAndPosInfo(InternalState.AudioPlayback);

							// set our new state
							_state = value;
						}
						break;
					}


						// we just paused, keeping the requested position, which is expected
						// to be within range | [0, (iLengthPlayTimeMs/100) - 1] | - 1
						// by controlling soundDevice from the stream of the audio file
					case InternalState.AudioPlaybackPaused:
					{
						// Pausing is only valid from a running playback. Pausing twice is ignored,
						// while any other source state throws.
						if (value == _state)
							return;
						
        				// check that previous state is really running playback
				        if (_state != InternalState.AudioPlayback)
							throw new InvalidOperationException();

						// first then we can pause audio control
						_player.Pause();

						// If the device could not be paused usefully, the player is torn down.
						// Nothing is left to resume from.
						if (_player.PlaybackControl.IsFunctional == false)
						{ // reset implicitely to initialized state
							_player.Dispose();
							_audioData.Dispose();
								
							_player = null;
							_audioData = null;

							// update state
							InternalControlState = InternalState.Initialized;
								
							return;
						}
						else
						{
							//set the image on the button
							Bitmap restartImage = Images.RestartPlay;
							restartImage.MakeTransparent(Color.Black);
							btnPlayPause.Image = restartImage;

							UpdateDurationAndPosInfo(InternalState.AudioPlaybackPaused);

							// ready for restart
							_state = value;
						}

						break;
					}

						// changing audio stream position which is only allowed
						// during audio playback or audio playback paused
					case InternalState.AudioPlaybackUpdatePos:
					{
						// AudioPlaybackUpdatePos is never stored in _state. It only performs a
						// position update and leaves the previous state in place.
						if ((_state != InternalState.AudioPlayback) && (_state != InternalState.AudioPlaybackPaused))
							throw new InvalidOperationException();

						// security check so no exceptions can be thrown
						if (_player == null)
							return;

						int tmpPosMs = -1;

						// autoStreamPosAdjustment is true only while the progress handler moves
						// the trackbar itself. In that case the position is just read back instead
						// of seeking, so playback is not dragged back to the last progress value.
						if (autoStreamPosAdjustment == false)
						{
							// ok, we are called due to user interaction, so adjust the position as 
							// soon as possible
							 tmpPosMs = _player.PlaybackControl.AdjustAudioPositionMs(playbackPosition.Value * 100, true);
						}
						else
						{
							 tmpPosMs = _player.PlaybackControl.ApproximateAudioPositionMs;
						}

						// A negative position signals a failed seek or read, and the control then
						// resets to Initialized.
						if (tmpPosMs >= 0)
						{
							// update time information
							UpdateDurationAndPosInfo(InternalState.AudioPlaybackUpdatePos);
						}
						else
						{
							// reset to initialized 
							InternalControlState = InternalState.Initialized;
						}

						break;
					}
				} // end switch
			} // end set property InternalControlState
		} // end property InternalControlState
		#endregion state handling

		/// <summary>
		/// Updates the information part of the control. Assumes correct call within certain states.
		/// </summary>
		/// <param name="actualState"></param>
		private void UpdateDurationAndPosInfo(InternalState actualState)
		{
			switch (actualState)
			{
				case InternalState.Uninitialized:
					break;

				case InternalState.Initialized:
					// With no annotation both fields show zero, giving " [00:00/00:00] ".
					if (_container.HasAudioAnnotation == false)
					{
						info.Text = FormatDurationAndPosInfo(0, 0);
					}
					else
					{
						info.Text = FormatDurationAndPosInfo(_container.DurationMs, 0);								
					}
					break;

				case InternalState.AudioPlayback:
					info.Text = FormatDurationAndPosInfo(_container.DurationMs, _player.PlaybackControl.ApproximateAudioPositionMs);
					break;
					
				case InternalState.AudioPlaybackPaused:
					info.Text = FormatDurationAndPosInfo(_container.DurationMs, _player.PlaybackControl.ApproximateAudioPositionMs);
					break;
				
				case InternalState.AudioPlaybackUpdatePos:
					info.Text = FormatDurationAndPosInfo(_container.DurationMs, _player.PlaybackControl.ApproximateAudioPositionMs);
					break;
			}
		}

		/// <summary>
		/// Internal method to format position information. 
		/// </summary>
		/// <param name="durationMs">Duration in milliseconds
		/// for formatting into mm'ss' representation.</param>
		/// <param name="posMs">Position in milliseconds
		/// for formatting into m'ss' representation.</param>
		/// <returns></returns>
		private string FormatDurationAndPosInfo(int durationMs, int posMs)
		{
			// extracts minutes and seconds from durationMs
			int durationMins = durationMs/60000;
			// Example: 125400 ms gives 2 minutes and 5 seconds. Position 0 then formats as "
			// [00:00/02:05] ". Minutes above 99 simply widen the field.
			int durationSecs = (durationMs - (durationMins * 60000))/1000;
			// same for posMs
			int posMins = posMs/60000;
			int posSecs = (posMs - (posMins * 60000))/1000;

			return String.Format(" [{0:d2}:{1:d2}/{2:d2}:{3:d2}] ", posMins, posSecs, durationMins, durationSecs);
		}

		#region vars
		/// <summary>
		/// Reference to the internal object, which will actually handle
		/// the audio annotations data set when initialized.
		/// </summary>
		ICapabilities _capabilities;

		/// <summary>
		/// Reference to the internal object, which will actually handle
		/// the audio annotations data set when initialized.
		/// </summary>
		IAudioAnnotationContainer _container;

		/// <summary>
		/// Audio data stream instance for playback.
		/// </summary>
		AudioDataStream _audioData;

		/// <summary>
		/// Audio player instance for playback.
		/// </summary>
		AudioPlayer _player;

		/// <summary>
		/// Holds last import/export folder in memory - read only - if null default folder will be applied.
		/// </summary>
		string _importExportFolder = null;

		/// <summary>
		/// Hold the control configuration data.
		/// </summary>
		static AudioAnnotationControlSettings settings = new AudioAnnotationControlSettings();
		#endregion vars

		#region Props
		/// <summary>
		/// Propety to set and get the directory where import and export
		/// operations are taking place.
		/// </summary>
		public string ImportExportFolder
		{
			get
			{
				// The getter repairs an empty, null or no-longer-existing folder by storing the My
				// Music path. Callers therefore always get an existing folder.
				if ((_importExportFolder == null) || (_importExportFolder.Length == 0) || (Directory.Exists(_importExportFolder) == false))
				{
					_importExportFolder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
				}
				return _importExportFolder;
			}
			set
			{
				_importExportFolder = value;
			}
		}
		#endregion Props

		#region constructor
		/// <summary>
		/// Default ctor which is merly controlled by designer including InitializedComponents method.
		/// </summary>
		public AudioAnnotationControl()
		{
			InitializeComponent();
			
			// set default language
			UpdateTranslations(false);

			// set default state
			InternalControlState = InternalState.Uninitialized;
		}
		#endregion  constructor

		#region IUpdateableTranslation methods and props
		public void UpdateTranslations(bool updateDynamicData)
		{
			btnDrop.Text = LanguageLookup.GetString("DELETE");
			btnExport.Text = LanguageLookup.GetString("EXPORT_ELL");
			btnImport.Text = LanguageLookup.GetString("IMPORT_ELL");
			noAudioCardInfo.Text = LanguageLookup.GetString("NO_AUDIO_PLAYBACK_DEVICE_AVAILABLE");

			// initialized elements properly again !
			btnImport.Visible = false;
			btnExport.Visible = false;
			btnDrop.Visible = false;
		}
		#endregion IUpdateableTranslation methods and props

		#region public methods
		/// <summary>
		/// Initializes the control with some mandatory capabilities and a pointer to an audio annotation container.
		/// </summary>
		/// <param name="capabilities">Initializes the control with some mandatory capabilities an object 
		/// providing <c>ICapabilities</c> interface.</param>
		/// <param name="container">Initializes the control with an object providing 
		/// <c>IAudioAnnotationContainer</c> interface.</param>
		public void Initialize(ICapabilities capabilities, IAudioAnnotationContainer container)
		{
			// Both arguments are required, and the control may be initialized only once. A second
			// call throws.
			if ((capabilities == null) || (container == null))
				throw new ArgumentNullException();

			// you can only call Initialize once...
			if (this._state != InternalState.Uninitialized)
				throw new InvalidOperationException();

			// assign parameters to members
			_capabilities = capabilities;
			_container = container;

			// The stored setting defaults to an empty string. On first use this resolves to the My
			// Music fallback in the getter.
			ImportExportFolder = settings.ImportExportFolder;

			// update internal state
			InternalControlState = InternalState.Initialized;
		}

		/// <summary>
		/// Method for updating the GUI to the current stream positions.
		/// </summary>
		public void UpdateControls()
		{
			// same as setting to same state
			InternalControlState = this.InternalControlState;
			// Re-assigning the current state reapplies its UI for Initialized and does nothing for
			// the playback states. The info text is then refreshed in every case.
			UpdateDurationAndPosInfo(InternalControlState);
		}
		#endregion public methods

		#region ctrl eventhandler
		/// <summary>
		/// Method to handle user wish to playback or pause an audio annotation.
		/// </summary>
		private void btnPlayPause_Click(object sender, System.EventArgs e)
		{
			// this method only makes sense in Initialized state.
			if (InternalControlState == InternalState.Uninitialized)
				return;

			// if we have nothing loaded at this time we also have nothing to play....
			if (InternalControlState == InternalState.Initialized)
			{
				// We try to start playback now - if it is not possible GUI will
				// remain in initialized only state.
				InternalControlState = InternalState.AudioPlayback;
			}
			else if (InternalControlState == InternalState.AudioPlaybackPaused)
			{ // if we are paused currently we resume playback
				InternalControlState = InternalState.AudioPlayback;
			}
			else if (InternalControlState == InternalState.AudioPlayback)
			{ // if we are running playback currently we pause now
				InternalControlState = InternalState.AudioPlaybackPaused;
			}
		}

		/// <summary>
		/// Method to handle user wish to stop audio playback.
		/// </summary>
		private void btnStop_Click(object sender, System.EventArgs e)
		{
			if ((InternalControlState == InternalState.Uninitialized) || (InternalControlState == InternalState.Initialized))
				return;

			InternalControlState = InternalState.Initialized;
		}

		/// <summary>
		/// Event handler for manual stream position changes. We can only handle them here
		/// if we are in playback or playback-paused state.
		/// </summary>
		private void playbackPosition_ValueChanged(object sender, System.EventArgs e)
		{
			// posAdjustmentEnabled becomes true only when playback is started. It is cleared on
			// every return to Initialized.
			InternalState actualState = InternalControlState;

			// we can only handle this event in playback or playback paused here - meaning all other
			// states atm
			if ((posAdjustmentEnabled == false) || ((actualState != InternalState.AudioPlayback)
				&& (actualState != InternalState.AudioPlaybackPaused)))
			{
				return;
			}

			InternalControlState = InternalState.AudioPlaybackUpdatePos;
		}

		/// <summary>
		/// Event triggered when windows marshalling method forward completed 
		/// methods to calling thread.
		/// </summary>
		private void _player_AudioPlaybackCompleted(object sender, AsyncCompletedEventArgs evtArgs)
		{
			// Player events may arrive on a worker thread. They are re-posted to the UI thread
			// before any control is touched.
			if (this.InvokeRequired)
			{ // forward to calling thread
				this.BeginInvoke(new AudioPlaybackCompletedEventHandler(_player_AudioPlaybackCompleted), new object[]{sender, evtArgs});
			}
			else
			{
				Trace.WriteLine("Completed evt");

				// reset to initialized 
				InternalControlState = InternalState.Initialized;
			}
		}

		/// <summary>
		/// Event triggered when progress watcher that synchronizes GUI with
		/// control-state after playback started by async method.
		/// </summary>
		private void _player_ProgressChanged(object sender, System.ComponentModel.ProgressChangedEventArgs e)
		{
			if (this.InvokeRequired)
			{
				this.BeginInvoke(new ProgressChangedEventHandler(_player_ProgressChanged), new object[] {sender, e});
			}
			else
			{

				Trace.WriteLine("Progress evt");

				// catch unexpected events
				if (_player == null)
					return;

				// update scrollbar position only on valid device positions
				if (_player.IsPlaying && (_player.IsPaused == false))
				{
					// The flag is raised only around this assignment. The ValueChanged it triggers
					// then reads the position instead of seeking.
					autoStreamPosAdjustment = true;

					// adjust playback scrollbar for updated device position 
					playbackPosition.Value = _player.PlaybackControl.ApproximateAudioPositionMs / 100;

					autoStreamPosAdjustment = false;
				}
			}
		}

		/// <summary>
		/// Event triggered when the user starts using the trackbar for setting the
		/// playback position.
		/// </summary>
		private void playbackPosition_MouseCaptureChanged(object sender, System.EventArgs e)
		{
			// we can only handle this event if we are currently playing back
			if (_player == null)
				return;

			// pause/resume current playback to be able to change
			// position - also to not over steer soundDevice.
			if (playbackPosition.Capture == true)
			{ // enter: pause playback if it runs
				// The device is paused while the thumb is held and resumed when capture is
				// released. If either fails, playback is abandoned and the control resets.
				if ((_player.IsPlaying == false) || (_player.Pause() == false))
				{
					// reset to initialized 
					InternalControlState = InternalState.Initialized;
				}
			}
			else
			{ //leaving: resume playback if it was stopped
				if ((_player.IsPlaying == false) || (_player.Resume() == false))
				{
					// reset to initialized 
					InternalControlState = InternalState.Initialized;
				}
			}
		}

		/// <summary>
		/// Event triggered when the user wants to start exporting the current audio annotation to a file.
		/// </summary>
		private void btnExport_Click(object sender, System.EventArgs e)
		{
			// early catch
			if (_container == null)
				return;
			
			// Open a save file dialog
			SaveFileDialog saveAsDlg = new SaveFileDialog();
			
			// The dialog is disposed when the using block ends, whether or not the user confirms.
			using(saveAsDlg)
			{
				saveAsDlg.AddExtension = true;
				saveAsDlg.CheckFileExists = false;
				saveAsDlg.CheckPathExists = true;
				saveAsDlg.DefaultExt = "wav";
				saveAsDlg.Filter = LanguageLookup.GetString("FILESPEC_DESCRIPTION_AUDIO_FILES");
				saveAsDlg.FilterIndex = 1;
				saveAsDlg.FileName = _container.DefaultAudioAnnotationExportFileName;
				saveAsDlg.InitialDirectory = ImportExportFolder;
				saveAsDlg.OverwritePrompt = true;
				saveAsDlg.RestoreDirectory = true;
				saveAsDlg.SupportMultiDottedExtensions = true;
				saveAsDlg.ValidateNames = true;

				// Show the file dialog
				if (saveAsDlg.ShowDialog() == DialogResult.OK)
				{
					// set the wait cursor
					Cursor.Current = Cursors.WaitCursor;

					// Export errors are reported to the user. The chosen folder is only
					// remembered after a successful export.
					try
					{
						// export audio annotation
						_container.ExportToAudioFile(saveAsDlg.FileName);
					}
					catch (Exception ex)
					{
						// restore the original cursor and inform the user
						Cursor.Current = Cursors.Default;
						MessageBox.Show(ex.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
						return;
					}

					// restore the original cursor
					Cursor.Current = Cursors.Default;

					// save last directory in settings member
					settings.ImportExportFolder = Path.GetDirectoryName(saveAsDlg.FileName);
					ImportExportFolder = settings.ImportExportFolder;
				} // end if dialog result OK
			} // end using saveAsDlg	
		}

		/// <summary>
		/// Event triggered when the user wants to drop the audio annotation from the data set.
		/// </summary>
		private void btnDrop_Click(object sender, System.EventArgs e)
		{
			// early catch
			if (_container == null)
				return;

			// ask user to proof their intention to INFORM user....
			if (MessageBox.Show(LanguageLookup.GetString("PROMPT_ARE_YOU_SURE_YOU_WANT_TO_DELETE_VOICE_ANNOTATION"),
				"",
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button1)
				!=
				DialogResult.Yes)
			{
				return;
			}

			// forward drop request
			_container.DropAudioAnnotation();

			// update control state and information
			InternalControlState = InternalState.Initialized;
		}

		/// <summary>
		/// Event called when the user wants to start importing a file as an audio annotation.
		/// </summary>
		private void btnImport_Click(object sender, System.EventArgs e)
		{
			// early catch
			if (_container == null)
				return;
			
			// Open an open file dialog
			OpenFileDialog openDlg = new OpenFileDialog();

			using(openDlg)
			{
				openDlg.CheckFileExists = true;
				openDlg.CheckPathExists = true;
				openDlg.InitialDirectory = ImportExportFolder;
				openDlg.Multiselect = false;
				openDlg.RestoreDirectory = true;
				openDlg.DefaultExt = "wav";
				openDlg.AddExtension = true;
				openDlg.SupportMultiDottedExtensions = true;
				openDlg.ValidateNames = true;
				openDlg.Filter = LanguageLookup.GetString("FILESPEC_DESCRIPTION_AUDIO_FILES");
				openDlg.FilterIndex = 1;
				// FileOk runs before the dialog closes. A file rejected there keeps the dialog
				// open instead of reaching the import.
				openDlg.FileOk += new CancelEventHandler(openDlg_FileOk);

				// Show the open dialog
				if (openDlg.ShowDialog() == DialogResult.OK)
				{
					try
					{
						// set the wait cursor
						Cursor.Current = Cursors.WaitCursor;

						// actual import - translate any exception into a certain item
						_container.ImportFromAudioFile(openDlg.FileName, false);

						// store this import folder into settings member
						settings.ImportExportFolder = Path.GetDirectoryName(openDlg.FileName);
						ImportExportFolder = settings.ImportExportFolder;

						// update state and gui
						InternalControlState = InternalState.Initialized;
					}
					catch (Exception)
					{
						// restore the original cursor
						Cursor.Current = Cursors.Default;
					}
					finally
					{
						// restore the original cursor
						Cursor.Current = Cursors.Default;
					}
				} // if openDlg OK
			} // using openDlg instance
		}

		/// <summary>
		/// Event triggered when full file name of import stream is validated.
		/// </summary>
		private void openDlg_FileOk(object sender, System.ComponentModel.CancelEventArgs e)
		{
			// get the file names
			string pathName = ((OpenFileDialog)sender).FileName;

			// The selected file is opened as a wave file purely to validate it. Opening is the
			// test, and the instance is disposed straight away.
			if ((pathName != null) && (pathName.Length > 0))
			{
				WaveFile importFile = null;

				try
				{
					importFile = new WaveFile(pathName);
				}
				catch (Exception)
				{
					MessageBox.Show(LanguageLookup.GetString("VOICE_ANNOTATION_CAN_NOT_BE_IMPORTED_FROM_THE_SELECTED_AUDIO_FILE"),
						"",
						MessageBoxButtons.OK, 
						MessageBoxIcon.Error);

					// cancel selection
					e.Cancel = true;
				}
				finally
				{
					if (importFile != null)
						importFile.Dispose();
				}
			}
		}
		#endregion ctrl eventhandler

		#region audio device eventhandler
		/// <summary>
		/// Event synchronized with main form and enables saving notification.
		/// </summary>
		private void AudioAnnotationControl_Load(object sender, System.EventArgs e)
		{
			// retrieve main form to auto save options
			if (Form.ActiveForm != null)
				Form.ActiveForm.FormClosing += new FormClosingEventHandler(ActiveForm_FormClosing);

			((Bitmap)btnPlayPause.Image).MakeTransparent(Color.Black);
			((Bitmap)btnStop.Image).MakeTransparent(Color.Black);
		}

		/// <summary>
		/// Event being triggered if ActiveForm closes down. It stops ongoing 
		/// audio playback.
		/// </summary>
		private void ActiveForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// down audio playback if necessary
			StopPlayback();

			// save settings information
			settings.Save();
		}
		#endregion audio device eventhandler

		#region auto gen
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox info;
		private System.Windows.Forms.Button btnStop;
		private System.Windows.Forms.Button btnPlayPause;
		private System.Windows.Forms.TrackBar playbackPosition;
		private System.Windows.Forms.Button btnImport;
		private System.Windows.Forms.Button btnExport;
		private System.Windows.Forms.Label noAudioCardInfo;
		private System.Windows.Forms.Button btnDrop;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.info = new System.Windows.Forms.GroupBox();
			this.btnStop = new System.Windows.Forms.Button();
			this.btnPlayPause = new System.Windows.Forms.Button();
			this.playbackPosition = new System.Windows.Forms.TrackBar();
			this.btnImport = new System.Windows.Forms.Button();
			this.btnExport = new System.Windows.Forms.Button();
			this.noAudioCardInfo = new System.Windows.Forms.Label();
			this.btnDrop = new System.Windows.Forms.Button();
			this.info.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.playbackPosition)).BeginInit();
			this.SuspendLayout();
			// 
			// info
			// 
			this.info.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.info.CausesValidation = false;
			this.info.Controls.Add(this.btnStop);
			this.info.Controls.Add(this.btnPlayPause);
			this.info.Controls.Add(this.playbackPosition);
			this.info.Location = new System.Drawing.Point(6, 30);
			this.info.Margin = new System.Windows.Forms.Padding(2);
			this.info.Name = "info";
			this.info.Padding = new System.Windows.Forms.Padding(2);
			this.info.Size = new System.Drawing.Size(213, 128);
			this.info.TabIndex = 0;
			this.info.TabStop = false;
			// 
			// btnStop
			// 
			this.btnStop.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnStop.Image = Images.StopHS;
			this.btnStop.Location = new System.Drawing.Point(108, 79);
			this.btnStop.Margin = new System.Windows.Forms.Padding(2);
			this.btnStop.Name = "btnStop";
			this.btnStop.Size = new System.Drawing.Size(40, 27);
			this.btnStop.TabIndex = 1;
			this.btnStop.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.btnStop.UseVisualStyleBackColor = true;
			this.btnStop.Click += new System.EventHandler(this.btnStop_Click);
			// 
			// btnPlayPause
			// 
			this.btnPlayPause.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnPlayPause.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.btnPlayPause.Image = Images.PlayHS;
			this.btnPlayPause.Location = new System.Drawing.Point(66, 79);
			this.btnPlayPause.Margin = new System.Windows.Forms.Padding(2);
			this.btnPlayPause.Name = "btnPlayPause";
			this.btnPlayPause.Size = new System.Drawing.Size(38, 27);
			this.btnPlayPause.TabIndex = 0;
			this.btnPlayPause.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageAboveText;
			this.btnPlayPause.UseVisualStyleBackColor = true;
			this.btnPlayPause.Click += new System.EventHandler(this.btnPlayPause_Click);
			// 
			// playbackPosition
			// 
			this.playbackPosition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.playbackPosition.Location = new System.Drawing.Point(4, 33);
			this.playbackPosition.Margin = new System.Windows.Forms.Padding(2);
			this.playbackPosition.Name = "playbackPosition";
			this.playbackPosition.Size = new System.Drawing.Size(204, 45);
			this.playbackPosition.TabIndex = 2;
			this.playbackPosition.TickStyle = System.Windows.Forms.TickStyle.None;
			this.playbackPosition.ValueChanged += new System.EventHandler(this.playbackPosition_ValueChanged);
			// 
			// btnImport
			// 
			this.btnImport.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnImport.Location = new System.Drawing.Point(10, 185);
			this.btnImport.Margin = new System.Windows.Forms.Padding(2);
			this.btnImport.Name = "btnImport";
			this.btnImport.Size = new System.Drawing.Size(190, 25);
			this.btnImport.TabIndex = 1;
			this.btnImport.Text = "Import...";
			this.btnImport.UseVisualStyleBackColor = true;
			this.btnImport.Click += new System.EventHandler(this.btnImport_Click);
			// 
			// btnExport
			// 
			this.btnExport.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnExport.Location = new System.Drawing.Point(10, 227);
			this.btnExport.Margin = new System.Windows.Forms.Padding(2);
			this.btnExport.Name = "btnExport";
			this.btnExport.Size = new System.Drawing.Size(190, 25);
			this.btnExport.TabIndex = 2;
			this.btnExport.Text = "Export...";
			this.btnExport.UseVisualStyleBackColor = true;
			this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
			// 
			// noAudioCardInfo
			// 
			this.noAudioCardInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.noAudioCardInfo.Location = new System.Drawing.Point(15, 30);
			this.noAudioCardInfo.Margin = new System.Windows.Forms.Padding(0);
			this.noAudioCardInfo.Name = "noAudioCardInfo";
			this.noAudioCardInfo.Size = new System.Drawing.Size(196, 125);
			this.noAudioCardInfo.TabIndex = 0;
			this.noAudioCardInfo.Text = "No Audio Playback Device Available";
			this.noAudioCardInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.noAudioCardInfo.UseMnemonic = false;
			// 
			// btnDrop
			// 
			this.btnDrop.Anchor = System.Windows.Forms.AnchorStyles.Top;
			this.btnDrop.Location = new System.Drawing.Point(10, 267);
			this.btnDrop.Margin = new System.Windows.Forms.Padding(2);
			this.btnDrop.Name = "btnDrop";
			this.btnDrop.Size = new System.Drawing.Size(190, 25);
			this.btnDrop.TabIndex = 4;
			this.btnDrop.Text = "Delete";
			this.btnDrop.UseVisualStyleBackColor = true;
			this.btnDrop.Click += new System.EventHandler(this.btnDrop_Click);
			// 
			// AudioAnnotationControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(300, 400);
			this.Controls.Add(this.btnDrop);
			this.Controls.Add(this.btnExport);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.info);
			this.Controls.Add(this.noAudioCardInfo);
			this.Margin = new System.Windows.Forms.Padding(2);
			this.MinimumSize = new System.Drawing.Size(225, 180);
			this.Name = "AudioAnnotationControl";
			this.Size = new System.Drawing.Size(208, 163);
			this.Load += new System.EventHandler(this.AudioAnnotationControl_Load);
			this.playbackPosition.MouseCaptureChanged += new System.EventHandler(this.playbackPosition_MouseCaptureChanged);
			this.info.ResumeLayout(false);
			this.info.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.playbackPosition)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		#endregion auto gen
	} // end class

	/// <summary>
	/// Settings class for the audio annotation control. It stores the last used import/export folder.
	/// </summary>
	[SettingsGroupName("VoiceAnnotations")]
	internal class AudioAnnotationControlSettings : System.Configuration.ApplicationSettingsBase
	{
		/// <summary>
		/// This is a user-scoped setting under the "VoiceAnnotations" group. Its empty default is
		/// resolved by the ImportExportFolder getter of the control.
		/// </summary>
		[UserScopedSetting()]
		[DefaultSettingValue("")]
		public string ImportExportFolder
		{
			get { return (string)this["ImportExportFolder"]; }
			set { this["ImportExportFolder"] = value; }
		}
	}
} // end namespace
