/*
 * Provides a toolbar of marker drawing modes that sets which kind of marker an image control draws
 * with the mouse. Two collaborators are assigned from outside: an IMarkers source that reports the
 * supported marker types, and an IsiImageCtrl that receives the chosen mode. Each assignment calls
 * EnableSupportedTypes. That method shows a button only when its tagged type is supported and an
 * image control is present, and it enables the toolbar, which starts out disabled. Clicking a
 * button makes it the only pushed one and passes its tagged type to the image control as its
 * marker mouse mode.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selmetra.Thermography.SmartView.Components;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	public class MarkersToolbarCtrl : UserControl, IUpdateableTranslation
	{
		private IMarkers markersInterface = null;
		private IsiImageCtrl imageCtrl = null;

		/// <summary>
		/// Hidden keeps the designer from writing this reference into generated code, so it has to
		/// be assigned at run time.
		/// </summary>
		[System.ComponentModel.DesignerSerializationVisibility( System.ComponentModel.DesignerSerializationVisibility.Hidden )]
		public IMarkers MarkersInterface
		{
			get { return markersInterface; }
			set
			{
				// Unsubscribe from the old source before the field is overwritten, because
				// afterwards it can no longer be reached and its event would keep calling this
				// control.
				if( MarkersInterface != null )
				{
					MarkersInterface.ShowMarkersChanged -= new EventHandler( ShowMarkersChanged );
				}

				markersInterface = value;
				// Runs on every assignment, including null, in which case SupportedMarkerTypes
				// falls back to MarkerTypes.None.
				EnableSupportedTypes();
				InitializeControls();

				if( MarkersInterface != null )
				{
					MarkersInterface.ShowMarkersChanged += new EventHandler( ShowMarkersChanged );
				}
			}
		}

		public IsiImageCtrl IsiImageCtrl
		{
			get { return imageCtrl; }
			set
			{
				imageCtrl = value;
				// Without an image control every tagged button is hidden, because a click would
				// have nowhere to send the chosen mode.
				EnableSupportedTypes();
			}
		}

		private MarkerTypes SupportedMarkerTypes
		{
			get
			{
				// Falls back to None when no source is assigned, so callers need no null check.
				return (MarkersInterface != null) ? MarkersInterface.SupportedMarkerTypes : MarkerTypes.None;
			}
		}

        private System.Collections.Generic.List<Marker> Markers {
            get {
                // Null when no source is assigned, so callers must check before iterating.
                return MarkersInterface != null ? MarkersInterface.Markers : null;
            }
        }

		private bool ShowMarkers
		{
			get
			{
				// Reads false without a source, and the setter below drops the value in that case.
				return MarkersInterface != null && MarkersInterface.ShowMarkers;
			}
			set
			{
				if( MarkersInterface != null )
				{
					MarkersInterface.ShowMarkers = value;
				}
			}
		}
		#region GUI-Components

		private System.Windows.Forms.ImageList drawModeImages;
		private System.Windows.Forms.ToolBar drawModesToolbar;
		private System.Windows.Forms.ToolBarButton selectButton;
		private System.Windows.Forms.ToolBarButton pointButton;
		private System.Windows.Forms.ToolBarButton lineButton;
		private System.Windows.Forms.ToolBarButton ellipseButton;
		private System.Windows.Forms.ToolBarButton polygonButton;
		private System.Windows.Forms.ToolBarButton boxButton;
		private System.Windows.Forms.ToolBarButton arrowButton;
		private System.ComponentModel.IContainer components;
		#endregion

		public MarkersToolbarCtrl(){
			InitializeComponent();
			UpdateTranslations(false);

			// Tags are set here because the buttons only exist after InitializeComponent, and both
			// the click handler and EnableSupportedTypes read each button's Tag as its MarkerTypes
			// value.
			selectButton.Tag = MarkerTypes.Select;
			pointButton.Tag = MarkerTypes.Point;
			lineButton.Tag = MarkerTypes.Line;
			boxButton.Tag = MarkerTypes.Rectangle;
			ellipseButton.Tag = MarkerTypes.Ellipse;
			polygonButton.Tag = MarkerTypes.Polygon;
			arrowButton.Tag = MarkerTypes.Arrow;
		}

		/// <summary>
		/// Re-reads each button's tooltip from LanguageLookup by key, so a language change only
		/// needs another call.
		/// </summary>
		public void UpdateTranslations(bool updateDynamicData)
		{
			arrowButton.ToolTipText   = LanguageLookup.GetString("TOOLTIP_DRAW_ARROW_MARKERS");
			boxButton.ToolTipText     = LanguageLookup.GetString("TOOLTIP_DRAW_RECTANGLE_MARKERS");
			ellipseButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DRAW_ELLIPSE_MARKERS");
			lineButton.ToolTipText    = LanguageLookup.GetString("TOOLTIP_DRAW_LINE_MARKERS");
			pointButton.ToolTipText   = LanguageLookup.GetString("TOOLTIP_DRAW_POINT_MARKERS");
			polygonButton.ToolTipText = LanguageLookup.GetString("TOOLTIP_DRAW_POLYGON_MARKERS");
			selectButton.ToolTipText  = LanguageLookup.GetString("TOOLTIP_SELECT_MARKERS");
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
					// The image list was created with components as its container, so this also
					// frees the button images.
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Initialization & Event Handling
		/// <summary>
		/// This method is called from the constructor to initialize the GUI.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkersToolbarCtrl));
			this.drawModesToolbar = new System.Windows.Forms.ToolBar();
			this.selectButton = new System.Windows.Forms.ToolBarButton();
			this.pointButton = new System.Windows.Forms.ToolBarButton();
			this.lineButton = new System.Windows.Forms.ToolBarButton();
			this.boxButton = new System.Windows.Forms.ToolBarButton();
			this.ellipseButton = new System.Windows.Forms.ToolBarButton();
			this.polygonButton = new System.Windows.Forms.ToolBarButton();
			this.arrowButton = new System.Windows.Forms.ToolBarButton();
			this.drawModeImages = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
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
			this.drawModesToolbar.Location = new System.Drawing.Point(2, 1);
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
			// 
			// pointButton
			// 
			this.pointButton.ImageIndex = 1;
			this.pointButton.Name = "pointButton";
			this.pointButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// lineButton
			// 
			this.lineButton.ImageIndex = 2;
			this.lineButton.Name = "lineButton";
			this.lineButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// boxButton
			// 
			this.boxButton.ImageIndex = 3;
			this.boxButton.Name = "boxButton";
			// 
			// ellipseButton
			// 
			this.ellipseButton.ImageIndex = 4;
			this.ellipseButton.Name = "ellipseButton";
			this.ellipseButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// polygonButton
			// 
			this.polygonButton.ImageIndex = 5;
			this.polygonButton.Name = "polygonButton";
			this.polygonButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
			// 
			// arrowButton
			// 
			this.arrowButton.ImageIndex = 6;
			this.arrowButton.Name = "arrowButton";
			this.arrowButton.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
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
			// MarkersToolbarCtrl
			// 
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.drawModesToolbar);
			this.Name = "MarkersToolbarCtrl";
			this.Size = new System.Drawing.Size(168, 26);
			this.ResumeLayout(false);

		}
		#endregion

		#region Event Handlers
		private void drawModesToolbar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// Makes the toolbar act like a radio group: the clicked button is pushed and every
			// other one is released.
			foreach( ToolBarButton button in (sender as ToolBar).Buttons )
			{
				button.Pushed = (e.Button == button);
			}

			if( IsiImageCtrl!=null )
			{
				// Tag is unboxed as MarkerTypes, and the constructor tags all seven buttons, so
				// the cast holds for any click.
				IsiImageCtrl.MarkerMouseMode = (MarkerTypes)e.Button.Tag;
			}
		}

		private void ShowMarkersChanged( object sender, EventArgs e )
		{
		}
		#endregion

		#region Private Methods

		private void EnableSupportedTypes()
		{
			bool canDraw = ( IsiImageCtrl != null );

			// Show/Hide toolbar buttons
			foreach( ToolBarButton button in drawModesToolbar.Buttons )
			{
				if( button.Tag!=null )
				{
					MarkerTypes markerType = (MarkerTypes)button.Tag;
					// A type counts as supported only if all of its bits are in the supported set.
					// For example, with Point|Line supported, Point passes, while a type whose
					// bits lie outside that set yields a different value and is hidden.
					bool show = ( SupportedMarkerTypes & markerType )==markerType;
					button.Visible = (show && canDraw);
				}
				else
				{
					// Buttons without a tag are always shown.
					button.Visible = true;
				}
			}

			// Enable/Disable non-toolbar-controls
			foreach( Control c in Controls )
			{
				// The toolbar itself carries no Tag, so this branch enables it; it starts disabled
				// in InitializeComponent and stays disabled until one of the two properties is
				// set.
				if( c.Tag!=null )
				{
					MarkerTypes markerType = (MarkerTypes)c.Tag;
					bool enabled = ( SupportedMarkerTypes & markerType )==markerType;
					c.Enabled = enabled;
				}
				else
				{
					c.Enabled = true;
				}
			}
		}

		private void InitializeControls()
		{
		}
		#endregion
	}
}
