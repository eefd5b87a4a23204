using System;
using System.ComponentModel;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
    /// <summary>
    /// User control used to adjust the offset of one image.
    /// </summary>
    public class ParallaxAdjustmentCtrl :
            UserControl,
            IUpdateableTranslation
    {
        #region Public Data
        /// <summary>
        /// Handlers get this control as sender. The args are the mouse or key args on press and
        /// release, the click args from Zero, and null after an arrow shift, so handlers must not
        /// depend on e.
        /// </summary>
        public delegate void ParallaxChanged(
                    object sender,
                    EventArgs e);

        /// <summary>
        /// Indicates that the parallax state has changed.
        /// </summary>
        [Category("Action"),
        Description("Parallax for the image has changed.")]
        public event ParallaxChanged Changed;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets or sets the image to which the adjustments are applied.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IFusion TargetImage
        {
            get
            {
                return this.targetFusionImage;
            }
            set
            {
                this.targetFusionImage = value;
                // Enabled follows the target, so assigning null greys out the whole pad. The
                // EnabledChanged handler then passes that state on to every button.
                this.Enabled = this.IsReadyForEditing();
            }
        }
        #endregion

        #region Public Constructors
        /// <summary>
        /// Construct an instance of the ParallaxAdjustmentCtrl class.
        /// </summary>
        public ParallaxAdjustmentCtrl()
        {
            InitializeComponent();

            // Replaces the designer text "Zero" with the translated string as soon as the control
            // is built.
            this.UpdateTranslations(false);
        }
        #endregion

        #region IUpdateableTranslation Members
        /// <summary>
        /// Fetch new translations from the Language property bag for all dynamic strings on this page.
        /// </summary>
        public void UpdateTranslations(bool updateDynamicData)
        {
            this.zeroButton.Text = LanguageLookup.GetString("ZERO");
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True indicated managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // components owns the four arrow ImageLists, so disposing it also frees their
                // images.
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);

        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParallaxAdjustmentCtrl));
            this.zeroButton = new System.Windows.Forms.Button();
            this.downButton = new System.Windows.Forms.Button();
            this.downButtonImages = new System.Windows.Forms.ImageList(this.components);
            this.rightButton = new System.Windows.Forms.Button();
            this.rightButtonImages = new System.Windows.Forms.ImageList(this.components);
            this.leftButton = new System.Windows.Forms.Button();
            this.leftButtonImages = new System.Windows.Forms.ImageList(this.components);
            this.upButton = new System.Windows.Forms.Button();
            this.upButtonImages = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            //
            // zeroButton
            //
            this.zeroButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.zeroButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.zeroButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.zeroButton.Location = new System.Drawing.Point(13, 12);
            this.zeroButton.Name = "zeroButton";
            this.zeroButton.Size = new System.Drawing.Size(42, 22);
            this.zeroButton.TabIndex = 4;
            this.zeroButton.TabStop = false;
            this.zeroButton.Text = "Zero";
            this.zeroButton.Click += new System.EventHandler(this.zeroButton_Click);
            //
            // downButton
            //
            this.downButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.downButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.downButton.ImageIndex = 0;
            this.downButton.ImageList = this.downButtonImages;
            this.downButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.downButton.Location = new System.Drawing.Point(13, 33);
            this.downButton.Name = "downButton";
            this.downButton.Size = new System.Drawing.Size(42, 14);
            this.downButton.TabIndex = 3;
            this.downButton.TabStop = false;
            this.downButton.Click += new System.EventHandler(this.downButton_Click);
            this.downButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this.button_KeyUp);
            this.downButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.downButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            this.downButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button_KeyDown);
            //
            // downButtonImages
            //
            this.downButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("downButtonImages.ImageStream")));
            this.downButtonImages.TransparentColor = System.Drawing.Color.White;
            this.downButtonImages.Images.SetKeyName(0, "");
            this.downButtonImages.Images.SetKeyName(1, "");
            //
            // rightButton
            //
            this.rightButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.rightButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.rightButton.ImageIndex = 0;
            this.rightButton.ImageList = this.rightButtonImages;
            this.rightButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.rightButton.Location = new System.Drawing.Point(54, 12);
            this.rightButton.Name = "rightButton";
            this.rightButton.Size = new System.Drawing.Size(14, 22);
            this.rightButton.TabIndex = 2;
            this.rightButton.TabStop = false;
            this.rightButton.Click += new System.EventHandler(this.rightButton_Click);
            this.rightButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this.button_KeyUp);
            this.rightButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.rightButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            this.rightButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button_KeyDown);
            //
            // rightButtonImages
            //
            this.rightButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("rightButtonImages.ImageStream")));
            this.rightButtonImages.TransparentColor = System.Drawing.Color.White;
            this.rightButtonImages.Images.SetKeyName(0, "");
            this.rightButtonImages.Images.SetKeyName(1, "");
            //
            // leftButton
            //
            this.leftButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.leftButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.leftButton.ImageIndex = 0;
            this.leftButton.ImageList = this.leftButtonImages;
            this.leftButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.leftButton.Location = new System.Drawing.Point(-1, 13);
            this.leftButton.Name = "leftButton";
            this.leftButton.Size = new System.Drawing.Size(15, 22);
            this.leftButton.TabIndex = 1;
            this.leftButton.TabStop = false;
            this.leftButton.Click += new System.EventHandler(this.leftButton_Click);
            this.leftButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this.button_KeyUp);
            this.leftButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.leftButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            this.leftButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button_KeyDown);
            //
            // leftButtonImages
            //
            this.leftButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("leftButtonImages.ImageStream")));
            this.leftButtonImages.TransparentColor = System.Drawing.Color.White;
            this.leftButtonImages.Images.SetKeyName(0, "");
            this.leftButtonImages.Images.SetKeyName(1, "");
            //
            // upButton
            //
            this.upButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.upButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.upButton.ImageIndex = 0;
            this.upButton.ImageList = this.upButtonImages;
            this.upButton.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.upButton.Location = new System.Drawing.Point(14, -1);
            this.upButton.Name = "upButton";
            this.upButton.Size = new System.Drawing.Size(42, 14);
            this.upButton.TabIndex = 0;
            this.upButton.Click += new System.EventHandler(this.upButton_Click);
            this.upButton.KeyUp += new System.Windows.Forms.KeyEventHandler(this.button_KeyUp);
            this.upButton.MouseDown += new System.Windows.Forms.MouseEventHandler(this.button_MouseDown);
            this.upButton.MouseUp += new System.Windows.Forms.MouseEventHandler(this.button_MouseUp);
            this.upButton.KeyDown += new System.Windows.Forms.KeyEventHandler(this.button_KeyDown);
            //
            // upButtonImages
            //
            this.upButtonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("upButtonImages.ImageStream")));
            this.upButtonImages.TransparentColor = System.Drawing.Color.White;
            this.upButtonImages.Images.SetKeyName(0, "");
            this.upButtonImages.Images.SetKeyName(1, "");
            //
            // ParallaxAdjustmentCtrl
            //
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.zeroButton);
            this.Controls.Add(this.downButton);
            this.Controls.Add(this.rightButton);
            this.Controls.Add(this.upButton);
            this.Controls.Add(this.leftButton);
            this.Margin = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.Name = "ParallaxAdjustmentCtrl";
            this.Size = new System.Drawing.Size(67, 46);
            this.EnabledChanged += new System.EventHandler(this.ParallaxAdjustmentCtrl_EnabledChanged);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Set the enabled state of all controls on the child control to match its own.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ParallaxAdjustmentCtrl_EnabledChanged(object sender, EventArgs e)
        {
            // Copies this control's own state onto each child, so assigning a target later
            // re-enables every button as well.
            foreach (Control control in this.Controls)
            {
                control.Enabled = this.Enabled;
            }
        }

        /// <summary>
        /// Set the button image when pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_MouseDown(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;

            // Only the left mouse button swaps the picture and raises Changed. A mouse click
            // raises Changed three times: on press, after the shift from Click, and on release.
            if (e.Button == MouseButtons.Left)
            {
                // Index 1 is the pressed picture and 0 the normal one. Each arrow's ImageList
                // holds these two entries. The Zero button has no ImageList and is not wired to
                // these handlers.
                button.ImageIndex = 1;

                if (Changed != null)
                {
                    Changed(this, e);
                }
            }
        }

        /// <summary>
        /// Set the button image back to its unpressed look.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_MouseUp(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;

            if (e.Button == MouseButtons.Left)
            {
                button.ImageIndex = 0;

                if (Changed != null)
                {
                    Changed(this, e);
                }
            }
        }

        /// <summary>
        /// Set the button image when pressed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_KeyDown(object sender, KeyEventArgs e)
        {
            Button button = sender as Button;

            // Only Space swaps the picture. Other keys that click the button leave its look
            // unchanged.
            if (e.KeyCode == Keys.Space)
            {
                button.ImageIndex = 1;

                if (Changed != null)
                {
                    Changed(this, e);
                }
            }
        }

        /// <summary>
        /// Set the button image back to its unpressed look.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_KeyUp(object sender, KeyEventArgs e)
        {
            Button button = sender as Button;

            if (e.KeyCode == Keys.Space)
            {
                button.ImageIndex = 0;

                if (Changed != null)
                {
                    Changed(this, e);
                }
            }
        }

        /// <summary>
        /// Handles clicks to the up arrow button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void upButton_Click(object sender, EventArgs e)
        {
            ShiftImageBy(FusionAdjustmentDirection.Up);
        }

        /// <summary>
        /// Handles clicks to the right arrow button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void rightButton_Click(object sender, EventArgs e)
        {
            ShiftImageBy(FusionAdjustmentDirection.Right);
        }

        /// <summary>
        /// Handles a down button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void downButton_Click(object sender, EventArgs e)
        {
            ShiftImageBy(FusionAdjustmentDirection.Down);
        }

        /// <summary>
        /// Handles a left button click
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void leftButton_Click(object sender, EventArgs e)
        {
            ShiftImageBy(FusionAdjustmentDirection.Left);
        }

        /// <summary>
        /// Shift the image in the specified direction
        /// </summary>
        /// <param name="direction"></param>
        private void ShiftImageBy(FusionAdjustmentDirection direction)
        {
            if (IsReadyForEditing())
            {
                int delX, delY;

                // The step size comes from the target, not from this control.
                System.Drawing.Point delta = TargetImage.GetImageOffsetDelta(direction);

                delX = delta.X;
                delY = delta.Y;

                // switch directions if the camera is rotated 90, 180 or 270 degrees
                int nx = delX;
                int ny = delY;

                // The delta is rotated with the camera angle. For a delta of (1, 0): 90 gives (0,
                // -1), 180 gives (-1, 0) and 270 gives (0, 1). Other angles, and targets that are
                // not IsiImage, keep the delta as given.
                if (TargetImage is IsiImage)
                {
                    switch ((int)(TargetImage as IsiImage).Angle)
                    {
                        case 90:
                            nx = delY;
                            ny = -delX;
                            break;
                        case 180:
                            nx = -delX;
                            ny = -delY;
                            break;
                        case 270:
                            nx = -delY;
                            ny = delX;
                            break;
                    }
                }

                // The new offset is the old one plus the delta. This control does not clamp it to
                // ImageOffsetLimits.
                System.Drawing.Point offset = TargetImage.ImageOffset;
                TargetImage.ImageOffset = new System.Drawing.Point(offset.X + nx, offset.Y + ny);

                if (Changed != null)
                {
                    Changed(this, null);
                }
            }
        }

        /// <summary>
        /// Handles the zero button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void zeroButton_Click(object sender, EventArgs e)
        {
            // Guarded like the arrows, since the host can change Enabled apart from TargetImage.
            if (IsReadyForEditing())
            {
                TargetImage.ResetImageOffset();

                if (Changed != null)
                {
                    Changed(this, e);
                }
            }
        }

        /// <summary>
        /// Helper to return if the control is ready for editing.
        /// </summary>
        /// <returns>true if ParallaxAdjustmentCtrl has a target client/image else false</returns>
        private bool IsReadyForEditing()
        {
            // Any non-null target counts. A ReferenceImageFromFusion discards offset writes, so
            // arrow shifts leave it unchanged, yet Changed still fires.
            return (TargetImage != null);
        }
        #endregion

        #region Private Data
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The target image to adjust.
        /// </summary>
        private IFusion targetFusionImage;

        /// <summary>
        /// The button for zeroing out the parallax.
        /// </summary>
        private System.Windows.Forms.Button zeroButton;

        /// <summary>
        /// The up button.
        /// </summary>
        private System.Windows.Forms.Button upButton;

        /// <summary>
        /// The down button.
        /// </summary>
        private System.Windows.Forms.Button downButton;

        /// <summary>
        /// The right button.
        /// </summary>
        private System.Windows.Forms.Button rightButton;

        /// <summary>
        /// The left button.
        /// </summary>
        private System.Windows.Forms.Button leftButton;

        /// <summary>
        /// The image list for the up button.
        /// </summary>
        private System.Windows.Forms.ImageList upButtonImages;

        /// <summary>
        /// The image list for the down button.
        /// </summary>
        private System.Windows.Forms.ImageList downButtonImages;

        /// <summary>
        /// The image list for the right button.
        /// </summary>
        private System.Windows.Forms.ImageList rightButtonImages;

        /// <summary>
        /// The image list for the left button.
        /// </summary>
        private System.Windows.Forms.ImageList leftButtonImages;
        #endregion
    }
}
