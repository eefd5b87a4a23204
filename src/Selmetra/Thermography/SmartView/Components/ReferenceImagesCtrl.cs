/*
 * Shows the infrared and visible-light reference images of an attached container as thumbnails in
 * two list views, lets the user add them from disk, remove them, and edit each one's description.
 * Setting ReferenceImagesContainer calls UpdateControls, which clears and rebuilds both lists and
 * the thumbnail ImageList they share. Add and remove operations change the container first and
 * then call UpdateControls again. When the container is an IS2 image, the first visible-light
 * entry is a generated control image that UpdateIRVideoVLControlImage replaces for each new frame.
 * Selecting in one list clears the other, and a flag tells the description box when its text is
 * being loaded rather than edited.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Selmetra.Thermography.SmartView.Components
{
	using Selmetra.Thermography.IRAccess;
	using Selmetra.Thermography.IRAccess.Language;

	/// <summary>
	/// A user control that keeps its localized texts up to date through IUpdateableTranslation and
	/// reads and writes all image data through the attached container.
	/// </summary>
	public class ReferenceImagesCtrl : System.Windows.Forms.UserControl, IUpdateableTranslation 
	{
        /// <summary>
        /// Source of every thumbnail and list entry. When it is null, EnableControls disables every
        /// child control.
        /// </summary>
        private IReferenceImagesContainer referenceImagesContainer;
        /// <summary>
        /// Set to true while a selection or focus handler loads a description into the text box, so
        /// that descriptionTextBox_TextChanged skips writing that text back to the image.
        /// </summary>
        private bool handlingSelectedImageChanged;
		private string infraredImagesFolder;
		private string visibleLightImagesFolder;
		/// <summary>
		/// Position of the IS2 control thumbnail inside referenceImageThumbnails, or -1 when there
		/// is none. It is reset whenever the ImageList is cleared, because every index into it
		/// becomes invalid at that point.
		/// </summary>
		private int visibleLightControlImageIndex = -1;

        /// <summary>
        /// Raised by the folder property setters on every assignment, even when the value is
        /// unchanged. The visible-light event is also raised after visible images are removed.
        /// </summary>
        public event EventHandler InfraredImageFolderChanged = null;
		public event EventHandler VisibleLightImageFolderChanged = null;

		#region Window Controls

		private System.Windows.Forms.Button addInfraredButton;
		private System.Windows.Forms.Button addVisibleButton;
		private System.Windows.Forms.ListView irReferenceImagesListView;
		private System.Windows.Forms.TextBox descriptionTextBox;
		/// <summary>
		/// Both list views use this as their LargeImageList, so each item's image index points into
		/// it. It must be cleared and refilled together with both lists.
		/// </summary>
		private System.Windows.Forms.ImageList referenceImageThumbnails;
		private System.Windows.Forms.ContextMenu irContextMenu;
		private System.Windows.Forms.MenuItem irRemoveMenuItem;
        private System.Windows.Forms.Label referenceImagesLabel;
        private System.Windows.Forms.ListView vlReferenceImagesListView;
        private System.Windows.Forms.ContextMenu vlContextMenu;
        private System.Windows.Forms.MenuItem vlRemoveMenuItem;
        private System.Windows.Forms.Label descriptionLabel;

		#endregion
		
		private System.ComponentModel.IContainer components;

        /// <summary>
        /// Hidden from designer serialization, because the container is only assigned at run time.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IReferenceImagesContainer ReferenceImagesContainer
        {
            get { return this.referenceImagesContainer; }
            set 
            { 
                // Every assignment rebuilds the lists, including an assignment of null, which
                // leaves both lists empty and every control disabled.
                this.referenceImagesContainer = value;

                // synchronize the available reference images
                UpdateControls();
            }
        }

        /// <summary>
        /// Returns null instead of throwing when no container is attached. Callers check for null
        /// before enumerating.
        /// </summary>
        private List<IReferenceImage> InfraredReferenceImages
        {
            get { return null != ReferenceImagesContainer ? ReferenceImagesContainer.InfraredReferenceImages : null; }
        }

        public List<IReferenceImage> VisibleReferenceImages
        {
            get { return null != ReferenceImagesContainer ? ReferenceImagesContainer.VisibleReferenceImages : null; }
        }

		/// <summary>
		/// This method returns the image thumbnail size
		/// </summary>
        public Size ImageSize
        {
            // This size is the target for every DrawImageIntoBitmap call and for the black control
            // image, so a new value only affects thumbnails built afterwards.
            get { return this.referenceImageThumbnails.ImageSize; }
            set { referenceImageThumbnails.ImageSize = value; }
        }

		/// <summary>
		/// This accesses the current infrared images folder
		/// </summary>
		public string InfraredImagesFolder
		{
			get { return infraredImagesFolder; }
			set 
			{ 
				infraredImagesFolder = value;

                if (null != InfraredImageFolderChanged)
                {
					// Subscribers receive a fresh EventArgs and read the new path back through the
					// property.
					InfraredImageFolderChanged(this, new EventArgs());
				}
			}
		}
        /// <summary>
        /// This accesses the current visible light images folder
        /// </summary>
		public string VisibleLightImagesFolder
		{
			get { return visibleLightImagesFolder; }
			set 
			{ 
                visibleLightImagesFolder = value;

                if (null != VisibleLightImageFolderChanged)
				{
					VisibleLightImageFolderChanged(this, new EventArgs());
				}
			}
		}

        /// <summary>
        /// This returns the ImageList containing the thumbnails.
        /// </summary>
        public ImageList ReferenceImageThumbnails
        {
            get { return this.referenceImageThumbnails; }
        }

		/// <summary>
		/// InitializeComponent must run before UpdateTranslations, because UpdateTranslations
		/// writes to the child controls it creates.
		/// </summary>
		public ReferenceImagesCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// force the UI to update its translations
			UpdateTranslations(false);
		}

		/// <summary>
		/// This method updates the localized text displayed by this user control.
		/// Normally the caller specifies refreshDynamicData==false (unless they are
		/// the cause of dynamic text changing or they know in advance that the dynamically
		/// updated text needs updating.
		/// </summary>
		/// <param name="updateDynamicData">TRUE means update only the
		/// dynamically data strings that need it, FALSE means update all
		/// globalized text in this user control</param>
		public void UpdateTranslations (bool updateDynamicData) 
		{
			// update text string in our controls
			this.addInfraredButton.Text = LanguageLookup.GetString("ADD_INFRARED_IMAGE");
			this.addVisibleButton.Text = LanguageLookup.GetString("ADD_IR_PHOTONOTE_IMAGE");
            // The label text joins two lookups, so the colon follows the rules of the current
            // language.
            this.descriptionLabel.Text = LanguageLookup.GetString("DESCRIPTION") + LanguageLookup.GetString("COLON");
			this.irRemoveMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_REMOVE_AMP");
            this.referenceImagesLabel.Text = LanguageLookup.GetString("REFERENCE_IMAGES");
			// Both context menus share one translated "Remove" string.
			this.vlRemoveMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_REMOVE_AMP");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the thumbnail ImageList, which was constructed with it, so disposing
			// components releases the ImageList. base.Dispose takes care of the child controls.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.addInfraredButton = new System.Windows.Forms.Button();
            this.addVisibleButton = new System.Windows.Forms.Button();
            this.irReferenceImagesListView = new System.Windows.Forms.ListView();
            this.irContextMenu = new System.Windows.Forms.ContextMenu();
            this.irRemoveMenuItem = new System.Windows.Forms.MenuItem();
            this.referenceImageThumbnails = new System.Windows.Forms.ImageList(this.components);
            this.descriptionTextBox = new System.Windows.Forms.TextBox();
            this.referenceImagesLabel = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.vlReferenceImagesListView = new System.Windows.Forms.ListView();
            this.vlContextMenu = new System.Windows.Forms.ContextMenu();
            this.vlRemoveMenuItem = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // addInfraredButton
            // 
            this.addInfraredButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.addInfraredButton.Enabled = false;
            this.addInfraredButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.addInfraredButton.Location = new System.Drawing.Point(3, 64);
            this.addInfraredButton.Name = "addInfraredButton";
            this.addInfraredButton.Size = new System.Drawing.Size(148, 61);
            this.addInfraredButton.TabIndex = 0;
            this.addInfraredButton.Text = "Add infrared image";
            this.addInfraredButton.Click += new System.EventHandler(this.addInfraredButton_Click);
            // 
            // addVisibleButton
            // 
            this.addVisibleButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.addVisibleButton.Enabled = false;
            this.addVisibleButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.addVisibleButton.Location = new System.Drawing.Point(156, 64);
            this.addVisibleButton.Name = "addVisibleButton";
            this.addVisibleButton.Size = new System.Drawing.Size(152, 61);
            this.addVisibleButton.TabIndex = 1;
            this.addVisibleButton.Text = "Add IR-Fusion image";
            this.addVisibleButton.Click += new System.EventHandler(this.addVisibleButton_Click);
            // 
            // irReferenceImagesListView
            // 
            this.irReferenceImagesListView.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.irReferenceImagesListView.ContextMenu = this.irContextMenu;
            this.irReferenceImagesListView.Enabled = false;
            this.irReferenceImagesListView.HideSelection = false;
            this.irReferenceImagesListView.LargeImageList = this.referenceImageThumbnails;
            this.irReferenceImagesListView.Location = new System.Drawing.Point(3, 131);
            this.irReferenceImagesListView.Name = "irReferenceImagesListView";
            this.irReferenceImagesListView.Size = new System.Drawing.Size(146, 209);
            this.irReferenceImagesListView.TabIndex = 3;
            this.irReferenceImagesListView.UseCompatibleStateImageBehavior = false;
            this.irReferenceImagesListView.SelectedIndexChanged += new System.EventHandler(this.irReferenceImagesListView_SelectedIndexChanged);
            this.irReferenceImagesListView.GotFocus += new System.EventHandler(this.irReferenceImagesListView_GotFocus);
            this.irReferenceImagesListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.irReferenceImagesListView_KeyDown);
            // 
            // irContextMenu
            // 
            this.irContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.irRemoveMenuItem});
            // 
            // irRemoveMenuItem
            // 
            this.irRemoveMenuItem.Index = 0;
            this.irRemoveMenuItem.Text = "&Remove";
            this.irRemoveMenuItem.Click += new System.EventHandler(this.irRemoveMenuItem_Click);
            // 
            // referenceImageThumbnails
            // 
            this.referenceImageThumbnails.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.referenceImageThumbnails.ImageSize = new System.Drawing.Size(40, 30);
            this.referenceImageThumbnails.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.AcceptsReturn = true;
            this.descriptionTextBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.descriptionTextBox.Enabled = false;
            this.descriptionTextBox.Location = new System.Drawing.Point(3, 380);
            this.descriptionTextBox.Multiline = true;
            this.descriptionTextBox.Name = "descriptionTextBox";
            this.descriptionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.descriptionTextBox.Size = new System.Drawing.Size(305, 70);
            this.descriptionTextBox.TabIndex = 5;
            this.descriptionTextBox.TextChanged += new System.EventHandler(this.descriptionTextBox_TextChanged);
            // 
            // referencesImagesLabel
            // 
            this.referenceImagesLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.referenceImagesLabel.Enabled = false;
            this.referenceImagesLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.referenceImagesLabel.Location = new System.Drawing.Point(55, 20);
            this.referenceImagesLabel.Name = "referenceImagesLabel";
            this.referenceImagesLabel.Size = new System.Drawing.Size(200, 24);
            this.referenceImagesLabel.TabIndex = 2;
            this.referenceImagesLabel.Text = "Reference Images:";
            this.referenceImagesLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.descriptionLabel.Enabled = false;
            this.descriptionLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.descriptionLabel.Location = new System.Drawing.Point(44, 361);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(208, 16);
            this.descriptionLabel.TabIndex = 4;
            this.descriptionLabel.Text = "Description:";
            // 
            // vlReferenceImagesListView
            // 
            this.vlReferenceImagesListView.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.vlReferenceImagesListView.ContextMenu = this.vlContextMenu;
            this.vlReferenceImagesListView.Enabled = false;
            this.vlReferenceImagesListView.HideSelection = false;
            this.vlReferenceImagesListView.LargeImageList = this.referenceImageThumbnails;
            this.vlReferenceImagesListView.Location = new System.Drawing.Point(156, 131);
            this.vlReferenceImagesListView.Name = "vlReferenceImagesListView";
            this.vlReferenceImagesListView.Size = new System.Drawing.Size(152, 209);
            this.vlReferenceImagesListView.TabIndex = 6;
            this.vlReferenceImagesListView.UseCompatibleStateImageBehavior = false;
            this.vlReferenceImagesListView.SelectedIndexChanged += new System.EventHandler(this.vlReferenceImagesListView_SelectedIndexChanged);
            this.vlReferenceImagesListView.GotFocus += new System.EventHandler(this.vlReferenceImagesListView_GotFocus);
            this.vlReferenceImagesListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.vlReferenceImagesListView_KeyDown);
            // 
            // vlContextMenu
            // 
            this.vlContextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.vlRemoveMenuItem});
            // 
            // vlRemoveMenuItem
            // 
            this.vlRemoveMenuItem.Index = 0;
            this.vlRemoveMenuItem.Text = "&Remove";
            this.vlRemoveMenuItem.Click += new System.EventHandler(this.vlRemoveMenuItem_Click);
            // 
            // ReferenceImagesCtrl
            // 
            this.Controls.Add(this.vlReferenceImagesListView);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.referenceImagesLabel);
            this.Controls.Add(this.descriptionTextBox);
            this.Controls.Add(this.irReferenceImagesListView);
            this.Controls.Add(this.addVisibleButton);
            this.Controls.Add(this.addInfraredButton);
            this.Name = "ReferenceImagesCtrl";
            this.Size = new System.Drawing.Size(311, 453);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        /// <summary>
        /// Enables all seven child controls together only when a container is attached.
        /// updateDescriptionControl later narrows the description box to the case where an item is
        /// selected.
        /// </summary>
        private void EnableControls()
        {
            this.addInfraredButton.Enabled = null != this.ReferenceImagesContainer;
            this.addVisibleButton.Enabled = null != this.ReferenceImagesContainer;
            this.irReferenceImagesListView.Enabled = null != this.ReferenceImagesContainer;
            this.vlReferenceImagesListView.Enabled = null != this.ReferenceImagesContainer;
            this.referenceImagesLabel.Enabled = null != this.ReferenceImagesContainer;
            this.descriptionTextBox.Enabled = null != this.ReferenceImagesContainer;
            this.descriptionLabel.Enabled = null != this.ReferenceImagesContainer;
        }

        /// <summary>
        /// Rebuilds both list views and the shared ImageList from the container. Before clearing,
        /// it saves the current IS2 control image so that the live frame survives the rebuild.
        /// Infrared thumbnails are added first, then the optional control entry, then the visible
        /// images. Each item's image index is taken as Images.Count - 1 right after its thumbnail
        /// is added. In each list only the first item is left selected.
        /// </summary>
        private void UpdateControls()
        {
            // Counts the items added to the current list so that only the first one gets selected.
            // It is reset to 0 before each list.
            int focusIndex = 0;
            EnableControls();

            // reference current visible light control image
            Bitmap visibleLightControlImageDownScaled = null;
            Bitmap visibleLightFullsizeControlImage = null;
            // The control image is saved only when the container is an IS2 image and the stored
            // index still points inside the ImageList. Otherwise both saved bitmaps stay null and
            // a black image is created later.
            IsiImage control = this.referenceImagesContainer as IsiImage;
            if (null != control &&
                ImageTypes.IS2 == control.ImageType &&
                visibleLightControlImageIndex >= 0 &&
                visibleLightControlImageIndex < referenceImageThumbnails.Images.Count)
            {
                visibleLightControlImageDownScaled = (Bitmap)referenceImageThumbnails.Images[visibleLightControlImageIndex];
                // Takes the full-size frame from the Tag of the first visible item, where
                // UpdateControls and UpdateIRVideoVLControlImage place the control entry's
                // ReferenceImageFromImage.
                visibleLightFullsizeControlImage =  (Bitmap)((ReferenceImageFromImage)vlReferenceImagesListView.Items[0].Tag).IsiImage.MainImage;
            }

            // clear out old pictures
            this.irReferenceImagesListView.Items.Clear();
            this.vlReferenceImagesListView.Items.Clear();
            // Clearing the thumbnails invalidates every stored image index, which is why the
            // control index is reset to -1 on the next line.
            this.referenceImageThumbnails.Images.Clear();
            visibleLightControlImageIndex = -1;
            // Both lists are already empty here, so the TextChanged handler finds no selected item
            // and writes nothing back.
            descriptionTextBox.Text = string.Empty;

            // restore pictures from the available set of infrared and visible light images
            if (null != this.InfraredReferenceImages)
            {
                // Infrared thumbnails are added first, so their ImageList positions start at 0 and
                // follow the order of the container's list.
                focusIndex = 0;
                foreach (IReferenceImage irImage in this.InfraredReferenceImages)
                {
                    // create a reference image thumbnail
                    Bitmap thumbnail = this.DrawImageIntoBitmap((Bitmap)irImage.IsiImage.MainImage, this.referenceImageThumbnails.ImageSize);

                    // add a new image to our thumbnails
                    referenceImageThumbnails.Images.Add(thumbnail);
                    // Uses a generic translated caption, which is replaced by the bare file name
                    // without its directory when the image comes from a file.
                    string description = LanguageLookup.GetString("INFRARED_REFERENCE_IMAGE"); 
                    IIsiImageFile file = irImage.IsiImage as IIsiImageFile;
                    if (null != file)
                    {
                        description = Path.GetFileName(file.FileName);
                    }
                    this.irReferenceImagesListView.Items.Add(description, referenceImageThumbnails.Images.Count - 1);
                    // The item just added is always the last one in the list, so it is fetched
                    // back to set its Tag and selection.
                    ListViewItem item = this.irReferenceImagesListView.Items[irReferenceImagesListView.Items.Count - 1];
                    // The Tag carries the IReferenceImage. Description editing and removal read it
                    // back from here.
                    item.Tag = irImage;
                    // The post-increment selects only the first item. With three images,
                    // focusIndex reads 0, 1 and 2, so the first item is selected and the other two
                    // are deselected.
                    if (0 == focusIndex++)
                    {
                        item.Selected = true;
                    }
                    else
                    {
                        item.Selected = false;
                    }
                }
            }
            // The visible list is built only when the container provides a visible-image list.
            if (null != VisibleReferenceImages)
            {
                focusIndex = 0;

                // generate a control for IR-Fusion images
                control = this.referenceImagesContainer as IsiImage;
                // Only an IS2 container gets the extra control entry, and it is always placed
                // before the visible images loaded from files.
                if (null != control && ImageTypes.IS2 == control.ImageType)
                {
                    Bitmap controlImage = null;
                    // If both the saved frame and its thumbnail exist, they are reused. Otherwise
                    // a black bitmap of thumbnail size stands in as both the thumbnail and the
                    // full image.
                    if (null != visibleLightFullsizeControlImage &&
                        null != visibleLightControlImageDownScaled)
                    {
                        controlImage = visibleLightFullsizeControlImage;
                        referenceImageThumbnails.Images.Add(visibleLightControlImageDownScaled);
                    }
                    else
                    {
                        // control color image (black) image
                        controlImage = new Bitmap(this.referenceImageThumbnails.ImageSize.Width, this.referenceImageThumbnails.ImageSize.Height);
                        // The Graphics object is disposed right after the fill. The bitmap itself
                        // lives on in the ImageList and in the reference image.
                        using (Graphics graphicsObj = Graphics.FromImage(controlImage))
                        {
                            graphicsObj.Clear(Color.Black);
                        }
                        referenceImageThumbnails.Images.Add(controlImage);
                    }
                    // Records where the control thumbnail sits, so that
                    // UpdateIRVideoVLControlImage can replace it in place.
                    this.visibleLightControlImageIndex = this.referenceImageThumbnails.Images.Count - 1;

                    // the IR-Fusion light control image is special, it comes from a transform from the main IR image and
                    // can update independtly of any file on disk so we'll stash it into its own creation of the ReferenceImage
                    ReferenceImageFromImage visibleLightControlReferenceImage = new ReferenceImageFromImage(controlImage, 0, true);
                    // MainImage is set to the same bitmap, so the next rebuild can read the frame
                    // back through the item's Tag.
                    visibleLightControlReferenceImage.IsiImage.MainImage = controlImage;

                    // The control entry gets a fixed translated caption, unlike file-backed
                    // entries, which use their file name or label.
                    string irFusionDescription = LanguageLookup.GetString("IR_FUSION_LIGHT_REFERENCE_IMAGE");
                    this.vlReferenceImagesListView.Items.Add(irFusionDescription, referenceImageThumbnails.Images.Count - 1);
                    ListViewItem item = this.vlReferenceImagesListView.Items[vlReferenceImagesListView.Items.Count - 1];
                    item.Tag = visibleLightControlReferenceImage;
                    // focusIndex was just reset to 0, so the control entry is always selected. The
                    // visible images that follow then start at 1 and are all deselected.
                    if (0 == focusIndex++)
                    {
                        item.Selected = true;
                    }
                    else
                    {
                        item.Selected = false;
                    }
                }

                foreach (IReferenceImage irImage in this.VisibleReferenceImages)
                {
                    // create a reference image thumbnail which is the fusion light photo
					Bitmap thumbnail = this.DrawImageIntoBitmap((Bitmap)irImage.IsiImage.MainImage, this.referenceImageThumbnails.ImageSize);

                    // add a new image to our thumbnails
                    referenceImageThumbnails.Images.Add(thumbnail);
                    // Visible entries are captioned with the image's Label, not with a file name.
                    string description = irImage.Label;
                    this.vlReferenceImagesListView.Items.Add(description, referenceImageThumbnails.Images.Count - 1);
                    ListViewItem item = this.vlReferenceImagesListView.Items[vlReferenceImagesListView.Items.Count - 1];
                    item.Tag = irImage;
                    if (0 == focusIndex++)
                    {
                        item.Selected = true;
                    }
                    else
                    {
                        item.Selected = false;
                    }
                }
            }
        }

        /// <summary>
        /// Called for each new live frame. It acts only when the container is an IS2 image and the
        /// visible list has at least one item, which is assumed to be the control entry. The
        /// frame's thumbnail replaces the stored thumbnail when the index is valid, and is appended
        /// otherwise. Item 0 then gets a new reference image wrapping the frame, and the list is
        /// redrawn.
        /// </summary>
        public void UpdateIRVideoVLControlImage(Bitmap controlImage)
        {
            // locate our camera live control image, we distinguish it
            // because the backing Image changes as new frames are received
            IsiImage control = this.referenceImagesContainer as IsiImage;
            if (null != control &&
                ImageTypes.IS2 == control.ImageType &&
                0 < this.vlReferenceImagesListView.Items.Count)
            {
                // update its reference images class (the creator
                // doesn't get a chance to do it after each frame comes in)
                Bitmap thumbnail = this.DrawImageIntoBitmap(controlImage, this.referenceImageThumbnails.ImageSize);
                // If the index is out of range, for example -1 after a rebuild, the thumbnail is
                // appended and its new position is recorded.
                if (this.visibleLightControlImageIndex >= 0 &&
                    this.visibleLightControlImageIndex < referenceImageThumbnails.Images.Count)
                {
                    referenceImageThumbnails.Images[this.visibleLightControlImageIndex] = thumbnail;
                }
                else
                {
                    referenceImageThumbnails.Images.Add(thumbnail);
                    this.visibleLightControlImageIndex = referenceImageThumbnails.Images.Count - 1;
                }

                // A new wrapper is built for every frame, so that later description edits and the
                // next UpdateControls see the current frame.
                ReferenceImageFromImage visibleLightControlReferenceImage = new ReferenceImageFromImage(controlImage, 0, true);
                visibleLightControlReferenceImage.IsiImage.MainImage = controlImage;
                // Item 0 is the control entry, because UpdateControls adds it first for IS2
                // containers.
                this.vlReferenceImagesListView.Items[0].Tag = visibleLightControlReferenceImage;

                // force the control to renew itself
                vlReferenceImagesListView.Invalidate();
            }
        }

        /// <summary>
        /// This method creates a scaled version of our source image 
        /// to fit within a constant size rectangle.
        /// </summary>
        /// <param name="sourceImage"></param>
        /// <param name="destSize"></param>
        /// <returns></returns>
        public Bitmap DrawImageIntoBitmap(Bitmap sourceImage, Size destSize)
        {
            // Starts from a 32-bit ARGB canvas of the target size. If the source is null, this
            // blank canvas is returned.
            Bitmap thumbnail = new Bitmap(destSize.Width,
										  destSize.Height,
										  PixelFormat.Format32bppArgb);
            if (null != sourceImage)
            {
                Rectangle scaledSourceRectangle = new Rectangle(0, 0, sourceImage.Width, sourceImage.Height);

                // The scale factor is destMin / sourceMax, so the longer source side fits the
                // shorter target side and the image fits inside either target dimension. For
                // example, 320x240 into 40x30 gives sourceMax 320 and destMin 30, so the image is
                // 30 wide and 7200/320 = 22 high after integer truncation.
                int sourceMax = Math.Max(sourceImage.Width, sourceImage.Height);
                int destMin = Math.Min(destSize.Width, destSize.Height);

                int imageWidth = (sourceImage.Width * destMin) / sourceMax;
                int imageHeight = (sourceImage.Height * destMin) / sourceMax;

                // Centers the scaled image. In the 40x30 example, x = (40-30)/2 = 5 and y =
                // (30-22)/2 = 4, so the image is drawn at (5,4) with size 30x22 and the margins
                // stay transparent.
                int destinationX = (destSize.Width - imageWidth) / 2;
                int destinationY = (destSize.Height - imageHeight) / 2;
                Rectangle destinationScaledRectangle = new Rectangle(destinationX, destinationY, imageWidth, imageHeight);

				using (Graphics graphicsObj = Graphics.FromImage(thumbnail))
				{
					// The whole source rectangle, in pixels, is stretched into the centered target
					// rectangle.
					graphicsObj.DrawImage(sourceImage, destinationScaledRectangle, scaledSourceRectangle, GraphicsUnit.Pixel);
				}
            }

            return thumbnail;
        }

        /// <summary>
        /// Clears the other list's selection, so the description box shows the item selected here.
        /// The flag is set around the load, so that loading the text is not mistaken for an edit.
        /// </summary>
        private void irReferenceImagesListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            handlingSelectedImageChanged = true;
            vlReferenceImagesListView.SelectedItems.Clear();
            updateDescriptionControl(irReferenceImagesListView);
            handlingSelectedImageChanged = false;
        }

        private void vlReferenceImagesListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            handlingSelectedImageChanged = true;
            irReferenceImagesListView.SelectedItems.Clear();
            updateDescriptionControl(vlReferenceImagesListView);
            handlingSelectedImageChanged = false;
        }

        /// <summary>
        /// Giving a list the focus makes it the source of the description even when its selection
        /// does not change.
        /// </summary>
        private void irReferenceImagesListView_GotFocus(object sender, EventArgs e)
        {
            handlingSelectedImageChanged = true;
            vlReferenceImagesListView.SelectedItems.Clear();
            updateDescriptionControl(irReferenceImagesListView);
            handlingSelectedImageChanged = false;
        }

        private void vlReferenceImagesListView_GotFocus(object sender, EventArgs e)
        {
            handlingSelectedImageChanged = true;
            irReferenceImagesListView.SelectedItems.Clear();
            updateDescriptionControl(vlReferenceImagesListView);
            handlingSelectedImageChanged = false;
        }

        /// <summary>
        /// Shows the Description of the first selected item and enables the box. When nothing is
        /// selected, the box is cleared and disabled. SelectAll lets typing replace the whole
        /// loaded text.
        /// </summary>
        private void updateDescriptionControl(ListView sourceList)
        {
			string description = string.Empty;
			if (1 <= sourceList.SelectedItems.Count)
			{
				this.descriptionTextBox.Enabled = true;
                // Every item's Tag is set to an IReferenceImage by UpdateControls or
                // UpdateIRVideoVLControlImage.
                description = (sourceList.SelectedItems[0].Tag as IReferenceImage).Description;
			}
			else
			{
				this.descriptionTextBox.Enabled = false;
			}
			this.descriptionTextBox.Text = description;
            this.descriptionTextBox.SelectAll();
        }

        /// <summary>
        /// Writes user edits back to the selected image. The visible list is used when it has a
        /// selection, and the infrared list otherwise. Nothing is written unless exactly one item
        /// is selected in the chosen list.
        /// </summary>
        private void descriptionTextBox_TextChanged(object sender, System.EventArgs e)
        {
            if (!this.handlingSelectedImageChanged)
            {
                ListView selectedList = null;
                if (0 < vlReferenceImagesListView.SelectedItems.Count)
                {
                    selectedList = vlReferenceImagesListView;
                }
                else 
                {
                    selectedList = irReferenceImagesListView;
                }
                
                // synchronize the list to the text box contents
                if (1 == selectedList.SelectedItems.Count)
                {
                    (selectedList.SelectedItems[0].Tag as IReferenceImage).Description = this.descriptionTextBox.Text;
                }
            }
        }


        /// <summary>
        /// Removing from the context menu always asks for confirmation.
        /// </summary>
        private void irRemoveMenuItem_Click(object sender, System.EventArgs e)
        {
            RemoveSelectedReferenceImage(true, true, irReferenceImagesListView);
        }

        private void vlRemoveMenuItem_Click(object sender, EventArgs e)
        {
            RemoveSelectedReferenceImage(true, false, vlReferenceImagesListView);
        }

        /// <summary>
        /// Removes the selected items of ctl from the matching container list (RemoveIR or
        /// RemoveVisible). When requestConfirmation is false, every non-permanent item is removed
        /// without asking. Permanent items show a stop message and are skipped. The list view items
        /// themselves are only rebuilt by UpdateControls after the loop.
        /// </summary>
        private void RemoveSelectedReferenceImage(bool requestConfirmation, bool isIR, ListView ctl)
        {
            bool removeReference = false;

            if (!requestConfirmation)
            {
                removeReference = true;
            }
            
            if (null != ctl &&
                0 < ctl.SelectedItems.Count)
            {
                foreach (ListViewItem item in ctl.SelectedItems)
                {
                    // if this is a fused image, do not allow the user to remove it
                    IReferenceImage itemImage = item.Tag as IReferenceImage;
                    if (itemImage.Permanent)
                    {
                        MessageBox.Show(LanguageLookup.GetString("MESSAGE_THIS_IMAGE_IS_PART_OF_A_FUSION_IMAGE_IT_CANNOT_BE_REMOVED"),
                                        "",
                                        MessageBoxButtons.OK,
                                        MessageBoxIcon.Stop);
                        continue;
                    }

                    // Without a global yes, each item gets its own Yes/No prompt, with its Label
                    // put in place of %1. Any answer other than Yes keeps the item.
                    bool removeItem = removeReference;
                    if (!removeReference)
                    {
                        string description = itemImage.Label;
                        DialogResult response = MessageBox.Show(LanguageLookup.GetString("DELETE_PERCENT_1").Replace("%1", description),
                                                                "",
                                                                MessageBoxButtons.YesNo,
                                                                MessageBoxIcon.Question,
                                                                MessageBoxDefaultButton.Button1);
                        if (DialogResult.Yes == response)
                        {
                            removeItem = true;
                        }
                    }

                    if (removeItem)
                    {
                        if (isIR)
                        {
                            this.ReferenceImagesContainer.RemoveIR(itemImage);
                        }
                        else
                        {
                            this.ReferenceImagesContainer.RemoveVisible(itemImage);
                        }
                    }
                }
                // The rebuild happens even when every item was kept or skipped. It resets both
                // lists and their selections.
                this.UpdateControls();
				// After a visible removal, listeners are told through the visible-folder event,
				// even though the folder itself did not change.
				if (!isIR && null != VisibleLightImageFolderChanged)
				{
					VisibleLightImageFolderChanged(this, new EventArgs());
				}
			}
        }

        private void addInfraredButton_Click(object sender, System.EventArgs e)
        {
			// The infrared button offers IS3, PJPEG and IS1. AddReferenceImage treats the request
			// as infrared because the IS1 and IS3 bits are set, and .IS3 files are later skipped
			// anyway.
			AddReferenceImage(ImageTypes.IS3 | 
							  ImageTypes.PJPEG | 
				              ImageTypes.IS1, 
							  this.InfraredImagesFolder,
							  true);
        }

        private void addVisibleButton_Click(object sender, System.EventArgs e)
        {
			// The visible button offers only PJPEG, so AddReferenceImage takes the visible-light
			// path.
			AddReferenceImage(ImageTypes.PJPEG, this.VisibleLightImagesFolder, false);
        }

        /// <summary>
        /// Opens a multi-select file dialog. Each chosen file that is not skipped, not the
        /// container's own file and not already referenced becomes a ReferenceImageFromFile, which
        /// is added to the infrared or the visible list. Afterwards the controls are rebuilt and
        /// the matching folder property is updated.
        /// </summary>
        private void AddReferenceImage(ImageTypes type, string initialDirectory, bool addingIRReferenceImages)
        {
            OpenFileDialog file = new OpenFileDialog();
			file.InitialDirectory = initialDirectory;
			file.Filter = ImageLoader.GetFileFilters(type, addingIRReferenceImages);
            file.Multiselect = true;
            bool infraredImage = false;
            bool visibleLightImage = false;

            // The image kind comes from the flags. When both bits are present, as with the
            // infrared button, the infrared path wins.
            if (0 != (type & (ImageTypes.IS1 | ImageTypes.IS3)))
            {
                infraredImage = true;
            }
            if (0 != (type & ImageTypes.PJPEG))
            {
                visibleLightImage = true;
            }

            if (infraredImage)
            {
                file.Title = LanguageLookup.GetString("SELECT_AN_INFRARED_IMAGE");
            }
            else if (visibleLightImage)
            {
                file.Title = LanguageLookup.GetString("SELECT_AN_IR_PHOTONOTE_IMAGE");
            }
            // Nothing is added, rebuilt or stored unless the user confirms the dialog with OK.
            if (DialogResult.OK == file.ShowDialog())
            {
                // get the path of our current file name
                string fileNameCanonicalized = string.Empty;
                // The container's own file name, in upper case, is used to stop an image from
                // referring to itself. It stays empty when the container is not file-backed, which
                // turns that check off.
                IIsiImageFile file2 = this.ReferenceImagesContainer as IIsiImageFile;
                if (null != file2)
                {
                    fileNameCanonicalized = file2.FileName;
                    if (!string.IsNullOrEmpty(fileNameCanonicalized))
                    {
                        fileNameCanonicalized = fileNameCanonicalized.ToUpperInvariant();
                    }
                }

                // Each selected path is upper-cased with the invariant culture before it is
                // compared with CompareTo and stored.
                foreach (string fileName in file.FileNames)
                {
                    string addedFileName = string.Empty;
                    if (!string.IsNullOrEmpty(fileName))
                    {
                        addedFileName = fileName.ToUpperInvariant();
                    }
                    else
                    {
                        addedFileName = fileName;
                    }
                    
                    // if the user tries to add an .IS3 file, ignore the selection
                    if (string.Equals(Path.GetExtension(addedFileName), ".IS3", StringComparison.CurrentCultureIgnoreCase) ||
						string.Equals(Path.GetExtension(addedFileName), ".AVI", StringComparison.CurrentCultureIgnoreCase))
                    {
                        continue;
                    }

                    if (infraredImage)
                    {
                        // find this image in our current list
                        // - ensure that we don't add a duplicate entry
                        bool identicalReferenceExists = false;
                        // On the infrared path, a self reference shows a message and break stops
                        // processing all the remaining selected files.
                        if (!string.IsNullOrEmpty(fileNameCanonicalized) &&
                            0 == addedFileName.CompareTo(fileNameCanonicalized))
                        {
                            identicalReferenceExists = true;
                            MessageBox.Show(LanguageLookup.GetString("MESSAGE_AN_IMAGE_CANNOT_REFER_TO_ITSELF").Replace("%1", fileName),
                                            "",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Stop);
                            break;
                        }
                        // A path that already appears among the infrared references is skipped
                        // without a message.
                        foreach(IReferenceImage irImage in this.ReferenceImagesContainer.InfraredReferenceImages)
                        {
                            IIsiImageFile file3 = irImage.IsiImage as IIsiImageFile;
                            if (null != file3 &&
                                0 == addedFileName.CompareTo(file3.FileName))
                            {
                                // found a match, stop
                                identicalReferenceExists = true;
                                break;
                            }
                        }

                        // add a reference image to the image
                        if (!identicalReferenceExists)
                        {
							IReferenceImage image = new ReferenceImageFromFile(addedFileName);
							this.referenceImagesContainer.AddIR(image);
						}
					}
                    else
                    {
                        // find this image in our current list
                        // - ensure that we don't add a duplicate entry
                        bool identicalReferenceExists = false;
                        // On the visible path, a self reference shows the message but only that
                        // file is skipped. The loop goes on with the remaining files.
                        if (!string.IsNullOrEmpty(fileNameCanonicalized) &&
                            0 == addedFileName.CompareTo(fileNameCanonicalized))
                        {
                            identicalReferenceExists = true;
                            MessageBox.Show(LanguageLookup.GetString("MESSAGE_AN_IMAGE_CANNOT_REFER_TO_ITSELF").Replace("%1", fileName),
                                            "",
                                            MessageBoxButtons.OK,
                                            MessageBoxIcon.Stop);
                        }
					    // Duplicate visible references are skipped without a message, in the same
					    // way as on the infrared path.
					    foreach(IReferenceImage irImage in this.ReferenceImagesContainer.VisibleReferenceImages)
                        {
                            IIsiImageFile file3 = irImage.IsiImage as IIsiImageFile;
                            if (null != file3 &&
                                0 == addedFileName.CompareTo(file3.FileName))
                            {
                                // found a match, stop
                                identicalReferenceExists = true;
                                break;
                            }
                        }

                        // add a reference image to the image
                        if (!identicalReferenceExists)
                        {
                            IReferenceImage image = new ReferenceImageFromFile(addedFileName);
                            this.referenceImagesContainer.AddVisible(image);
                        }
                    }
                }
                // Rebuilds the lists once after all the files, even when every file was skipped.
                this.UpdateControls();

                // update a current ImageFile folder in our parent, so that next time this shows the expected last order used.
                if (infraredImage)
                {
                    // With multiple selection, file.FileName is the first chosen file, so the
                    // folder of the first file is stored. The setter raises the folder-changed
                    // event.
                    this.InfraredImagesFolder = Path.GetDirectoryName(file.FileName);
                }
                else if (visibleLightImage)
				{
					this.VisibleLightImagesFolder = Path.GetDirectoryName(file.FileName);
				}
			}
        }

        /// <summary>
        /// The Delete key removes the selected infrared images with confirmation. Other keys are
        /// ignored.
        /// </summary>
        private void irReferenceImagesListView_KeyDown(object sender, KeyEventArgs e)
        {
            if ((0 < irReferenceImagesListView.SelectedItems.Count) &&
                (Keys.Delete == e.KeyCode))
            {
                this.RemoveSelectedReferenceImage(true, true, irReferenceImagesListView);
            }
        }

        /// <summary>
        /// The Delete key removes the selected visible images with confirmation. Permanent entries
        /// are still protected by RemoveSelectedReferenceImage.
        /// </summary>
        private void vlReferenceImagesListView_KeyDown(object sender, KeyEventArgs e)
        {
            if ((0 < vlReferenceImagesListView.SelectedItems.Count) &&
                (Keys.Delete == e.KeyCode))
            {
                this.RemoveSelectedReferenceImage(true, false, vlReferenceImagesListView);
            }
        }
    }
}
