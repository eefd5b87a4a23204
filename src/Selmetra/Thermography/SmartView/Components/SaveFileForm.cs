using System.Drawing;
using System.ComponentModel;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Summary description for SaveFileForm.
	/// </summary>
	public class SaveFileForm : ExtendedMessageBox, IUpdateableTranslation
	{
		/// <summary>
		/// SaveFileResult is what is returned from the SaveFileForm.ShowDialog() call.
		/// Use this value to determine the user's decision.
		/// </summary>
		public enum SaveFileResult {Yes, No, Cancel};

		private string yesButtonName;
		private string noButtonName;
		private string cancelButtonName;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Private so the prompt is reached only through the static ShowDialog, which maps the
		/// pressed button back to a result.
		/// </summary>
		private SaveFileForm()
		{

			InitializeComponent();
			UpdateTranslations(false);

			// Button captions double as identifiers: Result holds the caption of the pressed
			// button, so ShowDialog compares against these same strings.
			yesButtonName = LanguageLookup.GetString("YES");
			noButtonName = LanguageLookup.GetString("NO");
			cancelButtonName = LanguageLookup.GetString("CANCEL");

			AddButton(yesButtonName);
			AddButton(noButtonName);
			// The cancel button is added with a flag the other buttons lack.
			AddButton(cancelButtonName, false, true);

			MessageBoxIcon = SystemIcons.Question;
		}

		private void UpdateTranslations()
		{
			Text = LanguageLookup.GetString("SAVE");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			// 
			// SaveFileForm
			// 
			this.SuspendLayout();
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(208, 105);
			this.IncludeDoNotTellMeAgainCheckBox = false;
			this.Message = "Save file? - Do not translate";
			this.Name = "SaveFileForm";
			this.Text = "Save";
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Shows a form asking the user prompt.
		/// This is simply a wrapper for the ShowDialog method of the inherited ExtendedMessageBox.
		/// Note: It does not localize prompt, so make sure to send it through LanguageLookup.GetString()
		/// </summary>
		/// <param name="prompt">The prompt to show to the user</param>
		/// <returns>The user's decision</returns>
		public static SaveFileResult ShowDialog(string prompt)
		{
			// Any result that matches neither Yes nor No, such as closing the window, is treated
			// as Cancel.
			SaveFileResult retVal = SaveFileResult.Cancel;
			SaveFileForm form = new SaveFileForm();
			form.Message = prompt;
			form.ShowDialog();
			// Comparing localized captions means two buttons with the same translated text would
			// be indistinguishable.
			if(form.Result == form.yesButtonName)
			{
				retVal = SaveFileResult.Yes;
			}
			else if(form.Result == form.noButtonName)
			{
				retVal = SaveFileResult.No;
			}
			return retVal;
		}
	}
}
