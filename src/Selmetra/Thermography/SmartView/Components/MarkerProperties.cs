/*
 * A modal dialog that edits a Marker in place and keeps a snapshot so that Cancel can undo the
 * edits. Assigning the Marker property clones the marker into cloneMarker and fills the controls
 * from it. After that, each control's change handler writes straight into the original marker, so
 * other views that share it see edits as they are made. OnOK compares the edited marker with the
 * snapshot and stores changed choices as defaults in Settings, and it writes the annotations back
 * as XML. OnCancel copies the snapshot's properties back over the original.
 */
namespace Selmetra.Thermography.SmartView.Components
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Xml;

	using Selmetra.Thermography.IRAccess.Language;
	using Selmetra.Thermography.SmartView;
	using Selmetra.Thermography.Utils;

	using Selmetra.Thermography.SmartView.Components.Properties;

	/// <summary>
	/// Dialog for editing the name, label, color and annotations of a marker.
	/// </summary>
	public class MarkerProperties : System.Windows.Forms.Form, IUpdateableTranslation
	{
		#region Private properties

		/// <summary>
		/// Helper built in the constructor for this form, keyed by the full type name.
		/// </summary>
		private FormConfigurationHelper formConfig;
		/// <summary>
		/// The live marker. Every change handler writes to it directly, so edits are applied before
		/// OK is pressed.
		/// </summary>
		private Marker originalMarker;
		/// <summary>
		/// Snapshot of the marker as it was when it was assigned. OnOK uses it to detect which
		/// properties changed, and OnCancel restores from it.
		/// </summary>
		private Marker cloneMarker;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Holds the nine label placement buttons so that one can be shown as selected at a time.
		/// </summary>
		private RadioPushButtonContainer radioPushButtons = new RadioPushButtonContainer();

		#endregion	// Private properties

		#region Designer-generated code

		/// <summary>
		/// Controls created and wired to their handlers in InitializeComponent.
		/// </summary>
		protected System.Windows.Forms.TabControl annotationsTab;
		private System.Windows.Forms.Panel buttonsPanel;
		private System.Windows.Forms.Button okButton;
		private System.Windows.Forms.Button cancelButton;
		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.Panel tabPanel;
		private System.Windows.Forms.TabPage displayPage;
		protected System.Windows.Forms.GroupBox labelPlacementGroupBox;
		private System.Windows.Forms.Button labelBottomRightButton;
		private System.Windows.Forms.Button labelBottomCenterButton;
		private System.Windows.Forms.Button labelBottomLeftButton;
		private System.Windows.Forms.Button labelMiddleRightButton;
		private System.Windows.Forms.Button labelAutoButton;
		private System.Windows.Forms.Button labelMiddleLeftButton;
		private System.Windows.Forms.Button labelTopRightButton;
		private System.Windows.Forms.Button labelTopCenterButton;
		private System.Windows.Forms.Button labelTopLeftButton;
		protected System.Windows.Forms.GroupBox labelGroup;
		private System.Windows.Forms.CheckBox displayNameCheckBox;
		private System.Windows.Forms.TextBox nameTextBox;
		private System.Windows.Forms.Label namePrompt;
		protected System.Windows.Forms.GroupBox colorGroupBox;
		private ColorBoxWithHistory colorBoxWithHistory;
		private System.Windows.Forms.TabPage annotationsTabPage;
		private AnnotationsCtrl annotationsCtrl;
		private System.Windows.Forms.ColorDialog colorDialog;

		/// <summary>
		/// Apply current language to strings in this control
		/// </summary>
		public virtual void UpdateTranslations(bool updateDynamicData)
		{
			annotationsTabPage.Text = LanguageLookup.GetString("ANNOTATIONS");
			okButton.Text = LanguageLookup.GetString("OK");
			cancelButton.Text = LanguageLookup.GetString("CANCEL");
			colorGroupBox.Text = LanguageLookup.GetString("COLOR_SELECTION");
			displayNameCheckBox.Text = LanguageLookup.GetString("NAME");
			displayPage.Text = LanguageLookup.GetString("DISPLAY");
			helpButton.Text = LanguageLookup.GetString("HELP");
			labelAutoButton.Text = LanguageLookup.GetString("AUTO");
			labelGroup.Text = LanguageLookup.GetString("LABEL");
			labelPlacementGroupBox.Text = LanguageLookup.GetString("LABEL_PLACEMENT");
			// The prompt is built from two lookups, the translated name plus a translated colon,
			// rather than from one key.
			namePrompt.Text = LanguageLookup.GetString("NAME") + LanguageLookup.GetString("COLON");
		}

		/// <summary>
		/// Builds the two tab pages and the docked button panel, and connects each control event to
		/// its handler below.
		/// </summary>
		private void InitializeComponent()
		{
			this.annotationsTab = new System.Windows.Forms.TabControl();
			this.displayPage = new System.Windows.Forms.TabPage();
			this.labelPlacementGroupBox = new System.Windows.Forms.GroupBox();
			this.labelBottomRightButton = new System.Windows.Forms.Button();
			this.labelBottomCenterButton = new System.Windows.Forms.Button();
			this.labelBottomLeftButton = new System.Windows.Forms.Button();
			this.labelMiddleRightButton = new System.Windows.Forms.Button();
			this.labelAutoButton = new System.Windows.Forms.Button();
			this.labelMiddleLeftButton = new System.Windows.Forms.Button();
			this.labelTopRightButton = new System.Windows.Forms.Button();
			this.labelTopCenterButton = new System.Windows.Forms.Button();
			this.labelTopLeftButton = new System.Windows.Forms.Button();
			this.colorGroupBox = new System.Windows.Forms.GroupBox();
			this.colorBoxWithHistory = new ColorBoxWithHistory();
			this.labelGroup = new System.Windows.Forms.GroupBox();
			this.displayNameCheckBox = new System.Windows.Forms.CheckBox();
			this.nameTextBox = new System.Windows.Forms.TextBox();
			this.namePrompt = new System.Windows.Forms.Label();
			this.annotationsTabPage = new System.Windows.Forms.TabPage();
			this.annotationsCtrl = new AnnotationsCtrl();
			this.buttonsPanel = new System.Windows.Forms.Panel();
			this.helpButton = new System.Windows.Forms.Button();
			this.cancelButton = new System.Windows.Forms.Button();
			this.okButton = new System.Windows.Forms.Button();
			this.tabPanel = new System.Windows.Forms.Panel();
			this.colorDialog = new System.Windows.Forms.ColorDialog();
			this.annotationsTab.SuspendLayout();
			this.displayPage.SuspendLayout();
			this.labelPlacementGroupBox.SuspendLayout();
			this.colorGroupBox.SuspendLayout();
			this.labelGroup.SuspendLayout();
			this.annotationsTabPage.SuspendLayout();
			this.buttonsPanel.SuspendLayout();
			this.tabPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// annotationsTab
			// 
			this.annotationsTab.Controls.Add(this.displayPage);
			this.annotationsTab.Controls.Add(this.annotationsTabPage);
			this.annotationsTab.Dock = System.Windows.Forms.DockStyle.Fill;
			this.annotationsTab.ItemSize = new System.Drawing.Size(46, 18);
			this.annotationsTab.Location = new System.Drawing.Point(0, 0);
			this.annotationsTab.Name = "annotationsTab";
			this.annotationsTab.SelectedIndex = 0;
			this.annotationsTab.Size = new System.Drawing.Size(279, 321);
			this.annotationsTab.TabIndex = 0;
			// 
			// displayPage
			// 
			this.displayPage.Controls.Add(this.labelPlacementGroupBox);
			this.displayPage.Controls.Add(this.colorGroupBox);
			this.displayPage.Controls.Add(this.labelGroup);
			this.displayPage.Controls.Add(this.nameTextBox);
			this.displayPage.Controls.Add(this.namePrompt);
			this.displayPage.Location = new System.Drawing.Point(4, 22);
			this.displayPage.Name = "displayPage";
			this.displayPage.Size = new System.Drawing.Size(271, 295);
			this.displayPage.TabIndex = 1;
			this.displayPage.Text = "Display";
			this.displayPage.UseVisualStyleBackColor = true;
			// 
			// labelPlacementGroupBox
			// 
			this.labelPlacementGroupBox.Controls.Add(this.labelBottomRightButton);
			this.labelPlacementGroupBox.Controls.Add(this.labelBottomCenterButton);
			this.labelPlacementGroupBox.Controls.Add(this.labelBottomLeftButton);
			this.labelPlacementGroupBox.Controls.Add(this.labelMiddleRightButton);
			this.labelPlacementGroupBox.Controls.Add(this.labelAutoButton);
			this.labelPlacementGroupBox.Controls.Add(this.labelMiddleLeftButton);
			this.labelPlacementGroupBox.Controls.Add(this.labelTopRightButton);
			this.labelPlacementGroupBox.Controls.Add(this.labelTopCenterButton);
			this.labelPlacementGroupBox.Controls.Add(this.labelTopLeftButton);
			this.labelPlacementGroupBox.Location = new System.Drawing.Point(23, 120);
			this.labelPlacementGroupBox.Name = "labelPlacementGroupBox";
			this.labelPlacementGroupBox.Size = new System.Drawing.Size(240, 103);
			this.labelPlacementGroupBox.TabIndex = 3;
			this.labelPlacementGroupBox.TabStop = false;
			this.labelPlacementGroupBox.Text = "Label Placement";
			// 
			// labelBottomRightButton
			// 
			this.labelBottomRightButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelBottomRightButton.Location = new System.Drawing.Point(141, 71);
			this.labelBottomRightButton.Name = "labelBottomRightButton";
			this.labelBottomRightButton.Size = new System.Drawing.Size(24, 24);
			this.labelBottomRightButton.TabIndex = 8;
			this.labelBottomRightButton.UseVisualStyleBackColor = true;
			this.labelBottomRightButton.Click += new System.EventHandler(this.labelBottomRightButton_Click);
			// 
			// labelBottomCenterButton
			// 
			this.labelBottomCenterButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelBottomCenterButton.Location = new System.Drawing.Point(108, 71);
			this.labelBottomCenterButton.Name = "labelBottomCenterButton";
			this.labelBottomCenterButton.Size = new System.Drawing.Size(24, 24);
			this.labelBottomCenterButton.TabIndex = 7;
			this.labelBottomCenterButton.UseVisualStyleBackColor = true;
			this.labelBottomCenterButton.Click += new System.EventHandler(this.labelBottomCenterButton_Click);
			// 
			// labelBottomLeftButton
			// 
			this.labelBottomLeftButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelBottomLeftButton.Location = new System.Drawing.Point(75, 71);
			this.labelBottomLeftButton.Name = "labelBottomLeftButton";
			this.labelBottomLeftButton.Size = new System.Drawing.Size(24, 24);
			this.labelBottomLeftButton.TabIndex = 6;
			this.labelBottomLeftButton.UseVisualStyleBackColor = true;
			this.labelBottomLeftButton.Click += new System.EventHandler(this.labelBottomLeftButton_Click);
			// 
			// labelMiddleRightButton
			// 
			this.labelMiddleRightButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelMiddleRightButton.Location = new System.Drawing.Point(141, 44);
			this.labelMiddleRightButton.Name = "labelMiddleRightButton";
			this.labelMiddleRightButton.Size = new System.Drawing.Size(24, 24);
			this.labelMiddleRightButton.TabIndex = 5;
			this.labelMiddleRightButton.UseVisualStyleBackColor = true;
			this.labelMiddleRightButton.Click += new System.EventHandler(this.labelMiddleRightButton_Click);
			// 
			// labelAutoButton
			// 
			this.labelAutoButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelAutoButton.Location = new System.Drawing.Point(101, 44);
			this.labelAutoButton.Name = "labelAutoButton";
			this.labelAutoButton.Size = new System.Drawing.Size(38, 24);
			this.labelAutoButton.TabIndex = 4;
			this.labelAutoButton.Text = "Auto";
			this.labelAutoButton.UseVisualStyleBackColor = true;
			this.labelAutoButton.Click += new System.EventHandler(this.labelAutoButton_Click);
			// 
			// labelMiddleLeftButton
			// 
			this.labelMiddleLeftButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelMiddleLeftButton.Location = new System.Drawing.Point(75, 44);
			this.labelMiddleLeftButton.Name = "labelMiddleLeftButton";
			this.labelMiddleLeftButton.Size = new System.Drawing.Size(24, 24);
			this.labelMiddleLeftButton.TabIndex = 3;
			this.labelMiddleLeftButton.UseVisualStyleBackColor = true;
			this.labelMiddleLeftButton.Click += new System.EventHandler(this.labelMiddleLeftButton_Click);
			// 
			// labelTopRightButton
			// 
			this.labelTopRightButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelTopRightButton.Location = new System.Drawing.Point(141, 17);
			this.labelTopRightButton.Name = "labelTopRightButton";
			this.labelTopRightButton.Size = new System.Drawing.Size(24, 24);
			this.labelTopRightButton.TabIndex = 2;
			this.labelTopRightButton.UseVisualStyleBackColor = true;
			this.labelTopRightButton.Click += new System.EventHandler(this.labelTopRightButton_Click);
			// 
			// labelTopCenterButton
			// 
			this.labelTopCenterButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelTopCenterButton.Location = new System.Drawing.Point(108, 17);
			this.labelTopCenterButton.Name = "labelTopCenterButton";
			this.labelTopCenterButton.Size = new System.Drawing.Size(24, 24);
			this.labelTopCenterButton.TabIndex = 1;
			this.labelTopCenterButton.UseVisualStyleBackColor = true;
			this.labelTopCenterButton.Click += new System.EventHandler(this.labelTopCenterButton_Click);
			// 
			// labelTopLeftButton
			// 
			this.labelTopLeftButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelTopLeftButton.Location = new System.Drawing.Point(75, 17);
			this.labelTopLeftButton.Name = "labelTopLeftButton";
			this.labelTopLeftButton.Size = new System.Drawing.Size(24, 24);
			this.labelTopLeftButton.TabIndex = 0;
			this.labelTopLeftButton.UseVisualStyleBackColor = true;
			this.labelTopLeftButton.Click += new System.EventHandler(this.labelTopLeftButton_Click);
			// 
			// colorGroupBox
			// 
			this.colorGroupBox.Controls.Add(this.colorBoxWithHistory);
			this.colorGroupBox.Location = new System.Drawing.Point(23, 229);
			this.colorGroupBox.Name = "colorGroupBox";
			this.colorGroupBox.Size = new System.Drawing.Size(240, 54);
			this.colorGroupBox.TabIndex = 4;
			this.colorGroupBox.TabStop = false;
			this.colorGroupBox.Text = "Color Selection";
			// 
			// colorBoxWithHistory
			// 
			this.colorBoxWithHistory.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
			this.colorBoxWithHistory.DropDownHeight = 400;
			this.colorBoxWithHistory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.colorBoxWithHistory.FormattingEnabled = true;
			this.colorBoxWithHistory.IntegralHeight = false;
			this.colorBoxWithHistory.Location = new System.Drawing.Point(14, 21);
			this.colorBoxWithHistory.Name = "colorBoxWithHistory";
			this.colorBoxWithHistory.Size = new System.Drawing.Size(212, 21);
			this.colorBoxWithHistory.TabIndex = 3;
			this.colorBoxWithHistory.SelectedIndexChanged += new System.EventHandler(this.colorboxwithhistory_SelectedIndexChanged);
			// 
			// labelGroup
			// 
			this.labelGroup.Controls.Add(this.displayNameCheckBox);
			this.labelGroup.Location = new System.Drawing.Point(23, 51);
			this.labelGroup.Name = "labelGroup";
			this.labelGroup.Size = new System.Drawing.Size(240, 63);
			this.labelGroup.TabIndex = 2;
			this.labelGroup.TabStop = false;
			this.labelGroup.Text = "Label Text";
			// 
			// displayNameCheckBox
			// 
			this.displayNameCheckBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.displayNameCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.displayNameCheckBox.Location = new System.Drawing.Point(16, 24);
			this.displayNameCheckBox.Name = "displayNameCheckBox";
			this.displayNameCheckBox.Size = new System.Drawing.Size(90, 24);
			this.displayNameCheckBox.TabIndex = 0;
			this.displayNameCheckBox.Text = "Name";
			this.displayNameCheckBox.CheckedChanged += new System.EventHandler(this.displayNameCheckBox_CheckedChanged);
			// 
			// nameTextBox
			// 
			this.nameTextBox.Location = new System.Drawing.Point(123, 16);
			this.nameTextBox.Name = "nameTextBox";
			this.nameTextBox.Size = new System.Drawing.Size(120, 20);
			this.nameTextBox.TabIndex = 1;
			this.nameTextBox.TextChanged += new System.EventHandler(this.nameTextBox_TextChanged);
			// 
			// namePrompt
			// 
			this.namePrompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.namePrompt.Location = new System.Drawing.Point(11, 16);
			this.namePrompt.Name = "namePrompt";
			this.namePrompt.Size = new System.Drawing.Size(100, 16);
			this.namePrompt.TabIndex = 0;
			this.namePrompt.Text = "Name:";
			this.namePrompt.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// annotationsTabPage
			// 
			this.annotationsTabPage.Controls.Add(this.annotationsCtrl);
			this.annotationsTabPage.Location = new System.Drawing.Point(4, 22);
			this.annotationsTabPage.Name = "annotationsTabPage";
			this.annotationsTabPage.Size = new System.Drawing.Size(271, 295);
			this.annotationsTabPage.TabIndex = 2;
			this.annotationsTabPage.UseVisualStyleBackColor = true;
			// 
			// annotationsCtrl
			// 
			this.annotationsCtrl.AllowFileCommands = true;
			this.annotationsCtrl.AnnotationsFolder = null;
			this.annotationsCtrl.Dirty = false;
			this.annotationsCtrl.Editable = true;
			this.annotationsCtrl.Location = new System.Drawing.Point(0, 0);
			this.annotationsCtrl.Name = "annotationsCtrl";
			this.annotationsCtrl.Size = new System.Drawing.Size(256, 248);
			this.annotationsCtrl.TabIndex = 0;
			// 
			// buttonsPanel
			// 
			this.buttonsPanel.AutoSize = true;
			this.buttonsPanel.Controls.Add(this.helpButton);
			this.buttonsPanel.Controls.Add(this.cancelButton);
			this.buttonsPanel.Controls.Add(this.okButton);
			this.buttonsPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.buttonsPanel.Location = new System.Drawing.Point(0, 321);
			this.buttonsPanel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 3);
			// Mono sizes an AutoSize panel to its children and ignores GrowOnly, which would
			// leave the buttons, anchored right only, on a panel 0 pixels high.
			this.buttonsPanel.MinimumSize = new System.Drawing.Size(0, 30);
			this.buttonsPanel.Name = "buttonsPanel";
			this.buttonsPanel.Size = new System.Drawing.Size(279, 30);
			this.buttonsPanel.TabIndex = 1;
			// 
			// helpButton
			// 
			this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.helpButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.helpButton.Location = new System.Drawing.Point(195, 4);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(75, 23);
			this.helpButton.TabIndex = 2;
			this.helpButton.Text = "Help";
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// cancelButton
			// 
			this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.cancelButton.Location = new System.Drawing.Point(115, 4);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(75, 23);
			this.cancelButton.TabIndex = 1;
			this.cancelButton.Text = "Cancel";
			this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
			// 
			// okButton
			// 
			this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
			this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.okButton.Location = new System.Drawing.Point(35, 4);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(75, 23);
			this.okButton.TabIndex = 0;
			this.okButton.Text = "OK";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// 
			// tabPanel
			// 
			this.tabPanel.AutoSize = true;
			this.tabPanel.Controls.Add(this.annotationsTab);
			this.tabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabPanel.Location = new System.Drawing.Point(0, 0);
			this.tabPanel.Name = "tabPanel";
			this.tabPanel.Size = new System.Drawing.Size(279, 321);
			this.tabPanel.TabIndex = 2;
			// 
			// MarkerProperties
			// 
			this.AcceptButton = this.okButton;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(279, 351);
			this.Controls.Add(this.tabPanel);
			this.Controls.Add(this.buttonsPanel);
			this.Load += new System.EventHandler(this.MarkerProperties_Load);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "MarkerProperties";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.annotationsTab.ResumeLayout(false);
			this.displayPage.ResumeLayout(false);
			this.displayPage.PerformLayout();
			this.labelPlacementGroupBox.ResumeLayout(false);
			this.colorGroupBox.ResumeLayout(false);
			this.labelGroup.ResumeLayout(false);
			this.annotationsTabPage.ResumeLayout(false);
			this.buttonsPanel.ResumeLayout(false);
			this.tabPanel.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion	// Designer-generated code

		#region Public properties

		/// <summary>
		/// Write-only. Setting it starts editing, and it must be set before the dialog is shown
		/// because the handlers dereference the marker. A null value fails in OnMarkerChanged when
		/// the clone is taken.
		/// </summary>
		public Marker Marker
		{
			set
			{
				originalMarker = value;
				OnMarkerChanged();
			}
		}

		#endregion	// Public properties

		#region Protected properties

		/// <summary>
		/// Returns the original marker, not a copy, so derived dialogs edit the live object as
		/// well.
		/// </summary>
		protected Marker MarkerBeingEdited
		{
			get { return originalMarker; }
		}

		protected Marker CloneMarker
		{
			get { return cloneMarker; }
		}

		#endregion	// Protected properties

		#region Constructor

		public MarkerProperties()
		{
			InitializeComponent();

			// The buttons are registered row by row in their visual 3x3 grid order, with Auto in
			// the centre.
			radioPushButtons.Add(labelTopLeftButton, false);
			radioPushButtons.Add(labelTopCenterButton, false);
			radioPushButtons.Add(labelTopRightButton, false);

			radioPushButtons.Add(labelMiddleLeftButton, false);
			radioPushButtons.Add(labelAutoButton, false);
			radioPushButtons.Add(labelMiddleRightButton, false);

			radioPushButtons.Add(labelBottomLeftButton, false);
			radioPushButtons.Add(labelBottomCenterButton, false);
			radioPushButtons.Add(labelBottomRightButton, false);

			formConfig = new FormConfigurationHelper(this, new FormSettings(),
				typeof(MarkerProperties).ToString(), false, true, true);
		}

		#endregion	// Constructor

		#region Protected interface

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The clone is taken first on purpose: filling the controls below fires their change
		/// handlers, and those write into the original marker, so the snapshot has to exist before
		/// any of them run.
		/// </summary>
		protected virtual void OnMarkerChanged()
		{
			cloneMarker = (Marker)originalMarker.Clone;
			nameTextBox.Text = MarkerBeingEdited.Name;
			// Substitutes the marker name for %1 in the translated title pattern, so a marker
			// named M1 gives a title such as "M1 Properties".
			Text = LanguageLookup.GetString("PERCENT_1_PROPERTIES").Replace("%1", MarkerBeingEdited.Name);
			displayNameCheckBox.Checked = MarkerBeingEdited.DisplayNameOnLabel;
			// The history is assigned before the color so the color box holds its list before a
			// color is selected in it.
			colorBoxWithHistory.History = Settings.Default.MarkerColorHistory;
			colorBoxWithHistory.Color = MarkerBeingEdited.Color;
			string annotXML = MarkerBeingEdited.AnnotationText;
			// Null or empty text gives an empty Annotations object. Text that is not well-formed
			// XML makes LoadXml throw.
			if (annotXML != null && annotXML.Length > 0)
			{
				XmlDocument xdoc = new XmlDocument();
				xdoc.LoadXml(annotXML);
				Annotations annotations = new Annotations();
				annotations.FromXmlDocument(xdoc);
				annotationsCtrl.Annotations = annotations;
			}
			else
			{
				annotationsCtrl.Annotations = new Annotations();
			}

			// don't support file commands for markers
			annotationsCtrl.AllowFileCommands = false;

			// All nine ContentAlignment values are covered. MiddleCenter is shown through the Auto
			// button.
			switch (MarkerBeingEdited.LabelAlignment)
			{
				case ContentAlignment.BottomCenter: radioPushButtons.SetSelectedButton(labelBottomCenterButton); break;
				case ContentAlignment.BottomLeft: radioPushButtons.SetSelectedButton(labelBottomLeftButton); break;
				case ContentAlignment.BottomRight: radioPushButtons.SetSelectedButton(labelBottomRightButton); break;
				case ContentAlignment.MiddleCenter: radioPushButtons.SetSelectedButton(labelAutoButton); break;
				case ContentAlignment.MiddleLeft: radioPushButtons.SetSelectedButton(labelMiddleLeftButton); break;
				case ContentAlignment.MiddleRight: radioPushButtons.SetSelectedButton(labelMiddleRightButton); break;
				case ContentAlignment.TopCenter: radioPushButtons.SetSelectedButton(labelTopCenterButton); break;
				case ContentAlignment.TopLeft: radioPushButtons.SetSelectedButton(labelTopLeftButton); break;
				case ContentAlignment.TopRight:
				{
					radioPushButtons.SetSelectedButton(labelTopRightButton);
					break;
				}
			}
		}

		/// <summary>
		/// Only properties that differ from the snapshot become new defaults. For example, a marker
		/// that started with its name shown and was then unchecked stores false as the default.
		/// </summary>
		protected virtual void OnOK()
		{
			DialogResult = DialogResult.OK;

			if (MarkerBeingEdited.DisplayNameOnLabel != CloneMarker.DisplayNameOnLabel)
			{
				Settings.Default.DisplayNameOnMarkerLabel = MarkerBeingEdited.DisplayNameOnLabel;
			}

			// A changed color is added to the shared color history, which OnMarkerChanged loads
			// into the color box the next time the dialog is opened.
			if (MarkerBeingEdited.Color != CloneMarker.Color)
			{
				Settings.Default.MarkerColorHistory.AddItem(MarkerBeingEdited.Color);
			}

			if (MarkerBeingEdited.LabelAlignment != CloneMarker.LabelAlignment)
			{
				Settings.Default.MarkerTextPlacement = MarkerBeingEdited.LabelAlignment;
			}

			// Annotations are written to the marker only here, never live, so Cancel has no
			// annotation changes to roll back.
			if (annotationsCtrl.Annotations != null)
			{
				XmlDocument xdoc = annotationsCtrl.Annotations.ToXmlDocument();
				MarkerBeingEdited.AnnotationText = xdoc.InnerXml;
			}

			// Settings are saved on every OK, whether or not any default changed.
			Settings.Default.Save();

			Close();
		}

		protected virtual void OnCancel()
		{
			// Restores every property recorded in the snapshot onto the live marker, undoing the
			// edits the handlers made directly.
			cloneMarker.CopyPropertiesTo(originalMarker, false);
			DialogResult = DialogResult.Cancel;
			Close();
		}

		#endregion	// Protected interface

		#region Events handling

		private void okButton_Click(object sender, EventArgs e)
		{
			OnOK();
		}

		private void cancelButton_Click(object sender, System.EventArgs e)
		{
			OnCancel();
		}

		/// <summary>
		/// This and the handlers below push each control change straight into the live marker.
		/// </summary>
		private void nameTextBox_TextChanged(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.Name = nameTextBox.Text;
		}

		private void displayNameCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.DisplayNameOnLabel = displayNameCheckBox.Checked;
		}

		private void labelTopLeftButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.TopLeft;
		}

		private void labelTopCenterButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.TopCenter;
		}

		private void labelTopRightButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.TopRight;
		}

		private void labelMiddleLeftButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.MiddleLeft;
		}

		/// <summary>
		/// Auto is stored as MiddleCenter, the same value OnMarkerChanged maps back to this button.
		/// </summary>
		private void labelAutoButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.MiddleCenter;
		}

		private void labelMiddleRightButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.MiddleRight;
		}

		private void labelBottomLeftButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.BottomLeft;
		}

		private void labelBottomCenterButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.BottomCenter;
		}

		private void labelBottomRightButton_Click(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.LabelAlignment = ContentAlignment.BottomRight;
		}

		/// <summary>
		/// Reads the color from the box after its selection changes, so choosing a history entry
		/// also updates the marker.
		/// </summary>
		private void colorboxwithhistory_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			MarkerBeingEdited.Color = colorBoxWithHistory.Color;
		}

		private void helpButton_Click(object sender, System.EventArgs e)
		{
			// Uses the static topic and file name, which have to be set beforehand through
			// SetHelpTopicAndFileName.
			PDFHelp.ShowHelp(this, helpFileName, HelpNavigator.Topic, helpTopic);
		}

		private void MarkerProperties_Load(object sender, System.EventArgs e)
		{
			// Texts are translated on Load, so they are shown in the current language each time
			// the dialog opens.
			UpdateTranslations(false);
		}

		#endregion	// Events handling

		#region Other

		/// <summary>
		/// Static fields, so one call configures help for every instance of this dialog and for its
		/// subclasses.
		/// </summary>
		protected static string helpTopic;
		protected static string helpFileName;

		public static void SetHelpTopicAndFileName(string helpTopic, string helpFileName)
		{
			MarkerProperties.helpTopic = helpTopic;
			MarkerProperties.helpFileName = helpFileName;
		}

		#endregion	// Other
	}
}
