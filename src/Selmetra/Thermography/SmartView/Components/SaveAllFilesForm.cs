using System.Drawing;
using System.ComponentModel;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Summary description for SaveAllFilesForm.
	/// </summary>
	public class SaveAllFilesForm : ExtendedMessageBox, IUpdateableTranslation
	{
		/// <summary>
		/// SaveAllResult is the return value from the SaveAllFilesForm.ShowDialog()
		/// static method. Use this value to determine the user's response
		/// </summary>
		public enum SaveAllResult {Yes, YesAll, No, NoAll, Cancel}

		#region Member Variables
		private string yesButtonName;
		private string yesAllButtonName;
		private string noButtonName;
		private string noAllButtonName;
		private string cancelButtonName;
		private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Private so the form is reached only through the static ShowDialog.
		/// </summary>
		private SaveAllFilesForm()
		{
			InitializeComponent();
			UpdateTranslations(false);

			//Add the buttons
			yesButtonName = LanguageLookup.GetString("YES");
			// Each result is found by comparing Result with these captions, so the five
			// translations must differ from each other.
			yesAllButtonName = LanguageLookup.GetString("YES_ALL");
			noButtonName = LanguageLookup.GetString("NO");
			noAllButtonName = LanguageLookup.GetString("NO_ALL");
			cancelButtonName = LanguageLookup.GetString("CANCEL");

			AddButton(yesButtonName);
			// "Yes to all" is the only button added with the first flag set, and Cancel the only
			// one with the second.
			AddButton(yesAllButtonName, true, false);
			AddButton(noButtonName);
			AddButton(noAllButtonName);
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
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		private void InitializeComponent()
		{
			// 
			// SaveAllFilesForm
			// 
			this.SuspendLayout();
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(208, 105);
			this.IncludeDoNotTellMeAgainCheckBox = false;
			this.Message = "Save file? - Do not translate";
			this.Name = "SaveAllFilesForm";
			this.Text = "Save";
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Prompts the user with the message "prompt".
		/// This prompt should be localized prior to calling this static method.
		/// </summary>
		/// <param name="prompt"></param>
		/// <returns>The user's decision</returns>
		public static SaveAllResult ShowDialog(string prompt)
		{
			//Set the return value to Cancel by default, so that if someone forgets to add any of the
			//return code, they'll only have a "minor" problem.
			SaveAllResult retVal = SaveAllResult.Cancel;
			// The form is created per call, so no state carries over between prompts.
			SaveAllFilesForm form = new SaveAllFilesForm();
			form.Message = prompt;
			form.ShowDialog();
			if(form.Result == form.yesButtonName)
			{
				retVal = SaveAllResult.Yes;
			}
			else if(form.Result == form.yesAllButtonName)
			{
				retVal = SaveAllResult.YesAll;
			}
			else if(form.Result == form.noButtonName)
			{
				retVal = SaveAllResult.No;
			}
			else if(form.Result == form.noAllButtonName)
			{
				retVal = SaveAllResult.NoAll;
			}
			// A caption matching none of the buttons, for example when the window is closed, falls
			// through to Cancel.
			return retVal;
		}

	}
}
