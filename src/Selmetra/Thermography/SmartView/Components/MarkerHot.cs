/*
 * Defines a point marker for a hot spot that the user cannot move or delete but that can be
 * updated. It defaults to the localized "HOT" name and a tomato color, and it opens the variant
 * properties dialog that keeps emissivity read-only.
 */
using System.Drawing;
using System.Windows.Forms;
using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
    public class MarkerHot : MarkerPoint
    {
        protected MarkerHot() { }

        public MarkerHot(TemperatureRange cal,
			TemperatureRange display,
			TemperatureRange calTable,
			TemperatureUnit unit,
			PointF absoluteCenter,
			PointF relativeCenter)
			: base(cal, display, calTable, unit, absoluteCenter, relativeCenter)
		{
            // These flags are set after the base constructor has run, so they replace whatever
            // values it left.
            this.Moveable = false;
            this.Updatable = true;
            this.Deleteable = false;
		}

        protected override void SetDefaultProperties()
        {
            // Base defaults run first; the name and color set after them take precedence.
            base.SetDefaultProperties();
            this.Name = Selmetra.Thermography.IRAccess.Language.LanguageLookup.GetString("HOT");
            this.Color = Color.Tomato;
        }

        public override IsiImage NewTypeOfThis()
        {
            return new MarkerHot();
        }

        public override void CopyPropertiesTo(IsiImage newImage, bool showProgressBar)
        {
            base.CopyPropertiesTo(newImage, showProgressBar);
        }

        /// <summary>
        /// This is called by the parent menu in SmartView; 
        /// it causes the edit view to appear for this marker.
        /// </summary>
        /// <param name="unit"></param>
        public override void EditProperties(TemperatureUnit unit)
        {
            // Emissivity editing is passed as false, and the dialog also disables its emissivity
            // control once Marker is assigned; ShowDialog blocks until the dialog closes.
            new MarkerHotColdCenterPointProperties(unit, false) { Marker = this }.ShowDialog();
        }


    }
}
