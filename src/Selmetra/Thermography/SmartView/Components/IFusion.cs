/*
 * Contract for blending infrared and visible-light images. Alpha and DisplayMode each raise a
 * change event when set, and the image offset has limits, a reset and a per-direction delta. Color
 * alarm settings and getters for the infrared, visible and view-settings images round it out, and
 * SupportsFusion says whether any of this applies.
 */
using System;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
	public interface IFusion
	{
		int Alpha {get;set;}
		event System.EventHandler AlphaLevelChanged;
		
		int FullInfraredAlpha {get;}
		int FullVisibleAlpha {get;}
		
		FusionDisplayMode DisplayMode {get;set;}
		event System.EventHandler DisplayModeChanged;
		
		Point ImageOffset {get;set;}
		Point GetImageOffsetDelta(IRAccess.FusionAdjustmentDirection direction);
		void ResetImageOffset();
		Rectangle ImageOffsetLimits {get;}
		
		TemperatureAlarm ColorAlarm{get;}
		TemperatureRange AlarmLimits {get;}
		
		Image GetViewSettingsImage();
		Image GetViewSettingsImage(Size size);

		Image GetInfraredImage();
		int GetVLReferenceImageCount();
		Image GetVisibleLightImage(Size requestedEnvelopeSize, CropSize cropping, int index);

		bool SupportsFusion{get;}
		
	}
}
