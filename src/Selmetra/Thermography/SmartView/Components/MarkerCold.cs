using System.Drawing;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

using Selmetra.Thermography.SmartView.Components;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// MarkerSpot with ColdSpot Properties and default settings.
	/// </summary>
	public class MarkerCold : MarkerPoint
	{
		#region Public Methods
		/// <summary>
		/// Default Constructor
		/// </summary>
		/// <remarks>
		/// This is for disk serialization only
		/// </remarks>
		protected MarkerCold()
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="MarkerCold"/> class.
		/// </summary>
		/// <param name="cal">The cal.</param>
		/// <param name="display">The display.</param>
		/// <param name="calTable">The cal table.</param>
		/// <param name="unit">The unit.</param>
		/// <param name="absoluteCenter">The absolute center.</param>
		/// <param name="relativeCenter">The relative center.</param>
		public MarkerCold(TemperatureRange cal, TemperatureRange display, TemperatureRange calTable, TemperatureUnit unit, 
			PointF absoluteCenter, PointF relativeCenter) : base(cal, display, calTable, unit, absoluteCenter, relativeCenter)
		{
			this.Moveable = false;
			// Unlike the center markers this one stays updatable, so code can still move it to a
			// new cold spot through Location while the user cannot drag it.
			this.Updatable = true;
			this.Deleteable	= false;
		}

		/// <summary>
		/// Set the default properties.
		/// </summary>
		protected override void SetDefaultProperties()
		{
			base.SetDefaultProperties();

			// The "COLD" Langauge Lookup string will set the displayed markername.
			this.Name = LanguageLookup.GetString("COLD");
			// Light blue replaces the colour taken from the history, so cold markers are told
			// apart from the white center markers.
			this.Color = Color.LightBlue;
		}

		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>
		/// A new object that is a copy of this instance.
		/// </returns>	
		public override IsiImage NewTypeOfThis()
		{
			return new MarkerCold();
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
