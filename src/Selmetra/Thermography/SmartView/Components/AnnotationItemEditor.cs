/*
 * Shows a small dialog for editing the text of one AnnotationItem. Assigning AnnotationItem loads
 * its text into a multiline box and enables the box. Assigning null clears and disables the box
 * instead. OK writes the box text back into the item and sets DialogResult to OK. Cancel leaves
 * the item untouched. Captions come from LanguageLookup, and keystrokes for '&', '<' and '>' are
 * rejected with a beep.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Selmetra.Thermography.IRAccess.Language;

#endregion

namespace Selmetra.Thermography.SmartView.Components {
    public class AnnotationItemEditor : System.Windows.Forms.Form, IUpdateableTranslation {
        private System.Windows.Forms.TextBox itemNameTextBox;
        private System.Windows.Forms.Label itemNamePrompt;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Edited in place: the item only changes when OK is clicked, so cancelling needs no undo.
        /// </summary>
        private AnnotationItem _item;
        public AnnotationItem AnnotationItem {
            get {
                return _item;
            }
            // Relies on itemNameTextBox already existing, which the constructor guarantees by
            // running InitializeComponent first.
            set {
                _item = value;

                if (_item != null) {
                    itemNameTextBox.Text = _item.Text;
                    itemNameTextBox.Enabled = true;
                }
                else {
                    itemNameTextBox.Text = string.Empty;
                    itemNameTextBox.Enabled = false;
                }
            }
        }

        public AnnotationItemEditor() {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Runs after InitializeComponent because it writes to the controls created there, and
            // it replaces the designer's literal "Edit Annotation" title.
            UpdateTranslations(false);
        }

        #region IUpdateableTranslation Members

        public void UpdateTranslations(bool updateDynamicData) {
            this.Text = LanguageLookup.GetString("EDIT_ANNOTATION");

            okButton.Text = LanguageLookup.GetString("OK");
            cancelButton.Text = LanguageLookup.GetString("CANCEL");

            // The prompt is two lookups joined, so a language can supply its own colon form.
            itemNamePrompt.Text = LanguageLookup.GetString("ANNOTATION_TEXT") + LanguageLookup.GetString("COLON");
        }

        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent() {
            this.itemNameTextBox = new System.Windows.Forms.TextBox();
            this.itemNamePrompt = new System.Windows.Forms.Label();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // itemNameTextBox
            // 
            this.itemNameTextBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                | System.Windows.Forms.AnchorStyles.Left) 
                | System.Windows.Forms.AnchorStyles.Right);
            this.itemNameTextBox.Enabled = false;
            this.itemNameTextBox.Location = new System.Drawing.Point(8, 32);
            this.itemNameTextBox.Multiline = true;
            this.itemNameTextBox.Name = "itemNameTextBox";
            this.itemNameTextBox.Size = new System.Drawing.Size(248, 104);
            this.itemNameTextBox.TabIndex = 1;
            this.itemNameTextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this._txtAnnotation_KeyPress);
            // 
            // itemNamePrompt
            // 
            this.itemNamePrompt.AutoSize = true;
            this.itemNamePrompt.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.itemNamePrompt.Location = new System.Drawing.Point(5, 9);
            this.itemNamePrompt.Name = "itemNamePrompt";
            this.itemNamePrompt.Size = new System.Drawing.Size(0, 13);
            this.itemNamePrompt.TabIndex = 0;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.okButton.Location = new System.Drawing.Point(51, 148);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 22);
            this.okButton.TabIndex = 2;
            this.okButton.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.cancelButton.Location = new System.Drawing.Point(139, 148);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 22);
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // AnnotationItemEditor
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(264, 182);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.itemNameTextBox);
            this.Controls.Add(this.itemNamePrompt);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnnotationItemEditor";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Annotation";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void _btnOK_Click(object sender, EventArgs e) {
            // With no item assigned the box is disabled and empty, so OK still closes with
            // DialogResult.OK but writes nothing.
            if (this.AnnotationItem != null) {
                this.AnnotationItem.Text = itemNameTextBox.Text;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void _btnCancel_Click(object sender, EventArgs e) {
            this.DialogResult = DialogResult.Cancel;
        }

        private void _txtAnnotation_KeyPress(object sender, KeyPressEventArgs e) {
            // Setting Handled discards only the typed character; the box keeps its existing text
            // and the user hears a beep.
            if ((e.KeyChar == '&') || (e.KeyChar == '<') || (e.KeyChar == '>')) {
                e.Handled = true;
                System.Media.SystemSounds.Beep.Play();
            }
        }
    }
}
