/*
 * Holds a transmission factor and its minimum as decimals, plus a flag for whether transmission is
 * supported. Value and MinimumValue share one TransmissionChanged event, raised only when the
 * assigned value differs from the stored one. TransmissionSupported changes without raising any
 * event. Defaults are 1.00 for the value, 0.30 for the minimum and false for support.
 */
using System;
using System.Globalization;

namespace Selmetra.Thermography.SmartView.Components
{
  public class Transmission
  {
    private const string DefaultFormat = "F2";
    
    private bool transmissionSupported;
    private decimal transmission = 1.00M;
    private decimal minTransmissionValue = 0.30M;

    public event EventHandler TransmissionChanged;

    public Transmission()
    {
    }

    /// <summary>
    /// Value is assigned before MinimumValue; neither raises an event, because a new instance has
    /// no subscribers.
    /// </summary>
    public Transmission(decimal transmission, decimal minimumValue)
      : this()
    {
      this.Value = transmission;
      this.MinimumValue = minimumValue;
    }

    public Transmission(bool transmissionSupported)
      : this()
    {
      this.TransmissionSupported = transmissionSupported;
    }

    /// <summary>
    /// Chains to the two-value constructor first, then sets the flag.
    /// </summary>
    public Transmission(bool transmissionSupported, decimal value, decimal minimumValue)
      : this(value, minimumValue)
    {
      this.TransmissionSupported = transmissionSupported;
    }

    public decimal Value
    {
      get
      {
        return transmission;
      }

      set
      {
        if (transmission != value)
        {
          transmission = value;
          if (this.TransmissionChanged != null)
          {
            this.TransmissionChanged(this, new EventArgs());
          }
        }
      }
    }

    public decimal MinimumValue
    {
      get 
      {
        return minTransmissionValue;
      }

      set
      {
        if (minTransmissionValue != value)
        {
          minTransmissionValue = value;
          // Subscribers cannot tell which property changed, since both setters send plain
          // EventArgs.
          if (this.TransmissionChanged != null)
          {
            this.TransmissionChanged(this, new EventArgs());
          }
        }
      }
    }

    public bool TransmissionSupported
    {
      get
      {
        return transmissionSupported;
      }

      set
      {
        transmissionSupported = value;
      }
    }

    public Transmission Clone
    {
      get
      {
        // The copy keeps Value, MinimumValue and TransmissionSupported;
        // handlers are not copied.
        return new Transmission(this.TransmissionSupported, transmission, this.MinimumValue);
      }
    }

    /// <summary>
    /// Orders by Value only; MinimumValue and the flag are ignored.
    /// </summary>
    public static bool operator >(Transmission op1, Transmission op2)
    {
      return op1.Value > op2.Value;
    } 

    public static bool operator <(Transmission op1, Transmission op2)
    {
      return op1.Value < op2.Value;
    } 

    public static bool operator >=(Transmission op1, Transmission op2)
    {
      return op1.Value >= op2.Value;
    } 

    public static bool operator <=(Transmission op1, Transmission op2)
    {
      return op1.Value <= op2.Value;
    } 

    public override string ToString()
    {
      return this.ToString(DefaultFormat);
    }

    public string ToString(string format)
    {
      // No exception is caught here, so a format string that decimal.ToString rejects throws
      // FormatException.
      return transmission.ToString(format, CultureInfo.CurrentCulture);
    }
  }
}
