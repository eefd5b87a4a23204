/*
 * Binds an emissivity spin box, a background-temperature spin box and a material picker to an
 * IEmissivity object, keeping view and model in sync both ways. Assigning EmissivityInterface
 * moves the change subscriptions from the old object to the new one, then refreshes the spin boxes
 * and the unit label. Model events flow into the spin boxes, and spin-box edits are written back
 * to the model. Background temperatures are shown in TemperatureUnit, so every refresh sets the
 * spin-box limits before the value. Choosing a material parses its emissivity out of the item text
 * and pushes it through the emissivity spin box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms; 
using System.Globalization;
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;

namespace Selmetra.Thermography.SmartView.Components
{
  public class EmissivityCtrl : UserControl, IUpdateableTranslation
  {
    /// <summary>
    /// Null whenever no interface is attached, so every caller checks for null first.
    /// </summary>
    private Temperature BackgroundTemp
    {
      get
      {
        if (this.EmissivityInterface == null) return null ;

        return this.EmissivityInterface.BackgroundTemp ;
      }
    }

    private Emissivity Emissivity
    { 
      get 
      {
        if (this.EmissivityInterface == null) return null ;

        return this.EmissivityInterface.Emissivity ; 
      }
    }

    /// <summary>
    /// True only while SetBackgroundTempSpinMinMax changes the spin-box limits.
    /// </summary>
    private bool ignoreBackgroundTempSpinChanges ;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEmissivity EmissivityInterface
    {
      get
      { 
        return this._emissivityInterface ;
      }

      set
      {
        // Must run before the field is replaced, because Emissivity and BackgroundTemp read
        // through the current interface. A new delegate for the same method and target matches the
        // one added earlier, so removal works.
        if (this.Emissivity != null)
        {
          this.Emissivity.EmissivityChanged -= new EventHandler(this.EmissivityChanged) ;
        }

        if (this.BackgroundTemp != null)
        {
          this.BackgroundTemp.TemperatureChanged -= new EventHandler(this.BackgroundTempChanged) ;
        }

        this._emissivityInterface = value ;

        if (this.Emissivity != null)
        {
          this.Emissivity.EmissivityChanged += new EventHandler(this.EmissivityChanged) ;
        }

        if (this.BackgroundTemp != null)
        {
          this.BackgroundTemp.TemperatureChanged += new EventHandler(this.BackgroundTempChanged) ;
        }

        // Limits are set before the value so that the clip in SetBackgroundTempSpinValue uses the
        // new object's range.
        this.SetEmissivitySpinValue() ;

        this.SetBackgroundTempSpinMinMax() ;
        this.SetBackgroundTempSpinValue() ;

        this.SetTemperatureUnitLabel() ;

        // With a null interface the inputs are disabled, since their handlers would have no model
        // to write to.
        this.backgroundTempSpinCtrl1.Enabled = EmissivityInterface != null ;
        this.emissivitySpinCtrl.Enabled = EmissivityInterface != null ;

        this.commonMaterialsComboBox.Enabled = EmissivityInterface != null;
      }
    }

    private IEmissivity _emissivityInterface ;

    private TemperatureUnit unit; 

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TemperatureUnit TemperatureUnit
    {
      get
      {
        return this.unit;
      }

      set
      {
        // Repeats the refresh done on attach so the limits, value and unit label all follow the
        // new unit.
        this.unit = value ;

        this.SetEmissivitySpinValue() ;

        this.SetBackgroundTempSpinMinMax() ;
        this.SetBackgroundTempSpinValue() ;

        this.SetTemperatureUnitLabel() ;
      }
    }
    
    private TemperatureRange BackgroundTempLimits
    { 
      get 
      {
        if (this.EmissivityInterface == null) return null ;
        return this.EmissivityInterface.BackgroundTempLimits ; 
      }
    }

    public EmissivityCtrl()
    {
      this.InitializeComponent() ;

      // Fills the labels and the material list at construction.
      this.UpdateTranslations(false) ;
    }

    public void UpdateTranslations(bool updateDynamicData)
    {
      this.backgroundTempLabel.Text = LanguageLookup.GetString("BACKGROUND_TEMP") + LanguageLookup.GetString("COLON") ;
      this.emissivityLabel.Text = LanguageLookup.GetString("EMISSIVITY") + LanguageLookup.GetString("COLON");

      // Items are rebuilt from a fresh Materials list, so material names follow the current
      // language.
      this.commonMaterialsComboBox.Items.Clear();
      foreach (Emissivity.MaterialEmissivity Material in Emissivity.Materials)
      {
        // Stores the display string itself; commonMaterialsComboBox_SelectedIndexChanged later
        // recovers the number from this text.
        this.commonMaterialsComboBox.Items.Add(Material.ToString());
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if(components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose( disposing );
    }

    private System.Windows.Forms.Label temperatureUnitLabel;
    private System.Windows.Forms.Label backgroundTempLabel;
    private System.Windows.Forms.Label emissivityLabel;
    private NumericUpDownWantsReturn emissivitySpinCtrl;
    private NumericUpDownWantsReturn backgroundTempSpinCtrl1;
    private System.ComponentModel.Container components = null;
    private System.Windows.Forms.ComboBox commonMaterialsComboBox;

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.temperatureUnitLabel = new System.Windows.Forms.Label();
      this.backgroundTempLabel = new System.Windows.Forms.Label();
      this.emissivityLabel = new System.Windows.Forms.Label();
      this.backgroundTempSpinCtrl1 = new NumericUpDownWantsReturn();
      this.emissivitySpinCtrl = new NumericUpDownWantsReturn();
      this.commonMaterialsComboBox = new System.Windows.Forms.ComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.backgroundTempSpinCtrl1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.emissivitySpinCtrl)).BeginInit();
      this.SuspendLayout();
      // 
      // temperatureUnitLabel
      // 
      this.temperatureUnitLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
      this.temperatureUnitLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.temperatureUnitLabel.Location = new System.Drawing.Point(96, 80);
      this.temperatureUnitLabel.Name = "temperatureUnitLabel";
      this.temperatureUnitLabel.Size = new System.Drawing.Size(24, 20);
      this.temperatureUnitLabel.TabIndex = 5;
      this.temperatureUnitLabel.Text = "°";
      this.temperatureUnitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // backgroundTempLabel
      // 
      this.backgroundTempLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.backgroundTempLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.backgroundTempLabel.Location = new System.Drawing.Point(0, 54);
      this.backgroundTempLabel.Name = "backgroundTempLabel";
      this.backgroundTempLabel.Size = new System.Drawing.Size(120, 16);
      this.backgroundTempLabel.TabIndex = 3;
      this.backgroundTempLabel.Text = "Background Temp:";
      this.backgroundTempLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      // 
      // emissivityLabel
      // 
      this.emissivityLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.emissivityLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
      this.emissivityLabel.Location = new System.Drawing.Point(0, -2);
      this.emissivityLabel.Name = "emissivityLabel";
      this.emissivityLabel.Size = new System.Drawing.Size(120, 16);
      this.emissivityLabel.TabIndex = 0;
      this.emissivityLabel.Text = "Emissivity:";
      this.emissivityLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
      // 
      // backgroundTempSpinCtrl1
      // 
      this.backgroundTempSpinCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
      this.backgroundTempSpinCtrl1.DecimalPlaces = 1;
      this.backgroundTempSpinCtrl1.Increment = new decimal(new int[] {
                                                                        1,
                                                                        0,
                                                                        0,
                                                                        65536});
      this.backgroundTempSpinCtrl1.Location = new System.Drawing.Point(0, 73);
      this.backgroundTempSpinCtrl1.Maximum = new decimal(new int[] {
                                                                     110,
                                                                     0,
                                                                     0,
                                                                     0});
      this.backgroundTempSpinCtrl1.Minimum = new decimal(new int[] {
                                                                     20,
                                                                     0,
                                                                     0,
                                                                     -2147483648});
      this.backgroundTempSpinCtrl1.Name = "backgroundTempSpinCtrl1";
      this.backgroundTempSpinCtrl1.Size = new System.Drawing.Size(94, 20);
      this.backgroundTempSpinCtrl1.TabIndex = 6;
      this.backgroundTempSpinCtrl1.ValueChanged += new System.EventHandler(this.backgroundTempSpinCtrl_ValueChanged);
      // 
      // emissivitySpinCtrl
      // 
      this.emissivitySpinCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
      this.emissivitySpinCtrl.DecimalPlaces = 2;
      this.emissivitySpinCtrl.Increment = new decimal(new int[] {
                                                                  1,
                                                                  0,
                                                                  0,
                                                                  131072});
      this.emissivitySpinCtrl.Location = new System.Drawing.Point(0, 22);
      this.emissivitySpinCtrl.Maximum = new decimal(new int[] {
                                                                1,
                                                                0,
                                                                0,
                                                                0});
      this.emissivitySpinCtrl.Minimum = new decimal(new int[] {
                                                                1,
                                                                0,
                                                                0,
                                                                131072});
      this.emissivitySpinCtrl.Name = "emissivitySpinCtrl";
      this.emissivitySpinCtrl.Size = new System.Drawing.Size(96, 20);
      this.emissivitySpinCtrl.TabIndex = 1;
      this.emissivitySpinCtrl.Value = new decimal(new int[] {
                                                              1,
                                                              0,
                                                              0,
                                                              131072});
      this.emissivitySpinCtrl.ValueChanged += new System.EventHandler(this.emissivitySpinCtrl_ValueChanged);
      // 
      // commonMaterialsComboBox
      // 
      this.commonMaterialsComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.None));
      this.commonMaterialsComboBox.DropDownWidth = 275;
      this.commonMaterialsComboBox.ItemHeight = 13;
      this.commonMaterialsComboBox.Location = new System.Drawing.Point(0, 22);
      this.commonMaterialsComboBox.MaxDropDownItems = 16;
      this.commonMaterialsComboBox.Name = "commonMaterialsComboBox";
      this.commonMaterialsComboBox.Size = new System.Drawing.Size(116, 21);
      this.commonMaterialsComboBox.TabIndex = 2;
      this.commonMaterialsComboBox.SelectedIndexChanged += new System.EventHandler(this.commonMaterialsComboBox_SelectedIndexChanged);
      // 
      // EmissivityCtrl
      // 
      this.Controls.Add(this.temperatureUnitLabel);
      this.Controls.Add(this.backgroundTempLabel);
      this.Controls.Add(this.emissivityLabel);
      this.Controls.Add(this.backgroundTempSpinCtrl1);
      this.Controls.Add(this.emissivitySpinCtrl);
      this.Controls.Add(this.commonMaterialsComboBox);
      this.Name = "EmissivityCtrl";
      this.Size = new System.Drawing.Size(120, 100);
      ((System.ComponentModel.ISupportInitialize)(this.backgroundTempSpinCtrl1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.emissivitySpinCtrl)).EndInit();
      this.ResumeLayout(false);

    }
    #endregion

    private void EmissivityChanged(object sender, EventArgs e)
    {
      this.SetEmissivitySpinValue() ;
    }

    private void BackgroundTempChanged(object sender, EventArgs e)
    {
      this.SetBackgroundTempSpinValue() ;
    }

    /// <summary>
    /// If the model already holds this value, its setter raises nothing, which ends the loop
    /// started by SetEmissivitySpinValue.
    /// </summary>
    private void emissivitySpinCtrl_ValueChanged(object sender, EventArgs e)
    {
      if (this.Emissivity != null)
      {
        this.Emissivity.Value = this.emissivitySpinCtrl.Value ;
      }
    }

    private void backgroundTempSpinCtrl_ValueChanged(object sender, EventArgs e)
    {
      if (!this.ignoreBackgroundTempSpinChanges && this.BackgroundTemp != null)
      {
        // The spin value is in the displayed unit, and SetAs stores it in that unit.
        this.BackgroundTemp.SetAs(this.TemperatureUnit, (double)this.backgroundTempSpinCtrl1.Value) ;
      }
    }

    private void commonMaterialsComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // SelectedItem is null when nothing is selected; IndexOf then throws inside the try, and the
      // value is left as it was.
      string Selected = (this.commonMaterialsComboBox.SelectedItem as string);
      try
      {
        // For an item "Name (0.92)", "(" is at index 5 so Start is 6, and ")" is at index 10 so
        // End becomes the length 4; Substring then gives "0.92".
        int Start = Selected.IndexOf("(", StringComparison.InvariantCultureIgnoreCase) + 1;
        int End = Selected.IndexOf(")", StringComparison.InvariantCultureIgnoreCase) - Start;

        string EmissivityString = Selected.Substring(Start, End);
        // A parse failure, or a value outside the spin-box bounds, throws and is swallowed by the
        // empty catch. A valid value raises ValueChanged, which writes it to the model.
        this.emissivitySpinCtrl.Value = decimal.Parse(EmissivityString, CultureInfo.CurrentCulture);
      }
      catch { }
      // Runs whether or not parsing succeeded.
      this.emissivitySpinCtrl.Focus();
    }

    private void SetEmissivitySpinValue()
    {
      if (this.Emissivity != null)
      {
        if (this.emissivitySpinCtrl.Value != this.Emissivity.Value)
        {
          // The value is clipped to Minimum and Maximum because NumericUpDown.Value throws for
          // values outside them. If clipping changes the value, ValueChanged writes the clipped
          // value back to the model.
          this.emissivitySpinCtrl.Value = ExtendedMath.Clip(this.Emissivity.Value, this.emissivitySpinCtrl.Minimum, this.emissivitySpinCtrl.Maximum) ;
        }
      }
    }

    private void SetBackgroundTempSpinValue()
    {
      if (this.BackgroundTemp != null)
      {
        decimal NewVal = ExtendedMath.Clip((decimal)this.BackgroundTemp.GetAs(this.TemperatureUnit), 
                                this.backgroundTempSpinCtrl1.Minimum, this.backgroundTempSpinCtrl1.Maximum) ;

        if (this.backgroundTempSpinCtrl1.Value != NewVal)
        {
          this.backgroundTempSpinCtrl1.Value = NewVal ;
        }
      }
    }

    private void SetBackgroundTempSpinMinMax()
    {
      if (this.BackgroundTempLimits != null)
      {
        // Changing Minimum or Maximum can make NumericUpDown move Value into the new range and
        // raise ValueChanged. The flag keeps that forced value from overwriting the model, and
        // SetBackgroundTempSpinValue runs afterwards to show the real value.
        this.ignoreBackgroundTempSpinChanges = true ;
        this.backgroundTempSpinCtrl1.Minimum = (decimal)this.BackgroundTempLimits.Min.GetAs(this.TemperatureUnit) ;
        this.backgroundTempSpinCtrl1.Maximum = (decimal)this.BackgroundTempLimits.Max.GetAs(this.TemperatureUnit) ;
        this.ignoreBackgroundTempSpinChanges = false ;
      }
    }

    private void SetTemperatureUnitLabel()
    {
      this.temperatureUnitLabel.Text = Temperature.GetUnitAbbreviation(this.TemperatureUnit) ;
    }
  }
}
