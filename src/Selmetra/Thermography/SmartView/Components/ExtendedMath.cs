using System;

namespace Selmetra.Thermography.SmartView.Components
{
  /// <summary>
  /// Static extended math functions.
  /// </summary>
  /// <remarks>
  /// Since this is a static class there is no need
  /// for IDisposable.
  /// </remarks>
  public class ExtendedMath
  {
    /// <summary>
    /// Available rounding modes.
    /// </summary>
    public enum RoundMode 
    { 
      /// <summary>
      /// Rounds to the nearest supporting value.
      /// </summary>
      Round, 
      
      /// <summary>
      /// Rounds to the next larger supporting value, unless value is supporting value.
      /// </summary>
      Ceil, 

      /// <summary>
      /// Rounds to the next smaller supporting value, unless value is supporting value.
      /// </summary>
      Floor, 

      /// <summary>
      /// Rounds to the next smaller supporting value.
      /// </summary>
      Small, 

      /// <summary>
      /// Rounds to the next larger supporting value.
      /// </summary>
      Large
    };

    /// <summary>
    /// Preset of useable digits.
    /// </summary>
    public static readonly double[] DefaultDigits = new double[] { 1, 2, 5 };

    /// <summary>
    /// Array that contains all possible numbers 1..9.
    /// </summary>
    public static readonly double[] AnyDigit = new double[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 };
    private ExtendedMath()
    {
    }

    /// <summary>
    /// Make value a rounded nice number.
    /// </summary>
    /// <param name="originalValue">Original value to be rounded.</param>
    /// <returns>Rounded value approximating the original.</returns>
    public static double MakeNiceNumber(double originalValue)
    {
      return MakeNiceNumber(originalValue, DefaultDigits);
    }

    /// <summary>
    /// Make value a rounded nice number.
    /// </summary>
    /// <param name="originalValue">Original value to be rounded.</param>
    /// <param name="usableDigits">Next usable value.</param>
    /// <returns>Rounded value approximating the original.</returns>
    public static double MakeNiceNumber(double originalValue, double[] usableDigits)
    {
      return MakeNiceNumber(originalValue, usableDigits, _cDefaultMode);
    }

    /// <summary>
    /// Make value a rounded nice number.
    /// </summary>
    /// <param name="originalValue">Original value to be rounded.</param>
    /// <param name="mode">Rounding mode to be used.</param>
    /// <returns>Rounded value approximating the original.</returns>
    public static double MakeNiceNumber(double originalValue, RoundMode mode)
    {
      return MakeNiceNumber(originalValue, DefaultDigits, mode);
    }

