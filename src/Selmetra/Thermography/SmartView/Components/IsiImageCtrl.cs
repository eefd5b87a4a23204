using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Class used to display a <see cref="IsiImage"/>.
	/// </summary>
	public class IsiImageCtrl : UserControl, IUpdateableTranslation
	{
		#region Constructors
		public IsiImageCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// Runs with false so that only static texts are applied during construction.
			UpdateTranslations(false);

			// When the site is run under FormSizeAndTranslationRoundTrip it is very flickery
			//  without these settings.
			this.DoubleBuffered = true;
		}
		#endregion Constructors

		#region IUpdateableTranslation Members
		public void UpdateTranslations(bool updateDynamicData)
		{
		}
		#endregion	/*	IUpdateableTranslation Members */

		#region Control Overrides
		protected override void Dispose(bool disposing)
		{
			// Clearing the image first unhooks the event handlers, so the image does not keep this
			// control alive or invalidate a disposed control.
			this.IsiImage = null;
			if ((disposing) && (this.components != null))
			{
                this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		// //////
		#region Properties
		/// <summary>
		/// The IsiImage to display.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IsiImage IsiImage
		{
			get
			{
				return this.targetIsiImage;
			}
			set
			{
				// Remove any existing event handlers.
				if (this.targetIsiImage != null)
				{
					// All marker events share one handler that only repaints, since any change to
					// the image or its markers needs a redraw.
					IMarkers markers = this.targetIsiImage as IMarkers;

					this.targetIsiImage.IsiImageChanged -= new EventHandler(this.IsiImage_Changed);

					if (markers != null)
					{
						markers.MarkerAdded -= new EventHandler(this.IsiImage_Changed);
						markers.MarkerModified -= new EventHandler(this.IsiImage_Changed);
						markers.MarkerRemoved -= new EventHandler(this.IsiImage_Changed);
					}
				}

				this.targetIsiImage = value;

				// Add any new event handlers.
				if (this.targetIsiImage != null)
				{
					IMarkers markers = this.targetIsiImage as IMarkers;

					this.targetIsiImage.IsiImageChanged += new EventHandler(this.IsiImage_Changed);

					if (markers != null)
					{
						markers.MarkerAdded += new EventHandler(this.IsiImage_Changed);
						markers.MarkerModified += new EventHandler(this.IsiImage_Changed);
						markers.MarkerRemoved += new EventHandler(this.IsiImage_Changed);
					}
				}
			}
		}

		/// <summary>
		/// The type of marker to add if clicking or dragging on the image.
		/// </summary>
		public MarkerTypes MarkerMouseMode
		{
			get
			{
				// For no image or a Modified image, the mode is always reported and stored as
				// Select, so marker editing is disabled there.
				if (this.IsiImage == null || ImageTypes.Modified == this.IsiImage.ImageType)
				{
					this.markerMouseMode = MarkerTypes.Select;
				}
				return this.markerMouseMode;
			}
			set
			{
				if (this.IsiImage == null || ImageTypes.Modified == this.IsiImage.ImageType)
				{
					this.markerMouseMode = MarkerTypes.Select;
				}
				else
				{
					this.markerMouseMode = value;
					switch (this.markerMouseMode)
					{
						case MarkerTypes.Select:
						case MarkerTypes.Arrow:
							this.Cursor = Cursors.Default;
							break;
						default:
							this.Cursor = Cursors.Cross;
							// Entering a drawing mode drops the current selection so the new drag
							// does not move an existing marker.
							this.SelectedMarker = null;
							break;
					}

					// ensure that Active marker is correct
					this.ActiveMarker = this.SelectedMarker;
				}
			}
		}

		/// <summary>
		/// If an IsiImage is an IsiImageFileMovie, setting this value is the way to set the
		/// index to be displayed.
		/// </summary>
		public int MovieFrameIndex
		{
			get
			{
				return this.movieFrameIndex;
			}
			set
			{
				// Negative values and Int32.MaxValue are treated as invalid and reset to frame 0.
				if (value < 0 || value == Int32.MaxValue)
				{
					this.movieFrameIndex = 0;
				}
				else
				{
					this.movieFrameIndex = value;
				}
				if (this.IsiImage != null)
				{
					this.IsiImage.MovieFrameIndex = this.movieFrameIndex;
				}
			}
		}

		/// <summary>
		/// The currently selected marker.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Marker SelectedMarker
		{
			get
			{
				Marker selectedMarker = null;

				if (this.IsiImage != null)
				{
					// If get_SelectedMarker returns null that basically means no marker is selected.
					IMarkers imageWithMarkers = this.IsiImage as IMarkers;
					if (imageWithMarkers != null)
					{
						selectedMarker = imageWithMarkers.SelectedMarker;
					}
				}

				return selectedMarker;
			}
			set
			{
				if (this.IsiImage != null)
				{
					// If get_SelectedMarker returns null that basically means no marker is selected.
					IMarkers imageWithMarkers = this.IsiImage as IMarkers;
					if (imageWithMarkers != null)
					{
						imageWithMarkers.SelectedMarker = value;

						// ensure that Active marker is correct
						this.ActiveMarker = value;
					}
				}
			}
		}

		/// <summary>
		/// This is used internally in a menu which appears when the user right clicks on a
		///  marker.  Set using right click.
		/// </summary>
		private Marker ActiveMarker
		{
			set
			{
				if (this.activeMarker != value)
				{
					// Active marker of type MarkerPolygon AND not complete mean we need to
					//  finish it off on our way out. 
					if (this.activeMarker != null)
					{
						MarkerPolygon activeMarkerPolygon = this.activeMarker as MarkerPolygon;
						if (activeMarkerPolygon != null && !activeMarkerPolygon.CompletePolygon)
						{
							// Make sure any remaining rubberband goes away.

							Color oldcolor = activeMarkerPolygon.Color;
							// Colour is saved and restored around completion because setting
							// CompletePolygon may change it.
							activeMarkerPolygon.CompletePolygon = true;
							activeMarkerPolygon.Color = oldcolor;

							// Movie images cache marker temperatures, so they are recomputed once
							// the polygon becomes final.
							if (this.IsiImage.ImageType == ImageTypes.Movie)
							{
								(this.IsiImage as IMarkers).GetMarkers(this.TemperatureUnit);
							}
							this.InvalidateMarker(activeMarkerPolygon);
						}
					}
				}
				this.activeMarker = value;
			}
			get
			{
				return this.activeMarker;
			}
		}

		/// <summary>
		/// This is used internally in a menu which appears when the user right clicks on a
		///  marker.  Set to null if right click doesn't land on a marker.
		/// </summary>
		private Marker ContextMenuMarker
		{
			set
			{
				this.contextMenuMarker = value;
			}
			get
			{
				return this.contextMenuMarker;
			}
		}

		/// <summary>
		/// Whether the markers of the displayed image are shown.
		/// </summary>
		private bool ShowMarkers
		{
			get
			{
				bool showMarkers = false;
                IsiImage isiImage = this.IsiImage;
                if (isiImage != null)
                {
                    IMarkers imageWithMarkers = isiImage as IMarkers;
                    if (imageWithMarkers != null)
                    {
                        showMarkers = imageWithMarkers.ShowMarkers;
                    }
                }
				return showMarkers;
			}
		}

		/// <summary>
		/// The <see cref="TemperatureUnit"/> used to display temperatures for this image.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureUnit TemperatureUnit
		{
			get
			{
				return this.unit;
			}
			set
			{
				this.unit = value;
			}
		}
	
		/// <summary>
		/// Which part of marker is being dragged?
		/// </summary>
        private SelectionBoxImage.MarkerPoint PointBeingDragged
		{
			set
			{
				this.pointBeingDragged = value;
			}
			get
			{
                return this.pointBeingDragged;
			}
		}

		/// <summary>
		/// Keeps track of the offset between the marker to be dragged and where the mouse was clicked.
		///  Without this the marker would jump to the current mouse position.
		/// </summary>
		private PointF DragOffsetPoint
		{
			get
			{
				return this.dragOffsetPoint;
			}
			set
			{
				this.dragOffsetPoint = value;
			}
		}

        /// <summary>
        /// Sets whether the editor dialog is automatically shown.
        /// </summary>
        public bool AutoEditMarkerProperties
        {
            get
            {
                return this.autoEditMarkerProperties;
            }

            set
            {
                this.autoEditMarkerProperties = value;
            }
        }

        #endregion	/*	properties */
        public float Angle
        {
            get
            {
                if (IsiImage != null)
                {
                    return IsiImage.Angle;
                }
                return 0;
            }
            set
            {
                if (IsiImage != null)
                {
                    IsiImage.Angle = value;
                }
            }
        }

        public bool MouseMoveDrawingMarker
        {
            get
            {
                return mouseMoveDrawingMarker;
            }
            set
            {
                mouseMoveDrawingMarker = value;
            }
        }

        /// <summary>
        /// Raised after the image has been rotated.
        /// </summary>
        public event EventHandler OnImageRotated;

		// //////

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip( this.components );
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.deleteMarkerMenuItem = new System.Windows.Forms.MenuItem();
            this.editMarkerPropertiesMenuItem = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 1;
            this.toolTip.AutoPopDelay = 5000;
            this.toolTip.InitialDelay = 1;
            this.toolTip.ReshowDelay = 1;
            this.toolTip.ShowAlways = true;
            this.toolTip.UseAnimation = false;
            this.toolTip.UseFading = false;
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
            this.deleteMarkerMenuItem,
            this.editMarkerPropertiesMenuItem} );
            this.contextMenu.Popup += new System.EventHandler( this.contextMenu_Popup );
            // 
            // deleteMarkerMenuItem
            // 
            this.deleteMarkerMenuItem.Index = 0;
            this.deleteMarkerMenuItem.Text = "[Delete marker] - Do not translate";
            this.deleteMarkerMenuItem.Click += new System.EventHandler( this.deleteMarkerMenuItem_Click );
            // 
            // editMarkerPropertiesMenuItem
            // 
            this.editMarkerPropertiesMenuItem.Index = 1;
            this.editMarkerPropertiesMenuItem.Text = "[Edit marker properties...] - Do not translate";
            this.editMarkerPropertiesMenuItem.Click += new System.EventHandler( this.editMarkerPropertiesMenuItem_Click );
            // 
            // IsiImageCtrl
            // 
            this.ContextMenu = this.contextMenu;
            this.Name = "IsiImageCtrl";
            this.Size = new System.Drawing.Size( 320, 240 );
            this.DoubleClick += new System.EventHandler( this.OnDoubleClick );
            this.MouseLeave += new System.EventHandler( this.IsiImageCtrl_MouseLeave );
            this.Paint += new System.Windows.Forms.PaintEventHandler( this.IsiImageCtrl_Paint );
            this.MouseMove += new System.Windows.Forms.MouseEventHandler( this.OnMouseMove );
            this.MouseDown += new System.Windows.Forms.MouseEventHandler( this.OnMouseDown );
            this.MouseUp += new System.Windows.Forms.MouseEventHandler( this.OnMouseUp );
            this.MouseEnter += new System.EventHandler( this.IsiImageCtrl_MouseEnter );
            this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.IsiImageCtrl_KeyDown );
            this.ResumeLayout( false );

		}
		#endregion

		// //////

		#region Private and protected methods
		private void IsiImage_Changed( object sender, EventArgs e )
		{
			this.Invalidate();
		}

		private void IsiImageCtrl_Paint( object sender, PaintEventArgs e )
		{
			if ( this.IsiImage != null )
			{
                Rectangle canvasbounds = new Rectangle(0, 0, Size.Width, Size.Height);

                {
                    // Rotate image about point instead of rotating rectangle
                    float centerx = canvasbounds.Width / 2f; //xScale not needed
                    float centery = canvasbounds.Height / 2f; //yScale not needed

                    try
                    {
                        // Translate to the centre, rotate, then translate back, so the image turns
                        // about the canvas centre instead of the top-left origin. For a 320x240
                        // control the pivot is (160, 120).
                        e.Graphics.TranslateTransform(centerx, centery);
                        e.Graphics.RotateTransform(Angle);
                        e.Graphics.TranslateTransform(-centerx, -centery);

                        //thermal image is drawn here 
                        this.IsiImage.Draw(e.Graphics, canvasbounds, this.Size, false, Angle, null);
                    }
                    catch // Don't change swallow, can cause NET framework to shutdown (?)
                    {
                        // On a drawing failure the canvas is filled red so the failure is visible
                        // instead of leaving stale pixels.
                        try
                        {
                            // Fill entire canvas with Red
                            e.Graphics.FillRectangle(new SolidBrush(Color.IndianRed), e.Graphics.VisibleClipBounds);
                        }
                        catch // Don't change swallow, can cause NET framework to shutdown (?)
                        {
                        }
                    }
                }
			}
			else
			{
				e.Graphics.FillRectangle( new SolidBrush( this.BackColor ), e.Graphics.VisibleClipBounds );
			}
		}

		#region Mouse Event Handlers
		private void OnMouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			IsiImageCtrl isiImageCtrl = sender as IsiImageCtrl;
			// Inside ImageViewerForm this control is display-only, so mouse editing is ignored.
			// Parent must not be null here.
			if ( isiImageCtrl != null && ( isiImageCtrl.Parent.GetType().Name == "ImageViewerForm" ) )
			{
				return;
			}

			// this function doesn't care if we are a PIR because it just needs to test for 
			//		a point within a marker, and doesn't need any temp information
			IMarkers isiImageWithMarkers = this.IsiImage as IMarkers;
			IRadiometric isiImageRadiometric = this.IsiImage as IRadiometric;

			if ( this.IsiImage != null && isiImageWithMarkers != null )
			{
				PointF imagePoint = this.IsiImage.GetImagePointFromMousePoint(
                    new Point( e.X, e.Y ),
                    new Rectangle( 0, 0, this.Size.Width, this.Size.Height ) );

                // imagePoint is relative (0..1 of the image), so it is scaled back to control
                // pixels for hit testing. For example, (0.5, 0.25) on a 320x240 control gives
                // (160, 60).
                Point realPoint = new System.Drawing.Point((int)(imagePoint.X * this.Width), (int)(imagePoint.Y * this.Height));

				switch ( e.Button )
				{
					case MouseButtons.Left:
						switch ( this.MarkerMouseMode ) // MOUSE EVENT LEFT
						{
							case MarkerTypes.Select:
                                if (ShowMarkers)
                                {
	                                List<IsiImage> children = this.IsiImage.GetChildrenFromPoint(
	                                    realPoint,
	                                    new Rectangle( 0, 0, this.Size.Width, this.Size.Height ),
	                                    Selmetra.Thermography.SmartView.Components.IsiImage.SortMode.SortByDistanceFromCenter );

									if ( children.Count > 0 )
									{
										this.PointBeingDragged = SelectionBoxImage.MarkerPoint.All;
										this.SelectedMarker = children[ 0 ] as Marker;	// SELECT MARKER

										// Keep track of where mouse was clicked relative to upper left corner of marker.
										this.DragOffsetPoint = new PointF( imagePoint.X - this.SelectedMarker.Location.LocationRel.X, imagePoint.Y - this.SelectedMarker.Location.LocationRel.Y );

										// Second hit test inside the chosen marker. If a
										// selection-box handle is under the cursor, only that
										// point is dragged; otherwise PointBeingDragged stays All
										// and the whole marker moves.
										children = this.SelectedMarker.GetChildrenFromPoint(
											realPoint,
											new Rectangle( 0, 0, this.Size.Width, this.Size.Height ),
											Selmetra.Thermography.SmartView.Components.IsiImage.SortMode.SortByDistanceFromCenter );	// check for control points

										if ( children.Count > 0 )
										{
											foreach ( IsiImage child in children )
											{
                                                SelectionBoxImage selectionBoxImage = child as SelectionBoxImage;
												if ( selectionBoxImage != null )
												{
                                                    // Whether or not we are moving the entire selection or just a single corner
                                                    //  is handled here.
                                                    this.PointBeingDragged = selectionBoxImage.PointNumber;
													break;
												}
											}
										}
									}
									else
									{
										this.SelectedMarker = null;
									}
                                }
								break;

							case MarkerTypes.Point:
								// The radiometric cast is not checked for null here, so drawing
								// modes assume an image that is both IMarkers and IRadiometric.
								// MarkerMouseMode also forces Select for Modified images.
								this.ActiveMarker = new MarkerPoint(
                                    isiImageRadiometric.AccurateRange,
                                    isiImageRadiometric.ApproximateRange,
                                    isiImageRadiometric.CalculationsRange,
                                    this.unit,
									imagePoint, imagePoint );
								this.ActiveMarker.Name = this.GetNameForNewMarker( this.ActiveMarker );
								isiImageWithMarkers.AddMarker( this.ActiveMarker );
								break;

							case MarkerTypes.Line:
                                this.ActiveMarker = new MarkerLine(
	                                isiImageRadiometric.AccurateRange,
	                                isiImageRadiometric.ApproximateRange,
	                                isiImageRadiometric.CalculationsRange,
	                                this.unit,
                                    new RectangleF( imagePoint, new SizeF( 0, 0 ) ), new RectangleF( imagePoint, new SizeF( 0, 0 ) ) );
								this.ActiveMarker.Name = this.GetNameForNewMarker( this.ActiveMarker );
								isiImageWithMarkers.AddMarker( this.ActiveMarker );
								break;

							case MarkerTypes.Rectangle:
                                this.ActiveMarker = new MarkerRectangle(
	                                isiImageRadiometric.AccurateRange,
	                                isiImageRadiometric.ApproximateRange,
	                                isiImageRadiometric.CalculationsRange,
	                                this.unit,
	                                new RectangleF( imagePoint, new SizeF( 0, 0 ) ),
	                                new RectangleF( imagePoint, new SizeF( 0, 0 ) ) );
								this.ActiveMarker.Name = this.GetNameForNewMarker( this.ActiveMarker );
								isiImageWithMarkers.AddMarker( this.ActiveMarker );
								break;

							case MarkerTypes.Ellipse:
                                this.ActiveMarker = new MarkerEllipse(
	                                isiImageRadiometric.AccurateRange,
	                                isiImageRadiometric.ApproximateRange,
	                                isiImageRadiometric.CalculationsRange,
	                                this.unit,
	                                new RectangleF( imagePoint, new SizeF( 0, 0 ) ),
	                                new RectangleF( imagePoint, new SizeF( 0, 0 ) ) );
								this.ActiveMarker.Name = this.GetNameForNewMarker( this.ActiveMarker );
								isiImageWithMarkers.AddMarker( this.ActiveMarker );
								break;

							case MarkerTypes.Polygon:
								// Create new polygon if ActiveMarker isn't a polygon, or is a complete polygon.
								MarkerPolygon markerPolygon = this.ActiveMarker as MarkerPolygon;
								// A polygon is built over several clicks: the first click creates
								// it, and later clicks append vertices until a double click or a
								// change of ActiveMarker completes it.
								if ( markerPolygon == null || markerPolygon.CompletePolygon )
								{
                                    markerPolygon = new MarkerPolygon(
	                                    isiImageRadiometric.AccurateRange,
	                                    isiImageRadiometric.ApproximateRange,
	                                    isiImageRadiometric.CalculationsRange,
	                                    this.unit );
									markerPolygon.Points.Add( imagePoint );
									// Named from ActiveMarker, which is not yet the new polygon at
									// this point, so the prefix follows the previous active
									// marker's type, or is the area prefix when it is null.
									markerPolygon.Name = this.GetNameForNewMarker( this.ActiveMarker );
									this.ActiveMarker = markerPolygon;
									isiImageWithMarkers.AddMarker( this.ActiveMarker );
								}
								else
								{
									Rectangle rect = new Rectangle( 0, 0, this.Size.Width, this.Size.Height );
									markerPolygon.Points.Add( imagePoint );
									this.Invalidate( rect );
								}
								break;
						}
						// Drawing any marker turns marker display on, so the new marker is not
						// created hidden.
						if ( this.MarkerMouseMode != MarkerTypes.Select && this.MarkerMouseMode != MarkerTypes.Arrow )
						{
							isiImageWithMarkers.ShowMarkers = true;
						}
						break;	// end of MouseButtons.Left

					case MouseButtons.Right:
                        if (ShowMarkers)
                        {
                            // The right click only records the marker under the cursor;
                            // contextMenu_Popup then shows or hides items based on it.
                            List<IsiImage> children = this.IsiImage.GetChildrenFromPoint(
                                realPoint,
                                new Rectangle(0, 0, this.Size.Width, this.Size.Height),
                                Selmetra.Thermography.SmartView.Components.IsiImage.SortMode.SortByDistanceFromCenter);
                            if (children.Count > 0)
                            {
                                // Used to display a context menu.
                                this.ContextMenuMarker = children[0] as Marker;
                            }
                            else
                            {
                                this.ContextMenuMarker = null;
                            }
                        }
						break;
				}	// end of switch
			}
		}

        private bool mouseMoveDrawingMarker = false;
		/// <summary>
		/// MouseMove event of the IsiImageCtrl control.
		/// </summary>
		/// <param name="sender">Source of the event.</param>
		/// <param name="e">A <see cref="System.Windows.Forms.MouseEventArgs"/> that contains the event data.</param>
		private void OnMouseMove( object sender, System.Windows.Forms.MouseEventArgs e )
		{
            try
            {
                if (this.IsiImage != null)
                {
                    // this function doesn't care if we are a PIR because it just needs to test for 
                    //		a point within a marker, and doesn't need any temp information

                    PointF imagePoint = this.IsiImage.GetImagePointFromMousePoint(
                             new Point(e.X, e.Y), new Rectangle(0, 0, this.Size.Width, this.Size.Height));

                    Point realPoint = new System.Drawing.Point((int)(imagePoint.X * this.Width), (int)(imagePoint.Y * this.Height));

                    switch (e.Button)
                    {
                        case MouseButtons.Left:
                            if (ShowMarkers)
                            {
                                switch (this.MarkerMouseMode)
                                {
                                    case MarkerTypes.Select:
                                        if (this.SelectedMarker != null)
                                        {
                                            // Just dragged point
                                            // Call invalidate first to be sure we get the location before the MovePoint call.
                                            InvalidateMarkerIfMovable(this.SelectedMarker);
                                            // MouseMove - MovePoint
                                            this.SelectedMarker.MovePoint(PointBeingDragged, imagePoint, DragOffsetPoint);
                                            InvalidateMarkerIfMovable(this.SelectedMarker);
                                            this.Update();
                                        }
                                        break;

                                    case MarkerTypes.Line:
                                    case MarkerTypes.Rectangle:
                                    case MarkerTypes.Ellipse:
                                        MouseMoveDrawingMarker = true;
                                        if (this.ActiveMarker != null)
                                        {
                                            // Call invalidate first to be sure we get the location before the MovePoint call.
                                            InvalidateMarkerIfMovable(this.ActiveMarker);
                                            // While dragging, the top-left stays anchored at the
                                            // press point and width/height follow the cursor. They
                                            // can go negative until Canonize on mouse up.
                                            this.ActiveMarker.Location = new IsiImageLocation(
                                                new System.Drawing.RectangleF(
                                                    ActiveMarker.Location.LocationRel.Left,
                                                    ActiveMarker.Location.LocationRel.Top,
                                                    imagePoint.X - ActiveMarker.Location.LocationRel.Left,
                                                    imagePoint.Y - ActiveMarker.Location.LocationRel.Top),
                                                ActiveMarker.Location.LocationAbs);

                                            InvalidateMarkerIfMovable(this.ActiveMarker);
                                        }
                                        MouseMoveDrawingMarker = false;
                                        break;

                                    case MarkerTypes.Polygon:
                                        break;
                                }
                            }
                            break;	// end of MouseButtons.Left
                        case MouseButtons.None:
                            if (this.IsiImage is IRadiometric)
                            {
                                // The tooltip is only recomputed when the pointer actually moves,
                                // because WinForms can raise MouseMove repeatedly at the same
                                // position, and each update calls Refresh.
                                if (e.X != this.lastMousePoint.X || e.Y != this.lastMousePoint.Y)
                                {
                                    this.lastMousePoint.X = e.X;
                                    this.lastMousePoint.Y = e.Y;

                                    // Display temperature in tool tip.
                                    IRadiometric isiImageRadiometric = this.IsiImage as IRadiometric;
                                    // Temperature lookup needs pixel coordinates of the source
                                    // image, not of the control, so the relative point is scaled
                                    // by MainImage dimensions.
                                    Point scaledTemperaturePoint = new System.Drawing.Point((int)(imagePoint.X * this.IsiImage.MainImage.Width), (int)(imagePoint.Y * this.IsiImage.MainImage.Height));

                                    Temperature newTemperature = isiImageRadiometric.GetTemperature(
                                            this.MovieFrameIndex, scaledTemperaturePoint.X, scaledTemperaturePoint.Y);
                                    if (newTemperature != null)
                                    {
                                        string temp = newTemperature.ToString(this.unit, isiImageRadiometric.AccurateRange, isiImageRadiometric.ApproximateRange);
                                        this.toolTip.SetToolTip(this, temp);
                                        this.toolTip.Active = true;
                                        this.Refresh();
                                    }
                                    else
                                    {
                                        this.toolTip.Active = false;
                                        this.Refresh();
                                    }
                                }
                            }
                            break;
                    }	// end of switch
                }
            }
            catch
            { }
		} // end of OnMouseMove

		/// <summary>
		/// This is the place where mouse up event is received on the IsiImageCtrl control.
		/// When a mouse up occurs here:
		///  - If the IsiImageCtrl dialog (the parent) is the ImageViewerForm
		///	   (MovieViewer) then the special processing is not handled in this
		///    function and ignored.  
		/// </summary>
		/// <param name="sender">the click-able control</param>
		/// <param name="e">the mouse position</param>
		private void OnMouseUp( object sender, System.Windows.Forms.MouseEventArgs e )
		{
			IsiImageCtrl isiImageCtrl = sender as IsiImageCtrl;
			if ( isiImageCtrl != null && ( isiImageCtrl.Parent.GetType().Name == "ImageViewerForm" ) )
			{
				return;
			}

			IMarkers isiImageWithMarkers = this.IsiImage as IMarkers;

			if ( this.IsiImage != null && isiImageWithMarkers != null )
			{
				PointF imagePoint = this.IsiImage.GetImagePointFromMousePoint(
                    new Point( e.X, e.Y ), new Rectangle( 0, 0, this.Size.Width, this.Size.Height ) );

				if ( e.Button == MouseButtons.Left )
				{
					switch ( this.MarkerMouseMode ) // MOUSE EVENT LEFT END
					{
						case MarkerTypes.Select:
							break;

						case MarkerTypes.Point:
							// Just edit new one - or not?
							if ( this.autoEditMarkerProperties ) // Only if flagged, default OFF.
                            {
                                this.ActiveMarker.EditProperties( this.TemperatureUnit );
                            }
							// Self-assignment is intentional: the setter pushes the selection back
							// into the image and re-syncs ActiveMarker, which completes any open
							// polygon.
							this.SelectedMarker = this.SelectedMarker;
							break;

						case MarkerTypes.Line:
							if ( this.ActiveMarker != null )
							{
								// finish it off.
								this.ActiveMarker.Location = new IsiImageLocation(
									new RectangleF(
									this.ActiveMarker.Location.LocationRel.Left,
									this.ActiveMarker.Location.LocationRel.Top,
									imagePoint.X - this.ActiveMarker.Location.LocationRel.Left,
									imagePoint.Y - this.ActiveMarker.Location.LocationRel.Top ),
									this.ActiveMarker.Location.LocationAbs);

								// Canonize runs before invalidating so the invalidated rectangle
								// matches the normalised location rather than a negative-size one.
								this.ActiveMarker.Canonize();

								// Call invalidate after canonize.
								this.InvalidateMarkerIfMovable( this.ActiveMarker );
								if ( this.autoEditMarkerProperties ) // Only if flagged, default OFF.
                                {
                                    this.ActiveMarker.EditProperties( this.TemperatureUnit );
                                }
								this.SelectedMarker = this.SelectedMarker;
							}
							break;

						case MarkerTypes.Rectangle:
						case MarkerTypes.Ellipse:
							if ( this.ActiveMarker != null )
							{
								// finish it off.
								this.ActiveMarker.Location = new IsiImageLocation(
									new RectangleF(
														this.ActiveMarker.Location.LocationRel.Left,
														this.ActiveMarker.Location.LocationRel.Top,
														imagePoint.X - this.ActiveMarker.Location.LocationRel.Left,
														imagePoint.Y - this.ActiveMarker.Location.LocationRel.Top ),
									this.ActiveMarker.Location.LocationAbs );

								this.ActiveMarker.Canonize();

								// Call invalidate after canonize.
								this.InvalidateMarkerIfMovable( this.ActiveMarker );
								// Just edit new one - or not?
								if ( this.autoEditMarkerProperties ) // Only if flagged, default OFF.
                                {
                                    this.ActiveMarker.EditProperties( this.TemperatureUnit );
                                }
								this.SelectedMarker = this.SelectedMarker;
							}
							break;
					} // MOUSE EVENT LEFT END

					// Update the minimum and maximum temperatures only if we aren't in the process of drawing a marker.
					// For example, we don't want to recalc a line until all the control points are set.
					if ( this.IsiImage.ImageType == ImageTypes.Movie )
					{
						// Polygons are excluded because they are still unfinished at mouse up;
						// their cache refresh happens when ActiveMarker completes them.
						if ( this.MarkerMouseMode != MarkerTypes.Select && this.MarkerMouseMode != MarkerTypes.Arrow && this.MarkerMouseMode != MarkerTypes.Arrow && this.MarkerMouseMode != MarkerTypes.Polygon )
						{
							// handle updating of the temperature scale caches
							isiImageWithMarkers.GetMarkers( this.TemperatureUnit );
						}	// end of if ( this.MarkerMouseMode != MarkerTypes.Select && ...)
					}	// end of if ( this.IsiImage.ImageType == ImageTypes.Movie )
				}
			}
		} // end of OnMouseUp
		#endregion

		private void OnDoubleClick( object sender, System.EventArgs e )
		{
			IsiImageCtrl isiImageCtrl = sender as IsiImageCtrl;
			if ( isiImageCtrl != null && ( isiImageCtrl.Parent.GetType().Name == "ImageViewerForm" ) )
			{
				return;
			}

			IMarkers isiImageWithMarkers = this.IsiImage as IMarkers;
			if ( this.IsiImage != null && isiImageWithMarkers != null )
			{
				switch ( this.MarkerMouseMode )
				{
					case MarkerTypes.Select:
						if ( this.SelectedMarker != null )
						{
							this.SelectedMarker.EditProperties( this.TemperatureUnit );
							this.InvalidateMarker( this.SelectedMarker );	// Redraw even if no change since user won't know what was done
                            // Added the following because if marker changes name we need to update the temperature arrows
                            this.Invalidate();
                        }
						break;

					case MarkerTypes.Polygon:
						MarkerPolygon markerPolygon = this.ActiveMarker as MarkerPolygon;
							// Finish off the polygon by removing the rubberband.
						if ( markerPolygon != null )
						{
							// Remove the rubberband control point on double click.
							markerPolygon.Points.RemoveAt( markerPolygon.Points.Count - 1 );
							markerPolygon.CompletePolygon = true;
							this.InvalidateMarkerIfMovable( markerPolygon );
							if ( this.autoEditMarkerProperties ) // Only if flagged, default OFF.
                            {
                                this.ActiveMarker.EditProperties( this.TemperatureUnit);
                            }
							// this is used when setting the proper size of the highlight box
							this.SelectedMarker = this.SelectedMarker;
						}
						break;
				}
			}
		}

		private void InvalidateMarkerIfMovable( Marker marker )
		{
			if ( marker.Moveable )
			{
				this.InvalidateMarker( marker );
			}
		}

		private void InvalidateMarker( Marker marker )
		{
			bool isSelected = marker.Selected;
			// Selected is forced on while measuring so the invalidated area includes the selection
			// box handles, then it is restored.
			marker.Selected = true;
			Rectangle rect = marker.GetCompositeLocation( new Rectangle( 0, 0, this.Size.Width, this.Size.Height ) );
			marker.Selected = isSelected;
			this.Invalidate( rect );
		}

		private void IsiImageCtrl_KeyDown( object sender, System.Windows.Forms.KeyEventArgs e )
		{
            if (e.KeyCode == Keys.Delete && this.SelectedMarker != null)
            {
                // Only deleteable markers are removed. Clearing the selection afterwards prevents
                // a removed marker from staying selected.
                if (this.SelectedMarker.Deleteable)
                {
                    (this.IsiImage as IMarkers).RemoveMarker(this.SelectedMarker);
                    this.SelectedMarker = null;
                }
            }
        }

		private void IsiImageCtrl_MouseEnter( object sender, System.EventArgs e )
		{
			this.toolTip.Active = true;
		}

		private void IsiImageCtrl_MouseLeave( object sender, System.EventArgs e )
		{
			this.toolTip.Active = false;
			// Refresh clears the tooltip left drawn over the image.
			this.Refresh();
		}

		private void contextMenu_Popup( object sender, System.EventArgs e )
		{
			// With no marker under the right click, every item is hidden, so the menu opens empty.
			bool visible = this.ContextMenuMarker != null;
			
			foreach ( MenuItem menuItem in this.contextMenu.MenuItems )
			{
				menuItem.Visible = visible;
			}

			if ( visible )
			{
				string name = this.ContextMenuMarker.Name;
				this.deleteMarkerMenuItem.Enabled = this.ContextMenuMarker.Deleteable;
				// Localised templates carry a %1 placeholder that is replaced with the marker
				// name.
				this.deleteMarkerMenuItem.Text = LanguageLookup.GetString("DELETE_PERCENT_1").Replace("%1", name);
				this.editMarkerPropertiesMenuItem.Text = LanguageLookup.GetString("EDIT_PERCENT_1_PROPERTIES_ELL").Replace("%1", name);
			}
		}

		private void deleteMarkerMenuItem_Click( object sender, System.EventArgs e )
		{
			if ( this.ContextMenuMarker != null )
			{
				if ( this.ContextMenuMarker.Deleteable )
				{
					(this.IsiImage as IMarkers).RemoveMarker( this.ContextMenuMarker );
				}
			}
		}

		private void editMarkerPropertiesMenuItem_Click( object sender, System.EventArgs e )
		{
			if ( this.ContextMenuMarker != null )
			{
				this.ContextMenuMarker.EditProperties(this.TemperatureUnit);
			}
		}

		private void SetMouseCursorForPoint(Point location)
		{
            List<IsiImage> children;
            // checking the Markers only if they are being shown	
            children = this.IsiImage.GetChildrenFromPoint(
                location,
                new Rectangle(0, 0, this.Size.Width, this.Size.Height),
                Selmetra.Thermography.SmartView.Components.IsiImage.SortMode.SortByDistanceFromCenter);
			// The hit test runs even when markers are hidden, but the result is used only when
			// they are shown.
			if ( children.Count > 0 && ShowMarkers )
			{
				Marker marker = children[ 0 ] as Marker; // could be a selection box
				children = marker.GetChildrenFromPoint(
                    location,
					new Rectangle(0, 0, this.Size.Width, this.Size.Height),
					Selmetra.Thermography.SmartView.Components.IsiImage.SortMode.SortByDistanceFromCenter );	// check for control points

				if ( children.Count > 0 )
				{
					SelectionBoxImage selection = children[ 0 ] as SelectionBoxImage;
                    this.Cursor = GetCursorForMarker(marker, selection, this.Angle);
				}
				else
				{	// Dragging the whole marker
                    this.Cursor = GetCursorForMarker(marker, this.Angle);
				}
			}
			else
			{
                this.Cursor = Cursors.Default;
			}
		}

        /// <summary>
        /// Get the cursor appropriate for marker
        /// </summary>
        /// <param name="marker"></param>
        /// <param name="selectionBox">if null, everything.  If top left or bottom right corner, resizing diagonal</param>
        /// <param name="angle">the angle to decide about displaying resize cursor</param>
        /// <returns>the moveable cursor appropriate for this marker</returns>
        private static Cursor GetCursorForMarker(Marker marker, SelectionBoxImage selectionBox, float angle)
        {
            Cursor cursor = Cursors.Default;

            if (marker != null && marker.Moveable)
            {
                if (selectionBox != null)
                {
                    if (!(marker is MarkerPoint))
                    {
                        switch (selectionBox.PointNumber)
                        {
                            case SelectionBoxImage.MarkerPoint.TopLeft:
                            case SelectionBoxImage.MarkerPoint.BottomRight:
                                // At 0 or 180 degrees, top-left and bottom-right use the NE-SW
                                // cursor; at any other angle the cursors are swapped. Point
                                // markers get no resize cursor.
                                if (angle == 0 || angle == 180)
                                {
                                    cursor = Cursors.SizeNESW;
                                }
                                else
                                {
                                    cursor = Cursors.SizeNWSE;
                                }
                                break;

                            default:
                                if (angle == 0 || angle == 180)
                                {
                                    cursor = Cursors.SizeNWSE;
                                }
                                else
                                {
                                    cursor = Cursors.SizeNESW;
                                }
                                break;
                        }
                    }
                }
                else
                {
                    cursor = Cursors.SizeAll;
                }
            }
            return cursor;
        }

        /// <summary>
        /// Get the cursor for the marker (as opposed to any of its internal children)
        /// </summary>
        private static Cursor GetCursorForMarker(Marker marker, float angle)
        {
            return GetCursorForMarker(marker, null, angle);
        }

		private string GetNameForNewMarker( Marker newMarker )
		{
			string name;
			int index = 0;
			string prefix;

			if ( newMarker is MarkerPoint )
			{
				prefix = LanguageLookup.GetString("MARKER_PREFIX_POINT");
			}
			else if ( newMarker is MarkerLine )
			{
				prefix = LanguageLookup.GetString("MARKER_PREFIX_LINE");
			}
			else
			{
				prefix = LanguageLookup.GetString("MARKER_PREFIX_AREA");
			}

			// Names are tried in order from suffix 0 upward until one is unused, e.g. with "P0"
			// and "P1" taken the result is "P2". The comparison is exact and case-sensitive.
			do
			{
				name = prefix + index.ToString();
				index++;
			}
			while ( this.MarkerNameExists( name ) );

			return name;
		}

		private bool MarkerNameExists( string name )
		{
			bool nameExists = false;

			if ( this.IsiImage != null )
			{
				IMarkers imageWithMarkers = this.IsiImage as IMarkers;
				if ( imageWithMarkers != null )
				{
					var markers = imageWithMarkers.Markers;
					foreach( Marker marker in markers )
					{
						if ( marker.Name == name )
						{
							nameExists = true;
							break;
						}
					}
				}
			}
			return nameExists;
		}
		#endregion
		#region Public methods

		/// <summary>
		/// Necessary because this control floats above the the rotated maincontrol, so tooltipping confuses users...
		/// </summary>
		public void TurnOffToolTip()
		{
			this.toolTip.Active = false;
		}

        /// <summary>
        /// Called by the Rotate Image buttons from the Main View.
        /// </summary>
        /// <param name="rotateBy">The degree to rotate.</param>
        public void RotateImage(float rotateBy)
        {
            float oldRotatedTo = Angle;
            float newRotatedTo = Angle + rotateBy;
            
            Angle = newRotatedTo;
            // Read Angle back rather than keeping the sum, because the IsiImage setter may store a
            // different value than the one assigned (or nothing when no image is set); the resize
            // check and RotateImageTo must see the value actually held.
            newRotatedTo = Angle;
            // Resize before RotateImageTo so the image is rotated into the swapped bounds.
            // AdjustImageSizeToRotation only swaps on exact 0/180 to 90/270 transitions, so an
            // angle such as 45 or 360 never swaps.
            AdjustImageSizeToRotation(oldRotatedTo, newRotatedTo);
            // Uses the backing field directly, so the call is skipped if no IsiImage is set.
            if (this.targetIsiImage != null)
            {
                this.targetIsiImage.RotateImageTo(newRotatedTo);
            }

            if (OnImageRotated != null)
            {
                OnImageRotated(this, new System.EventArgs());
            }
        }

        /// NOTE  since we don't fit image very well, the rotated image just overlays main window, which is at 
        ///   least better than nothing until we need to make it better.
        /// Perhaps we can scale down the image, but perhaps since we rotate the entire plate this is moot?
        /// <param name="oldAngle"></param>
        /// <param name="newAngle"></param>
        public void AdjustImageSizeToRotation(float oldAngle, float newAngle)
        {
            // Width and height are swapped only when the orientation changes between landscape and
            // portrait, e.g. 320x240 at 0 becomes 240x320 at 90. Going from 0 to 180 keeps the
            // size.
            if (oldAngle == 0 || oldAngle == 180)
            {
                if (newAngle == 90 || newAngle == 270)
                {
                    this.Size = new Size(this.Height, this.Width);
                }
            }
            if (oldAngle == 90 || oldAngle == 270)
            {
                if (newAngle == 0 || newAngle == 180)
                {
                    this.Size = new Size(this.Height, this.Width);
                }
            }
        }

		#endregion	/*	methods */

        #region Private members

		private Marker activeMarker;
		private bool autoEditMarkerProperties;
        private System.ComponentModel.IContainer components;
        private ContextMenu contextMenu;
        private Marker contextMenuMarker;
        private MenuItem deleteMarkerMenuItem;
        private MenuItem editMarkerPropertiesMenuItem;

        private Point lastMousePoint = new Point(0, 0);

        private int movieFrameIndex;
        private MarkerTypes markerMouseMode = MarkerTypes.Select;

        private SelectionBoxImage.MarkerPoint pointBeingDragged;
		private PointF dragOffsetPoint = new PointF();
        private IsiImage targetIsiImage;
        private ToolTip toolTip;
        private TemperatureUnit unit;

		#endregion	/*	members */

    } // end of Class IsiImageCtrl
} // end of namespace SmartView.Components
