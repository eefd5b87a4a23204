/*
 * Represents a rectangular marker laid over a parent image, stored as an IsiImageLocation that
 * holds both a relative rectangle and integer pixel bounds. Temperature queries go to the parent
 * image through its IRadiometric interface and cover only pixels inside RadiometricArea, using the
 * marker's own Emissivity and BackgroundTemp for bulk reads. Drawing maps the relative rectangle
 * onto the parent's on-screen rectangle in GetDrawLocation, and RenderMe then outlines that area
 * three times so it stays visible on any background.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
	public class MarkerRectangle : MarkerShape
	{
		/// <summary>
		/// Builds a blank marker with null ranges, Celsius and empty rectangles, so NewTypeOfThis
		/// can create an instance without any real data.
		/// </summary>
		protected MarkerRectangle()
			: this(null, null, null, TemperatureUnit.Celsius, new RectangleF(), new RectangleF()) { }

		public MarkerRectangle(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable,
							   TemperatureUnit unit, RectangleF absoluteArea, RectangleF relativeArea)
			: this(cal, display, calTable, unit, absoluteArea, relativeArea, null) { }

		public MarkerRectangle(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable,
							   TemperatureUnit unit, RectangleF absoluteArea, RectangleF relativeArea, IsiImage parent)
			: base(cal, display, calTable, unit)
		{
			this.ParentImage = parent;
			// The casts truncate toward zero, so an absolute Left of 10.7 is stored as pixel 10.
			this.Location = new IsiImageLocation(relativeArea, (int) absoluteArea.Left, (int) absoluteArea.Top,
												 (int) absoluteArea.Right, (int) absoluteArea.Bottom);
		}

		public override IsiImage NewTypeOfThis()
		{
			return new MarkerRectangle();
		}

		public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
		{
			base.CopyPropertiesTo(newImage, showProgressBar);
		}

		public override Temperature GetTemperature(int frameIndex, int x, int y)
		{
			if (ParentImage != null)
			{
				// A point outside RadiometricArea gives null, just as a missing parent image does.
				if (RadiometricArea.Contains(x, y))
				{
					return (ParentImage as IRadiometric).GetTemperature(frameIndex, x, y);
				}
			}
			return null;
		}
		/// <summary>
		/// Reads the area row by row, top to bottom and left to right, so a 3x2 area gives 6
		/// entries and the entry for (x, y) sits at index (y - Top) * Width + (x - Left); null
		/// readings stay in the list and keep those positions.
		/// </summary>
		public override IEnumerable<Temperature> GetAllTemperatures(int frameIndex, out System.Drawing.Size sensorSize)
		{
			List<Temperature> temps = new List<Temperature>();
			IRadiometric ir = (ParentImage as IRadiometric);
			sensorSize = RadiometricArea.Size;
			for (int y = RadiometricArea.Top; y < RadiometricArea.Bottom; y++)
			{
				for (int x = RadiometricArea.Left; x < RadiometricArea.Right; x++)
				{
					temps.Add(ir.GetTemperature(frameIndex, x, y, (double)Emissivity.Value, BackgroundTemp.Celsius));
				}
			}
			return temps;
		}

		public override IEnumerable<SensorTemperaturePoint> GetAllSensorTemperatures(int frameIndex, out System.Drawing.Size sensorSize)
		{
			List<SensorTemperaturePoint> temps = new List<SensorTemperaturePoint>();
			IRadiometric ir = (ParentImage as IRadiometric);
			for (int y = RadiometricArea.Top; y < RadiometricArea.Bottom; y++)
			{
				for (int x = RadiometricArea.Left; x < RadiometricArea.Right; x++)
				{
					Temperature temp = ir.GetTemperature(frameIndex, x, y, (double)Emissivity.Value, BackgroundTemp.Celsius);
					// Null readings are dropped here, so the list can be shorter than the area;
					// each point carries its own coordinates and colour, so positions are not
					// lost.
					if(temp != null)
						temps.Add(new SensorTemperaturePoint(x, y, temp, ir.GetColor(frameIndex, x, y)));	
				}
			}
			sensorSize = RadiometricArea.Size;
			return temps;
		}

		protected override void RenderMe(Graphics g, Rectangle rectParent, Size topLevelDrawingSurfaceSize, 
			bool forPrinting, IsiImage parentImage)
		{
			int lineWidth = GetLineWidth(topLevelDrawingSurfaceSize, forPrinting);
			Rectangle toDraw = GetDrawLocation(rectParent, topLevelDrawingSurfaceSize, forPrinting);
			Pen borderPen = new Pen(BorderColor, lineWidth);
			// Min and Abs turn a rectangle with negative width or height into a positive one; for
			// toDraw at (10,10) sized 20x20 the border pen draws (9,9,21,21) and (11,11,17,17),
			// which enclose the main colour at (10,10,19,19).
			g.DrawRectangle(borderPen, Math.Min(toDraw.Left, toDraw.Right) - 1,
							Math.Min(toDraw.Top, toDraw.Bottom) - 1, Math.Abs(toDraw.Size.Width) + 1, Math.Abs(toDraw.Size.Height) + 1);
			g.DrawRectangle(borderPen, Math.Min(toDraw.Left, toDraw.Right) + 1,
							Math.Min(toDraw.Top, toDraw.Bottom) + 1, Math.Abs(toDraw.Size.Width) - 3, Math.Abs(toDraw.Size.Height) - 3);
			g.DrawRectangle(new Pen(this.Color, lineWidth), Math.Min(toDraw.Left, toDraw.Right),
							Math.Min(toDraw.Top, toDraw.Bottom), Math.Abs(toDraw.Size.Width) - 1, Math.Abs(toDraw.Size.Height) - 1);
		}

		/// <summary>
		/// Based on the supplied parent rectangle and the marker's relative location, 
		/// calculate the location where to draw this marker.
		/// </summary>
		/// <param name="parentRect"></param>
		/// <param name="topLevelDrawingSurfaceSize"></param>
		/// <param name="forPrinting"></param>
		/// <returns></returns>
		protected override Rectangle GetDrawLocation(Rectangle parentRect, Size topLevelDrawingSurfaceSize, bool forPrinting)
		{
			// When a surface size is known, GetLocation supplies the location for that surface and
			// for printing; a zero width keeps the stored Location.
			IsiImageLocation tmpLocation = Location;

			if (topLevelDrawingSurfaceSize.Width > 0)
			{
				tmpLocation = GetLocation(topLevelDrawingSurfaceSize, forPrinting);
			}

			// Relative values are fractions of the parent size; a Left of 0.25 in a parent 400
			// wide at X 20 gives 120, and a value of 120.5 would round away from zero to 121.
			int topLeftX = (int)Math.Round((tmpLocation.LocationRel.Left * parentRect.Size.Width + parentRect.X), System.MidpointRounding.AwayFromZero);

			int topLeftY = (int)Math.Round((tmpLocation.LocationRel.Top * parentRect.Size.Height + parentRect.Y), System.MidpointRounding.AwayFromZero);

			int bottomRightX = (int)Math.Round((tmpLocation.LocationRel.Right * parentRect.Size.Width + parentRect.X), System.MidpointRounding.AwayFromZero);

			int bottomRightY = (int)Math.Round((tmpLocation.LocationRel.Bottom * parentRect.Size.Height + parentRect.Y), System.MidpointRounding.AwayFromZero);

			// Width and height come from the difference between the rounded corners, so both edges
			// land on the same pixels as the corners; a relative Right less than Left gives a
			// negative width, which RenderMe handles.
			return new Rectangle(topLeftX, topLeftY, bottomRightX - topLeftX, bottomRightY - topLeftY);
		}
	}
}
