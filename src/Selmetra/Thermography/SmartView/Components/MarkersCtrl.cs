/*
 * Windows Forms panel that edits the markers of one image through an IMarkers source and passes
 * the chosen drawing mode to an IsiImageCtrl. Every toolbar button and every marker checkbox
 * carries a MarkerTypes value in its Tag. EnableSupportedTypes uses these tags to show or enable
 * controls according to the source's SupportedMarkerTypes, and the toolbar handler uses them as
 * the mouse mode. The cold, hot, center point and center box checkboxes create their marker on
 * first use and afterwards only toggle its visibility. The Hide All checkbox and the source's
 * ShowMarkers flag are kept in step in both directions, and the initializing flag stops the
 * checkbox handlers from forcing markers visible while the checkboxes are loaded from a new
 * source.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	public class MarkersCtrl : System.Windows.Forms.UserControl, IUpdateableTranslation
	{
		/// <summary>
		/// While this is null, the lookups below return None, null or false, and
		/// EnableSupportedTypes disables every tagged control.
		/// </summary>
		private IMarkers markersInterface;
		private TemperatureUnit unit;
		private IsiImageCtrl imageCtrl;
		/// <summary>
		/// Set only while InitializeControls copies marker state into the checkboxes, so their
		/// handlers leave ShowMarkers alone.
		/// </summary>
		private bool initializing;
		private Label drawMarkersLabel;
		private ToolBar drawModesToolbar;
		private ToolBarButton pointButton;
		private ToolBarButton lineButton;
		private ToolBarButton ellipseButton;
		private ToolBarButton polygonButton;
		private ToolBarButton boxButton;
		private ToolBarButton arrowButton;
		private CheckBox showCenterPointCheckBox;
		private CheckBox showColdPointCheckBox;
		private CheckBox showHotPointCheckBox;
		private CheckBox showCenterBoxCheckBox;
		private ToolBarButton selectButton;
		private CheckBox hideAllMarkersCheckBox;
		private ImageList drawModeImages;
		private Button deleteAllMarkersButton;
		private System.ComponentModel.IContainer components;

		#region Properties

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IMarkers MarkersInterface
		{
			get { return markersInterface; }
			set
			{
				// Detaching from the old source first means a replaced source stops updating this
				// panel.
				if (MarkersInterface != null)
				{
					MarkersInterface.ShowMarkersChanged -= new EventHandler(this.ShowMarkersChanged);
				}
				markersInterface = value;
				// Controls are enabled for the new source before its marker state is loaded into
				// them, and the handler is attached last, once the controls already reflect the
				// new source.
				EnableSupportedTypes();
				InitializeControls();
				if (MarkersInterface != null)
				{
					MarkersInterface.ShowMarkersChanged += new EventHandler(this.ShowMarkersChanged);
				}
			}
		}

		public IsiImageCtrl IsiImageCtrl
		{
			get { return imageCtrl; }
			set
			{
				imageCtrl = value;
				// Toolbar buttons are visible only while an image control is present, so
				// visibility is recomputed here.
				EnableSupportedTypes();
			}
		}

		private MarkerTypes SupportedMarkerTypes
		{
			get
			{
				if (MarkersInterface != null)
				{
					return MarkersInterface.SupportedMarkerTypes;
				}
				else
				{
					return MarkerTypes.None;
				}
			}
		}

		private List<Marker> Markers
		{
			get
			{
				if (MarkersInterface != null)
				{
					return MarkersInterface.Markers;
				}
				else
				{
					return null;
				}
			}
		}

		private bool ShowMarkers
		{
			get { return MarkersInterface != null ? MarkersInterface.ShowMarkers : false; }
			set
			{
				if (MarkersInterface != null)
				{
					MarkersInterface.ShowMarkers = value;
				}
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureUnit TemperatureUnit
		{
			get { return unit; }
			set { unit = value; }
		}

		private TemperatureRange AccurateRange
		{
			get
			{
				if (MarkersInterface != null)
				{
					return MarkersInterface.AccurateRange;
				}
				else
				{
					return null;
				}
			}
		}

		private TemperatureRange ApproximateRange
		{
			get
			{
				if (MarkersInterface != null)
				{
					return MarkersInterface.ApproximateRange;
				}
				else
				{
					return null;
				}
			}
		}

		private TemperatureRange CalculationsRange
		{
			get
			{
				if (MarkersInterface != null)
				{
					return MarkersInterface.CalculationsRange;
				}
				else
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Scans Markers and returns the first MarkerCold, or null when there is no list or no
		/// match; the three properties below follow the same pattern, and each access scans the
		/// list again.
		/// </summary>
		private MarkerCold ColdMarker
		{
			get
			{
				MarkerCold marker = null;
				if (Markers != null)
				{
					foreach (Marker m in Markers)
					{
						marker = m as MarkerCold;
						if (marker != null)
							break;
					}
				}
				return marker;
			}
		}

		private MarkerHot HotMarker
		{
			get
			{
				MarkerHot marker = null;
				if (Markers != null)
				{
					foreach (Marker m in Markers)
					{
						marker = m as MarkerHot;
						if (marker != null)
							break;
					}
				}
				return marker;
			}
		}

		private MarkerCenterPoint CenterPointMarker
		{
			get
			{
				MarkerCenterPoint marker = null;
				if (Markers != null)
				{
					foreach (Marker m in Markers)
					{
						marker = m as MarkerCenterPoint;
						if (marker != null)
							break;
					}
				}
				return marker;
			}
		}

		private MarkerCenterBox CenterBoxMarker
		{
			get
			{
				MarkerCenterBox marker = null;
				if (Markers != null)
				{
					foreach (Marker m in Markers)
					{
						marker = m as MarkerCenterBox;
						if (marker != null)
							break;
					}
				}
				return marker;
			}
		}

		#endregion

		#region Construction/Destruction

		public MarkersCtrl()
		{
			// The Tags must be assigned after InitializeComponent creates the controls; the Hide
			// All checkbox gets Select, so it is enabled only when the source supports Select.
			InitializeComponent();

			UpdateTranslations(false);

			// Init the Tags for the buttons
			selectButton.Tag = MarkerTypes.Select;
			pointButton.Tag = MarkerTypes.Point;
			lineButton.Tag = MarkerTypes.Line;
			boxButton.Tag = MarkerTypes.Rectangle;
			ellipseButton.Tag = MarkerTypes.Ellipse;
			polygonButton.Tag = MarkerTypes.Polygon;
			arrowButton.Tag = MarkerTypes.Arrow;

			showCenterPointCheckBox.Tag = MarkerTypes.CenterPoint;
			showCenterBoxCheckBox.Tag = MarkerTypes.CenterBox;
			showColdPointCheckBox.Tag = MarkerTypes.Cold;
			showHotPointCheckBox.Tag = MarkerTypes.Hot;
			hideAllMarkersCheckBox.Tag = MarkerTypes.Select;
		}

		/// <summary>
		/// Replaces tooltips and captions with strings looked up by key, so the static designer
		/// texts are only defaults.
		/// </summary>
		public void UpdateTranslations(bool updateDynamicData)
		{
			arrowButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DRAW_ARROW_MARKERS");
			boxButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DRAW_POLYGON_MARKERS"); 
			deleteAllMarkersButton.Text = LanguageLookup.GetString("DELETE_ALL_MARKERS");
			drawMarkersLabel.Text = LanguageLookup.GetString("DRAW_MODE") + LanguageLookup.GetString("COLON");
			ellipseButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DRAW_ELLIPSE_MARKERS"); 
			hideAllMarkersCheckBox.Text = LanguageLookup.GetString("HIDE_ALL_MARKERS"); 
			lineButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DRAW_LINE_MARKERS"); 
			pointButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DRAW_POINT_MARKERS"); 
			polygonButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DRAW_POLYGON_MARKERS"); 
			selectButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_SELECT_MARKERS"); 
			showCenterBoxCheckBox.Text = LanguageLookup.GetString("CENTER_BOX"); 
			showCenterPointCheckBox.Text = LanguageLookup.GetString("CENTER_POINT"); 
			showColdPointCheckBox.Text = LanguageLookup.GetString("COLD_CURSOR"); 
			showHotPointCheckBox.Text = LanguageLookup.GetString("HOT_CURSOR");
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Selmetra.Thermography.SmartView.Components.MarkersCtrl));
            this.drawMarkersLabel = new System.Windows.Forms.Label();
            this.drawModesToolbar = new System.Windows.Forms.ToolBar();
            this.selectButton = new System.Windows.Forms.ToolBarButton();
            this.pointButton = new System.Windows.Forms.ToolBarButton();
            this.lineButton = new System.Windows.Forms.ToolBarButton();
            this.boxButton = new System.Windows.Forms.ToolBarButton();
            this.ellipseButton = new System.Windows.Forms.ToolBarButton();
            this.polygonButton = new System.Windows.Forms.ToolBarButton();
            this.arrowButton = new System.Windows.Forms.ToolBarButton();
            this.drawModeImages = new System.Windows.Forms.ImageList(this.components);
            this.showCenterPointCheckBox = new System.Windows.Forms.CheckBox();
            this.showColdPointCheckBox = new System.Windows.Forms.CheckBox();
            this.showHotPointCheckBox = new System.Windows.Forms.CheckBox();
            this.showCenterBoxCheckBox = new System.Windows.Forms.CheckBox();
            this.hideAllMarkersCheckBox = new System.Windows.Forms.CheckBox();
            this.deleteAllMarkersButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // drawMarkersLabel
            // 
            this.drawMarkersLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.drawMarkersLabel.Enabled = false;
            this.drawMarkersLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.drawMarkersLabel.Location = new System.Drawing.Point(3, 136);
            this.drawMarkersLabel.Name = "drawMarkersLabel";
            this.drawMarkersLabel.Size = new System.Drawing.Size(338, 16);
            this.drawMarkersLabel.TabIndex = 0;
            this.drawMarkersLabel.Text = "Draw Mode:";
            this.drawMarkersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // drawModesToolbar
            // 
            this.drawModesToolbar.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.drawModesToolbar.AutoSize = false;
            this.drawModesToolbar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.drawModesToolbar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.selectButton,
            this.pointButton,
            this.lineButton,
            this.boxButton,
            this.ellipseButton,
            this.polygonButton,
            this.arrowButton});
            this.drawModesToolbar.ButtonSize = new System.Drawing.Size(23, 22);
            this.drawModesToolbar.Divider = false;
            this.drawModesToolbar.Dock = System.Windows.Forms.DockStyle.None;
            this.drawModesToolbar.DropDownArrows = true;
            this.drawModesToolbar.Enabled = false;
            this.drawModesToolbar.ImageList = this.drawModeImages;
            this.drawModesToolbar.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.drawModesToolbar.Location = new System.Drawing.Point(86, 164);
            this.drawModesToolbar.Name = "drawModesToolbar";
            this.drawModesToolbar.ShowToolTips = true;
            this.drawModesToolbar.Size = new System.Drawing.Size(172, 28);
            this.drawModesToolbar.TabIndex = 1;
            this.drawModesToolbar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.drawModesToolbar_ButtonClick);
            // 
            // selectButton
            // 
            this.selectButton.ImageIndex = 0;
            this.selectButton.Name = "selectButton";
            this.selectButton.Pushed = true;
            this.selectButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.selectButton.ToolTipText = "Select markers";
            // 
            // pointButton
            // 
            this.pointButton.ImageIndex = 1;
            this.pointButton.Name = "pointButton";
            this.pointButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.pointButton.ToolTipText = "Draw point markers";
            // 
            // lineButton
            // 
            this.lineButton.ImageIndex = 2;
            this.lineButton.Name = "lineButton";
            this.lineButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.lineButton.ToolTipText = "Draw line markers";
            // 
            // boxButton
            // 
            this.boxButton.ImageIndex = 3;
            this.boxButton.Name = "boxButton";
            this.boxButton.ToolTipText = "Draw rectangle markers";
            // 
            // ellipseButton
            // 
            this.ellipseButton.ImageIndex = 4;
            this.ellipseButton.Name = "ellipseButton";
            this.ellipseButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.ellipseButton.ToolTipText = "Draw ellipse markers";
            // 
            // polygonButton
            // 
            this.polygonButton.ImageIndex = 5;
            this.polygonButton.Name = "polygonButton";
            this.polygonButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.polygonButton.ToolTipText = "Draw polygon markers";
            // 
            // arrowButton
            // 
            this.arrowButton.Name = "arrowButton";
            this.arrowButton.ToolTipText = "Draw arrow markers";
            // 
            // drawModeImages
            // 
            this.drawModeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("drawModeImages.ImageStream")));
            this.drawModeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.drawModeImages.Images.SetKeyName(0, "");
            this.drawModeImages.Images.SetKeyName(1, "");
            this.drawModeImages.Images.SetKeyName(2, "");
            this.drawModeImages.Images.SetKeyName(3, "");
            this.drawModeImages.Images.SetKeyName(4, "");
            this.drawModeImages.Images.SetKeyName(5, "");
            this.drawModeImages.Images.SetKeyName(6, "");
            // 
            // showCenterPointCheckBox
            // 
            this.showCenterPointCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.showCenterPointCheckBox.Enabled = false;
            this.showCenterPointCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.showCenterPointCheckBox.Location = new System.Drawing.Point(118, 240);
            this.showCenterPointCheckBox.Name = "showCenterPointCheckBox";
            this.showCenterPointCheckBox.Size = new System.Drawing.Size(144, 24);
            this.showCenterPointCheckBox.TabIndex = 2;
            this.showCenterPointCheckBox.Text = "Center Point";
            this.showCenterPointCheckBox.CheckedChanged += new System.EventHandler(this.showCenterPointCheckBox_CheckedChanged);
            // 
            // showColdPointCheckBox
            // 
            this.showColdPointCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.showColdPointCheckBox.Enabled = false;
            this.showColdPointCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.showColdPointCheckBox.Location = new System.Drawing.Point(118, 312);
            this.showColdPointCheckBox.Name = "showColdPointCheckBox";
            this.showColdPointCheckBox.Size = new System.Drawing.Size(144, 24);
            this.showColdPointCheckBox.TabIndex = 5;
            this.showColdPointCheckBox.Text = "Cold Cursor";
            this.showColdPointCheckBox.CheckedChanged += new System.EventHandler(this.showColdPointCheckBox_CheckedChanged);
            // 
            // showHotPointCheckBox
            // 
            this.showHotPointCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.showHotPointCheckBox.Enabled = false;
            this.showHotPointCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.showHotPointCheckBox.Location = new System.Drawing.Point(118, 288);
            this.showHotPointCheckBox.Name = "showHotPointCheckBox";
            this.showHotPointCheckBox.Size = new System.Drawing.Size(144, 24);
            this.showHotPointCheckBox.TabIndex = 4;
            this.showHotPointCheckBox.Text = "Hot Cursor";
            this.showHotPointCheckBox.CheckedChanged += new System.EventHandler(this.showHotPointCheckBox_CheckedChanged);
            // 
            // showCenterBoxCheckBox
            // 
            this.showCenterBoxCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.showCenterBoxCheckBox.Enabled = false;
            this.showCenterBoxCheckBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.showCenterBoxCheckBox.Location = new System.Drawing.Point(118, 264);
            this.showCenterBoxCheckBox.Name = "showCenterBoxCheckBox";
            this.showCenterBoxCheckBox.Size = new System.Drawing.Size(144, 24);
            this.showCenterBoxCheckBox.TabIndex = 3;
            this.showCenterBoxCheckBox.Text = "Center Box";
            this.showCenterBoxCheckBox.CheckedChanged += new System.EventHandler(this.showCenterBoxCheckBox_CheckedChanged);
            // 
            // hideAllMarkersCheckBox
            // 
            this.hideAllMarkersCheckBox.Location = new System.Drawing.Point(0, 0);
            this.hideAllMarkersCheckBox.Name = "hideAllMarkersCheckBox";
            this.hideAllMarkersCheckBox.Size = new System.Drawing.Size(104, 24);
            this.hideAllMarkersCheckBox.TabIndex = 8;
            this.hideAllMarkersCheckBox.CheckedChanged += new System.EventHandler(this.hideAllMarkersCheckBox_CheckedChanged);
            // 
            // deleteAllMarkersButton
            // 
            this.deleteAllMarkersButton.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.deleteAllMarkersButton.Location = new System.Drawing.Point(86, 406);
            this.deleteAllMarkersButton.Name = "deleteAllMarkersButton";
            this.deleteAllMarkersButton.Size = new System.Drawing.Size(171, 25);
            this.deleteAllMarkersButton.TabIndex = 7;
            this.deleteAllMarkersButton.Text = "Delete All Markers";
            this.deleteAllMarkersButton.UseVisualStyleBackColor = true;
            this.deleteAllMarkersButton.Click += new System.EventHandler(this.deleteAllMarkersButton_Click);
            // 
            // MarkersCtrl
            // 
            this.Controls.Add(this.deleteAllMarkersButton);
            this.Controls.Add(this.hideAllMarkersCheckBox);
            this.Controls.Add(this.showCenterBoxCheckBox);
            this.Controls.Add(this.showHotPointCheckBox);
            this.Controls.Add(this.showColdPointCheckBox);
            this.Controls.Add(this.showCenterPointCheckBox);
            this.Controls.Add(this.drawModesToolbar);
            this.Controls.Add(this.drawMarkersLabel);
            this.Name = "MarkersCtrl";
            this.Size = new System.Drawing.Size(344, 496);
            this.ResumeLayout(false);

		}

		#region Event Handlers

		private void drawModesToolbar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
		{
			// Makes the toolbar act as a radio group: only the clicked button stays pushed, and
			// its Tag becomes the image control's mouse mode.
			foreach (ToolBarButton button in (sender as ToolBar).Buttons)
			{
				button.Pushed = (e.Button == button);
			}
			if (IsiImageCtrl != null)
			{
				IsiImageCtrl.MarkerMouseMode = (MarkerTypes)e.Button.Tag;
			}
		}

		private void showCenterPointCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// This checkbox is enabled only when the source supports CenterPoint, which requires a
			// non-null MarkersInterface for the Add call below.
			bool visible = (sender as CheckBox).Checked;
			if (CenterPointMarker == null)
			{
				MarkersInterface.AddCenterPointMarker();
				// The property scans the list again, so it finds the marker that was just added;
				// even unchecking with no marker present creates one and then hides it.
				if (CenterPointMarker != null)
				{
					CenterPointMarker.Name = LanguageLookup.GetString("CENTERPOINT");
					CenterPointMarker.TemperatureUnit = TemperatureUnit;
				}
			}
			if (CenterPointMarker != null && CenterPointMarker.Visible != visible)
			{
				CenterPointMarker.Visible = visible;
			}
            // Outside initialization, toggling a marker forces ShowMarkers on, so the change
            // cannot stay hidden; ShowMarkersChanged then clears Hide All.
            if (!initializing)
            {
                ShowMarkers = true;
            }
		}

		private void showCenterBoxCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Same sequence as the center point checkbox, for the center box marker.
			bool visible = (sender as CheckBox).Checked;
			if (CenterBoxMarker == null)
			{
				MarkersInterface.AddCenterBoxMarker();
				if (CenterBoxMarker != null)
				{
					CenterBoxMarker.Name = LanguageLookup.GetString("CENTERBOX");
					CenterBoxMarker.TemperatureUnit = TemperatureUnit;
				}
			}
			if (CenterBoxMarker != null && CenterBoxMarker.Visible != visible)
			{
				CenterBoxMarker.Visible = visible;
			}
            if (!initializing)
            {
                ShowMarkers = true;
            }
		}

		private void showHotPointCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Same sequence as the center point checkbox, for the hot marker.
			bool visible = (sender as CheckBox).Checked; 
			if (HotMarker == null)
			{
				MarkersInterface.AddHotMarker();
				if (HotMarker != null)
				{
					HotMarker.Name = LanguageLookup.GetString("HOT");
					HotMarker.TemperatureUnit = TemperatureUnit;
				}
			}
			if (HotMarker != null && HotMarker.Visible != visible)
			{
				HotMarker.Visible = visible;
			}
            if (!initializing)
            {
                ShowMarkers = true;
            }
		}

		private void showColdPointCheckBox_CheckedChanged(object sender, EventArgs e)
		{
			// Same sequence as the center point checkbox, for the cold marker.
			bool visible = (sender as CheckBox).Checked;
			if (ColdMarker == null)
			{
				MarkersInterface.AddColdMarker();
				if (ColdMarker != null)
				{
					ColdMarker.Name = LanguageLookup.GetString("COLD");
					ColdMarker.TemperatureUnit = TemperatureUnit;
				}
			}
			if (ColdMarker != null && ColdMarker.Visible != visible)
			{
				ColdMarker.Visible = visible;
			}
            if (!initializing)
            {
                ShowMarkers = true;
            }
		}

		private void hideAllMarkersCheckBox_CheckedChanged(object sender, EventArgs e)
		{
            // Skipped during initialization because InitializeControls has just derived this
            // checkbox from ShowMarkers.
            if (!initializing)
            {
                ShowMarkers = !(sender as CheckBox).Checked;
            }
		}

		/// <summary>
		/// Every time a marker is drawn then the ShowMarkers is set to true
		/// Using this event we can automatically update the "Hide All Markers" checkbox
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ShowMarkersChanged(object sender, EventArgs e)
		{
            // Checked equal to ShowMarkers means the two disagree, for example markers shown while
            // Hide All is ticked; the write is made only then.
            if (hideAllMarkersCheckBox.Checked == ShowMarkers)
            {
                hideAllMarkersCheckBox.Checked = !ShowMarkers;
            }
		}

		private void deleteAllMarkersButton_Click(object sender, EventArgs e)
		{
			if (MarkersInterface != null)
			{
				MarkersInterface.RemoveAllMarkers();
				// Setting Checked to false runs a handler only for boxes that were checked, and
				// those handlers also set ShowMarkers to true.
				showHotPointCheckBox.Checked = false;
				showColdPointCheckBox.Checked = false;
				showCenterPointCheckBox.Checked = false;
				showCenterBoxCheckBox.Checked = false;
				hideAllMarkersCheckBox.Checked = false;
			}
		}

		#endregion

		#region Private Methods

		private void EnableSupportedTypes()
		{
			// Enable/Disable drawing modes
			bool enable = (IsiImageCtrl != null);
			// A tagged button is shown only when an image control exists and the source supports
			// every flag in its Tag; buttons without a tag are always shown.
			foreach (ToolBarButton button in drawModesToolbar.Buttons)
			{
				if (button.Tag != null)
				{
					MarkerTypes supportedType = (MarkerTypes)button.Tag;
					// With Point|Line supported, a Line tag gives Line and matches, while an
					// Ellipse tag gives zero and does not; with no source, SupportedMarkerTypes is
					// None and only a tag equal to None could match.
					bool supported = (SupportedMarkerTypes & supportedType) == supportedType;
					button.Visible = supported && enable;
				}
				else
				{
					button.Visible = true;
				}
			}

			// Enable/Disable remaining controls
			foreach (Control control in this.Controls)
			{
				if (control.Tag != null)
				{
					MarkerTypes supportedType = (MarkerTypes)control.Tag;
					bool supported = (SupportedMarkerTypes & supportedType) == supportedType;
					control.Enabled = supported;
				}
				else
				{
					control.Enabled = true;
				}
			}

			deleteAllMarkersButton.Enabled = (MarkersInterface != null);
		}

		/// <summary>
		/// Checkboxes whose marker does not exist keep their previous checked state, and Hide All
		/// is loaded only when a source is set.
		/// </summary>
		private void InitializeControls()
		{
			initializing = true;
			if (HotMarker != null)
			{
				showHotPointCheckBox.Checked = HotMarker.Visible;
			}
			if (ColdMarker != null)
			{
				showColdPointCheckBox.Checked = ColdMarker.Visible;
			}
			if (CenterPointMarker != null)
			{
				showCenterPointCheckBox.Checked = CenterPointMarker.Visible;
			}
			if (CenterBoxMarker != null)
			{
				showCenterBoxCheckBox.Checked = CenterBoxMarker.Visible;
			}
			if (MarkersInterface != null)
			{
				hideAllMarkersCheckBox.Checked = !ShowMarkers;
			}			
			initializing = false;
		}

		#endregion
	}
}
