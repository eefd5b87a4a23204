/*
 * A WinForms user control that shows an annotations model, made of categories that hold annotation
 * items, as a two-level tree, with toolbar and context-menu commands to create, open, save, edit,
 * delete, reorder, copy, paste and drag entries. Each edit changes the model list and the matching
 * tree node at the same index, and each node's Tag holds its model object so handlers can map a
 * node back to data. A mouse-down records the node under the cursor, and the context menu,
 * clipboard copy and drag start act on that node. Changes set Dirty, while assigning a new model
 * rebuilds the tree and clears it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Xml;
using Selmetra.Thermography.IRAccess.Language;
using System.IO;
using Selmetra.Thermography.IRAccess.Utilities;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// Implements the translation interface through UpdateTranslations. Each node's Tag is expected
    /// to be an AnnotationCategory (top level) or an AnnotationItem (child), and most handlers
    /// branch on that type.
    /// </summary>
    public class AnnotationsCtrl : System.Windows.Forms.UserControl, Selmetra.Thermography.IRAccess.Language.IUpdateableTranslation
    {
        /// <summary>
        /// Win32 tree-view mask flag telling TVM_SETITEM that the state and stateMask fields of the
        /// item structure are valid.
        /// </summary>
        private const int TVIF_STATE = 0x8;
        /// <summary>
        /// Bits of an item's state that hold its state image index; in a check-box tree that index
        /// picks the check box image, and writing 0 into these bits shows no box for the item.
        /// </summary>
        private const int TVIS_STATEIMAGEMASK = 0xF000;
        /// <summary>
        /// Base value of the Win32 tree-view message range; the two messages below are offsets from
        /// it.
        /// </summary>
        private const int TV_FIRST = 0x1100;
        private const int TVM_SETITEM = TV_FIRST + 63;
        private const int TVM_GETITEM = TV_FIRST + 12;
        /// <summary>
        /// Managed mirror of the native tree-view item structure; field order and types must match
        /// the native layout, because it is passed by reference straight to SendMessage.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 8, CharSet = CharSet.Auto)]
        private struct TVITEM
        {
            public int mask;
            public IntPtr hItem;
            public int state;
            public int stateMask;
            [MarshalAs(UnmanagedType.LPTStr)]
            public String lpszText;
            public int cchTextMax;
            public int iImage;
            public int iSelectedImage;
            public int cChildren;
            public IntPtr lParam;
        };
        /// <summary>
        /// SendMessage overload that marshals a TVITEM by reference, so the native tree control can
        /// read the item fields set by the caller.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr SendMessage(
                    IntPtr hWnd,
                    int Msg,
                    IntPtr wParam,
                    ref TVITEM lParam);

        /// <summary>
        /// Clears the state image of one node, so that node shows no check box even while the tree
        /// has CheckBoxes on; this is used for category nodes so that only annotation items can be
        /// checked. node.Handle must belong to a node already added to tvw, so callers run this
        /// after Nodes.Add or Nodes.Insert, and it is run again after the tree is rebuilt or
        /// expanded.
        /// </summary>
        private void HideCheckBox(TreeView tvw, TreeNode node)
        {
            TVITEM tvi = new TVITEM();
            tvi.hItem = node.Handle;
            tvi.mask = TVIF_STATE;
            tvi.stateMask = TVIS_STATEIMAGEMASK;
            tvi.state = 0;
            SendMessage(tvw.Handle, TVM_SETITEM, IntPtr.Zero, ref tvi);
        }

        /// <summary>
        /// Squared pixel distance a left-button press may move before it counts as a drag: moving 2
        /// px right and 2 px down gives 4+4=8, which is not more than 8 and stays a click, while 3
        /// px right gives 9 and starts a drag.
        /// </summary>
        private const int maxAllowedSingleClickMovementPx2 = 8;
        /// <summary>
        /// Position of a new node relative to its target; for items it only matters when the target
        /// is an item, because a category target always appends.
        /// </summary>
        private enum InsertMode { Before, After };
        /// <summary>
        /// The node on which single click data-drag started.
        /// </summary>
        TreeNode lastClickedNode = null;
        /// <summary>
        /// Client coordinates of the last mouse-down in the tree, used as the origin for the drag
        /// distance.
        /// </summary>
        Point lastClickedPoint = new Point();

        /// <summary>
        /// Node currently highlighted as a drop target, plus the BackColor it had before the
        /// highlight so it can be restored.
        /// </summary>
        TreeNode dragDropTargetNode = null;
        Color dragDropTargetColor = SystemColors.ControlLightLight;
        /// <summary>
        /// Has the current configuration been changed since it was last saved?
        /// </summary>
        private bool dirty = false;
        public event EventHandler DirtyChanged;
        public event EventHandler FileSaved;
        public event EventHandler FileNameChanged;

        private const string rootNodeName = @"annotations";
        /// <summary>
        /// Used only as the StreamReader buffer size when opening files; it does not cap the length
        /// of the file read.
        /// </summary>
        private const int maxTransferSize = 65536;
        /// <summary>
        /// The file name of the configurations, if it has ever been saved.
        /// </summary>
        String fileName = null;
        /// <summary>
        /// Set when a file is opened and reset by OnNew; SaveFile passes it to Annotations.Save so
        /// the file is written back in the same syntax it was read in.
        /// </summary>
        private bool _isOldXmlSyntaxFile;
        public bool IsOldXmlSyntaxFile
        {
            get { return _isOldXmlSyntaxFile; }
            set { _isOldXmlSyntaxFile = value; }
        }

        private string annotationsFolder = null;

        private Annotations annotations;
        /// <summary>
        /// Hidden from designer serialization. The setter rebuilds the whole tree through
        /// UpdateTree and then clears Dirty, so assigning a freshly loaded model marks it as saved;
        /// assigning null disables the toolbar and tree and empties the nodes.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Annotations Annotations
        {
            get { return annotations; }
            set
            {
                annotations = value;
                UpdateTree();
                this.Dirty = false;
            }
        }

        /// <summary>
        /// Visibility of the file buttons doubles as the flag read by PromptAndSaveIfChanged, so
        /// hiding these commands also turns off the save-changes prompt.
        /// </summary>
        public bool AllowFileCommands
        {
            get { return newButton.Visible; }
            set
            {
                newButton.Visible = value;
                openButton.Visible = value;
                saveButton.Visible = value;
                toolBarSeparator1.Visible = value;
            }
        }

        private bool editable = true;
        /// <summary>
        /// Besides hiding the edit commands, this flag is checked by every insert, edit, delete and
        /// move method and by drag-over and drop, so a read-only control can still copy and drag
        /// out, but only with the Copy effect.
        /// </summary>
        public bool Editable
        {
            get { return editable; }
            set
            {
                editable = value;
                // toolBarSeparator1 is also switched by AllowFileCommands, so whichever of the two
                // setters runs last decides its visibility.
                this.toolBarSeparator1.Visible = editable;
                this.newCategoryButton.Visible = editable;
                this.newAnnotationButton.Visible = editable;
                this.editButton.Visible = editable;
                this.deleteButton.Visible = editable;
                this.separator2.Visible = editable;
                this.moveUpButton.Visible = editable;
                this.moveDownButton.Visible = editable;
                this.newCategoryMenuItem.Visible = editable;
                this.newAnnotationMenuItem.Visible = editable;
                this.editMenuItem.Visible = editable;
                this.deleteMenuItem.Visible = editable;
                this.contextMenuSeparator1.Visible = editable;
                this.moveUpMenuItem.Visible = editable;
                this.moveDownMenuItem.Visible = editable;
            }
        }

        /// <summary>
        /// DirtyChanged is raised only when the value actually flips; repeated sets to the same
        /// value raise nothing.
        /// </summary>
        public bool Dirty
        {
            get { return dirty; }
            set 
            {
                if (dirty != value)
                {
                    dirty = value;
                    if(this.DirtyChanged != null)
                    {
                        this.DirtyChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Null and the empty string count as different values here, so OnNew setting String.Empty
        /// after a file was open raises FileNameChanged, while FileCaption treats both as unnamed.
        /// </summary>
        private String FileName
        {
            get {return fileName; }
            set 
            {
                if (fileName != value)
                {
                    fileName = value;
                    if (this.FileNameChanged != null)
                    {
                        this.FileNameChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Name shown to the user: the file part of the path, e.g. "notes.txt" for a full path
        /// ending in that name, or the translated "unnamed" text in angle brackets when no file
        /// name is set.
        /// </summary>
        public String FileCaption
        {
            get 
            {
                if (!String.IsNullOrEmpty(fileName))
                {
                    return Path.GetFileName(fileName); 
                }
                else
                {
                    return String.Format("<{0}>",LanguageLookup.GetString("FILENAME_UNNAMED"));
                }
            }
        }



        private TreeNode LastClickedNode
        {
            get { return lastClickedNode; }
            set { lastClickedNode = value; }
        }

        private Point LastClickedPoint
        {
            get { return lastClickedPoint; }
            set { lastClickedPoint = value; }
        }

        /// <summary>
        /// Setting a new target first restores the old node's saved color, then saves the new
        /// node's color and paints it yellow; assigning null is therefore what removes the
        /// highlight, as DragDrop and DragLeave do.
        /// </summary>
        private TreeNode DragDropTargetNode
        {
            get { return dragDropTargetNode; }
            set 
            {
                if (dragDropTargetNode != value)
                {
                    // restore original color
                    if (dragDropTargetNode != null)
                    {
                        dragDropTargetNode.BackColor = dragDropTargetColor;
                    }

                    dragDropTargetNode = value;

                    if (dragDropTargetNode != null)
                    {
                        dragDropTargetColor = dragDropTargetNode.BackColor;
                        dragDropTargetNode.BackColor = Color.Yellow;
                    }

                }
            }

        }

        /// <summary>
        /// Static counter shared by every instance, so generated node identifiers are unique across
        /// all controls in the process; the post-increment returns "0" first, then "1", "2" and so
        /// on as decimal strings.
        /// </summary>
        private static int nodeNameIndex = 0;
        private static string GetNewNodeIdentifier()
        {
            return String.Format("{0}", nodeNameIndex++);
        }

        /// <summary>
        /// The getter turns null into an empty string, so the file dialogs always receive a
        /// non-null InitialDirectory.
        /// </summary>
        public string AnnotationsFolder
        {
            get 
            {
                if (String.IsNullOrEmpty(annotationsFolder))
                {
                    annotationsFolder = string.Empty;
                }

                return annotationsFolder;
            }
            set { annotationsFolder = value; }
        }

        /// <summary>
        /// InitializeComponent must run first because UpdateTranslations writes texts into the
        /// controls it creates. The toolbar and tree start disabled and stay so until a model is
        /// assigned. The filter string joins translated description and mask pairs with "|", the
        /// format FileDialog.Filter expects, e.g. "desc|mask|desc|mask".
        /// </summary>
        public AnnotationsCtrl()
        {
            InitializeComponent();

            UpdateTranslations(false);

            EnableContextSensitiveToolbarButtons(false);
            String filesTextSpec = LanguageLookup.GetString("FILESPEC_DESCRIPTION_TEXT_FILES");
            String filesTextMask = LanguageLookup.GetString("FILESPEC_FILTERSPEC_TEXT_FILES");
            String filesAllSpec = LanguageLookup.GetString("FILESPEC_DESCRIPTION_ALL_FILES");
            String filesAllMask = LanguageLookup.GetString("FILESPEC_FILTERSPEC_ALL_FILES");
            String fileFilter = filesTextSpec + "|" + filesTextMask + "|" + filesAllSpec + "|" + filesAllMask;

            this.openFileDialog.Filter = fileFilter;
            this.saveFileDialog.Filter = fileFilter;
            annotationsTreeCtrl.CheckBoxes = true;
            annotationsTreeCtrl.AfterCheck += new TreeViewEventHandler(annotationsTreeCtrl_AfterCheck);
        }

        /// <summary>
        /// Reloads every menu text and tool tip from LanguageLookup; it can be called again after a
        /// language change to refresh the visible strings.
        /// </summary>
        public void UpdateTranslations(bool updateDynamicData)
        {
            LanguageLookup lookup = new LanguageLookup();
            this.copyMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_COPY");
            string pasteText = LanguageLookup.GetString("PASTE");
            if (pasteText != null && pasteText != "TODO")
            {
                this.pasteMenuItem.Text = pasteText;
            }
            CopyAllMenuItem.Text = LanguageLookup.GetString("COPY_ALL_ANNOTATIONS");
            this.deleteButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DELETE_THE_SELECTED_CATEGORY_OR_ANNOTATION");
            this.deleteMenuItem.Text = LanguageLookup.GetString("DELETE_ELL_AMP");
            this.editButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_EDIT_THE_SELECTED_CATEGORY_OR_ANNOTATION");
            this.editMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_EDIT_ELL");
            this.moveDownButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_MOVE_THE_SELECTED_CATEGORY_OR_ANNOTATION_DOWN");
            this.moveDownMenuItem.Text = LanguageLookup.GetString("MOVE_DOWN_AMP");
            this.moveUpButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_MOVE_THE_SELECTED_CATEGORY_OR_ANNOTATION_UP");
            this.moveUpMenuItem.Text = LanguageLookup.GetString("MOVE_UP_AMP");
            this.newAnnotationButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_CREATE_NEW_ANNOTATION");
            this.newAnnotationMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_NEW_ANNOTATION");
            this.newButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_CREATE_NEW_EMPTY_ANNOTATIONS_FILE");
            this.newCategoryButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_CREATE_NEW_CATEGORY");
            this.newCategoryMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_NEW_CATEGORY");
            this.openButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_OPEN_ANNOTATIONS_FILE");
            this.pasteMenuItem.Text = LanguageLookup.GetString("PASTE");
            this.saveButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_SAVE_ANNOTATIONS_FILE");
            // A MenuItem whose text is "-" is drawn as a separator line, so the separators are
            // reset to that after the translated texts are applied.
            this.contextMenuSeparator1.Text = this.contextMenuSeparator2.Text = this.contextMenuSeparator3.Text = "-";
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.ToolBar mainToolbar;
        private System.Windows.Forms.ToolBarButton newButton;
        private System.Windows.Forms.ToolBarButton openButton;
        private System.Windows.Forms.ToolBarButton saveButton;
        private System.Windows.Forms.ImageList toolbarImages;
        private System.Windows.Forms.TreeView annotationsTreeCtrl;
        private System.Windows.Forms.ToolBarButton toolBarSeparator1;
        private System.Windows.Forms.ToolBarButton newCategoryButton;
        private System.Windows.Forms.ToolBarButton newAnnotationButton;
        private System.Windows.Forms.ToolBarButton editButton;
        private System.Windows.Forms.ToolBarButton deleteButton;
        private System.Windows.Forms.ToolBarButton moveUpButton;
        private System.Windows.Forms.ToolBarButton moveDownButton;
        private System.Windows.Forms.ContextMenu contextMenu;
        private System.Windows.Forms.MenuItem newCategoryMenuItem;
        private System.Windows.Forms.MenuItem newAnnotationMenuItem;
        private System.Windows.Forms.MenuItem editMenuItem;
        private System.Windows.Forms.MenuItem deleteMenuItem;
        private System.Windows.Forms.MenuItem contextMenuSeparator1;
        private System.Windows.Forms.MenuItem moveUpMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.MenuItem contextMenuSeparator2;
        private System.Windows.Forms.MenuItem copyMenuItem;
        private System.Windows.Forms.MenuItem pasteMenuItem;
        private System.Windows.Forms.MenuItem contextMenuSeparator3;
        private System.Windows.Forms.MenuItem CopyAllMenuItem;
        private System.Windows.Forms.ToolBarButton separator2;
        private System.Windows.Forms.MenuItem moveDownMenuItem;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the toolbar image list, so disposing it releases those images along
            // with the control.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AnnotationsCtrl));
            this.mainToolbar = new System.Windows.Forms.ToolBar();
            this.newButton = new System.Windows.Forms.ToolBarButton();
            this.openButton = new System.Windows.Forms.ToolBarButton();
            this.saveButton = new System.Windows.Forms.ToolBarButton();
            this.toolBarSeparator1 = new System.Windows.Forms.ToolBarButton();
            this.newCategoryButton = new System.Windows.Forms.ToolBarButton();
            this.newAnnotationButton = new System.Windows.Forms.ToolBarButton();
            this.editButton = new System.Windows.Forms.ToolBarButton();
            this.deleteButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.moveUpButton = new System.Windows.Forms.ToolBarButton();
            this.moveDownButton = new System.Windows.Forms.ToolBarButton();
            this.toolbarImages = new System.Windows.Forms.ImageList(this.components);
            this.annotationsTreeCtrl = new System.Windows.Forms.TreeView();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.newCategoryMenuItem = new System.Windows.Forms.MenuItem();
            this.newAnnotationMenuItem = new System.Windows.Forms.MenuItem();
            this.editMenuItem = new System.Windows.Forms.MenuItem();
            this.deleteMenuItem = new System.Windows.Forms.MenuItem();
            this.contextMenuSeparator1 = new System.Windows.Forms.MenuItem();
            this.moveUpMenuItem = new System.Windows.Forms.MenuItem();
            this.moveDownMenuItem = new System.Windows.Forms.MenuItem();
            this.contextMenuSeparator2 = new System.Windows.Forms.MenuItem();
            this.copyMenuItem = new System.Windows.Forms.MenuItem();
            this.pasteMenuItem = new System.Windows.Forms.MenuItem();
            this.contextMenuSeparator3 = new System.Windows.Forms.MenuItem();
            this.CopyAllMenuItem = new System.Windows.Forms.MenuItem();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.SuspendLayout();
            // 
            // mainToolbar
            // 
            this.mainToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.newButton,
            this.openButton,
            this.saveButton,
            this.toolBarSeparator1,
            this.newCategoryButton,
            this.newAnnotationButton,
            this.editButton,
            this.deleteButton,
            this.separator2,
            this.moveUpButton,
            this.moveDownButton});
            this.mainToolbar.ButtonSize = new System.Drawing.Size(23, 22);
            this.mainToolbar.DropDownArrows = true;
            this.mainToolbar.Enabled = false;
            this.mainToolbar.ImageList = this.toolbarImages;
            this.mainToolbar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.mainToolbar.Location = new System.Drawing.Point(0, 0);
            this.mainToolbar.Name = "mainToolbar";
            this.mainToolbar.ShowToolTips = true;
            this.mainToolbar.Size = new System.Drawing.Size(256, 28);
            this.mainToolbar.TabIndex = 0;
            this.mainToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.mainToolbar_ButtonClick);
            // 
            // newButton
            // 
            this.newButton.ImageIndex = 0;
            this.newButton.Name = "newButton";
            this.newButton.ToolTipText = "Create new empty annotations file";
            // 
            // openButton
            // 
            this.openButton.ImageIndex = 1;
            this.openButton.Name = "openButton";
            this.openButton.ToolTipText = "Open annotations file";
            // 
            // saveButton
            // 
            this.saveButton.ImageIndex = 2;
            this.saveButton.Name = "saveButton";
            this.saveButton.ToolTipText = "Save annotations file";
            // 
            // toolBarSeparator1
            // 
            this.toolBarSeparator1.Name = "toolBarSeparator1";
            this.toolBarSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // newCategoryButton
            // 
            this.newCategoryButton.ImageIndex = 3;
            this.newCategoryButton.Name = "newCategoryButton";
            this.newCategoryButton.ToolTipText = "Create new category";
            // 
            // newAnnotationButton
            // 
            this.newAnnotationButton.ImageIndex = 4;
            this.newAnnotationButton.Name = "newAnnotationButton";
            this.newAnnotationButton.ToolTipText = "Create new annotation";
            // 
            // editButton
            // 
            this.editButton.ImageIndex = 5;
            this.editButton.Name = "editButton";
            this.editButton.ToolTipText = "Edit the selected category or annotation";
            // 
            // deleteButton
            // 
            this.deleteButton.ImageIndex = 6;
            this.deleteButton.Name = "deleteButton";
            this.deleteButton.ToolTipText = "Delete the selected category or annotation";
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            // 
            // moveUpButton
            // 
            this.moveUpButton.ImageIndex = 7;
            this.moveUpButton.Name = "moveUpButton";
            this.moveUpButton.ToolTipText = "Move the selected category or annotation up";
            // 
            // moveDownButton
            // 
            this.moveDownButton.ImageIndex = 8;
            this.moveDownButton.Name = "moveDownButton";
            this.moveDownButton.ToolTipText = "Move the selected category or annotation down";
            // 
            // toolbarImages
            // 
            this.toolbarImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("toolbarImages.ImageStream")));
            this.toolbarImages.TransparentColor = System.Drawing.Color.Transparent;
            this.toolbarImages.Images.SetKeyName(0, "");
            this.toolbarImages.Images.SetKeyName(1, "");
            this.toolbarImages.Images.SetKeyName(2, "");
            this.toolbarImages.Images.SetKeyName(3, "");
            this.toolbarImages.Images.SetKeyName(4, "");
            this.toolbarImages.Images.SetKeyName(5, "");
            this.toolbarImages.Images.SetKeyName(6, "");
            this.toolbarImages.Images.SetKeyName(7, "");
            this.toolbarImages.Images.SetKeyName(8, "");
            // 
            // annotationsTreeCtrl
            // 
            this.annotationsTreeCtrl.AllowDrop = true;
            this.annotationsTreeCtrl.ContextMenu = this.contextMenu;
            this.annotationsTreeCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.annotationsTreeCtrl.Enabled = false;
            this.annotationsTreeCtrl.Indent = 19;
            this.annotationsTreeCtrl.ItemHeight = 16;
            this.annotationsTreeCtrl.Location = new System.Drawing.Point(0, 28);
            this.annotationsTreeCtrl.Name = "annotationsTreeCtrl";
            this.annotationsTreeCtrl.Size = new System.Drawing.Size(256, 220);
            this.annotationsTreeCtrl.TabIndex = 1;
            this.annotationsTreeCtrl.QueryContinueDrag += new System.Windows.Forms.QueryContinueDragEventHandler(this.annotationsTreeCtrl_QueryContinueDrag);
            this.annotationsTreeCtrl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.annotationsTreeCtrl_MouseDoubleClick);
            this.annotationsTreeCtrl.DragLeave += new System.EventHandler(this.annotationsTreeCtrl_DragLeave);
            this.annotationsTreeCtrl.DragDrop += new System.Windows.Forms.DragEventHandler(this.annotationsTreeCtrl_DragDrop);
            this.annotationsTreeCtrl.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.annotationsTreeCtrl_AfterSelect);
            this.annotationsTreeCtrl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.annotationsTreeCtrl_MouseMove);
            this.annotationsTreeCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.annotationsTreeCtrl_MouseDown);
            this.annotationsTreeCtrl.DragEnter += new System.Windows.Forms.DragEventHandler(this.annotationsTreeCtrl_DragEnter);
            this.annotationsTreeCtrl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.annotationsTreeCtrl_KeyUp);
            this.annotationsTreeCtrl.DragOver += new System.Windows.Forms.DragEventHandler(this.annotationsTreeCtrl_DragOver);
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.newCategoryMenuItem,
            this.newAnnotationMenuItem,
            this.editMenuItem,
            this.deleteMenuItem,
            this.contextMenuSeparator1,
            this.moveUpMenuItem,
            this.moveDownMenuItem,
            this.contextMenuSeparator2,
            this.copyMenuItem,
            this.pasteMenuItem,
            this.contextMenuSeparator3,
            this.CopyAllMenuItem});
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // 
            // newCategoryMenuItem
            // 
            this.newCategoryMenuItem.Index = 0;
            this.newCategoryMenuItem.Text = "New &Category";
            this.newCategoryMenuItem.Click += new System.EventHandler(this.newCategoryMenuItem_Click);
            // 
            // newAnnotationMenuItem
            // 
            this.newAnnotationMenuItem.Index = 1;
            this.newAnnotationMenuItem.Text = "New &Annotation";
            this.newAnnotationMenuItem.Click += new System.EventHandler(this.newAnnotationMenuItem_Click);
            // 
            // editMenuItem
            // 
            this.editMenuItem.Index = 2;
            this.editMenuItem.Text = "&Edit...";
            this.editMenuItem.Click += new System.EventHandler(this.editMenuItem_Click);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Index = 3;
            this.deleteMenuItem.Text = "&Delete...";
            this.deleteMenuItem.Click += new System.EventHandler(this.deleteMenuItem_Click);
            // 
            // contextMenuSeparator1
            // 
            this.contextMenuSeparator1.Index = 4;
            this.contextMenuSeparator1.Text = "-";
            // 
            // moveUpMenuItem
            // 
            this.moveUpMenuItem.Index = 5;
            this.moveUpMenuItem.Text = "Move &up";
            this.moveUpMenuItem.Click += new System.EventHandler(this.moveUpMenuItem_Click);
            // 
            // moveDownMenuItem
            // 
            this.moveDownMenuItem.Index = 6;
            this.moveDownMenuItem.Text = "Move do&wn";
            this.moveDownMenuItem.Click += new System.EventHandler(this.moveDownMenuItem_Click);
            // 
            // contextMenuSeparator2
            // 
            this.contextMenuSeparator2.Index = 7;
            this.contextMenuSeparator2.Text = "-";
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Index = 8;
            this.copyMenuItem.Text = "";
            this.copyMenuItem.Click += new System.EventHandler(this.CopyMenuItem_Click);
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Index = 9;
            this.pasteMenuItem.Text = "Paste";
            this.pasteMenuItem.Click += new System.EventHandler(this.PasteMenuItem_Click);
            // 
            // contextMenuSeparator3
            // 
            this.contextMenuSeparator3.Index = 10;
            this.contextMenuSeparator3.Text = "-";
            // 
            // CopyAllMenuItem
            // 
            this.CopyAllMenuItem.Index = 11;
            this.CopyAllMenuItem.Text = "Copy All Annotations";
            this.CopyAllMenuItem.Click += new System.EventHandler(this.CopyAllMenuItem_Click);
            // 
            // AnnotationsCtrl
            // 
            this.Controls.Add(this.annotationsTreeCtrl);
            this.Controls.Add(this.mainToolbar);
            this.Name = "AnnotationsCtrl";
            this.Size = new System.Drawing.Size(256, 248);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Tree setup methods
        /// <summary>
        /// Chooses the check-box mode from the model's IsOldSyntaxXml before building nodes, so
        /// old-syntax files show no boxes. A null model clears and disables the tree instead of
        /// building it.
        /// </summary>
        private void UpdateTree()
        {
            if (this.Annotations != null)
            {
                if(this.Annotations.IsOldSyntaxXml)
                {
                    disableCheckboxes();

                }
                else
                {
                    enableCheckboxes();

                }
                SetTreeFromFile(this.Annotations);
                mainToolbar.Enabled = true;
                annotationsTreeCtrl.Enabled = true;
            }
            else
            {
                mainToolbar.Enabled = false;
                annotationsTreeCtrl.Enabled = false;
                annotationsTreeCtrl.Nodes.Clear();
            }
            
            // A rebuild leaves no selection, so the selection-dependent buttons are turned off
            // until AfterSelect runs again.
            EnableContextSensitiveToolbarButtons(false);
            // Category boxes are hidden once more after the build, since their state images must
            // be cleared on the final native items.
            foreach (TreeNode catNode in annotationsTreeCtrl.Nodes)
            {
                HideCheckBox(annotationsTreeCtrl, catNode);
            }
        }

        /// <summary>
        /// Sets up the tree as specified in the current file.
        /// </summary>
        protected void SetTreeFromFile(Annotations annotations)
        {
            // Rebuilds every node from the model: categories become top-level nodes in list order
            // and their items become children. Null categories yield no node and are skipped.
            annotationsTreeCtrl.Nodes.Clear();
            if (annotations.Categories != null)
            {
                foreach (AnnotationCategory category in annotations.Categories)
                {
                    TreeNode catItem = CreateCategoryTreeNode(category);
                    if (catItem != null)
                    {
                        annotationsTreeCtrl.Nodes.Add(catItem);
                        HideCheckBox(annotationsTreeCtrl, catItem);

                        category.InternalNodeName = catItem.Name;
                    }
                }
            }
            // Expanding creates the native items for all children; the loop after it hides the
            // category check boxes again on the expanded tree.
            annotationsTreeCtrl.ExpandAll();
            foreach (TreeNode catNode in annotationsTreeCtrl.Nodes)
            {
                HideCheckBox(annotationsTreeCtrl, catNode);
            }
        }

        /// <summary>
        /// Creates a tree node from a category object. Iterates and adds children, if any.
        /// </summary>
        /// <param name="category"></param>
        /// <returns></returns>
        protected static TreeNode CreateCategoryTreeNode(AnnotationCategory category)
        {
            // Static factory that builds a category node with its items as children in collection
            // order. The node's Name and the category's InternalNodeName receive the same fresh
            // identifier, which links the model object to its node; a null category returns null.
            TreeNode categoryNode = null;
            if (category != null)
            {
                categoryNode = new TreeNode(category.DisplayText);
                categoryNode.Tag = category;
                category.InternalNodeName=categoryNode.Name = GetNewNodeIdentifier();
                if (category.AnnotationItems != null)
                {
                    foreach (AnnotationItem annItem in category.AnnotationItems)
                    {
                        categoryNode.Nodes.Add(CreateAnnotationTreeNode(annItem));
                    }
                }
            }

            return categoryNode;
        }

        /// <summary>
        /// Creates a tree node from an annotation object.
        /// </summary>
        /// <param name="annotation"></param>
        /// <returns></returns>
        protected static TreeNode CreateAnnotationTreeNode(AnnotationItem annotation)
        {
            // The node's Checked comes from IsChecked. Any AfterCheck raised by this programmatic
            // set has action Unknown, which annotationsTreeCtrl_AfterCheck ignores, so building
            // nodes never writes back into the model.
            TreeNode annotationNode = null;
            if (annotation != null)
            {
                annotationNode = new TreeNode(annotation.DisplayText);
                annotationNode.Tag = annotation;
                annotation.InternalNodeName = annotationNode.Name = GetNewNodeIdentifier();
                annotationNode.Checked = annotation.IsChecked;
            }

            return annotationNode;
        }

        #endregion
        #region Tree Event Handlers

        /// <summary>
        /// Any selection enables the buttons that need a selected node.
        /// </summary>
        private void annotationsTreeCtrl_AfterSelect(object sender, TreeViewEventArgs e)
        {
            EnableContextSensitiveToolbarButtons(true);
        }

        /// <summary>
        /// When the double-clicked node is already selected, its expansion is toggled; in every
        /// case the editor then opens for the node under the cursor. Double-clicking empty space
        /// does nothing.
        /// </summary>
        private void annotationsTreeCtrl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            TreeNode targetNode = annotationsTreeCtrl.GetNodeAt(e.Location);
            if (targetNode != null)
            {
                if (annotationsTreeCtrl.SelectedNode == targetNode)
                {
                    // expand or collapse
                    if (annotationsTreeCtrl.SelectedNode.IsExpanded)
                    {
                        annotationsTreeCtrl.SelectedNode.Collapse();
                    }
                    else
                    {
                        annotationsTreeCtrl.SelectedNode.Expand();
                    }
                }
                OnEdit(targetNode,new System.ComponentModel.CancelEventArgs());
            }
        }

        /// <summary>
        /// The Delete key goes through the confirming delete on the selected node.
        /// </summary>
        private void annotationsTreeCtrl_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Delete)
            {
                OnDelete(annotationsTreeCtrl.SelectedNode);
            }
        }

        /// <summary>
        /// Runs for every mouse button, so a right-click also records the node the context menu
        /// will act on; clicking empty space stores null, which disables most menu items.
        /// </summary>
        private void annotationsTreeCtrl_MouseDown(object sender, MouseEventArgs e)
        {
            this.LastClickedNode = annotationsTreeCtrl.GetNodeAt(e.X, e.Y);
            this.LastClickedPoint = new Point(e.X, e.Y);
        }

        private void annotationsTreeCtrl_MouseMove(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is held, the press was on a node, and the
            // squared distance moved since the press exceeds the click threshold.
            if (e.Button == MouseButtons.Left & LastClickedNode != null & GetDragDistancePx2(new Point(e.X,e.Y)) > maxAllowedSingleClickMovementPx2)
            {
                StartDragDrop();
            }
        }

        /// <summary>
        /// Toolbar commands act on the tree's SelectedNode, whereas the context menu commands act
        /// on LastClickedNode.
        /// </summary>
        private void mainToolbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == newButton)
            {
                OnNew();
            }
            else if (e.Button == openButton)
            {
                OnOpen();
            }
            else if (e.Button == saveButton)
            {
                OnSave();
            }
            else if (e.Button == newCategoryButton)
            {
                OnNewCategory(annotationsTreeCtrl.SelectedNode);
            }
            else if (e.Button == newAnnotationButton)
            {
                OnNewAnnotation(annotationsTreeCtrl.SelectedNode);
            }
            else if (e.Button == editButton)
            {
                OnEdit(annotationsTreeCtrl.SelectedNode,new System.ComponentModel.CancelEventArgs());
            }
            else if (e.Button == deleteButton)
            {
                OnDelete(annotationsTreeCtrl.SelectedNode);
            }
            else if (e.Button == moveUpButton)
            {
                OnMoveUp(annotationsTreeCtrl.SelectedNode);
            }
            else if (e.Button == moveDownButton)
            {
                OnMoveDown(annotationsTreeCtrl.SelectedNode);
            }
        }

        #endregion
        #region Context Menu Streams
        /// <summary>
        /// Items that need a node are enabled only when the right-click hit one; New Category stays
        /// available on empty space, and UpdateMenu decides whether Paste is enabled.
        /// </summary>
        private void contextMenu_Popup(object sender, EventArgs e)
        {
            this.newAnnotationMenuItem.Enabled = this.LastClickedNode != null; 
            this.editMenuItem.Enabled = this.LastClickedNode != null; 
            this.deleteMenuItem.Enabled = this.LastClickedNode != null; 
            this.moveUpMenuItem.Enabled = this.LastClickedNode != null; 
            this.moveDownMenuItem.Enabled = this.LastClickedNode != null; 

            UpdateMenu();
        }

        /// <summary>
        /// Public entry points for a host form; each acts on the tree's current selection through
        /// the same methods the toolbar uses.
        /// </summary>
        public void CreateNewCategory()
        {
            OnNewCategory(annotationsTreeCtrl.SelectedNode);
        }

        public void CreateNewAnnotation()
        {
            OnNewAnnotation(annotationsTreeCtrl.SelectedNode);
        }

        public void EditSelectedItem()
        {
            OnEdit(annotationsTreeCtrl.SelectedNode, new System.ComponentModel.CancelEventArgs());
        }

        public void DeleteSelectedItem()
        {
            OnDelete(annotationsTreeCtrl.SelectedNode);
        }

        public void MoveSelectedItemUp()
        {
            OnMoveUp(annotationsTreeCtrl.SelectedNode);
        }

        public void MoveSelectedItemDown()
        {
            OnMoveDown(annotationsTreeCtrl.SelectedNode);
        }

        /// <summary>
        /// Context menu handlers pass the node under the last mouse press, which may differ from
        /// the selected node.
        /// </summary>
        private void newCategoryMenuItem_Click(object sender, EventArgs e)
        {
            OnNewCategory(this.LastClickedNode);
        }

        private void newAnnotationMenuItem_Click(object sender, EventArgs e)
        {
            OnNewAnnotation(this.LastClickedNode);
        }

        private void editMenuItem_Click(object sender, EventArgs e)
        {
            OnEdit(this.LastClickedNode,new System.ComponentModel.CancelEventArgs());
        }

        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            OnDelete(this.LastClickedNode);
        }

        private void moveUpMenuItem_Click(object sender, EventArgs e)
        {
            OnMoveUp(this.LastClickedNode);
        }

        private void moveDownMenuItem_Click(object sender, EventArgs e)
        {
            OnMoveDown(this.LastClickedNode);
        }
        #endregion
        #region File Management
        /// <summary>
        /// Cancelling the save prompt aborts. Assigning the new model rebuilds an empty tree and
        /// clears Dirty, and the new file is marked as new syntax with check boxes on.
        /// </summary>
        public void OnNew()
        {
            if (PromptAndSaveIfChanged() != DialogResult.Cancel)
            {
                Annotations newAnnotations = new Annotations();
                this.Annotations = newAnnotations;
                this.Annotations.IsOldSyntaxXml = false;
                enableCheckboxes();
                this.IsOldXmlSyntaxFile = false;
                if (this.Annotations == newAnnotations)
                {
                    // An empty name makes FileCaption show the unnamed text and sends the next
                    // OnSave through Save As.
                    this.FileName = String.Empty;
                }
            }
        }

        /// <summary>
        /// The file dialog opens before the save prompt, defaulting to "notations.txt" in
        /// AnnotationsFolder when no file is loaded yet. File name and folder change only after a
        /// model is built and assigned.
        /// </summary>
        public void OnOpen()
        {
            this.openFileDialog.InitialDirectory = this.AnnotationsFolder;

            if (String.IsNullOrEmpty(this.FileName))
            {
                this.openFileDialog.FileName = "notations.txt";
            }
            else
            {
                this.openFileDialog.FileName = this.FileName;
            }

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                // Text is first read as Unicode; a read or parse failure after the save prompt
                // falls back to an ASCII read in the catch block.
                bool saveHandled = false;
                try
                {
                    // Cancelling the save prompt leaves the current model and file untouched, and
                    // nothing is read.
                    if (PromptAndSaveIfChanged() != DialogResult.Cancel)
                    {
                        // Set once the prompt has passed, so a read or parse failure after this
                        // point leads to the ASCII retry, while an exception from the prompt or
                        // its save makes the catch return quietly.
                        saveHandled = true;
                        string originalAllText;
                        // Encoding.Unicode is UTF-16 little-endian, and with BOM detection off the
                        // reader does not switch encodings; a single-byte file decoded this way
                        // usually fails LoadXml and lands in the ASCII retry.
                        using (StreamReader sr = new StreamReader(openFileDialog.FileName, System.Text.Encoding.Unicode, false, maxTransferSize))
                        {
                            originalAllText = sr.ReadToEnd();
                        }
                        XmlDocument newXmlDocument = new XmlDocument();
                       
                        newXmlDocument.LoadXml(originalAllText);
                        // The old-syntax check runs on the first parse; an old file's text is
                        // converted and parsed again, so FromXmlDocument always sees the new
                        // syntax.
                        this.IsOldXmlSyntaxFile = AnnotationUtils.IsOldSchoolFlexCamType(newXmlDocument);
                        if (this.IsOldXmlSyntaxFile)
                        {
                            // if the file is an 'old school' annotations file, preprocess the text for the new XML reader
                            originalAllText = AnnotationUtils.ConvertOldAnnotationSyntaxToNew(originalAllText);

                            newXmlDocument.LoadXml(originalAllText);

                        }
                        Annotations newAnnotations = new Annotations();
                        // IsOldSyntaxXml must be set before the model is assigned, because the
                        // Annotations setter runs UpdateTree, which reads it to pick the check-box
                        // mode.
                        newAnnotations.IsOldSyntaxXml = this.IsOldXmlSyntaxFile;
                        newAnnotations.FromXmlDocument(newXmlDocument);

                        this.Annotations = newAnnotations;

                        this.FileName = openFileDialog.FileName;
                        this.AnnotationsFolder = Path.GetDirectoryName(openFileDialog.FileName);
                    }
                }
                catch
                {
                    if (!saveHandled)
                    {
                        return;
                    }
                    // try with ASCII encoding
                    try
                    {
                        string originalAllText;
                        // Same pipeline as above but decoding as ASCII; it runs only after the
                        // save prompt has already been handled.
                        using (StreamReader sr = new StreamReader(openFileDialog.FileName, System.Text.Encoding.ASCII, false, maxTransferSize))
                        {
                            originalAllText = sr.ReadToEnd();
                        }
                        XmlDocument newXmlDocument = new XmlDocument();
                        newXmlDocument.LoadXml(originalAllText);
                        this.IsOldXmlSyntaxFile = AnnotationUtils.IsOldSchoolFlexCamType(newXmlDocument);
                        if (this.IsOldXmlSyntaxFile)
                        {
                            disableCheckboxes();
                            // if the file is an 'old school' annotations file, preprocess the text for the new XML reader
                            originalAllText = AnnotationUtils.ConvertOldAnnotationSyntaxToNew(originalAllText);
                            newXmlDocument.LoadXml(originalAllText);
                        }
                        else
                        {
                            enableCheckboxes();
                        }
                        Annotations newAnnotations = new Annotations();
                        newAnnotations.IsOldSyntaxXml = this.IsOldXmlSyntaxFile;
                        newAnnotations.FromXmlDocument(newXmlDocument);

                        this.Annotations = newAnnotations;

                        this.FileName = openFileDialog.FileName;
                        this.AnnotationsFolder = Path.GetDirectoryName(openFileDialog.FileName);
                    }
                    catch
                    {
                        // Both decodings failed, so the user is told the file is not an
                        // annotations file.
                        MessageBox.Show(LanguageLookup.GetString("MESSAGE_THIS_FILE_DOES_NOT_APPEAR_TO_BE_AN_ANNOTATIONS_FILE"), Application.ProductName);
                    }
                }
            }
        }

        /// <summary>
        /// Save the current annotations file. If the annotations file has not yet been saved, promts the user to name the file first.
        /// </summary>
        /// <returns><see langword="true"/> if the save is successful, otherwise <see langword="false"/>.</returns>
        public bool OnSave()
        {
            // A model that was never saved goes through Save As with the default encoding;
            // otherwise it is written over the current file.
            bool saveSucceeded = false;

            if (String.IsNullOrEmpty(this.FileName))
            {
                saveSucceeded = OnSaveAs(false);
            }
            else
            {
                saveSucceeded = SaveFile(this.FileName, false);
            }
            return saveSucceeded;
        }
        
        public bool OnSaveAs(bool useAsciiEncoding)
        {
            bool saveSucceeded = false;

            this.saveFileDialog.InitialDirectory = AnnotationsFolder;

            if (String.IsNullOrEmpty(this.FileName))
            {
                this.saveFileDialog.FileName = "notations.txt";
            }
            else
            {
                this.saveFileDialog.FileName = this.FileName;
            }

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // The encoding choice is passed through unchanged; the folder is remembered
                // whenever the dialog returns OK, even if the save then fails.
                saveSucceeded = SaveFile(this.saveFileDialog.FileName, useAsciiEncoding);
                this.AnnotationsFolder = Path.GetDirectoryName(saveFileDialog.FileName);
            }
            return saveSucceeded;
        }

        /// <summary>
        /// CheckForSaveIssues runs before anything is written; only when it reports None is the
        /// model serialized, the file name taken, Dirty cleared and FileSaved raised.
        /// ReportIfSaveError receives the result in both cases.
        /// </summary>
        private bool SaveFile(string newFileName, bool useAsciiEncoding)
        {
            bool saveSucceeded = false;

            FileUtilities.ImageSaveIssues saveIssue = FileUtilities.CheckForSaveIssues(newFileName);
            if (saveIssue == FileUtilities.ImageSaveIssues.None)
            {
                // ensure proper xml content before saving
                this.Annotations.ToXmlDocument();

                // save file
                this.Annotations.Save(newFileName,useAsciiEncoding,this.IsOldXmlSyntaxFile);
                this.FileName = newFileName;
                this.Dirty = false; // no longer dirty
                saveSucceeded = true;
                if(this.FileSaved != null)
                {
                    this.FileSaved(this,new EventArgs());
                }
            }

            FileUtilities.ReportIfSaveError(saveIssue, newFileName);

            return saveSucceeded;
        }
        #endregion
        #region Insert Stuff
        /// <summary>
        /// The new category goes after the category of the target node, or at the end when there is
        /// none, and then its editor opens. Cancelling removes it and restores the earlier Dirty
        /// value: e.g. wasDirty false, insert sets true, silent delete sets true, restore sets
        /// false.
        /// </summary>
        public void OnNewCategory(TreeNode targetNode)
        {
            if (Editable)
            {
                bool wasDirty = Dirty;
                AnnotationCategory newCategory = new AnnotationCategory();
                newCategory.InternalNodeName = GetNewNodeIdentifier();
                TreeNode catItem = InsertCategory(newCategory, targetNode, InsertMode.After);

                CancelEventArgs e = new CancelEventArgs();
                OnEdit(catItem, e);
                if (e.Cancel)
                {
                    OnSilentDelete(catItem);
                    this.Dirty = wasDirty;
                }
            }
        }

        /// <summary>
        /// Keeps Annotations.Categories and the top-level nodes aligned by inserting into both at
        /// the same index. With categories [A, B, C] and a target item under B in After mode,
        /// IndexOf(B) is 1, giving index 2, between B and C; a null target gives Count, appending.
        /// The new node is selected and its check box hidden.
        /// </summary>
        private TreeNode InsertCategory(AnnotationCategory catNew, TreeNode nodeTarget, InsertMode insMode)
        {
            TreeNode newCatNode = null;
            if (catNew != null)
            {
                newCatNode = new TreeNode(catNew.DisplayText);
                newCatNode.Tag = catNew;
                newCatNode.Name = catNew.InternalNodeName;
                int catIndex = 0;
                if (nodeTarget != null)
                {
                    if (nodeTarget.Tag is AnnotationCategory)
                    {
                        catIndex = this.annotationsTreeCtrl.Nodes.IndexOf(nodeTarget);
                    }
                    else if (nodeTarget.Tag is AnnotationItem)
                    {
                        catIndex = this.annotationsTreeCtrl.Nodes.IndexOf(nodeTarget.Parent);
                    }
                    if (insMode == InsertMode.After)
                    {
                        catIndex++;
                    }
                }
                else
                {
                    catIndex = this.annotationsTreeCtrl.Nodes.Count;
                }

                this.Annotations.Categories.Insert(catIndex, catNew);
                this.annotationsTreeCtrl.Nodes.Insert(catIndex, newCatNode);
                this.annotationsTreeCtrl.SelectedNode = newCatNode;
                HideCheckBox(this.annotationsTreeCtrl, newCatNode);


                // Items are rebuilt from a clone: the original's list is emptied and each cloned
                // item is inserted through InsertAnnotation, which gives each one a tree node and
                // puts it back into catNew.AnnotationItems. A category target appends, so order is
                // kept, and the last item ends up selected.
                AnnotationCategory clonedCat = catNew.Clone;
                clonedCat.InternalNodeName = GetNewNodeIdentifier();
                catNew.AnnotationItems.Clear(); // remove the children, they will be added back in next loop
                foreach (AnnotationItem annItem in clonedCat.AnnotationItems)
                {
                    InsertAnnotation(annItem, newCatNode, InsertMode.Before);
                }

                this.Dirty = true;
            }
            return newCatNode;
        }

        /// <summary>
        /// Needs a target: with a category the new item is appended to it, and with an item it goes
        /// right after it in the same category. Cancelling the editor removes it and restores the
        /// earlier Dirty value.
        /// </summary>
        public void OnNewAnnotation(TreeNode targetNode)
        {
            if (Editable && targetNode != null)
            {
                bool wasDirty = Dirty;
                AnnotationItem newItem = new AnnotationItem();
                newItem.InternalNodeName = GetNewNodeIdentifier();
                TreeNode annItem = InsertAnnotation(newItem, targetNode, InsertMode.After);
                CancelEventArgs e = new CancelEventArgs();
                OnEdit(annItem, e);
                if (e.Cancel)
                {
                    OnSilentDelete(annItem);
                    this.Dirty = wasDirty;
                }
            }
        }

        /// <summary>
        /// Finds the parent category and index from the target, then inserts into the model list
        /// and the child nodes at the same index. A category holding 3 items gives index 3, an
        /// append regardless of mode; an item at index 1 gives 1 in Before mode and 2 in After
        /// mode.
        /// </summary>
        private TreeNode InsertAnnotation(AnnotationItem annNew, TreeNode nodeTarget, InsertMode insMode)
        {
            TreeNode newAnnNode = null;
            if (nodeTarget != null && annNew != null)
            {
                newAnnNode = new TreeNode(annNew.DisplayText);
                newAnnNode.Tag = annNew;
                newAnnNode.Name = annNew.InternalNodeName;
                AnnotationCategory parentCat = null;
                TreeNode parentCatNode = null;
                int annIndex = 0;
                if (nodeTarget.Tag is AnnotationCategory)
                {
                    parentCat = nodeTarget.Tag as AnnotationCategory;
                    parentCatNode = nodeTarget;
                    annIndex = nodeTarget.Nodes.Count;
                }
                else if (nodeTarget.Tag is AnnotationItem)
                {
                    parentCat = nodeTarget.Parent.Tag as AnnotationCategory;
                    parentCatNode = nodeTarget.Parent;
                    annIndex = nodeTarget.Parent.Nodes.IndexOf(nodeTarget);
                    if (insMode == InsertMode.After)
                    {
                        annIndex++;
                    }
                }
                parentCat.AnnotationItems.Insert(annIndex, annNew);
                parentCatNode.Nodes.Insert(annIndex, newAnnNode);
                this.annotationsTreeCtrl.SelectedNode = newAnnNode;

                this.Dirty = true;
            }
            return newAnnNode;
        }
        #endregion
        #region Checkbox Hooks
        /// <summary>
        /// Check boxes and the AfterCheck subscription change together, so check changes reach the
        /// model only while boxes are shown. Removing with a new delegate works because delegate
        /// equality compares target and method.
        /// </summary>
        private void enableCheckboxes()
        {
            annotationsTreeCtrl.CheckBoxes = true;
            annotationsTreeCtrl.AfterCheck += new TreeViewEventHandler(annotationsTreeCtrl_AfterCheck);
        }
        private void disableCheckboxes()
        {
            annotationsTreeCtrl.CheckBoxes = false;
            annotationsTreeCtrl.AfterCheck -= new TreeViewEventHandler(annotationsTreeCtrl_AfterCheck);
        }
        /// <summary>
        /// Only user actions are handled; programmatic Checked changes report Unknown, which is why
        /// unchecking siblings below does not re-enter this method. In a category whose
        /// CategoryType is "one" the items act like radio buttons: checking Y while X is checked
        /// sets Y's IsChecked true and clears both X's model flag and its node; elsewhere each item
        /// is independent.
        /// </summary>
        private void annotationsTreeCtrl_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if(e.Action != TreeViewAction.Unknown)
            {
                if(e.Node != null)
                {
                    AnnotationItem annItem = e.Node.Tag as AnnotationItem;
                    if(annItem != null)
                    {
                        if(e.Node.Checked == false)
                        {
                            annItem.IsChecked = e.Node.Checked;
                        }
                        else
                        {
                            TreeNode parentNode = e.Node.Parent;
                            AnnotationCategory parentCat = parentNode.Tag as AnnotationCategory;
                            if (parentCat != null && parentCat.CategoryType == "one")
                            {
                                foreach (TreeNode siblingNode in parentNode.Nodes)
                                {
                                    AnnotationItem siblingAnnItem = siblingNode.Tag as AnnotationItem;
                                    if (siblingAnnItem != null)
                                    {
                                        if (siblingAnnItem == annItem)
                                        {
                                            siblingAnnItem.IsChecked = e.Node.Checked;
                                        }
                                        else
                                        {
                                            siblingAnnItem.IsChecked = false;
                                            siblingNode.Checked = false;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                annItem.IsChecked = e.Node.Checked;
                            }
                        }
                    }
                }
            }
        }

        #endregion Checkbox Hooks
        #region Editing and Deleting
        /// <summary>
        /// Opens the matching editor by Tag type; nothing happens for a null node or a read-only
        /// control. e.Cancel becomes true only when the dialog returns Cancel, which insert callers
        /// use to undo a new entry.
        /// </summary>
        public void OnEdit(TreeNode targetNode, CancelEventArgs e)
        {
            if (targetNode != null && this.Editable)
            {
                AnnotationCategory catItem = targetNode.Tag as AnnotationCategory;
                AnnotationItem annItem = targetNode.Tag as AnnotationItem;
                if (catItem != null)
                {
                    OnEditCategory(targetNode, e, catItem);
                }
                else if (targetNode.Tag is AnnotationItem)
                {
                    OnEditAnnotation(targetNode, e, annItem);
                }
            }
        }

        /// <summary>
        /// The editor works on the category object itself; on OK the control is marked dirty and
        /// the node text is refreshed from DisplayText.
        /// </summary>
        private void OnEditCategory(TreeNode targetNode, CancelEventArgs e, AnnotationCategory targetCategory)
        {
            AnnotationCategoryEditor categoryEditor = new AnnotationCategoryEditor();
            categoryEditor.AnnotationCategory = targetCategory;
            DialogResult rslt = categoryEditor.ShowDialog();
            switch (rslt)
            {
                case DialogResult.OK:
                    this.Dirty = true;
                    targetNode.Text = targetCategory.DisplayText;
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// Same flow as the category editor, using the annotation item editor on the item object.
        /// </summary>
        private void OnEditAnnotation(TreeNode targetNode, CancelEventArgs e, AnnotationItem targetAnnotation)
        {
            switch (new AnnotationItemEditor() { AnnotationItem = targetAnnotation }.ShowDialog())
            {
                case DialogResult.OK:
                    this.Dirty = true;
                    targetNode.Text = targetAnnotation.DisplayText;
                    break;
                case DialogResult.Cancel:
                    e.Cancel = true;
                    break;
            }
        }

        /// <summary>
        /// Deletes the specified category or annotation, after confirmation.
        /// </summary>
        /// <param name="nodeTarget">TreeNode to delete.</param>
        private void OnDelete(TreeNode nodeTarget)
        {
            if (Editable && nodeTarget != null)
            {
                string prompt = String.Empty;
                if (nodeTarget.Tag is AnnotationCategory)
                {
                    AnnotationCategory catTag = nodeTarget.Tag as AnnotationCategory;
                    string catName = catTag.Name;
                    prompt = LanguageLookup.GetString("PROMPT_ARE_YOU_SURE_YOU_WANT_TO_DELETE_CATEGORY_PERCENT_1_AND_ALL_OF_ITS_ANNOTATIONS").Replace(@"%1", catName);
                }
                else if (nodeTarget.Tag is AnnotationItem)
                {
                    AnnotationItem annTag = nodeTarget.Tag as AnnotationItem;
                    string annText = annTag.Text;
                    prompt = LanguageLookup.GetString("PROMPT_ARE_YOU_SURE_YOU_WANT_TO_DELETE_ANNOTATION_PERCENT_1").Replace(@"%1", annText);
                }

                if (MessageBox.Show(prompt, LanguageLookup.GetString("MESSAGE_CONFIRM_DELETE"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    OnSilentDelete(nodeTarget);
                }
            }
        }

        /// <summary>
        /// Deletes the specified category or annotation.
        /// </summary>
        /// <param name="nodeTarget">TreeNode to delete.</param>
        private void OnSilentDelete(TreeNode nodeTarget)
        {
            if (Editable)
            {
                if (nodeTarget.Tag is AnnotationCategory)
                {
                    AnnotationCategory catTag = nodeTarget.Tag as AnnotationCategory;
                    this.Annotations.Categories.Remove(catTag);
                }
                else if (nodeTarget.Tag is AnnotationItem)
                {
                    AnnotationItem annTag = nodeTarget.Tag as AnnotationItem;
                    AnnotationCategory parentCat = nodeTarget.Parent.Tag as AnnotationCategory;
                    if (parentCat != null)
                    {
                        parentCat.AnnotationItems.Remove(annTag);
                    }
                }
                this.annotationsTreeCtrl.Nodes.Remove(nodeTarget);
                this.Dirty = true;
                if (this.annotationsTreeCtrl.SelectedNode == null)
                {
                    EnableContextSensitiveToolbarButtons(false);
                }
            }
        }

        /// <summary>
        /// Moves the specified category or annotation up.
        /// </summary>
        /// <param name="nodeTarget">TreeNode to move.</param>
        private void OnMoveUp(TreeNode nodeTarget)
        {
            if (Editable && nodeTarget != null)
            {
                if (nodeTarget.Tag is AnnotationCategory)
                {
                    AnnotationCategory catTag = nodeTarget.Tag as AnnotationCategory;
                    this.Annotations.Categories.MoveUp(catTag);
                }
                else if (nodeTarget.Tag is AnnotationItem)
                {
                    AnnotationItem annTag = nodeTarget.Tag as AnnotationItem;
                    AnnotationCategory parentCat = nodeTarget.Parent.Tag as AnnotationCategory;
                    if (parentCat != null)
                    {
                        parentCat.AnnotationItems.MoveUp(annTag);
                    }
                }
                MoveTreeNode(nodeTarget, -1);
                this.Dirty = true;
            }
        }

        /// <summary>
        /// Moves the specified category or annotation down.
        /// </summary>
        /// <param name="nodeTarget">TreeNode to move.</param>
        private void OnMoveDown(TreeNode nodeTarget)
        {
            if (Editable && nodeTarget != null)
            {
                if (nodeTarget.Tag is AnnotationCategory)
                {
                    AnnotationCategory catTag = nodeTarget.Tag as AnnotationCategory;
                    this.Annotations.Categories.MoveDown(catTag);
                }
                else if (nodeTarget.Tag is AnnotationItem)
                {
                    AnnotationItem annTag = nodeTarget.Tag as AnnotationItem;
                    AnnotationCategory parentCat = nodeTarget.Parent.Tag as AnnotationCategory;
                    if (parentCat != null)
                    {
                        parentCat.AnnotationItems.MoveDown(annTag);
                    }
                }
                MoveTreeNode(nodeTarget, +1);
                this.Dirty = true;
            }
        }

        /// <summary>
        /// Works on the node's own sibling list, either its parent's children or the top-level
        /// nodes. With siblings [A, B, C], moving C by +1: index 2, removal leaves two nodes,
        /// Min(Max(3, 0), 2) = 2, so C returns to the end. Moving A by -1 clamps to 0. Removing a
        /// node can drop the selection, so it is selected again afterward.
        /// </summary>
        private void MoveTreeNode(TreeNode nodeTarget, int spots)
        {
            if (nodeTarget != null)
            {
                TreeNodeCollection siblingNodes;
                TreeNode parent = nodeTarget.Parent;
                if (parent != null)
                {
                    siblingNodes = parent.Nodes;
                }
                else
                {
                    siblingNodes = this.annotationsTreeCtrl.Nodes;
                }
                int targetIndex = siblingNodes.IndexOf(nodeTarget);
                if (targetIndex > -1)
                {
                    siblingNodes.Remove(nodeTarget);
                    int moveToIndex = Math.Min(Math.Max(targetIndex + spots, 0), siblingNodes.Count);
                    siblingNodes.Insert(moveToIndex, nodeTarget);
                    this.annotationsTreeCtrl.SelectedNode = nodeTarget; // this triggers arrows state reevaluation
                }
            }
        }

        #endregion
        #region Other UI support
        /// <summary>
        /// New Category is not in this list, so it stays enabled with or without a selection.
        /// </summary>
        private void EnableContextSensitiveToolbarButtons(bool otherViewsIsShown)
        {
            this.newAnnotationButton.Enabled = otherViewsIsShown;
            this.editButton.Enabled = otherViewsIsShown;
            this.deleteButton.Enabled = otherViewsIsShown;
            this.moveUpButton.Enabled = otherViewsIsShown;
            this.moveDownButton.Enabled = otherViewsIsShown;
        }

        /// <summary>
        /// Returns None when nothing needs saving or file commands are hidden, No when the user
        /// declines, Yes after a successful save, and Cancel when the user cancels or the save
        /// fails; callers only test for Cancel.
        /// </summary>
        public DialogResult PromptAndSaveIfChanged()
        {
            DialogResult rslt = DialogResult.None;
            if (this.Dirty && this.AllowFileCommands)
            {
                rslt = MessageBox.Show(LanguageLookup.GetString(@"QUERY_SAVE_CHANGES_TO_FILENAME").Replace(@"%1", this.FileCaption), LanguageLookup.GetString("CAPTION_ANNOTATIONS_FILE_CHANGED"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (rslt == DialogResult.Yes)
                {
                    if (OnSave() == false)
                    {
                        rslt = DialogResult.Cancel;
                    }
                }
            }

            return rslt;
        }


        /// <summary>
        /// Puts the last clicked node's data on the clipboard in the same format drag and drop
        /// uses.
        /// </summary>
        private void CopyMenuItem_Click(object sender, EventArgs e)
        {
            if (LastClickedNode != null)
            {
                IDataObject iData = new DataObject();

                Clipboard.SetDataObject(MakeDataMoveable());
            }
        }

        /// <summary>
        /// A whole-tree payload ("Annotations", from Copy All) takes priority and is merged into
        /// the current tree without removing anything; otherwise a single category or item is
        /// placed relative to the last clicked node.
        /// </summary>
        private void PasteMenuItem_Click(object sender, EventArgs e)
        {
            TreeNode nodeDropTarget = new TreeNode();
            AnnotationCategory catPaste = new AnnotationCategory();
            AnnotationItem annPaste = new AnnotationItem();

            IDataObject iData = (IDataObject)Clipboard.GetDataObject();

            if (iData.GetDataPresent("Annotations"))
            {
                String clipboardXml = (String)iData.GetData("Annotations");
                PlaceAllAnnotations(clipboardXml, false);
            }
            else if (iData.GetDataPresent("TreeHandle"))
            {
                catPaste = iData.GetData("AnnotationCategory") as AnnotationCategory;
                annPaste = iData.GetData("AnnotationItem") as AnnotationItem;

                PlaceAnnotationData((IntPtr)iData.GetData("TreeHandle"), catPaste, annPaste, lastClickedNode);
            }
        }

        /// <summary>
        /// Copies the whole model as XML along with the tree handle.
        /// </summary>
        private void CopyAllMenuItem_Click(object sender, EventArgs e)
        {

            DataObject iData = GetWholeTree();
            if (iData != null)
            {
                Clipboard.SetDataObject(iData);

            }


        }
        /// <summary>
        /// Move is offered only when the control is editable. DoDragDrop blocks until the drop
        /// ends; when the target reports Move, the dropped copy has already been inserted, so
        /// removing the original node here completes the move. Any exception during the drag is
        /// discarded.
        /// </summary>
        private void StartDragDrop()
        {
            try
            {
                IDataObject iData = new DataObject();
                DragDropEffects dde = DragDropEffects.Copy |
                                    (Editable ? DragDropEffects.Move : DragDropEffects.None);

                iData = MakeDataMoveable();

                if (DoDragDrop(iData, dde) == DragDropEffects.Move)
                {
                    this.OnSilentDelete(LastClickedNode);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Updates the yellow drop target and the effect on every mouse move; a read-only control
        /// refuses drops.
        /// </summary>
        private void annotationsTreeCtrl_DragOver(object sender, DragEventArgs e)
        {
            if (this.Editable)
            {
                this.DragDropTargetNode = GetDropTarget(e);
                e.Effect = GetDragDropEffect(e);
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        /// <summary>
        /// The drop target and effect are computed again at drop time before the data is placed;
        /// the highlight is cleared in both branches.
        /// </summary>
        private void annotationsTreeCtrl_DragDrop(object sender, DragEventArgs e)
        {
            if (this.Editable)
            {
                DragDropTargetNode = GetDropTarget(e);
                e.Effect = GetDragDropEffect(e);
                DropData(e);
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            DragDropTargetNode = null;
        }

        private void annotationsTreeCtrl_DragLeave(object sender, EventArgs e)
        {
            DragDropTargetNode = null;
        }

        /// <summary>
        /// The source tree is identified by its handle, stored as an IntPtr and read back through
        /// its decimal string. A drop from this tree targets the node under the cursor, with screen
        /// coordinates converted to client ones. A drop from another control targets the matching
        /// existing category, or null when none exists. Any failure, such as a missing format,
        /// yields null.
        /// </summary>
        private TreeNode GetDropTarget(DragEventArgs e)
        {
            TreeNode nodeDropTarget = null;
            try
            {
                if (e.Data.GetDataPresent("TreeHandle"))
                {
                    long thisHandle = long.Parse(e.Data.GetData("TreeHandle").ToString());
                    IntPtr thisTreeHandle = (new IntPtr(thisHandle));
                    bool isSameTree = thisTreeHandle == this.annotationsTreeCtrl.Handle;

                    AnnotationCategory catDragged = (AnnotationCategory)e.Data.GetData("AnnotationCategory");

                    // DragEventArgs uses screen coordinates
                    Point pnt = annotationsTreeCtrl.PointToClient(new Point(e.X, e.Y));
                    TreeNode nodeTest = annotationsTreeCtrl.GetNodeAt(pnt);
                    if (isSameTree)
                    {
                        nodeDropTarget = nodeTest;
                    }
                    else
                    {
                        nodeDropTarget = FindCategory(catDragged);
                    }
                }
            }
            catch { }

            return nodeDropTarget;
        }

        /// <summary>
        /// From this tree, Move is chosen when it is allowed; from elsewhere, Copy. Bit 8 of
        /// KeyState is the Ctrl key and forces Copy. Within this tree, dropping onto nothing or
        /// onto the dragged node itself gives None. Example: dragging an item onto another item of
        /// the same tree gives Move, and Copy while Ctrl is held.
        /// </summary>
        private DragDropEffects GetDragDropEffect(DragEventArgs e)
        {
            DragDropEffects dde = DragDropEffects.None;
            try
            {
                if (e.Data.GetDataPresent("TreeHandle"))
                {
                    long thatTreeHandle = long.Parse(e.Data.GetData("TreeHandle").ToString());
                    bool isThisTree = new IntPtr(thatTreeHandle) == this.annotationsTreeCtrl.Handle;

                    bool allowMove = (e.AllowedEffect & DragDropEffects.Move) != 0;
                    bool allowCopy = (e.AllowedEffect & DragDropEffects.Copy) != 0;
                    if (allowMove & isThisTree)
                    {
                        dde = DragDropEffects.Move;
                    }
                    else if (allowCopy)
                    {
                        dde = DragDropEffects.Copy;
                    }
                    if ((e.KeyState & 8) != 0 & allowCopy)
                    {
                        dde = DragDropEffects.Copy;
                    }
                    if (isThisTree)
                    {
                        if (DragDropTargetNode == null || DragDropTargetNode == LastClickedNode)
                        {
                            dde = DragDropEffects.None;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return dde;
        }

        /// <summary>
        /// Returns the first top-level node whose category Equals the given one, or null if none
        /// matches.
        /// </summary>
        private TreeNode FindCategory(AnnotationCategory catDragged)
        {
            foreach (TreeNode tn in this.annotationsTreeCtrl.Nodes)
            {
                if (tn.Tag is AnnotationCategory &&
                    catDragged.Equals(tn.Tag as AnnotationCategory))
                {
                    return tn;
                }
            }

            return null;
        }
        /// <summary>
        /// Linear search returning the first non-null item that Equals itemToFind, or null.
        /// </summary>
        private AnnotationItem FindAnnotation(AnnotationItemCollection itemsToSearch, AnnotationItem itemToFind)
        {
            foreach (AnnotationItem item in itemsToSearch)
            {
                if (item != null && item.Equals(itemToFind))
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// When copying a category without an item, the target is dropped so the category is
        /// appended at the end instead of before the node under the cursor. Items, and categories
        /// being moved, are placed relative to the drop target. Exceptions are discarded, leaving
        /// the tree as it was before the placement.
        /// </summary>
        private void DropData(DragEventArgs e)
        {
            try
            {
                long thatTreeHandle = long.Parse(e.Data.GetData("TreeHandle").ToString());
                IntPtr thatAnnotationsCtrlHandle = (new IntPtr(thatTreeHandle));
                bool isThisTree = thatAnnotationsCtrlHandle == this.annotationsTreeCtrl.Handle;

                AnnotationCategory catPaste = (AnnotationCategory)e.Data.GetData("AnnotationCategory");
                AnnotationItem AnnPaste = (AnnotationItem)e.Data.GetData("AnnotationItem");
                // get the node at the mouse position
                TreeNode targetNode = GetDropTarget(e);
                if (DragDropEffects.Copy == e.Effect)
                {
                    if (AnnPaste == null)
                    {
                        targetNode = null;
                    }
                }
                PlaceAnnotationData(thatAnnotationsCtrlHandle, catPaste, AnnPaste, targetNode);
            }
            catch (Exception)
            {
            }

        }
        /// <summary>
        /// Squared Euclidean distance from the press point, which avoids a square root: from
        /// (10,10) to (13,11) it is 9+1=10, above the threshold of 8.
        /// </summary>
        private int GetDragDistancePx2(Point pnt)
        {
            return Math.Abs((LastClickedPoint.X - pnt.X) * (LastClickedPoint.X - pnt.X))
                + Math.Abs((LastClickedPoint.Y - pnt.Y) * (LastClickedPoint.Y - pnt.Y));
        }


        /// <summary>
        /// Entry offers Copy at first; DragOver refines the effect on each move.
        /// </summary>
        private void annotationsTreeCtrl_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.Copy;
        }

        private void annotationsTreeCtrl_QueryContinueDrag(object sender, QueryContinueDragEventArgs e)
        {
            e.Action = DragAction.Continue;
        }



        #endregion
        #region Clipboard
        /// <summary>
        /// Reads every category element under the annotations root ("/annotations/anncat") and
        /// places each one before the existing category it Equals, or at the end when none matches.
        /// With replaceAll set, the model categories and nodes are cleared first.
        /// </summary>
        private void PlaceAllAnnotations(string xd, bool replaceAll)
        {
            if (replaceAll)
            {
                // remove existing annotations
                annotations.Categories.Clear();
                annotationsTreeCtrl.Nodes.Clear();
            }
            XmlDocument xmlData = new XmlDocument();
            xmlData.LoadXml(xd);
            String path = "/" + rootNodeName + @"/anncat";
            System.Xml.XmlNodeList lstCategories = xmlData.SelectNodes(path);
            foreach (System.Xml.XmlNode thisXmlNode in lstCategories)
            {
                AnnotationCategory cat = new AnnotationCategory();
                cat.FromXmlNode(thisXmlNode);
                PlaceAnnotationData(IntPtr.Zero, cat, null, FindCategory(cat));

            }
        }

        /// <summary>
        /// A payload with no item inserts a clone of the whole category before the target, or
        /// appends it when there is no target. With an item, the parent comes from the target
        /// (itself if top-level, otherwise its parent); with no target, a new category built from
        /// CloneShallow of the source category is appended and the item is put into it. An item
        /// target places the item before it, and a category target appends. Dirty is set even when
        /// nothing is placed.
        /// </summary>
        private void PlaceAnnotationData(IntPtr handle, AnnotationCategory catPaste, AnnotationItem annPaste, TreeNode nodeDropTarget)
        {
            if (annPaste == null)
            {
                if (catPaste != null)
                {
                    AnnotationCategory newCategory = catPaste.Clone;
                    newCategory.InternalNodeName = GetNewNodeIdentifier();
                    if (nodeDropTarget == null)
                    {
                        nodeDropTarget = InsertCategory(newCategory, null, InsertMode.Before);
                    }
                    else
                    {
                        nodeDropTarget = InsertCategory(newCategory, nodeDropTarget, InsertMode.Before);
                    }
                }
            }
            else if (annPaste != null)
            {
                AnnotationCategory parentCategory = new AnnotationCategory();
                if (nodeDropTarget != null)
                {
                    if (nodeDropTarget.Parent == null)
                    {
                        parentCategory = nodeDropTarget.Tag as AnnotationCategory;
                    }
                    else
                    {
                        parentCategory = nodeDropTarget.Parent.Tag as AnnotationCategory;
                    }
                }
                else
                {
                    parentCategory = catPaste;
                }
                if (parentCategory != null)
                {
                    if (nodeDropTarget == null)
                    {
                        AnnotationCategory newCategory = catPaste.CloneShallow;
                        newCategory.InternalNodeName = GetNewNodeIdentifier();
                        nodeDropTarget = InsertCategory(newCategory, null, InsertMode.Before);
                    }

                    if (nodeDropTarget != null)
                    {
                        AnnotationItem newAnn = annPaste.Clone;
                        newAnn.InternalNodeName = GetNewNodeIdentifier();

                        InsertAnnotation(newAnn, nodeDropTarget, InsertMode.Before);
                    }
                }
            }
            this.Dirty = true;
        }


        /// <summary>
        /// Builds the payload for copy and drag from clones, so later edits to the tree do not
        /// change data already handed out. For an item, its parent category travels with it so a
        /// receiver can find or recreate that category; for a category, the item slot is null.
        /// Returns null when no node was clicked.
        /// </summary>
        private DataObject MakeDataMoveable()
        {
            DataObject iData = null;
            if (LastClickedNode != null)
            {
                iData = new DataObject();
                iData.SetData("TreeHandle", this.annotationsTreeCtrl.Handle);
                if (LastClickedNode.Tag is AnnotationCategory)
                {
                    iData.SetData("AnnotationCategory", (LastClickedNode.Tag as AnnotationCategory).Clone);
                    iData.SetData("AnnotationItem", null);
                }
                else if (LastClickedNode.Tag is AnnotationItem)
                {
                    iData.SetData("AnnotationCategory", (LastClickedNode.Parent.Tag as AnnotationCategory).Clone);
                    iData.SetData("AnnotationItem", (LastClickedNode.Tag as AnnotationItem).Clone);
                }
            }
            return iData;
        }

        /// <summary>
        /// Includes the tree handle so UpdateMenu enables Paste for this payload, and
        /// PasteMenuItem_Click recognizes the "Annotations" format.
        /// </summary>
        private DataObject GetWholeTree()
        {
            DataObject iData = new DataObject("AnnotationData");
            iData.SetData("TreeHandle", this.annotationsTreeCtrl.Handle);
            iData.SetData("Annotations", this.annotations.Xml);
            return iData;
        }


        /// <summary>
        /// Paste is enabled when the clipboard holds a "TreeHandle" format, which both Copy and
        /// Copy All provide.
        /// </summary>
        public void UpdateMenu()
        {
            IDataObject iData = Clipboard.GetDataObject();
            bool canPaste = iData != null ? iData.GetDataPresent("TreeHandle") : false;
            this.pasteMenuItem.Enabled = canPaste;
        }
        #endregion
    }
}
