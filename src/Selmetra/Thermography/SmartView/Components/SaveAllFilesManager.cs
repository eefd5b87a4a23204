using System.IO;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Use the manager to automatically make saving "all" or "cancel" choices.
	/// If saving all or cancelling, the dialog is not shown at all. To reset all the
	/// "Yes To All" or "No for All" settings, you need to create a new manager.
	/// </summary>
	public class SaveAllFilesManager
	{
		/// <summary>
		/// Starts at Yes so the first existing file always prompts; once YesAll, NoAll or Cancel is
		/// stored, no further dialog is shown.
		/// </summary>
		SaveAllFilesForm.SaveAllResult previousResult;

		public SaveAllFilesManager()
		{
			previousResult = SaveAllFilesForm.SaveAllResult.Yes;
		}

		/// <summary>
		/// Get yourself a result that will work with the "Yes to All" or "No to All" settings,
		/// or if the file doesn't exist.
		/// </summary>
		/// <param name="fileName">The file to check</param>
		/// <param name="prompt">The prompt (Only shown if the file exists)</param>
		/// <param name="cancel">Used to communicate cancelling with the calling method.</param>
		/// <returns>Should the file be saved?</returns>
		public bool ShouldFileBeSaved(string fileName, string prompt, ref bool cancel)
		{
			bool retVal= true;
			switch(previousResult)
			{
				case SaveAllFilesForm.SaveAllResult.Yes:
				case SaveAllFilesForm.SaveAllResult.No:
					// A file that does not exist is saved without asking and leaves previousResult
					// unchanged.
					if(File.Exists(fileName))
					{
						SaveAllFilesForm.SaveAllResult result = SaveAllFilesForm.ShowDialog(prompt);
						switch(result)
						{
							case SaveAllFilesForm.SaveAllResult.Yes:
							case SaveAllFilesForm.SaveAllResult.YesAll:
								retVal = true;
								break;
							case SaveAllFilesForm.SaveAllResult.No:
							case SaveAllFilesForm.SaveAllResult.NoAll:
								retVal = false;
								break;
							case SaveAllFilesForm.SaveAllResult.Cancel:
								retVal = false;
								// cancel is only ever set to true here, never cleared, so the
								// caller must reset it before calling.
								cancel = true;
								break;
						}
						// Storing Yes or No keeps prompting on later files; the "all" answers and
						// Cancel stick for the life of the manager.
						previousResult = result;
					}
					break;
				case SaveAllFilesForm.SaveAllResult.YesAll:
					retVal = true;
					break;
				case SaveAllFilesForm.SaveAllResult.NoAll:
					retVal = false;
					break;
				case SaveAllFilesForm.SaveAllResult.Cancel:
					retVal = false;
					cancel = true;
					break;
			}
			return retVal;
		}
	}
}
