using System;
using System.Drawing;
using System.Collections.Generic;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

using Selmetra.Thermography.SmartView.Components;
using Selmetra.Thermography.SmartView.Components.Properties;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Summary description for Marker.
	/// </summary>
	public abstract class Marker : IsiImage
	{
		#region Props
		protected MarkerText markerLabel = null;
		bool displayNameOnLabel = true;
		Color markerColor = Color.White;
		Color markerColorDefault = Color.White;
		Color borderColor = Color.Black;
		private string markerName;
		private bool selected = false;
		private bool moveable = true;
		private bool updatable = true;
		private bool deleteable = true;
		private ContentAlignment labelAlignment = ContentAlignment.MiddleCenter;
		private string annotationText;
		private int _indexInFile = -1;

		/// <summary>
		/// Horizontal alignment of the marker label with respect to the marker
		/// </summary>		
		public ContentAlignment LabelAlignment
		{
			get { return this.labelAlignment; }
			set 
			{ 
				labelAlignment = value;
				// Without a label there is nothing to redraw, so no change event is raised; the
				// chosen alignment is still stored for a label made later.
				if (Label != null)
				{
					SetLabelAlignment();
					RaiseImageChangedEvent();
				}
			}
		}

		/// <summary>
		/// Gets or sets the location.
		/// </summary>
		public override IsiImageLocation Location
		{
			set
			{
				// A marker that is neither moveable nor updatable silently ignores new locations,
				// which also makes MovePoint and Canonize do nothing for it.
				if (Moveable || Updatable)
				{
					base.Location = value;
					// The label sits in ChildImages and is placed relative to this marker, so its
					// alignment is refreshed after every location change.
					SetLabelAlignment();
				}
			}
		}

		/// <summary>
		/// The imafe which will add this marker to its collection
		/// </summary>
		public IsiImage ParentImage { get; set; }

		/// <summary>
		/// A name for this object, to help the user keep track
		/// </summary>
		public string Name 
		{ 
			get { return this.markerName; }
			set
			{
				if (this.Name != value)
				{
					this.markerName = value;
					SetLabelText();
					this.RaiseImageChangedEvent();
				}
			}
		}

		/// <summary>
		/// Display the name on the marker's text label
		/// </summary>
		public bool DisplayNameOnLabel
		{
			get { return this.displayNameOnLabel; }
			set
			{
				if (this.displayNameOnLabel != value)
				{
					this.displayNameOnLabel = value;
					SetLabelText();
					this.RaiseImageChangedEvent();
				}
			}
		}

		/// <summary>
		/// Marker color
		/// </summary>
		public virtual Color Color 
		{ 
			// For serialization
			get { return this.markerColor; }
			set
			{ 
				this.markerColor = value; 
				this.SetLabelColor(value);
				RaiseImageChangedEvent();
			}
		}

		/// <summary>
		/// Define default Color
		/// </summary>
		public virtual Color DefaultColor 
		{ 
			// For serialization
			get { return this.markerColorDefault; }
			set
			{ 
				this.markerColorDefault = value; 
			}
		}

		/// <summary>
		/// Border color
		/// </summary>
		public virtual Color BorderColor 
		{ 
			// For serialization
			get { return this.borderColor; }
			set
			{ 
				this.borderColor = value; 
				this.SetLabelBorderColor(value);
				RaiseImageChangedEvent();
			}
		}

		/// <summary>
		/// Display or hide selection boxes
		/// </summary>
		/// <remarks>
		/// This property is always read for draw, never save to disk
		/// </remarks>
		public bool Selected 
		{
			get { return this.selected; }
			set 
			{
				if (this.selected != value)
				{
					this.selected = value;
					RaiseImageChangedEvent();
				}

				// Boxes are removed even when the value is unchanged, so setting Selected = true
				// twice still leaves exactly one set of four handles rather than eight.
				RemoveSelectionBoxes();

				if (selected)
				{
					AddSelectionBoxes();
				}
			}
		}

		/// <summary>
		/// The Marker's moveablility
		/// </summary>
		public bool Moveable 
		{
			get { return this.moveable; }
			set { this.moveable = value; } 
		}

		/// <summary>
		/// The Marker's Updatability
		/// </summary>
		public bool Updatable 
		{
			get { return this.updatable; }
			set { this.updatable = value; } 
		}

		/// <summary>
		/// The Marker's deleteability
		/// </summary>
		public bool Deleteable 
		{
			get { return this.deleteable; }
			set { this.deleteable = value; } 
		}

		/// <summary>
		/// Marker text label
		/// </summary>
		public MarkerText Label
		{
			get {return this.markerLabel;}
		}

		/// <summary>
		/// Marker index number in the saved image
		/// </summary>
		public int IndexInFile 
		{
			get { return this._indexInFile; }
			set { this._indexInFile = value; }
		}

		/// <summary>
		/// Annoatation text for marker.
		/// </summary>
		public string AnnotationText 
		{
			// For serialization
			get { return this.annotationText; }
			set {this.annotationText = value;}
		}
		#endregion Props

		#region Public Methods
		/// <summary>
		/// Default constructor
		/// </summary>
		/// <remarks>
        /// For disk serialization</remarks>
		protected Marker() : this(false)
		{
			// For serialization
		}

        /// <summary>
        /// Glyphs available for building label text that marks delta values and reference points;
        /// this class does not use them itself.
        /// </summary>
        public readonly string deltaSymbol = "△";
        public readonly string refPointSymbol = "⦾";

		/// <summary>
		/// Constructor that optionally creates the marker's text label
		/// </summary>
		/// <param name="createLabel">if set to <c>true</c> a text label is created.</param>
		protected Marker(bool createLabel)
		{
			// This runs before SetDefaultProperties, because the defaults call virtual members
			// that subclasses override, and those overrides may use the label.
			ShowChildImages = true;

			if (createLabel)
			{
				this.markerLabel = new MarkerText();
				ChildImages.Add(this.Label);
			}

			// This virtual call runs inside the base constructor, so subclass overrides see their
			// own fields still unset by their own constructors.
			SetDefaultProperties();
		}

		/// <summary>
		/// Set the default properties for this object
		/// </summary>
		protected virtual void SetDefaultProperties()
		{
			this.markerColor = Properties.Settings.Default.MarkerColorHistory.LastItem;

			if (Label != null)
			{
				Label.Color = Properties.Settings.Default.MarkerColorHistory.LastItem;
			}

			// Marker Properties
			this.DisplayNameOnLabel = Properties.Settings.Default.DisplayNameOnMarkerLabel;
			this.LabelAlignment = Properties.Settings.Default.MarkerTextPlacement;
		}

		/// <summary>
		/// Sets the label alignment.
		/// </summary>
		/// <remarks>Allows the label to show an offset alignment on the marker pointer.</remarks>
		protected virtual void SetLabelAlignment()
		{
			if (Label != null)
			{
				// A centered label would cover the marker point itself, so MiddleCenter is drawn
				// as TopCenter; every other alignment passes through unchanged.
				if (LabelAlignment == ContentAlignment.MiddleCenter)
				{
					this.Label.TextAlignment = System.Drawing.ContentAlignment.TopCenter; 
				}
				else
				{
					this.Label.TextAlignment = LabelAlignment;
				}
			}
		}

		/// <summary>
		/// Copy the properties of this object to the new one
		/// </summary>
		/// <remarks>
		/// We overload this function here because any marker's label must be properly added to the ChildImages
		/// collection.
		/// </remarks>
		/// <param name="newImage"></param>
		/// <param name="showProgressBar"></param>
		public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
		{
			// Remove our label to avoid recursion
			if (Label != null)
			{
				// The base copy also copies ChildImages, so the label is taken out first to keep
				// it from being copied together with its parent and then re-added; it goes back
				// right after.
				ChildImages.Remove(Label);
			}

			Marker markerNewImage = newImage as Marker;

			// So they can be changed after it has been created
			markerNewImage.Moveable = true;
			markerNewImage.Updatable = this.Updatable;

			base.CopyPropertiesTo(newImage, showProgressBar);

			// Put our label back
			if (Label != null)
			{
				ChildImages.Add(Label);
			}

			// Now we set this object's properties.
			if (markerNewImage != null)
			{
				markerNewImage.Color = this.Color;
				markerNewImage.Deleteable = this.Deleteable;
				markerNewImage.Moveable = this.Moveable;
				markerNewImage.Name = this.Name;
				markerNewImage.DisplayNameOnLabel = this.DisplayNameOnLabel;
				// Copying Selected also rebuilds the copy's selection boxes through the Selected
				// setter.
				markerNewImage.Selected = this.Selected;
				markerNewImage.IndexInFile = this.IndexInFile;
				markerNewImage.AnnotationText = this.AnnotationText;
				markerNewImage.LabelAlignment = this.LabelAlignment;
				markerNewImage.ParentImage = this.ParentImage;
				if (Label != null)
				{
					// Each copy gets its own cloned label, so editing the copy's label text or
					// colour leaves this marker's label alone.
					markerNewImage.markerLabel = (MarkerText)Label.Clone;
					markerNewImage.ChildImages.Add(markerNewImage.Label);
				}
			}
		}

		/// <summary>
		/// Edit the properties of this marker.
		/// </summary>
		/// <param name="unit">The unit.</param>
		public virtual void EditProperties(TemperatureUnit unit)
		{
			MarkerProperties dlg = new MarkerProperties();
			dlg.Marker = this;
			dlg.ShowDialog();
		}

		/// <summary>
		/// Our override as setting to screen coords is not safe
		/// </summary>
		public virtual void Canonize()
		{
			IsiImageLocation loc = this.Location;
			loc.LocationRel = MakeCanonical(loc.LocationRel);
			Location = loc;
		}
		#endregion Public Methods

		#region Protected Methods
		/// <summary>
		/// Remove the selection boxes
		/// </summary>
		protected void RemoveSelectionBoxes()
		{
			bool removed = false;

			// The list cannot be changed while a foreach walks it, so each pass removes one box,
			// breaks out, and starts over until a full pass finds none.
			do
			{
				removed = false;

				foreach (IsiImage child in ChildImages)
				{
					if (child is SelectionBoxImage)
					{
						ChildImages.Remove(child);
						removed = true;
						break;
					}
				}
			} while (removed);
		}
		/// <summary>
		/// Add the selection boxes.
		/// </summary>
		protected virtual void AddSelectionBoxes()
		{
			ChildImages.Add( new SelectionBoxImage( new PointF(0, 0), SelectionBoxImage.MarkerPoint.TopLeft  ) );
			ChildImages.Add( new SelectionBoxImage( new PointF(0, 1), SelectionBoxImage.MarkerPoint.BottomLeft  ) );
			ChildImages.Add( new SelectionBoxImage( new PointF(1, 0), SelectionBoxImage.MarkerPoint.TopRight  ) );
			ChildImages.Add( new SelectionBoxImage( new PointF(1, 1), SelectionBoxImage.MarkerPoint.BottomRight  ) );
		}

		/// <summary>
		/// Moves the selected point.
		/// </summary>
		/// <param name="dpMode">The point enum indicator.</param>
		/// <param name="pt">The new point.</param>
		/// <param name="ptDragOffset">The drag offset.</param>
		public virtual void MovePoint( SelectionBoxImage.MarkerPoint dpMode, PointF pt, PointF ptDragOffset)
		{
			if (Moveable)
			{
				IsiImageLocation loc = Location;

				switch ( dpMode ) 
				{
					case SelectionBoxImage.MarkerPoint.All:
						// The drag offset is where the pointer grabbed the marker relative to its
						// corner, so the marker moves without jumping; for example, pt (0.5,0.5)
						// with offset (0.1,0.2) puts the corner at (0.4,0.3).
						loc.LocationRel.X = (pt.X - ptDragOffset.X);
						loc.LocationRel.Y = (pt.Y - ptDragOffset.Y);
						break;
					case SelectionBoxImage.MarkerPoint.TopLeft:
						// The size is computed before X and Y change so the opposite corner stays
						// fixed; for example, X 0.2, width 0.3 dragged to pt.X 0.1 gives width 0.4
						// with the right edge still at 0.5.
						loc.LocationRel.Size = new SizeF(
							loc.LocationRel.Width + loc.LocationRel.X - pt.X,
							loc.LocationRel.Height + loc.LocationRel.Y - pt.Y );
						loc.LocationRel.X = pt.X;
						loc.LocationRel.Y = pt.Y;
						break;
					case SelectionBoxImage.MarkerPoint.BottomLeft:
						loc.LocationRel.Size = new SizeF( 
							loc.LocationRel.Width + loc.LocationRel.X - pt.X,
							pt.Y - loc.LocationRel.Top);
						loc.LocationRel.X = pt.X;
						break;
					case SelectionBoxImage.MarkerPoint.TopRight:
						loc.LocationRel.Size = new SizeF( 
							pt.X - loc.LocationRel.Left,
							loc.LocationRel.Height + loc.LocationRel.Y - pt.Y);
						loc.LocationRel.Y = pt.Y;
						break;
					case SelectionBoxImage.MarkerPoint.BottomRight:
						loc.LocationRel.Size = new SizeF( 
							pt.X - loc.LocationRel.Left,
							pt.Y - loc.LocationRel.Top);
						break;
				}

				// Dragging past the opposite edge can leave width or height negative; Canonize
				// flips such a rectangle back into order.
				Location = loc;
			}
		}

		/// <summary>
		/// Sets the label color.
		/// </summary>
		/// <param name="color">The color.</param>
		private void SetLabelColor(Color color)
		{
			if (Label != null)
			{
				Label.Color = color;
			}
		}

		/// <summary>
		/// Sets the label border color.
		/// </summary>
		/// <param name="color">The color.</param>
		private void SetLabelBorderColor(Color color)
		{
			if (Label != null)
			{
				Label.BorderColor = color;
			}
		}

		/// <summary>
		/// Set the Marker's label's text
		/// </summary>
		public virtual void SetLabelText()
		{
			if (Label != null)
			{
				Label.Text = string.Empty;

				if (DisplayNameOnLabel)
				{
					Label.Text =  this.Name;
				}
			}
		}

		/// <summary>
		/// <code>ToString()</code> is used in several places in the display code.  This
		/// allows us to change what it means by just changing it here.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return base.ToString() + " - \"" + Name + "\"";
		}
		#endregion Protected Methods

		#region Private Methods
		/// <summary>
		/// Gets the width of the line.
		/// </summary>
		/// <param name="drawingSurfaceSize">Size of the drawing surface.</param>
		/// <param name="forPrinting">if set to <c>true</c> [for printing].</param>
		/// <returns>the line with corresponding to the drawing surface size.</returns>
		protected virtual int GetLineWidth(Size drawingSurfaceSize, bool forPrinting)
		{
			int lineWidth = 1;
			// On screen the line width is always 1; only printing scales it up with the surface
			// width, for example 1000 pixels gives 4.
			if (forPrinting == false)
			{
				return lineWidth;
			}

			if (drawingSurfaceSize.Width <= 320)
			{
				lineWidth = 1;
			}
			else if (drawingSurfaceSize.Width <= 640)
			{
				lineWidth = 2;
			}
			else if (drawingSurfaceSize.Width <= 1280)
			{
				lineWidth = 4;
			}
			else
			{
				lineWidth = 8;
			}
			return lineWidth;
		}
		#endregion Private Methods

		#region Nested Classes
        /// <summary>
        /// MakeCanonical Overloads.
        /// </summary>
        /// <remarks>Allows access to the MakeCanonical functions defined within the Components assembly.</remarks>
        protected static System.Drawing.Rectangle MakeCanonical(
            System.Drawing.Rectangle r)
        {

            // Swapping the edges into order turns a negative size positive; for example, Left 10
            // with width -4 becomes Left 6 with width 4.
            return Rectangle.FromLTRB(
                Math.Min(r.Left, r.Right),
                Math.Min(r.Top, r.Bottom),
                Math.Max(r.Left, r.Right),
                Math.Max(r.Top, r.Bottom));
        }

        protected static System.Drawing.RectangleF MakeCanonical(
            System.Drawing.RectangleF r)
        {

            return RectangleF.FromLTRB(
                Math.Min(r.Left, r.Right),
                Math.Min(r.Top, r.Bottom),
                Math.Max(r.Left, r.Right),
                Math.Max(r.Top, r.Bottom));
        }
		#endregion Nested Classes
	}
}
