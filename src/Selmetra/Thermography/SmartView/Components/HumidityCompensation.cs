using System;
using System.Globalization;

namespace Selmetra.Thermography.SmartView.Components
{
  /// <summary>
  /// Relative humidity and distance used to compensate for the air between camera and target;
  /// changing either raises HumidityCompensationChanged. Zero in either means no compensation.
  /// </summary>
  public class HumidityCompensation
  {
    private int relativeHumidityPercent;
    private int distanceInMeters;

    public event EventHandler HumidityCompensationChanged;

    public HumidityCompensation()
    {
    }

    public int RelativeHumidityPercent
    {
      get
      {
        return this.relativeHumidityPercent;
      }
      set
      {
        if (this.relativeHumidityPercent != value)
        {
          this.relativeHumidityPercent = value;
          this.OnChanged();
        }
      }
    }

    public int DistanceInMeters
    {
      get
      {
        return this.distanceInMeters;
      }
      set
      {
        if (this.distanceInMeters != value)
        {
          this.distanceInMeters = value;
          this.OnChanged();
        }
      }
    }

    /// <summary>
    /// For example "45 % RH, 12 m".
    /// </summary>
    public override string ToString()
    {
      return String.Format(CultureInfo.CurrentCulture, "{0} % RH, {1} m", this.relativeHumidityPercent, this.distanceInMeters);
    }

    private void OnChanged()
    {
      if (this.HumidityCompensationChanged != null)
      {
        this.HumidityCompensationChanged(this, new EventArgs());
      }
    }
  }
}
