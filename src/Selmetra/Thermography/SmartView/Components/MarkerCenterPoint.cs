using System.Drawing;

using Selmetra.Thermography.IRAccess;

using Selmetra.Thermography.SmartView.Components;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Marker that stands up the center point in any other Markers who use MinMaxFill
	/// </summary>
	public class MarkerCenterPoint : MarkerPoint
	{
		#region Public Methods
		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <remarks>
		/// This is for disk serialization only
		/// </remarks>
		protected MarkerCenterPoint()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MarkerCenterPoint"/> class.
		/// </summary>
		/// <param name="cal">The cal.</param>
		/// <param name="display">The display.</param>
		/// <param name="calTable">The cal table.</param>
		/// <param name="unit">The unit.</param>
		/// <param name="absoluteCenter">The absolute center.</param>
		/// <param name="relativeCenter">The relative center.</param>
		public MarkerCenterPoint(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable, TemperatureUnit unit, 
			PointF absoluteCenter, PointF relativeCenter) : base(cal, display, calTable, unit, absoluteCenter, relativeCenter)
		{
			// With Moveable and Updatable both false the point is fixed after construction, and
			// Deleteable false keeps it in place as well.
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
			// This runs inside the Marker base constructor, so the white default replaces the
			// history colour before any property is copied over it.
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
			// The copy starts from the parameterless constructor, so its position and other
			// properties come only from CopyPropertiesTo.
			return new MarkerCenterPoint();
		}

		/// <summary>
		/// Copy the properties of this object to the new one
		/// </summary>
		/// <param name="newImage"></param>
		/// <param name="showProgressBar"></param>
		public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
		{
			base.CopyPropertiesTo(newImage, showProgressBar);
		}

		/// <summary>
		/// Edit the properties of this marker
		/// </summary>
		/// <remarks>
		/// This is always read-only
		/// </remarks>
		/// <param name="unit">The unit.</param>
		public override void EditProperties(TemperatureUnit unit)
		{
			// Marker Hot Cold Center Point Properties is read-only
			MarkerHotColdCenterPointProperties dlg = new MarkerHotColdCenterPointProperties(unit, false);
			dlg.Marker = this;
			dlg.ShowDialog();
		}
		#endregion Public Methods
	}
}