    /// <summary>
    /// Make value a rounded nice number.
    /// </summary>
    /// <param name="originalValue">Original value to be rounded.</param>
    /// <param name="usableDigits">Next usable value.</param>
    /// <param name="mode">Rounding mode to be used.</param>
    /// <returns>Rounded value approximating the original.</returns>
    public static double MakeNiceNumber(double originalValue, double[] usableDigits, RoundMode mode)
    {
      // The candidate table is the usable digits framed by the largest digit divided by ten and
      // the smallest digit times ten, so every normalised value in [1, 10) has a neighbour below
      // and above. With the default digits it is 0.5, 1, 2, 5, 10.
      double[] d = new double[usableDigits.Length + 2];
      double sign = ((originalValue < 0) ? (-1) : (1));
      d[0] = usableDigits[usableDigits.Length - 1] / 10;
      for (int i = 0; i < usableDigits.Length; i++)
        d[i + 1] = usableDigits[i];
      d[usableDigits.Length + 1] = usableDigits[0] * 10;
      originalValue = Math.Abs(originalValue);
      if (originalValue > 0.0)
      {
        // Scales the magnitude into [1, 10). For example, 347 gives exp 2, a scaling factor of 100
        // and a normalised value of 3.47.
        int exp = (int)Math.Floor(Math.Log10(originalValue));
        double scalingFactor = Math.Pow(10, exp);
        originalValue /= scalingFactor;
        switch (mode)
        {
          case RoundMode.Round:
            {
              for (int i = 0; i < (d.Length - 1); ++i)
              {
                // Each midpoint between neighbours decides the result. With the default digits,
                // 3.47 is at or above the pivot 1.5 and below the pivot 3.5, so it rounds to 2 and
                // 347 becomes 200.
                double pivot = (d[i] + d[i + 1]) / 2;
                if (originalValue < pivot)
                  return d[i] * scalingFactor * sign;
              }
              return d[d.Length - 1] * scalingFactor * sign;
            }
          case RoundMode.Small:
            {
              // The loop reads d[i + 1]. It relies on returning before i reaches the last index,
              // and that only holds while the normalised value is below the last table entry.
              for (int i = 0; i < d.Length; ++i)
                if (originalValue < d[i + 1])
                  return d[i] * scalingFactor * sign;
              return d[d.Length - 1] * scalingFactor * sign;
            }
          case RoundMode.Large:
            {
              for (int i = 0; i < d.Length; ++i)
                if (originalValue < d[i + 1])
                  return d[i + 1] * scalingFactor * sign;
              return d[d.Length - 1] * scalingFactor * sign;
            }
          case RoundMode.Ceil:
            {
              for (int i = 0; i < d.Length; ++i)
                if (originalValue < d[i + 1])
                {
                  // For negative input the magnitude is rounded the opposite way, so the signed
                  // result still moves toward positive infinity.
                  if (sign > 0)
                    return d[i + 1] * scalingFactor * sign;
                  else
                    return d[i] * scalingFactor * sign;
                }
                else if (originalValue == d[i + 1])
                {
                  return d[i + 1] * scalingFactor * sign;
                }
              return d[d.Length - 1] * scalingFactor * sign;
            }
          case RoundMode.Floor:
            {
              for (int i = 0; i < d.Length; ++i)
                if (originalValue < d[i + 1])
                {
                  // For negative input the magnitude is rounded up, so the signed result still
                  // moves toward negative infinity.
                  if (sign > 0)
                    return d[i] * scalingFactor * sign;
                  else
                    return d[i + 1] * scalingFactor * sign;
                }
                else if (originalValue == d[i + 1])
                {
                  return d[i + 1] * scalingFactor * sign;
                }
              return d[d.Length - 1] * scalingFactor * sign;
            }
        }
      }
      // Zero skips the scaling, because Log10(0) is negative infinity. Zero is returned unchanged.
      // A negative value that fails the test above would be returned as its absolute value.
      return originalValue;
    }

    /// <summary>
    /// Clip value to the defined range.
    /// </summary>
    /// <param name="originalValue">Original value to be clipped.</param>
    /// <param name="min">Minimum allowed value.</param>
    /// <param name="max">Maximum allowed value.</param>
    /// <returns>Clipped value.</returns>
    public static double Clip(double originalValue, double min, double max)
    {
      // When min is greater than max, the result is always max.
      return Math.Min(Math.Max(originalValue, min), max);
    }

    /// <summary>
    /// Clip value to the defined range.
    /// </summary>
    /// <param name="originalValue">Original value to be clipped.</param>
    /// <param name="min">Minimum allowed value.</param>
    /// <param name="max">Maximum allowed value.</param>
    /// <returns>Clipped value.</returns>
    public static decimal Clip(decimal originalValue, decimal min, decimal max)
    {
      return Math.Min(Math.Max(originalValue, min), max);
    }

    /// <summary>
    /// Clip value to the defined range.
    /// </summary>
    /// <param name="originalValue">Original value to be clipped.</param>
    /// <param name="min">Minimum allowed value.</param>
    /// <param name="max">Maximum allowed value.</param>
    /// <returns>Clipped value.</returns>
    public static float Clip(float originalValue, float min, float max)
    {
      return Math.Min(Math.Max(originalValue, min), max);
    }

    /// <summary>
    /// Clip value to the defined range.
    /// </summary>
    /// <param name="originalValue">Original value to be clipped.</param>
    /// <param name="min">Minimum allowed value.</param>
    /// <param name="max">Maximum allowed value.</param>
    /// <returns>Clipped value.</returns>
    public static int Clip(int originalValue, int min, int max)
    {
      return Math.Min(Math.Max(originalValue, min), max);
    }

    /// <summary>
    /// Clip value to the defined range.
    /// </summary>
    /// <param name="originalValue">Original value to be clipped.</param>
    /// <param name="min">Minimum allowed value.</param>
    /// <param name="max">Maximum allowed value.</param>
    /// <returns>Clipped value.</returns>
    public static short Clip(short originalValue, short min, short max)
    {
      return Math.Min(Math.Max(originalValue, min), max);
    }

    /// <summary>
    /// This mode is used by the overloads that take no mode.
    /// </summary>
    private static readonly RoundMode _cDefaultMode = RoundMode.Round;
  }
}
