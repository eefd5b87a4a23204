/*
 * Holds an emissivity value as a decimal and raises EmissivityChanged whenever that value actually
 * changes. It also supplies a table of common materials with typical emissivities. Controls such
 * as EmissivityCtrl subscribe to the event and write back through Value. Because the setter fires
 * only on a real change, a write that echoes the current value ends the round trip instead of
 * looping. The nested MaterialEmissivity struct pairs a language-lookup key with a float
 * emissivity and renders as "name (0.00)". The static Materials property builds a new list of
 * these entries each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
  /// <summary>
  /// A mutable reference type that overloads only the four ordering operators, so == and != still
  /// compare references, not values.
  /// </summary>
  public class Emissivity
  {
    /// <summary>
    /// Standard format with two decimals; for example, 0.95M renders as "0.95", with the decimal
    /// separator taken from the current culture.
    /// </summary>
    private const string defaultFormat = "F2";

    /// <summary>
    /// Starts at 0 when the parameterless constructor is used; no range is enforced anywhere in
    /// this class.
    /// </summary>
    private decimal emissivity;

    /// <summary>
    /// Raised only from the Value setter, and only when the new value differs from the stored one.
    /// </summary>
    public event EventHandler EmissivityChanged;

    public decimal Value
    {
      get
      {
        return emissivity;
      }

      set
      {
        // Assigning the same value raises no event, which stops a control that echoes the value
        // back from triggering its own handler again.
        if (emissivity != value)
        {
          emissivity = value;
          // Skips raising the event when nobody has subscribed.
          if (this.EmissivityChanged != null)
          {
            this.EmissivityChanged(this, new EventArgs());
          }
        }
      }
    }

    /// <summary>
    /// Returns a new instance with the same value and no subscribers, so changes to the copy notify
    /// nobody listening to the original.
    /// </summary>
    public Emissivity Clone
    {
      get
      {
        return new Emissivity(emissivity);
      }
    }

    public Emissivity()
    {
    }

    /// <summary>
    /// Goes through the Value setter, but a new object has no subscribers yet, so no event is
    /// raised; passing 0 leaves the field unchanged.
    /// </summary>
    public Emissivity(decimal fEmissivity)
      : this()
    {
      this.Value = fEmissivity;
    }

    /// <summary>
    /// Orders by Value; for example, new Emissivity(0.9M) &gt; new Emissivity(0.5M) is true.
    /// </summary>
    public static bool operator >(Emissivity op1, Emissivity op2)
    {
      return op1.Value > op2.Value;
    } 

    public static bool operator <(Emissivity op1, Emissivity op2)
    {
      return op1.Value < op2.Value;
    } 

    public static bool operator >=(Emissivity op1, Emissivity op2)
    {
      return op1.Value >= op2.Value;
    } 

    public static bool operator <=(Emissivity op1, Emissivity op2)
    {
      return op1.Value <= op2.Value;
    } 

    public override string ToString()
    {
      return this.ToString(defaultFormat);
    }

    /// <summary>
    /// Accepts any decimal standard or custom format string; for example, "F3" gives "0.950" for
    /// 0.95M.
    /// </summary>
    public string ToString(string format)
    {
      string s = string.Empty;
      // The empty catch means a format string that decimal.ToString rejects yields an empty string
      // instead of an exception.
      try
      {
        s = emissivity.ToString(format, CultureInfo.CurrentCulture);
      }
      catch
      {
      }
      return s;
    }

    /// <summary>
    /// Display entry for the material list; its two fields are private and read only by ToString.
    /// </summary>
    public struct MaterialEmissivity
    {
      private string MaterialID;
      private float Emissivity;

      public MaterialEmissivity(string materialID, float emissivity)
      {
        this.MaterialID = materialID;
        this.Emissivity = emissivity;
      }

      /// <summary>
      /// Produces the text LanguageLookup gives for MaterialID, a space, then the value in
      /// parentheses; for example, 0.05f gives " (0.05)" at the end. The "0.00" format uses the
      /// current culture, which EmissivityCtrl relies on when it parses the number back out of the
      /// parentheses.
      /// </summary>
      public override string ToString()
      {
        return LanguageLookup.GetString(this.MaterialID) + " (" + this.Emissivity.ToString("0.00") + ")";
      }
    }

    /// <summary>
    /// Builds and returns a new list on every read, so a caller may sort or edit it without
    /// affecting later callers; entries keep the order they are added in.
    /// </summary>
    public static List<MaterialEmissivity> Materials
    {
      get
      {
        List<MaterialEmissivity> List = new List<MaterialEmissivity>();
        // Each value is cast to float, and the "0.00" format in ToString rounds it back to the two
        // decimals written here.
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ALUMINUM_POLISHED", (float)0.05));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ALUMINUM_ROUGH_SURFACE", (float)0.07));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ALUMINUM_STRONGLY_OXIDIZED", (float)0.25));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ASBESTOS_BOARD", (float)0.96));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ASBESTOS_FABRIC", (float)0.78));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ASBESTOS_PAPER", (float)0.94));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ASBESTOS_SLATE", (float)0.96));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_BRASS_DULL_TARNISHED", (float)0.22));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_BRASS_POLISHED", (float)0.03));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_BRICK_COMMON", (float)0.85));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_BRICK_GLAZED_ROUGH", (float)0.85));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_BRICK_REFRACTORY_ROUGH", (float)0.94));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_BRONZE_POLISHED", (float)0.10));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_BRONZE_POROUS_ROUGH", (float)0.55));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_CARBON_PURIFIED", (float)0.80));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_CAST_IRON_POLISHED", (float)0.21));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_CAST_IRON_ROUGH_CASTING", (float)0.81));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_CHARCOAL_POWDERED", (float)0.96));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_CHROMIUM_POLISHED", (float)0.10));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_CLAY_FIRED", (float)0.91));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_CONCRETE", (float)0.92));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_COPPER_COMMERCIAL_BURNISHED", (float)0.07));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_COPPER_OXIDIZED", (float)0.65));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_COPPER_OXIDIZED_TO_BLACK", (float)0.88));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_COPPER_POLISHED", (float)0.02));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_COPPER_POLISHED_ANNEALED", (float)0.01));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ENAMEL", (float)0.90));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_FORMICA", (float)0.93));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_FROZEN_SOIL", (float)0.93));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_GLASS", (float)0.92));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_GLASS_FROSTED", (float)0.96));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_GOLD_POLISHED", (float)0.02));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ICE", (float)0.97));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_IRON_HOT_ROLLED", (float)0.77));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_IRON_OXIDIZED", (float)0.74));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_IRON_SHEET_GALVANIZED_BURNISHED", (float)0.23));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_IRON_SHEET_GALVANIZED_OXIDIZED", (float)0.28));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_IRON_SHINY_ETCHED", (float)0.16));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_IRON_WROUGHT_POLISHED", (float)0.28));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LACQUER_BAKELITE", (float)0.93));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LACQUER_BLACK_DULL", (float)0.97));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LACQUER_BLACK_SHINY", (float)0.87));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LACQUER_WHITE", (float)0.87));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LAMPBLACK", (float)0.96));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LEAD_GRAY", (float)0.28));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LEAD_OXIDIZED", (float)0.63));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LEAD_RED_POWDERED", (float)0.93));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_LEAD_SHINY", (float)0.08));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_MERCURY_PURE", (float)0.10));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_NICKEL_ON_CAST_IRON", (float)0.05));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_NICKEL_PURE_POLISHED", (float)0.05));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_PAINT_OIL_AVERAGE", (float)0.94));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_PAINT_SILVER_FINISH", (float)0.31));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_PAPER_BLACK_DULL", (float)0.94));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_PAPER_BLACK_SHINY", (float)0.90));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_PAPER_WHITE", (float)0.90));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_PLATINUM_PURE_POLISHED", (float)0.08));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_PORCELAIN_GLAZED", (float)0.92));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_QUARTZ", (float)0.93));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_RUBBER", (float)0.95));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_SHELLAC_BLACK_DULL", (float)0.91));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_SHELLAC_BLACK_SHINY", (float)0.82));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_SNOW", (float)0.80));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_STEEL_GALVANIZED", (float)0.28));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_STEEL_OXIDIZED_STRONGLY", (float)0.88));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_STEEL_ROLLED_FRESHLY", (float)0.24));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_STEEL_ROUGH_SURFACE", (float)0.96));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_STEEL_RUSTY_RED", (float)0.69));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_STEEL_SHEET_NICKEL_PLATED", (float)0.11));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_STEEL_SHEET_ROLLED", (float)0.56));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_STEEL_STAINLESS", (float)0.10));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_TAPE_ELECTRICAL", (float)0.95));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_TAR_PAPER", (float)0.92));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_TIN_BURNISHED", (float)0.05));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_TUNGSTEN", (float)0.05));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_WATER", (float)0.98));
        List.Add(new MaterialEmissivity("EMISSIVITY_TABLE_ZINC_SHEET", (float)0.20));
        return List;
      }
    }
  }
}
