/*
 * Merges several IEmissivity objects into one proxy object and writes edits made on that proxy
 * back to every merged object. Add copies each object's emissivity, background temperature and
 * transmission into the nested EmissivityObject, widens the background temperature limits to cover
 * all objects, and narrows Editable and transmission support to what every object allows. The
 * constructor subscribes to the proxy object's change events, and each handler pushes the proxy's
 * value to all objects in the list at that moment. The shared initializing flag makes those
 * handlers do nothing while Add is still copying values in.
 */
using System;
using System.Collections.Generic;
using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
  /// <summary>
  /// Proxy that delegates actual object access to several 
  /// IEmissivity objects
  /// </summary>
  public class MultipleEmissivitiesProxy
  {
    /// <summary>
    /// Proxy
    /// </summary>
    public IEmissivity Proxy
    {
      get
      {
        // Null until the first successful Add, so callers can tell that nothing has been merged
        // yet.
        if (emissivities.Count > 0)
        {
          return this.emissivityProxy;
        }
        return null;
      }
    }

    /// <summary>
    /// Returns true if proxy stands for editable object(s)
    /// </summary>
    public bool Editable
    {
      get
      {
        return _editable;
      }
    }

    /// <summary>
    /// Ctor
    /// </summary>
    public MultipleEmissivitiesProxy()
    {
      // Subscribed once on the proxy's own sub-objects; because the handlers walk the list when
      // the event fires, objects added after construction are reached too.
      emissivityProxy.Emissivity.EmissivityChanged += 
        new EventHandler(emissivity_EmissivityChanged);
      emissivityProxy.BackgroundTemp.TemperatureChanged += 
        new EventHandler(background_TemperatureChanged);
      emissivityProxy.Transmission.TransmissionChanged += 
        new EventHandler(Transmission_TransmissionChanged);
    }

    /// <summary>
    /// Add another emissivity object
    /// </summary>
    /// <param name="emissivityObject"></param>
    public void Add(IEmissivity emissivityObject)
    {
      // A null argument is ignored and leaves the list, the proxy values and Editable unchanged.
      if (emissivityObject != null)
      {
        // disable event propagation from objects to proxy
        initializing = true;
        // remember emissivity object
        this.emissivities.Add(emissivityObject);
        // Emissivity, background temperature and transmission value are overwritten on each Add,
        // so the proxy shows the most recently added object's values; only the limits and the
        // flags are combined across objects.
        AddToEmissivity(emissivityObject);
        AddToBackgroundTemperature(emissivityObject);
        AddToBackgroundTempLimits(emissivityObject);
        AddToTransmission(emissivityObject);
        // check if all emissivities are writable
        if (this._editable == true)
        {
          // Editable starts true and turns false once any added object reports EBTEditable false;
          // nothing shown sets it back to true.
          _editable &= emissivityObject.EBTEditable;
        }
        // enable event propagation from objects to proxy
        initializing = false;
      }
    }

    /// <summary>
    /// Emissivity object that holds the combined values
    /// </summary>
    public class EmissivityObject : IEmissivity
    {
      #region Interface
      /// <summary>
      /// The proxy object's own flag, separate from the outer Editable and starting false.
      /// </summary>
      public bool EBTEditable
      {
        get
        {
          return _editable;
        }
        set
        {
          _editable = value;
        }
      }
      public Emissivity Emissivity
      {
        get
        {
          return this.emissivity;
        }
      }
      public Temperature BackgroundTemp
      {
        get
        {
          return this.backgroundTemp;
        }
      }
      public TemperatureRange BackgroundTempLimits
      {
        get
        {
          return backgroundTempLimits;
        }
        set
        {
          backgroundTempLimits = value;
        }
      }
      public Transmission Transmission
      {
        get
        {
          return this.transmission;
        }
        set
        {
          this.transmission = value;
        }
      }
      public HumidityCompensation HumidityCompensation
      {
        get
        {
          return this.humidityCompensation;
        }
        set
        {
          this.humidityCompensation = value;
        }
      }
      #endregion Interface

      Emissivity emissivity = new Emissivity();
      Temperature backgroundTemp = new Temperature();
      /// <summary>
      /// Null until the first Add builds it from that object's limits.
      /// </summary>
      TemperatureRange backgroundTempLimits;
      Transmission transmission = new Transmission(true);
      HumidityCompensation humidityCompensation = new HumidityCompensation();
      bool _editable = false;
    }

    /// <summary>
    /// The value follows the latest object, while TransmissionSupported is only ever cleared here,
    /// so one object without transmission support switches it off for the proxy.
    /// </summary>
    private void AddToTransmission(IEmissivity emissivityObject)
    {
      emissivityProxy.Transmission.Value =
        emissivityObject.Transmission.Value;
      if (!emissivityObject.Transmission.TransmissionSupported)
      {
        emissivityProxy.Transmission.TransmissionSupported = false;
      }
    }

    private void AddToEmissivity(IEmissivity emissivityObject)
    {
      emissivityProxy.Emissivity.Value =
        emissivityObject.Emissivity.Value;
    }

    private void AddToBackgroundTemperature(IEmissivity emissivityObject)
    {
      emissivityProxy.BackgroundTemp.CopyFrom(emissivityObject.BackgroundTemp);
    }

    private void AddToBackgroundTempLimits(IEmissivity emissivityObject)
    {
      // The first object's limits are copied into a new range so that later widening changes only
      // the proxy's range; later objects widen it, e.g. -20..120 °C merged with 0..500 °C gives
      // -20..500 °C.
      if (emissivityProxy.BackgroundTempLimits == null)
      {
        emissivityProxy.BackgroundTempLimits =
          new TemperatureRange(emissivityObject.BackgroundTempLimits);
      }
      else
      {
        // extend
        emissivityProxy.BackgroundTempLimits.SetMinMaxValues(TemperatureUnit.Celsius,
          Math.Min(emissivityProxy.BackgroundTempLimits.Min.Celsius, emissivityObject.BackgroundTempLimits.Min.Celsius),
          Math.Max(emissivityProxy.BackgroundTempLimits.Max.Celsius, emissivityObject.BackgroundTempLimits.Max.Celsius));
      }
    }

    void emissivity_EmissivityChanged(object sender, EventArgs e)
    {
      // Skipped during Add, so copying a new object's value into the proxy is not written back
      // onto the objects added before it.
      if (!initializing)
      {
        foreach (IEmissivity emissivityObject in emissivities)
        {
          emissivityObject.Emissivity.Value = emissivityProxy.Emissivity.Value;
        }
      }
    }

    void background_TemperatureChanged(object sender, EventArgs e)
    {
      if (!initializing)
      {
        foreach (IEmissivity emissivityObject in emissivities)
        {
          // Only the Celsius value is written back to each object.
          emissivityObject.BackgroundTemp.Celsius = emissivityProxy.BackgroundTemp.Celsius;
        }
      }
    }

    void Transmission_TransmissionChanged(object sender, EventArgs e)
    {
      if (!initializing)
      {
        foreach (IEmissivity emissivityObject in emissivities)
        {
          // Unlike the other handlers, both the value and its MinimumValue are pushed to every
          // object.
          emissivityObject.Transmission.Value = 
            emissivityProxy.Transmission.Value;
          emissivityObject.Transmission.MinimumValue = 
            emissivityProxy.Transmission.MinimumValue;
        }
      }
    }

    /// <summary>
    /// True only inside Add; checked by all three change handlers.
    /// </summary>
    bool initializing = false;
    /// <summary>
    /// Objects in the order added; the last one added determines the proxy's single values.
    /// </summary>
    List<IEmissivity> emissivities = new List<IEmissivity>();
    /// <summary>
    /// Combined editability, narrowed by Add as described above.
    /// </summary>
    bool _editable = true;

    /// <summary>
    /// Combined values shown to callers through Proxy; its change events drive the write-back
    /// handlers.
    /// </summary>
    private EmissivityObject emissivityProxy =
      new EmissivityObject();
  }
}
