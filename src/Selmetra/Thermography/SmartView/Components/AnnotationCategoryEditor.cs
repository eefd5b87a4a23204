/*
 * Lets the user rename one annotation category and switch it between single choice and several
 * choices. Setting AnnotationCategory loads the name and type into the text box and check box. OK
 * copies them back through the category's setters, which raise NameChanged or CategoryTypeChanged
 * only when a value differs, and then closes the form. Captions come from LanguageLookup through
 * UpdateTranslations.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using Selmetra.Thermography.IRAccess.Language;

#endregion

namespace Selmetra.Thermography.SmartView.Components {
    /// <summary>
    /// Modal dialog for editing one AnnotationCategory's name and type. The caller reads
    /// DialogResult to learn whether they were written back; the items are edited in the tree.
    /// </summary>
    public class AnnotationCategoryEditor : System.Windows.Forms.Form, IUpdateableTranslation {
        private System.Windows.Forms.TextBox categoryNameTextBox;
        private System.Windows.Forms.Label categoryNamePrompt;
        private System.Windows.Forms.CheckBox singleChoiceCheckBox;
        private System.Windows.Forms.Button okButton;
        private System.Windows.Forms.Button cancelButton;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        private AnnotationCategory _category;
        public AnnotationCategory AnnotationCategory {
            get {
                return _category;
            }
            // A null category clears and disables the inputs, so OK has nothing to copy.
            set {
                _category = value;

                bool hasCategory = (_category != null);
                categoryNameTextBox.Text = hasCategory ? _category.Name : string.Empty;
                // Only the exact type "one" checks the box; "many", or any other string read from
                // XML, leaves it unchecked.
                singleChoiceCheckBox.Checked = hasCategory && (_category.CategoryType == AnnotationCategory.SingleChoiceType);
                categoryNameTextBox.Enabled = hasCategory;
                singleChoiceCheckBox.Enabled = hasCategory;
            }
        }

        public AnnotationCategoryEditor() {
            InitializeComponent();
            // Has to run after InitializeComponent, because it sets Text on controls created
            // there; the flag it is given is not read.
            UpdateTranslations(false);
        }

        #region IUpdateableTranslation Members

        public void UpdateTranslations(bool updateDynamicData) {
            this.Text = LanguageLookup.GetString("EDIT_CATEGORY");

            okButton.Text = LanguageLookup.GetString("OK");
            cancelButton.Text = LanguageLookup.GetString("CANCEL");

            categoryNamePrompt.Text = LanguageLookup.GetString("CATEGORY_NAME") + LanguageLookup.GetString("COLON");
            singleChoiceCheckBox.Text = LanguageLookup.GetString("ONLY_ONE_ANNOTATION_OF_THIS_CATEGORY_CAN_BE_CHECKED");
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
        private void InitializeComponent() {
            this.categoryNameTextBox = new System.Windows.Forms.TextBox();
            this.categoryNamePrompt = new System.Windows.Forms.Label();
            this.singleChoiceCheckBox = new System.Windows.Forms.CheckBox();
            this.okButton = new System.Windows.Forms.Button();
            this.cancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // categoryNamePrompt
            // 
            this.categoryNamePrompt.AutoSize = true;
            this.categoryNamePrompt.Location = new System.Drawing.Point(5, 9);
            this.categoryNamePrompt.Name = "categoryNamePrompt";
            this.categoryNamePrompt.TabIndex = 0;
            // 
            // categoryNameTextBox
            // 
            this.categoryNameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right);
            this.categoryNameTextBox.Enabled = false;
            this.categoryNameTextBox.Location = new System.Drawing.Point(8, 32);
            this.categoryNameTextBox.Name = "categoryNameTextBox";
            this.categoryNameTextBox.Size = new System.Drawing.Size(248, 20);
            this.categoryNameTextBox.TabIndex = 1;
            // 
            // singleChoiceCheckBox
            // 
            this.singleChoiceCheckBox.Enabled = false;
            this.singleChoiceCheckBox.Location = new System.Drawing.Point(8, 62);
            this.singleChoiceCheckBox.Name = "singleChoiceCheckBox";
            this.singleChoiceCheckBox.Size = new System.Drawing.Size(248, 34);
            this.singleChoiceCheckBox.TabIndex = 2;
            // 
            // okButton
            // 
            this.okButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.Location = new System.Drawing.Point(51, 108);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(75, 22);
            this.okButton.TabIndex = 3;
            this.okButton.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(139, 108);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(75, 22);
            this.cancelButton.TabIndex = 4;
            // 
            // AnnotationCategoryEditor
            // 
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(264, 142);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.singleChoiceCheckBox);
            this.Controls.Add(this.categoryNameTextBox);
            this.Controls.Add(this.categoryNamePrompt);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AnnotationCategoryEditor";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Category";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Edits live only in the inputs until OK. Cancel therefore leaves the category unchanged.
        /// </summary>
        private void _btnOK_Click(object sender, EventArgs e) {
            if (this.AnnotationCategory != null) {
                this.AnnotationCategory.Name = categoryNameTextBox.Text;
                // The check box maps to two values only, so a category whose type was something
                // other than "one" or "many" becomes "many" on OK, even if the box was never
                // touched.
                this.AnnotationCategory.CategoryType = singleChoiceCheckBox.Checked ? AnnotationCategory.SingleChoiceType : AnnotationCategory.MultipleChoiceType;
            }
            // The OK button has no DialogResult of its own, so this assignment is what closes the
            // modal form. It also runs when no category is set, which returns OK with nothing
            // written.
            this.DialogResult = DialogResult.OK;
        }
    }
}
