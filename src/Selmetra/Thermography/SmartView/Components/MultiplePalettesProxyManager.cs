/*
 * Combines several image palettes into one proxy palette and propagates edits made on that proxy
 * to every combined palette. Add registers each palette and folds its settings into two proxy
 * objects: a simple one and a radiometric one, the latter used once any input implements
 * IRadiometricPalette. Capabilities are merged as unions or intersections, ranges are widened, and
 * FinalizeBuilding must be called after the last Add to compute the color schemes that every input
 * allows. Afterwards, events raised by the proxies reach private handlers that copy the changed
 * setting to each registered palette. Two flags, initializing and updating, stop handlers from
 * reacting while Add runs or while both proxies are being synchronized.
 */
using System;
using System.Collections.Generic;
using Selmetra.Thermography.IRAccess;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
  /// <summary>
  /// Base class for all IsiImage->IRadiometricPalettes
  /// building proxy manager
  /// </summary>
  public class MultiplePalettesProxyManager
  {
    /// <summary>
    /// Selects an image
    /// </summary>
    /// <param name="image">Image</param>
    /// <returns>True in case of success, false otherwise</returns>
    public virtual bool SelectImage(IsiImage image)
    {
      // Forwards to both proxies; the simple proxy's result is ignored and the method always
      // reports true.
      if (this.simpleProxy != null)
      {
        this.simpleProxy.SelectImage(image);
      }
      if (this.radiometricProxy != null)
      {
        this.radiometricProxy.SelectImage(image);
      }
      return true;
    }

    /// <summary>
    /// <see cref="Proxy"/>
    /// </summary>
    public ISimplePalette Proxy
    {
      get
      {
        // Null until a palette has been added; afterwards the radiometric proxy is returned if any
        // added palette is radiometric, otherwise the simple one.
        if (palettes.Count > 0)
        {
          if (this.InputHasRadiometry)
          {
            return this.radiometricProxy;
          }
          else
          {
            return this.simpleProxy;
          }
        }
        return null;
      }
    }

    /// <summary>
    /// Ctor
    /// </summary>
    public MultiplePalettesProxyManager()
    {
      // Starts from None and ORs in every member of the enum, so the mask begins with all
      // saturation types allowed and Add can only narrow it by intersection.
      radiometricProxy.AllowedSaturationColorTypes = PaletteSaturationType.None;
      foreach(object value in Enum.GetValues(typeof(PaletteSaturationType)))
      {
        radiometricProxy.AllowedSaturationColorTypes |= (PaletteSaturationType)value;
      }
      this.simpleProxy.ColorSchemeChanged +=
        new EventHandler(simpleProxy_ColorSchemeChanged);
      this.simpleProxy.UltraContrastChanged +=
        new EventHandler(simpleProxy_UltraContrastChanged);
      this.radiometricProxy.ColorSchemeChanged +=
        new EventHandler(radiometricProxy_ColorSchemeChanged);
      this.radiometricProxy.UltraContrastChanged +=
        new EventHandler(radiometricProxy_UltraContrastChanged);
      // Palette changes carry a hint that palette_PaletteChanged uses to copy only the affected
      // part to each palette.
      this.radiometricProxy.Palette.PaletteChanged +=
        new Palette.PaletteChangedHandler(palette_PaletteChanged);
      this.radiometricProxy.FixedImageChanged += 
        new EventHandler(radiometricProxy_FixedImageChanged);
    }

    /// <summary>
    /// Add another palette object
    /// </summary>
    /// <param name="paletteObject"></param>
    public void Add(ISimplePalette paletteObject)
    {
      // Null arguments are ignored; nothing is registered and no flag changes.
      if (paletteObject != null)
      {
        // disable event propagation from objects to proxy
        initializing = true;
        // remember palette object
        this.palettes.Add(paletteObject);
        // Null for palettes that are not radiometric; the radiometric AddTo helpers below then do
        // nothing.
        IRadiometricPalette radiometricPaletteObject =
          paletteObject as IRadiometricPalette;
        // Sticky: once any radiometric palette is added, Proxy returns the radiometric proxy for
        // good.
        this.inputHasRadiometry |= (null != radiometricPaletteObject);
        // Order matters only in that AddToColorScheme relies on the palette already being in the
        // list.
        this.AddToColorScheme(paletteObject);
        this.AddToPalette(radiometricPaletteObject);
        this.AddToAutoScaleRange(radiometricPaletteObject);
        this.AddToPaletteLimits(radiometricPaletteObject);
        this.AddToSupportsIsotherm(radiometricPaletteObject);
        this.AddToSupportsUltracontrast(radiometricPaletteObject);
        this.AddToAllowedSaturationTypes(radiometricPaletteObject);
        this.AddToFixedImage(radiometricPaletteObject);
        // enable event propagation from objects to proxy
        initializing = false;
      }
    }

    /// <summary>
    /// Call after building is finished.
    /// </summary>
    /// <returns></returns>
    public bool FinalizeBuilding()
    {
      // Never set to false, so the method always returns true when it returns.
      bool success = true;
      // AllowedColorSchemes
      SortedSet<PaletteColorScheme> combinedAllowed = new SortedSet<PaletteColorScheme>();
      // Collects every scheme offered by any palette; the SortedSet orders them by key through
      // PaletteColorScheme.CompareTo, and schemes with equal keys are stored once.
      foreach (ISimplePalette palette in palettes)
      {
        Dictionary<int, PaletteColorScheme> allowed = palette.AllowedColorSchemes;
        foreach (PaletteColorScheme scheme in allowed.Values)
        {
          combinedAllowed.Add(scheme);
        }
      }
      radiometricProxy.AllowedColorSchemes =
        new Dictionary<int, PaletteColorScheme>(combinedAllowed.Count);
      // Keeps only schemes whose title appears in every palette's allowed list, so the result is
      // the intersection by title, keyed by the scheme key; e.g. palettes allowing {1:A, 2:B} and
      // {1:A, 3:C} leave only 1:A.
      foreach (PaletteColorScheme combinedScheme in combinedAllowed)
      {
        bool isContained = true;
        foreach (ISimplePalette palette in palettes)
        {
          Dictionary<int, PaletteColorScheme>
            allowed = palette.AllowedColorSchemes;
          // Title comparison is used here, while the union above is keyed by key, so two schemes
          // sharing a key but with different titles collapse to whichever was added first.
          bool found = false;
          foreach (PaletteColorScheme foundScheme in allowed.Values)
          {
            if (foundScheme.title == combinedScheme.title)
            {
              found = true;
              break;
            }
          }
          if (!found)
          {
            isContained = false;
            break;
          }
        }
        if (isContained)
        {
          radiometricProxy.AllowedColorSchemes.Add(combinedScheme.key, combinedScheme);
        }
      }
      // Requires at least one added palette: with an empty list the index is -1 and the list
      // access throws.
      this.AddToAllowedSchemes(palettes[palettes.Count - 1]);
      // Both proxies share the same dictionary instance, so a change to one's allowed schemes is
      // seen by the other.
      simpleProxy.AllowedColorSchemes =
        radiometricProxy.AllowedColorSchemes;
      return success;
    }

    private void AddToAllowedSchemes(ISimplePalette paletteObject)
    {
      // all have same list already
    }

    /// <summary>
    /// Count is already 1 for the first palette because Add appends before calling this; later
    /// palettes do not change the proxies' scheme.
    /// </summary>
    private void AddToColorScheme(ISimplePalette paletteObject)
    {
      if (palettes.Count == 1)
      {
        // Raises ColorSchemeChanged, which the handlers ignore because initializing is set.
        simpleProxy.ColorScheme = paletteObject.ColorScheme;
        radiometricProxy.ColorScheme = paletteObject.ColorScheme;
      }
    }

    /// <summary>
    /// The radiometric palette is read as an IsiImage; its palette is copied unless the image type
    /// is THERMAL_JPEG, so the proxy palette ends up matching the last such non-JPEG image added.
    /// </summary>
    private void AddToPalette(IRadiometricPalette paletteObject)
    {
      if (paletteObject != null)
      {
        // OBJECTS->PROXY          
        IsiImage image = (paletteObject as IsiImage);
        if (image.ImageType != ImageTypes.THERMAL_JPEG)
        {
          radiometricProxy.Palette.CopyFrom(paletteObject.Palette);
        }
        // Level/span and color alarm support are unions: true if any palette supports them.
        radiometricProxy.SupportsLevelSpan |=
          paletteObject.SupportsLevelSpan;
        radiometricProxy.SupportsColorAlarm |=
          paletteObject.SupportsColorAlarm;
      }
    }

    /// <summary>
    /// The first non-THERMAL_JPEG image supplies a copy of its auto scale range; later ones widen
    /// it in Celsius to the smallest minimum and largest maximum seen.
    /// </summary>
    private void AddToAutoScaleRange(IRadiometricPalette paletteObject)
    {
      if (paletteObject != null)
      {
        // OBJECTS->PROXY
        IsiImage image = (paletteObject as IsiImage);
        if (image.ImageType != ImageTypes.THERMAL_JPEG)
        {
          if (radiometricProxy.AutoScaleRange == null)
          {
            radiometricProxy.AssignAutoScaleRange(
              paletteObject.AutoScaleRange);
          }
          else
          {
            radiometricProxy.AutoScaleRange.SetMinMaxValues(
              TemperatureUnit.Celsius,
              Math.Min(radiometricProxy.AutoScaleRange.Min.Celsius, paletteObject.AutoScaleRange.Min.Celsius),
              Math.Max(radiometricProxy.AutoScaleRange.Max.Celsius, paletteObject.AutoScaleRange.Max.Celsius));
          }
        }
      }
    }

    /// <summary>
    /// Unlike the auto scale range, the limits object always exists, so each non-THERMAL_JPEG image
    /// widens it directly to the union of its current range and the image's limits.
    /// </summary>
    private void AddToPaletteLimits(IRadiometricPalette paletteObject)
    {
      if (paletteObject != null)
      {
        // OBJECTS->PROXY
        IsiImage image = (paletteObject as IsiImage);
        if (image.ImageType != ImageTypes.THERMAL_JPEG)
        {
          radiometricProxy.PaletteLimits.SetMinMaxValues(
            TemperatureUnit.Celsius,
            Math.Min(radiometricProxy.PaletteLimits.Min.Celsius, paletteObject.PaletteLimits.Min.Celsius),
            Math.Max(radiometricProxy.PaletteLimits.Max.Celsius, paletteObject.PaletteLimits.Max.Celsius));
        }
      }
    }

    /// <summary>
    /// Union: isotherms are offered if any palette supports them.
    /// </summary>
    private void AddToSupportsIsotherm(IRadiometricPalette paletteObject)
    {
      if (paletteObject != null)
      {
        // OBJECTS->PROXY
        radiometricProxy.SupportsIsotherm |= paletteObject.SupportsIsotherm;
      }
    }

    /// <summary>
    /// Ultra contrast support is an intersection (starts true, any false clears it), whereas the
    /// enabled and required flags on the proxy palette are unions.
    /// </summary>
    private void AddToSupportsUltracontrast(IRadiometricPalette paletteObject)
    {
      if (paletteObject != null)
      {
        // OBJECTS->PROXY
        radiometricProxy.SupportsUltracontrast &=
          paletteObject.SupportsUltracontrast;
        radiometricProxy.Palette.UltraContrastEnabled |=
          paletteObject.UltraContrastEnabled;
        radiometricProxy.Palette.UltraContrastRequired |=
          paletteObject.UltraContrastRequired;
      }
    }

    /// <summary>
    /// Intersects the all-types mask set in the constructor with each palette's allowed types.
    /// </summary>
    private void AddToAllowedSaturationTypes(IRadiometricPalette paletteObject)
    {
      if (paletteObject != null)
      {
        // OBJECTS->PROXY
        radiometricProxy.AllowedSaturationColorTypes &=
          paletteObject.AllowedSaturationColorTypes;
      }
    }

    /// <summary>
    /// Union; each assignment raises FixedImageChanged, which its handler ignores while
    /// initializing is set.
    /// </summary>
    private void AddToFixedImage(IRadiometricPalette paletteObject)
    {
      if (paletteObject != null)
      {
        // OBJECTS->PROXY
        radiometricProxy.IsFixedImage |= paletteObject.IsFixedImage;
      }
    }

    /// <summary>
    /// True only inside Add; every change handler checks it.
    /// </summary>
    bool initializing = false;
    /// <summary>
    /// True only while UpdateColorScheme or UpdateUltraContrast set the proxies, so the proxy
    /// events that follow do not start a second update.
    /// </summary>
    bool updating = false;
    bool inputHasRadiometry = false;
    bool InputHasRadiometry
    {
      get
      {
        return this.inputHasRadiometry;
      }
    }
    /// <summary>
    /// Registered palettes in insertion order; FinalizeBuilding reads the last one.
    /// </summary>
    List<ISimplePalette> palettes = new List<ISimplePalette>();

    /// <summary>
    /// Minimal ISimplePalette used as the proxy when no input is radiometric and as the base of the
    /// radiometric proxy.
    /// </summary>
    private class SimplePaletteObject : ISimplePalette
    {
      public event EventHandler ColorSchemeChanged;
      public event EventHandler UltraContrastChanged;
      public Dictionary<int, PaletteColorScheme> AllowedColorSchemes
      {
        get
        {
          return this.allowedColorSchemes;
        }
        set
        {
          this.allowedColorSchemes = value;
        }
      }
      public virtual PaletteColorScheme ColorScheme
      {
        get
        {
          return this.colorScheme;
        }
        // Raises ColorSchemeChanged on every assignment, even when the scheme is unchanged.
        set
        {
          this.colorScheme = value;
          if (ColorSchemeChanged != null)
          {
            ColorSchemeChanged(this, new EventArgs());
          }
        }
      }
      public bool UltraContrastEnabled
      {
        get
        {
          return this.ultracontrastEnabled;
        }
        // Raises UltraContrastChanged only when the value actually changes.
        set
        {
          if (!this.ultracontrastEnabled.Equals(value))
          {
            this.ultracontrastEnabled = value;
            if (UltraContrastChanged != null)
            {
              UltraContrastChanged(this, new EventArgs());
            }
          }
        }
      }
      /// <summary>
      /// Returns null for any input; the proxy holds no image of its own to draw a scale from.
      /// </summary>
      public Image GetPaletteScaleImage()
      {
        return null;
      }
      public Image GetPaletteScaleImage(TemperatureUnit units, Size sz)
      {
        return null;
      }
      /// <summary>
      /// Returns false; the manager's SelectImage ignores this result.
      /// </summary>
      public virtual bool SelectImage(IsiImage image)
      {
        return false;
      }
      Dictionary<int, PaletteColorScheme> allowedColorSchemes;
      PaletteColorScheme colorScheme;
      bool ultracontrastEnabled = false;
    }

    /// <summary>
    /// Proxy used whenever any input is radiometric; adds palette, range and capability state on
    /// top of the simple proxy.
    /// </summary>
    private class RadiometricPaletteObject :
      SimplePaletteObject,
      IRadiometricPalette
    {
      public event EventHandler FixedImageChanged;

      public override PaletteColorScheme ColorScheme
      {
        get
        {
          return base.ColorScheme;
        }
        // Also sets the inner palette's scheme so both stay in step; that assignment may raise
        // PaletteChanged, whose handler checks only initializing and not updating.
        set
        {
          base.ColorScheme = value;
          this.palette.ColorScheme = value;
        }
      }

      /// <summary>
      /// Takes only the level/span support flag from a radiometric image and ignores other inputs;
      /// always returns true.
      /// </summary>
      public override bool SelectImage(IsiImage image)
      {
        IRadiometricPalette ip = image as IRadiometricPalette;
        if (ip != null)
        {
          this.supportsLevelSpan = ip.SupportsLevelSpan;
        }
        return true;
      }

      #region IRadiometricPalette
      public Palette Palette
      {
        get
        {
          return this.palette;
        }
      }
      public TemperatureRange AutoScaleRange
      {
        get
        {
          return this.autoScaleRange;
        }
      }
      /// <summary>
      /// Assigns a new auto scale range
      /// </summary>
      /// <param name="tr">New range</param>
      public void AssignAutoScaleRange(TemperatureRange tr)
      {
        // Stores a new range built from the argument, so widening it later changes only the
        // proxy's range.
        this.autoScaleRange = new TemperatureRange(tr);
      }
      public TemperatureRange PaletteLimits
      {
        get
        {
          return this.paletteLimits;
        }
      }
      public bool SupportsIsotherm
      {
        get
        {
          return this.supportsIsotherm;
        }
        set
        {
          this.supportsIsotherm = value;
        }
      }
      public bool SupportsUltracontrast
      {
        get
        {
          return this.supportsUltracontrast;
        }
        set
        {
          this.supportsUltracontrast = value;
        }
      }
      public bool UltraContrastRequired
      {
        get
        {
          return this.requiresUltracontrast;
        }
        set
        {
          this.requiresUltracontrast = value;
        }
      }
      /// <summary>
      /// Reports the color alarm support flag; there is no separate field for alpha blending.
      /// </summary>
      public bool SupportsAlphaBlendingAdjustment
      {
        get
        {
          return this.supportsColorAlarm;
        }
      }
      public bool SupportsLevelSpan
      {
        get
        {
          return this.supportsLevelSpan;
        }
        set
        {
          this.supportsLevelSpan = value;
        }
      }
      public bool SupportsColorAlarm
      {
        get
        {
          return this.supportsColorAlarm;
        }
        set
        {
          this.supportsColorAlarm = value;
        }
      }

      public PaletteSaturationType AllowedSaturationColorTypes
      {
        get
        {
          return this.allowedSaturationColorTypes;
        }
        set
        {
          allowedSaturationColorTypes = value;
        }
      }
      public bool IsFixedImage
      {
        get
        {
          return this.isFixedImage;
        }
        // Raises FixedImageChanged on every assignment, which makes the manager push the flag to
        // all radiometric palettes.
        set
        {
          this.isFixedImage = value;
          if (FixedImageChanged != null)
          {
            this.FixedImageChanged(this, new EventArgs());
          }
        }
      }
      #endregion

      public Image GetPaletteScaleImage(TemperatureUnit unit)
      {
        return null;
      }
      
      /// <summary>
      /// Returns black for any temperature; the proxy does no color lookup.
      /// </summary>
      public Color GetColorFromTemp(Temperature t)
      {
        return Color.Black;
      }

      Palette palette = new Palette();
      /// <summary>
      /// Null until the first non-THERMAL_JPEG palette is added.
      /// </summary>
      TemperatureRange autoScaleRange;
      TemperatureRange paletteLimits = new TemperatureRange();
      bool supportsIsotherm = false;
      /// <summary>
      /// Starts true so that the AND in AddToSupportsUltracontrast yields true only if every
      /// palette supports it.
      /// </summary>
      bool supportsUltracontrast = true;
      bool requiresUltracontrast = false;
      bool supportsLevelSpan = false;
      bool supportsColorAlarm = false;
      /// <summary>
      /// Set to all types by the manager's constructor before any palette is added.
      /// </summary>
      PaletteSaturationType allowedSaturationColorTypes;
      bool isFixedImage = false;
    }

    SimplePaletteObject simpleProxy = new SimplePaletteObject();
    RadiometricPaletteObject radiometricProxy = new RadiometricPaletteObject();

    /// <summary>
    /// The four scheme and ultra contrast handlers share one pattern: ignore events during Add or
    /// during a running update, otherwise synchronize both proxies and then every palette.
    /// </summary>
    private void radiometricProxy_ColorSchemeChanged(object sender, EventArgs e)
    {
      if (!this.updating && !this.initializing)
      {
        UpdateColorScheme(radiometricProxy.ColorScheme);
      }
    }

    private void simpleProxy_ColorSchemeChanged(object sender, EventArgs e)
    {
      if (!this.updating && !this.initializing)
      {
        UpdateColorScheme(simpleProxy.ColorScheme);
      }
    }

    private void radiometricProxy_UltraContrastChanged(object sender, EventArgs e)
    {
      if (!this.updating && !this.initializing)
      {
        UpdateUltraContrast(radiometricProxy.UltraContrastEnabled);
      }
    }
    private void simpleProxy_UltraContrastChanged(object sender, EventArgs e)
    {
      if (!this.updating && !this.initializing)
      {
        UpdateUltraContrast(simpleProxy.UltraContrastEnabled);
      }
    }

    private void UpdateColorScheme(PaletteColorScheme scheme)
    {
      // updating must be set before touching the proxies, because their setters raise the events
      // that lead back here; it is cleared before the loop, since setting the registered palettes
      // does not raise proxy events.
      this.updating = true;
      this.simpleProxy.ColorScheme = scheme;
      this.radiometricProxy.ColorScheme = scheme;
      this.updating = false;
      // Every registered palette receives the scheme, whether or not that scheme is in its own
      // allowed list.
      foreach (ISimplePalette p in this.palettes)
      {
        p.ColorScheme = scheme;
      }
    }

    /// <summary>
    /// Same flag sequence as UpdateColorScheme; the proxies raise events only if the value actually
    /// changes.
    /// </summary>
    private void UpdateUltraContrast(bool enabled)
    {
      this.updating = true;
      this.simpleProxy.UltraContrastEnabled = enabled;
      this.radiometricProxy.UltraContrastEnabled = enabled;
      this.updating = false;
      foreach (ISimplePalette p in this.palettes)
      {
        p.UltraContrastEnabled = enabled;
      }
    }

    private void radiometricProxy_FixedImageChanged(object sender, EventArgs e)
    {
      // Copies the proxy's fixed-image flag to each radiometric palette; simple palettes are
      // skipped.
      if (!initializing)
      {
        foreach (ISimplePalette p in this.palettes)
        {
          IRadiometricPalette irp = p as IRadiometricPalette;
          if (irp != null)
          {
            irp.IsFixedImage = this.radiometricProxy.IsFixedImage;
          }
        }
      }
    }

    private void palette_PaletteChanged(object sender, PaletteChangedHint e)
    {
      // Each hint copies only the matching part of the proxy palette to every radiometric palette;
      // hints not listed are ignored.
      if (!initializing)
      {
        switch (e)
        {
          // Unknown change: the whole palette is copied.
          case PaletteChangedHint.Unknown:
            foreach (ISimplePalette p in this.palettes)
            {
              IRadiometricPalette irp = p as IRadiometricPalette;
              if (irp != null)
              {
                irp.Palette.CopyFrom(this.radiometricProxy.Palette);
              }
            }
            break;
          case PaletteChangedHint.ColorSchemeChanged:
            foreach (ISimplePalette p in this.palettes)
            {
              IRadiometricPalette irp = p as IRadiometricPalette;
              if (irp != null)
              {
                irp.Palette.ColorScheme = this.radiometricProxy.Palette.ColorScheme;
              }
            }
            break;
          // Isotherm changes copy only the color alarm settings.
          case PaletteChangedHint.IsothermChanged:
            foreach (ISimplePalette p in this.palettes)
            {
              IRadiometricPalette irp = p as IRadiometricPalette;
              if (irp != null)
              {
                irp.Palette.ColorAlarm.CopyFrom(this.radiometricProxy.Palette.ColorAlarm);
              }
            }
            break;
          // Range and autoscale changes both copy only the range.
          case PaletteChangedHint.RangeChanged:
          case PaletteChangedHint.AutoscaleChanged:
            foreach (ISimplePalette p in this.palettes)
            {
              IRadiometricPalette irp = p as IRadiometricPalette;
              if (irp != null)
              {
                irp.Palette.Range.CopyFrom(this.radiometricProxy.Palette.Range);
              }
            }
            break;
          // The saturation type and both saturation colors are copied together so that each
          // palette stays consistent.
          case PaletteChangedHint.SaturationColorsChanged:
            foreach (ISimplePalette p in this.palettes)
            {
              IRadiometricPalette irp = p as IRadiometricPalette;
              if (irp != null)
              {
                irp.Palette.SaturationColorType = this.radiometricProxy.Palette.SaturationColorType;
                irp.Palette.SaturationColorLow = this.radiometricProxy.Palette.SaturationColorLow;
                irp.Palette.SaturationColorHigh = this.radiometricProxy.Palette.SaturationColorHigh;
              }
            }
            break;
          case PaletteChangedHint.UltraContrastChanged:
            foreach (ISimplePalette p in this.palettes)
            {
              // Also sets the flag on simple palettes, which have no inner palette to receive it.
              p.UltraContrastEnabled = this.radiometricProxy.Palette.UltraContrastEnabled;
              IRadiometricPalette irp = p as IRadiometricPalette;
              if (irp != null)
              {
                irp.Palette.UltraContrastEnabled = this.radiometricProxy.Palette.UltraContrastEnabled;
              }
            }
            break;
        }
      }
    }
  }
}
