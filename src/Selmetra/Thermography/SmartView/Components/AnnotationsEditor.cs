/*
 * A window that hosts an AnnotationsCtrl and hands every File and Edit menu command straight to
 * it, so all loading, saving and editing happen in that control. The constructor builds the
 * controls, then sets their translated texts, then attaches a form configuration helper and gives
 * the control a new Annotations instance. The caption follows the control's file caption and dirty
 * flag. It is refreshed on Load and whenever the control raises DirtyChanged or FileNameChanged.
 * Closing the window asks the control to save pending changes, and the control's FileSaved
 * notification is passed on as this form's own FileSaved event.
 */
#region

using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess.Language;

#endregion

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    ///     Lets the user view and edit annotations.
    /// </summary>
    public class AnnotationsEditor : Form, IUpdateableTranslation
    {
        #region Private

        private FormConfigurationHelper formConfig;

        #endregion

        #region Designer fields

        private AnnotationsCtrl annotationsCtrl;
        private Button closeButton;
        private MenuStrip mainMenu;
        private ToolStripMenuItem fileMenu;
        private ToolStripMenuItem fileNewFile;
        private ToolStripMenuItem fileOpen;
        private ToolStripMenuItem fileSaveAnnotations;
        private ToolStripMenuItem fileSaveAsAnnotations;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem fileExit;
        private ToolStripMenuItem editOptionsMenu;
        private ToolStripMenuItem editNewCategory;
        private ToolStripMenuItem editNewAnnotation;
        private ToolStripMenuItem editSelectedItem;
        private ToolStripMenuItem editDeleteItem;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem editMoveUp;
        private ToolStripMenuItem editMoveDown;
        private ToolStripMenuItem fileSavaAnnotationsAsAscii;

        /// <summary>
        ///     Required designer variable.
        /// </summary>
        private Container components;

        #endregion

        #region Public

        /// <summary>
        ///     Gets or sets the path to the folder containing the annotations file.
        /// </summary>
        public string AnnotationsFolder
        {
            // The property keeps no value of its own. Reads and writes go to the hosted control,
            // so a folder set before the form is shown reaches the control directly.
            get { return annotationsCtrl.AnnotationsFolder; }
            set { annotationsCtrl.AnnotationsFolder = value; }
        }

        #endregion

        #region Construction, destruction

        public AnnotationsEditor()
        {
            // InitializeComponent must run first, because the translation step that follows writes
            // the Text of menu items that exist only after it has created them.
            InitializeComponent();

            // dynamically translated
            this.UpdateTranslations(false);

            formConfig = new FormConfigurationHelper(this, new FormSettings());
            // The control gets a new Annotations instance, so it holds a document object from the
            // start even before any file is opened.
            annotationsCtrl.Annotations = new Annotations();
        }


        /// <summary>
        /// Each call fetches every menu item and button text again through LanguageLookup. The
        /// separators have no text. The form caption set here is overwritten by SetDialogCaption
        /// when the form loads.
        /// </summary>
        public void UpdateTranslations(bool updateDynamicData)
        {
            Text = LanguageLookup.GetString("ANNOTATIONS_EDITOR");
            closeButton.Text = LanguageLookup.GetString("CLOSE");
            editDeleteItem.Text = LanguageLookup.GetString("MENU_ITEM_DELETE_SELECTED_ITEM");
            editMoveDown.Text = LanguageLookup.GetString("MENU_ITEM_MOVE_SELECTED_ITEM_DOWN");
            editMoveUp.Text = LanguageLookup.GetString("MENU_ITEM_MOVE_SELECTED_ITEM_UP");
            editNewAnnotation.Text = LanguageLookup.GetString("MENU_ITEM_NEW_ANNOTATION");
            editNewCategory.Text = LanguageLookup.GetString("MENU_ITEM_NEW_CATEGORY");
            editOptionsMenu.Text = LanguageLookup.GetString("MENU_ITEM_EDIT");
            editSelectedItem.Text = LanguageLookup.GetString("MENU_ITEM_EDIT_SELECTED_ITEM_ELL");
            fileExit.Text = LanguageLookup.GetString("MENU_ITEM_EXIT");
            fileMenu.Text = LanguageLookup.GetString("MENU_ITEM_FILE");
            fileNewFile.Text = LanguageLookup.GetString("MENU_ITEM_NEW");
            fileOpen.Text = LanguageLookup.GetString("MENU_ITEM_OPEN_ELL");
            fileSavaAnnotationsAsAscii.Text = LanguageLookup.GetString("MENU_ITEM_SAVE_ASCII");
            fileSaveAnnotations.Text = LanguageLookup.GetString("MENU_ITEM_SAVE");
            fileSaveAsAnnotations.Text = LanguageLookup.GetString("MENU_ITEM_SAVE_AS_ELL_AMP");
        }


        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // InitializeComponent never assigns components, so it may still be null here.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.closeButton = new System.Windows.Forms.Button();
            this.annotationsCtrl = new Selmetra.Thermography.SmartView.Components.AnnotationsCtrl();
            this.mainMenu = new System.Windows.Forms.MenuStrip();
            this.fileMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.fileNewFile = new System.Windows.Forms.ToolStripMenuItem();
            this.fileOpen = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSaveAnnotations = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSavaAnnotationsAsAscii = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSaveAsAnnotations = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.fileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.editOptionsMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.editNewCategory = new System.Windows.Forms.ToolStripMenuItem();
            this.editNewAnnotation = new System.Windows.Forms.ToolStripMenuItem();
            this.editSelectedItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editDeleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.editMoveUp = new System.Windows.Forms.ToolStripMenuItem();
            this.editMoveDown = new System.Windows.Forms.ToolStripMenuItem();
            this.mainMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // closeButton
            // 
            this.closeButton.Anchor = (System.Windows.Forms.AnchorStyles.Bottom);
            this.closeButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.closeButton.Location = new System.Drawing.Point(107, 256);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(75, 23);
            this.closeButton.TabIndex = 1;
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // annotationsCtrl
            // 
            this.annotationsCtrl.AllowFileCommands = true;
            this.annotationsCtrl.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right);
            this.annotationsCtrl.AnnotationsFolder = null;
            this.annotationsCtrl.Dirty = false;
            this.annotationsCtrl.Editable = true;
            this.annotationsCtrl.Location = new System.Drawing.Point(0, 27);
            this.annotationsCtrl.Name = "annotationsCtrl";
            this.annotationsCtrl.Size = new System.Drawing.Size(288, 221);
            this.annotationsCtrl.TabIndex = 0;
            this.annotationsCtrl.DirtyChanged += new System.EventHandler(this.annotationsCtrl_FileNameChanged);
            this.annotationsCtrl.FileNameChanged += new System.EventHandler(this.annotationsCtrl_FileNameChanged);
            this.annotationsCtrl.FileSaved += new System.EventHandler(this.AnnotationsFileSaved);
            // 
            // mainMenu
            // 
            this.mainMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenu,
            this.editOptionsMenu});
            this.mainMenu.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.mainMenu.Location = new System.Drawing.Point(0, 0);
            this.mainMenu.Name = "mainMenu";
            this.mainMenu.Size = new System.Drawing.Size(288, 24);
            this.mainMenu.TabIndex = 3;
            this.mainMenu.Text = "menuStrip1";
            // 
            // fileMenu
            // 
            this.fileMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileNewFile,
            this.fileOpen,
            this.fileSaveAnnotations,
            this.fileSavaAnnotationsAsAscii,
            this.fileSaveAsAnnotations,
            this.toolStripSeparator1,
            this.fileExit});
            this.fileMenu.Name = "fileMenu";
            this.fileMenu.Size = new System.Drawing.Size(12, 20);
            // 
            // fileNewFile
            // 
            this.fileNewFile.Name = "fileNewFile";
            this.fileNewFile.Size = new System.Drawing.Size(67, 22);
            this.fileNewFile.Click += new System.EventHandler(this.fileNewFile_Click);
            // 
            // fileOpen
            // 
            this.fileOpen.Name = "fileOpen";
            this.fileOpen.Size = new System.Drawing.Size(67, 22);
            this.fileOpen.Click += new System.EventHandler(this.fileOpenAnnotations_Click);
            // 
            // fileSaveAnnotations
            // 
            this.fileSaveAnnotations.Name = "fileSaveAnnotations";
            this.fileSaveAnnotations.Size = new System.Drawing.Size(67, 22);
            this.fileSaveAnnotations.Click += new System.EventHandler(this.fileSaveAnnotations_Click);
            // 
            // fileSavaAnnotationsAsAscii
            // 
            this.fileSavaAnnotationsAsAscii.Name = "fileSavaAnnotationsAsAscii";
            this.fileSavaAnnotationsAsAscii.Size = new System.Drawing.Size(67, 22);
            this.fileSavaAnnotationsAsAscii.Click += new System.EventHandler(this.fileSavaAnnotationsAsAscii_Click);
            // 
            // fileSaveAsAnnotations
            // 
            this.fileSaveAsAnnotations.Name = "fileSaveAsAnnotations";
            this.fileSaveAsAnnotations.Size = new System.Drawing.Size(67, 22);
            this.fileSaveAsAnnotations.Click += new System.EventHandler(this.fileSaveAsAnnotations_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(64, 6);
            // 
            // fileExit
            // 
            this.fileExit.Name = "fileExit";
            this.fileExit.Size = new System.Drawing.Size(67, 22);
            this.fileExit.Click += new System.EventHandler(this.fileExit_Click);
            // 
            // editOptionsMenu
            // 
            this.editOptionsMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editNewCategory,
            this.editNewAnnotation,
            this.editSelectedItem,
            this.editDeleteItem,
            this.toolStripSeparator2,
            this.editMoveUp,
            this.editMoveDown});
            this.editOptionsMenu.Name = "editOptionsMenu";
            this.editOptionsMenu.Size = new System.Drawing.Size(12, 20);
            // 
            // editNewCategory
            // 
            this.editNewCategory.Name = "editNewCategory";
            this.editNewCategory.Size = new System.Drawing.Size(67, 22);
            this.editNewCategory.Click += new System.EventHandler(this.editNewCategory_Click);
            // 
            // editNewAnnotation
            // 
            this.editNewAnnotation.Name = "editNewAnnotation";
            this.editNewAnnotation.Size = new System.Drawing.Size(67, 22);
            this.editNewAnnotation.Click += new System.EventHandler(this.editNewAnnotation_Click);
            // 
            // editSelectedItem
            // 
            this.editSelectedItem.Name = "editSelectedItem";
            this.editSelectedItem.Size = new System.Drawing.Size(67, 22);
            this.editSelectedItem.Click += new System.EventHandler(this.editSelectedItem_Click);
            // 
            // editDeleteItem
            // 
            this.editDeleteItem.Name = "editDeleteItem";
            this.editDeleteItem.Size = new System.Drawing.Size(67, 22);
            this.editDeleteItem.Click += new System.EventHandler(this.editDeleteItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(64, 6);
            // 
            // editMoveUp
            // 
            this.editMoveUp.Name = "editMoveUp";
            this.editMoveUp.Size = new System.Drawing.Size(67, 22);
            this.editMoveUp.Click += new System.EventHandler(this.editMoveUp_Click);
            // 
            // editMoveDown
            // 
            this.editMoveDown.Name = "editMoveDown";
            this.editMoveDown.Size = new System.Drawing.Size(67, 22);
            this.editMoveDown.Click += new System.EventHandler(this.editMoveDown_Click);
            // 
            // AnnotationsEditor
            // 
            this.ClientSize = new System.Drawing.Size(288, 286);
            this.Controls.Add(this.mainMenu);
            this.Controls.Add(this.closeButton);
            this.Controls.Add(this.annotationsCtrl);
            this.Name = "AnnotationsEditor";
            this.ShowIcon = false;
            this.Text = "Annotations Editor";
            this.Load += new System.EventHandler(this.AnnotationsEditor_Load);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.AnnotationsEditor_Closing);
            this.mainMenu.ResumeLayout(false);
            this.mainMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Events

        /// <summary>
        /// Raised by AnnotationsFileSaved, with this form as sender and the control's event args
        /// passed through unchanged.
        /// </summary>
        public event EventHandler FileSaved;

        #endregion

        #region UI handlers

        private void AnnotationsEditor_Closing(object sender, CancelEventArgs e)
        {
            // A Cancel answer to the save prompt cancels the close and keeps the window open.
            // DialogResult is set to OK whatever the answer, so a caller of ShowDialog cannot tell
            // from it whether anything was saved.
            DialogResult result = annotationsCtrl.PromptAndSaveIfChanged();
            DialogResult = DialogResult.OK;
            e.Cancel = (result == DialogResult.Cancel);
        }

        private void closeButton_Click(object sender, EventArgs e)
        {
            // Close, here and in fileExit_Click, goes through AnnotationsEditor_Closing, so the
            // save prompt applies to both the button and the menu.
            Close();
        }

        private void AnnotationsEditor_Load(object sender, EventArgs e)
        {
            SetDialogCaption();
        }

        /// <summary>
        /// Both DirtyChanged and FileNameChanged are wired to this handler, so a rename and a
        /// change in the dirty flag each refresh the caption.
        /// </summary>
        private void annotationsCtrl_FileNameChanged(object sender, EventArgs e)
        {
            SetDialogCaption();
        }

        private void SetDialogCaption()
        {
            // A dirty document gets a trailing asterisk. For example, a FileCaption of "site.ann"
            // with Dirty true gives the caption "site.ann*".
            Text = annotationsCtrl.FileCaption + (annotationsCtrl.Dirty ? "*" : string.Empty);
        }

        private void AnnotationsFileSaved(object sender, EventArgs e)
        {
            // The delegate is null when nothing has subscribed, so it is checked before the event
            // is raised.
            if (FileSaved != null)
            {
                FileSaved(this, e);
            }
        }

        private void fileNewFile_Click(object sender, EventArgs e)
        {
            annotationsCtrl.OnNew();
        }

        private void fileOpenAnnotations_Click(object sender, EventArgs e)
        {
            annotationsCtrl.OnOpen();
        }

        private void fileSaveAnnotations_Click(object sender, EventArgs e)
        {
            annotationsCtrl.OnSave();
        }

        private void fileSaveAsAnnotations_Click(object sender, EventArgs e)
        {
            // The flag passed to OnSaveAs is false for the plain Save As command. The ASCII save
            // command below passes true.
            annotationsCtrl.OnSaveAs(false);
        }

        private void fileSavaAnnotationsAsAscii_Click(object sender, EventArgs e)
        {
            annotationsCtrl.OnSaveAs(true);
        }

        private void fileExit_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void editNewCategory_Click(object sender, EventArgs e)
        {
            annotationsCtrl.CreateNewCategory();
        }

        private void editNewAnnotation_Click(object sender, EventArgs e)
        {
            annotationsCtrl.CreateNewAnnotation();
        }

        private void editSelectedItem_Click(object sender, EventArgs e)
        {
            // The edit commands act on whatever item is selected in the control. This form makes
            // no checks of its own before delegating.
            annotationsCtrl.EditSelectedItem();
        }

        private void editDeleteItem_Click(object sender, EventArgs e)
        {
            annotationsCtrl.DeleteSelectedItem();
        }

        private void editMoveUp_Click(object sender, EventArgs e)
        {
            annotationsCtrl.MoveSelectedItemUp();
        }

        private void editMoveDown_Click(object sender, EventArgs e)
        {
            annotationsCtrl.MoveSelectedItemDown();
        }
        #endregion
    }
}
