/*
 * A drop-down history box whose closed face is an embedded RichTextBox: choosing a history entry
 * loads it into that box as RTF, or as plain text when it is not valid RTF. Drop-down rows are
 * owner-drawn as single-line plain text, made by passing each entry through a hidden converter
 * RichTextBox. Text edits in the embedded box are passed on to listeners through RtfChanged.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Summary description for RtfBoxWithHistory.
	/// </summary>
	public class RtfBoxWithHistory : UserControlWithHistory<String>, IUpdateableTranslation
	{
		private RichTextBox richTextBox;

		/// <summary>
		/// Raised when the rtf property is changed.
		/// </summary>
		public event System.EventHandler RtfChanged;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Rtf
		{
			get
			{
				String retVal = String.Empty;
				if (richTextBox != null)
				{
					retVal = richTextBox.Rtf;
				}
				return retVal;
			}
			set
			{
				richTextBox.Rtf = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Text
		{
			get
			{
				String retVal = String.Empty;
				if (richTextBox != null)
				{
					retVal = richTextBox.Text;
				}
				return retVal;
			}
			set
			{
				richTextBox.Text = value;
			}
		}

		public RtfBoxWithHistory()
		{
			newItemText = LanguageLookup.GetString("TEXT_RIGHT_CLICK_FOR_HISTORY");
			InitializeComponent();

			UpdateTranslations(false);
			// InitializeComponent creates the RichTextBox and anchors it on all four sides at
			// (2,2), so it stretches over the control once it is added here.
			Controls.Add(richTextBox);
		}

		private void RtfBoxWithHistory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			try
			{
				// Setting Rtf on a RichTextBox throws when the string is not valid RTF, so
				// plain-text history entries end up in the catch and are loaded as text.
				Rtf = (String)SelectedItem;
			}
			catch
			{
				Text = (String)SelectedItem;
			}
		}

		private void richTextBox_TextChanged(object sender, System.EventArgs e)
		{
			if (RtfChanged != null)
			{
				RtfChanged(sender, e);
			}
		}

		protected override void DrawObject(String item, DrawItemEventArgs e)
		{
			// Only real list rows are painted; the ComboBoxEdit state, the closed box's own face,
			// is skipped.
			if (e.Index >= 0 && e.Index < Items.Count && (e.State & DrawItemState.ComboBoxEdit) != DrawItemState.ComboBoxEdit)
			{
				String s = (Items[e.Index]) as String;
				s = RtfToText(s);
				// "\r\n" is replaced before "\n", so "a\r\nb" becomes "a ¶ b" with one marker and
				// no stray "\r".
				s = s.Replace("\r\n", " ¶ ");
				s = s.Replace("\n", " ¶ ");
				s = s.Replace("\t", " ");
				// This brush paints the row's text, switching to HighlightText when the row is
				// selected.
				Brush backgroundBrush = SystemBrushes.ControlText;
				if ((e.State & DrawItemState.Selected) != 0)
				{
					backgroundBrush = SystemBrushes.HighlightText;
				}
				e.Graphics.DrawString(s, Font, backgroundBrush, e.Bounds);
			}
		}

		private string RtfToText(string rtf)
		{
			String retVal = rtf;
			try
			{
				// When the entry is not valid RTF, assigning it throws and the input comes back
				// unchanged.
				converter.Rtf = rtf;
				retVal = converter.Text;
			}
			catch
			{
			}
			return retVal;
		}

		public string TextToRtf(string text)
		{
			String retVal = text;
			try
			{
				converter.Text = text;
				retVal = converter.Rtf;
			}
			catch
			{
			}
			return retVal;
		}
		/// <summary>
		/// A RichTextBox that is never added to Controls and is used only by RtfToText and
		/// TextToRtf.
		/// </summary>
		RichTextBox converter = new RichTextBox();

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.richTextBox = new System.Windows.Forms.RichTextBox();
			this.SuspendLayout();
			// 
			// richTextBox
			// 
			this.richTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.richTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.richTextBox.Location = new System.Drawing.Point(2, 2);
			this.richTextBox.Name = "richTextBox";
			this.richTextBox.Size = new System.Drawing.Size(100, 17);
			this.richTextBox.TabIndex = 0;
			this.richTextBox.Text = "";
			this.richTextBox.WordWrap = false;
			this.richTextBox.TextChanged += new System.EventHandler(this.richTextBox_TextChanged);
			// 
			// RtfBoxWithHistory
			// 
			this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.IntegralHeight = false;
			this.TabStop = false;
			this.SelectedIndexChanged += new System.EventHandler(this.RtfBoxWithHistory_SelectedIndexChanged);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
