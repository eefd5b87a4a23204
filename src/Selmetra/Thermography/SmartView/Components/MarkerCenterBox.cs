using System.Drawing;

using Selmetra.Thermography.IRAccess;

using Selmetra.Thermography.SmartView.Components;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Summary description for MarkerCenterBox.
	/// </summary>
	public class MarkerCenterBox : MarkerRectangle
	{
		#region Public Methods
		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <remarks>
		/// This is for disk serialization only
		/// </remarks>
		protected MarkerCenterBox() : this(null, null, null, TemperatureUnit.Celsius, new RectangleF(0, 0, 0, 0), new RectangleF(0, 0, 0, 0), null)
		{
		}

		public MarkerCenterBox(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable, TemperatureUnit unit, 
			RectangleF absoluteArea, RectangleF relativeArea) : this(cal, display, calTable, unit, absoluteArea, relativeArea, null)
		{
		}

		public MarkerCenterBox(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable, TemperatureUnit unit, 
			RectangleF absoluteArea, RectangleF relativeArea, IsiImage owner) : base(cal, display, calTable, unit, absoluteArea, relativeArea, owner)
		{
			// An automatic center box cannot be dragged, resized or deleted; with both Moveable
			// and Updatable false, Location changes after this point are ignored.
			this.Moveable = false;
			this.Updatable = false;
			this.Deleteable	= false;
		}

		/// <summary>
		/// Set the default properties.
		/// </summary>
		protected override void SetDefaultProperties()
		{
			base.SetDefaultProperties();
			// This overrides the colour taken from the user's marker colour history, so center
			// boxes always start out white.
			this.Color = Color.White;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>
		public override IsiImage NewTypeOfThis()
		{
			// Copies are built through the protected serialization constructor and then filled in
			// by CopyPropertiesTo.
			return new MarkerCenterBox();
		}

		/// <summary>
		/// Copy the properties of this object to the new one
		/// </summary>
		/// <param name="newImage"></param>
		/// <param name="showProgressBar"></param>
		public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
		{
			base.CopyPropertiesTo (newImage, showProgressBar);
		}
		#endregion Public Methods
	}
}
