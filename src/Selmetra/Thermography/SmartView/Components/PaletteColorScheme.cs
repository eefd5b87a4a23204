using System;
using System.Drawing;

namespace Selmetra.Thermography.SmartView.Components
{
  /// <summary>
  /// Palette color scheme
  /// </summary>
  public struct PaletteColorScheme : IComparable
  {
    /// <summary>
    /// Name of the scheme
    /// </summary>
    public string title;
    /// <summary>
    /// Image of the palette colors
    /// </summary>
    public Bitmap paletteColorsImage;
    /// <summary>
    /// Standard color for low saturation
    /// </summary>
    public Color standardSatLowColor;
    /// <summary>
    /// Standard color for high saturation
    /// </summary>
    public Color standardSatHighColor;
    /// <summary>
    /// Color scheme key (matches with key from scheme XML files)
    /// </summary>
    public int key;

    #region IComparable Members

    /// <summary>
    /// Compares two schemes
    /// </summary>
    /// <param name="obj">Object to compare to</param>
    /// <returns>-1, 0, 1</returns>
    /// <exception cref="ArgumentException">Argument was no PaletteColorScheme</exception>
    public int CompareTo(object obj)
    {
      try
      {
        PaletteColorScheme pcs = (PaletteColorScheme)obj;
        // The comparison uses only the key, so schemes with equal keys count as equal in sorted
        // collections.
        if (this.key < pcs.key)
        {
          return -1;
        }
        else if (this.key == pcs.key)
        {
          return 0;
        }
        else
        {
          return 1;
        }
      }
      catch
      {
        // Any failed cast, including a null argument, is reported as an ArgumentException.
        throw new ArgumentException();
      }
    }

    #endregion
  }
}
