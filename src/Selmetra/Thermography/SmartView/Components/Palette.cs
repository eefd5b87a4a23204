using System;
using System.Drawing;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// 	Represents the state and properties of a color palette.
	/// </summary>
	public class Palette {

		// Handler prototype for palette change notifications
		public delegate void PaletteChangedHandler(object sender, PaletteChangedHint e);

		// Raised when a palette property changes
		public event PaletteChangedHandler PaletteChanged;
		/// <summary>
		/// Raised separately from PaletteChanged, so listeners that only redraw on PaletteChanged
		/// are not notified when autoscale is toggled.
		/// </summary>
		public event EventHandler PaletteAutoscaleModeChanged;

		/// <summary>
		/// Created once in the constructor and never replaced, so subscriptions to its change event
		/// stay valid for the life of the palette.
		/// </summary>
		protected TemperatureRange range;
		protected TemperatureAlarm colorAlarm;

		private PaletteColorScheme colorScheme;
		private PaletteSaturationType saturationColorType = PaletteSaturationType.None;
		private Color saturationHighColor;
		private Color saturationLowColor;
		private bool ultraContrastEnabled;
		private bool ultraContrastRequired;
		private bool autoscaleEnabled;

		/// <summary>
		/// 	Palette temperature range.
		/// </summary>
		public TemperatureRange Range { get { return this.range; } }

		/// <summary>
		/// 	Alarm settings.
		/// </summary>
		public TemperatureAlarm ColorAlarm { get { return this.colorAlarm; } }
	
		/// <summary>
		/// 	Palette color scheme.
		/// </summary>
		public PaletteColorScheme ColorScheme {
		
			get {
				return colorScheme;
			}
		
			set {	
				// Setting an equal scheme raises nothing, so repeated assignments do not trigger
				// redraws.
				if (!colorScheme.Equals(value)) {
					colorScheme = value;
					if (PaletteChanged != null) {
						PaletteChanged(this, PaletteChangedHint.ColorSchemeChanged);
					}
				}

			}
		}

		/// <summary>
		/// 	Gets or sets whether the palette is 'ultracontrast'.
		/// </summary>
		public bool UltraContrastEnabled {
		
			get {
				return this.ultraContrastEnabled;
			}
		
			set {
				if (!ultraContrastEnabled.Equals(value)) {
					ultraContrastEnabled = value;
					if (PaletteChanged != null) {
						PaletteChanged(this, PaletteChangedHint.UltraContrastChanged);
					}
				}
			}

		}

		/// <summary>
		/// 	Gets or sets whether the palette is 'ultracontrast_required'.
		/// </summary>
		public bool UltraContrastRequired {
			get {
				return this.ultraContrastRequired;
			}
			set {
				// Shares the UltraContrastChanged hint with UltraContrastEnabled, so a listener
				// cannot tell which of the two flags changed.
				if (!ultraContrastRequired.Equals(value)) {
					ultraContrastRequired = value;
					if (PaletteChanged != null) {
						PaletteChanged(this, PaletteChangedHint.UltraContrastChanged);
					}
				}
			}
		}

		/// <summary>
		/// 	Gets or sets whether autoscaling is enabled.
		/// </summary>
		public bool AutoscaleEnabled {
			get {
				return this.autoscaleEnabled;
			}
			set {
				if (!autoscaleEnabled.Equals(value)) {
					autoscaleEnabled = value;
					if (PaletteAutoscaleModeChanged != null) {
						PaletteAutoscaleModeChanged(this, new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the saturation color type.
		/// </summary>
		public PaletteSaturationType SaturationColorType {
			get {
				return this.saturationColorType;
			}
			set {
				// All three saturation properties report the same SaturationColorsChanged hint.
				if (this.saturationColorType != value) {
					this.saturationColorType = value;

					// propagate event
					if (PaletteChanged != null) {
					  PaletteChanged(this, PaletteChangedHint.SaturationColorsChanged);
					}
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the high saturation color.
		/// </summary>
		public Color SaturationColorHigh {
			get {
				return this.saturationHighColor;
			}
			set {
				if (this.saturationHighColor != value) {
					this.saturationHighColor = value;

					// propagate event
					if (PaletteChanged != null) {
					  PaletteChanged(this, PaletteChangedHint.SaturationColorsChanged);
					}
				}
			}
		}

		/// <summary>
		/// 	Gets or sets the low saturation color.
		/// </summary>
		public Color SaturationColorLow {
			get {
				return this.saturationLowColor;
			}
			set {
				if (this.saturationLowColor != value) {
					this.saturationLowColor = value;

					// propagate event
					if (PaletteChanged != null) {
					  PaletteChanged(this, PaletteChangedHint.SaturationColorsChanged);
					}
				}
			}
		}

		/// <summary>
		/// 	Creates a new Palette object.
		/// </summary>
		public Palette() {
			// Runs before range and colorAlarm exist, so UpdateTranslations must not touch either
			// field.
			UpdateTranslations(false);
			range = new TemperatureRange();
			// Changes made inside the range are re-raised as PaletteChanged with the RangeChanged
			// hint.
			range.TemperatureRangeChanged += new EventHandler(Range_Changed);
			colorAlarm = new TemperatureAlarm();
			colorAlarm.TemperatureAlarmChanged += new EventHandler(ColorAlarm_Changed);
		}
        
		public void UpdateTranslations(bool updateDynamicData) {
		}

		/// <summary>
		/// 	Creates a new Palette object and sets all paramteres
		///  equal to those of the specified object.
		/// </summary>
		/// <param name="p">Palette properties to be copied</param>
		public Palette (Palette p):this() {
		  // Runs after the parameterless constructor, so the range and alarm objects and their
		  // handlers already exist and are filled in place.
		  CopyFrom(p);
		  this.UltraContrastEnabled	= p.UltraContrastEnabled;
		  this.UltraContrastRequired	= p.UltraContrastRequired;
		  this.AutoscaleEnabled		= p.AutoscaleEnabled;
		}

		/// <summary>
		/// 	Receive 'Isotherm changed' event.
		/// </summary>
		private void Isotherm_Changed(object sender, EventArgs e) {
			// Fire 'Isotherm changed' event
			if (PaletteChanged != null) {
				PaletteChanged(this, PaletteChangedHint.IsothermChanged);
			}
		}

		/// <summary>
		/// 	Receive 'Color alarm changed' event.
		/// </summary>
		private void ColorAlarm_Changed(object sender, EventArgs e) {
			// Fire 'Color alarm changed' event
			if (PaletteChanged != null) {
				PaletteChanged(this, PaletteChangedHint.ColorAlarmChanged);
			}
		}

		/// <summary>
		/// 	Receive 'Temperature range changed' event.
		/// </summary>
		private void Range_Changed(object sender, EventArgs e) {
			if (PaletteChanged != null) {
				PaletteChanged(this, PaletteChangedHint.RangeChanged);
			}
		}
	
		/// <summary>
		/// 	Copies the state from the specified object into this 
		/// 	object.
		/// </summary>
		/// <param name="p">Palette object to copy</param>
		public void CopyFrom(Palette p) {

			// Goes through the property setters, so each changed value raises its own
			// PaletteChanged event; a full copy can fire several events in a row.
			this.ColorScheme			= p.ColorScheme;

			// Ultra-contrast and autoscale flags are not copied.
			this.SaturationColorType	= p.SaturationColorType;
			this.SaturationColorLow		= p.SaturationColorLow;
			this.SaturationColorHigh	= p.SaturationColorHigh;
			
			// The alarm and range are copied into the existing objects rather than replaced, which
			// keeps the event wiring set up in the constructor.
			this.ColorAlarm.CopyFrom(p.ColorAlarm);
			this.Range.CopyFrom(p.Range);
		}
	
		/// <summary>
		/// 	Creates a single-line string representation for this object.
		/// </summary>
		public override string ToString() {
			// Throws if ColorScheme.title is null only when concatenation is not involved; here a
			// null title simply yields an empty prefix.
			return this.ColorScheme.title + ": " +  this.Range.ToString();
		}
	}
}
