namespace Selmetra.Thermography.SmartView.Components
{
  using System;
  using System.Windows.Forms;

  using Selmetra.Thermography.IRAccess;
  using Selmetra.Thermography.IRAccess.Language;

  /// <summary>
  /// Marker point properties
  /// </summary>
  public class MarkerPointProperties : MarkerRadiometricProperties
  {
    #region Fields (3)

    private CheckBox displayTemperatureCheckBox;
    /// <summary>
    /// Handle resources
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private CheckBox refPointCheckBox;

    #endregion Fields

    #region Constructors (2)

    /// <summary>
    /// Initializes a new instance of the MarkerPointProperties class.
    /// </summary>
    public MarkerPointProperties()
      : base()
    {
      // The check boxes exist only after InitializeComponent, so it must run before the marker
      // checks below.
      InitializeComponent();
      // Set this up as a MarkerPoint if able
      MarkerRadiometric mr = MarkerBeingEdited as MarkerRadiometric;
      if (mr != null)
      {
        if (mr.TempRange == null)
        {
          displayTemperatureCheckBox.Enabled = false;
        }
        // If this is a reference marker, set checkbox to reflect this
        IMarkers im = mr.ParentImage as IMarkers;
        if (im != null)
        {
          // This is reference equality: the box is ticked only when the image's delta-T reference
          // is this exact marker object.
          if (MarkerBeingEdited == im.DeltaTRefMarker)
          {
            // Ticking the box raises refPointCheckBox_CheckedChanged, which assigns the same
            // reference again and refreshes every point label.
            refPointCheckBox.Checked = true;
          }
        }
      }
    }

    /// <summary>
    /// Initializes a new instance of the MarkerPointProperties class.
    /// </summary>
    /// <param name="unit">Temperature unit</param>
    public MarkerPointProperties(TemperatureUnit unit, bool supportEmissivityChanges)
      : this()
    {
      // These are set after this() has run, so the constructor's checks above do not see the unit
      // or the emissivity flag.
      this.TemperatureUnit = unit;
      this.MarkerSupportsEmissivityChanges = supportEmissivityChanges;
    }

    #endregion Constructors

    #region Methods (9)

    // Public Methods (1) 

    /// <summary>
    /// Update language translations
    /// </summary>
    /// <param name="updateDynamicData">Also update dynamic data (e.g. min, avg and max analysis rectangle temperatures)</param>
    public override void UpdateTranslations(bool updateDynamicData)
    {
      base.UpdateTranslations(updateDynamicData);

      this.annotationsTab.Text = LanguageLookup.GetString("ANNOTATIONS");
      this.displayTemperatureCheckBox.Text = LanguageLookup.GetString("TEMPERATURE");
      this.refPointCheckBox.Text = LanguageLookup.GetString("REFERENCE_MARKER");

      // Set this up as a MarkerPoint if able
      MarkerRadiometric mr = MarkerBeingEdited as MarkerRadiometric;
      if (mr != null)
      {
        if (mr.TempRange == null)
        {
          displayTemperatureCheckBox.Enabled = false;
        }
        // If this is a reference marker, set checkbox to reflect this
        IMarkers im = mr.ParentImage as IMarkers;
        if (im != null)
        {
          if (MarkerBeingEdited == im.DeltaTRefMarker)
          {
            refPointCheckBox.Checked = true;
          }
        }
      }
    }

    // Protected Methods (2) 

    /// <summary>
    /// Clean up any resources being used
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Called when the marker has been changed, use this to put the marker properties on the GUI
    /// </summary>
    protected override void OnMarkerChanged()
    {
      base.OnMarkerChanged();
      MarkerPoint point = MarkerBeingEdited as MarkerPoint;
      // Setting Checked raises displayTemperatureCheckBox_CheckedChanged, which writes the same
      // value back to the marker.
      this.displayTemperatureCheckBox.Checked = point.DisplayTemperatureOnLabel;

      // If temperature unit is not in Camera ranges, no sense to allow displaying temperatures
      bool enabled = this.TemperatureUnit != TemperatureUnit.LEVEL_SPAN;
      if (enabled == false)
      {
        // With LEVEL_SPAN the box is both unticked and disabled; unticking it goes through the
        // handler and clears DisplayTemperatureOnLabel on the marker.
        this.displayTemperatureCheckBox.Enabled = this.displayTemperatureCheckBox.Checked = enabled;
      }
    }

    /// <summary>
    /// Check box changed event handler
    /// </summary>
    /// <param name="sender">Event sender</param>
    /// <param name="e">EventArgs</param>
    private void displayTemperatureCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      (MarkerBeingEdited as MarkerPoint).DisplayTemperatureOnLabel = displayTemperatureCheckBox.Checked;
    }

    private void refPointCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      // Set reference marker point
      MarkerRadiometric markerRef = MarkerBeingEdited as MarkerRadiometric;
      if (markerRef == null)
      {
        return;
      }

      IMarkers im = markerRef.ParentImage as IMarkers;
      if (im == null)
      {
        return;
      }

      if (refPointCheckBox.Checked)
      {
        // An image holds only one delta-T reference, so ticking this box replaces any previous
        // reference marker.
        im.DeltaTRefMarker = MarkerBeingEdited;
        // Every point label can show a difference to the reference, so all point labels are
        // rebuilt, not only this one.
        this.ResetLabels(im);
      }
      else
      {
        im.DeltaTRefMarker = null;
        this.ResetLabels(im);
      }
    }

    /// <summary>
    /// Loops through markers and sets new DeltaT Reference annotations
    /// </summary>
    /// <param name="im"></param>
    private void ResetLabels(IMarkers im)
    {
      if (im != null)
      {
        foreach (Marker m in im.Markers)
        {
          MarkerPoint mp = m as MarkerPoint;
          if (mp != null)
          {
            // The value is assigned to itself only to run the property setter, so each point
            // rebuilds its label against the new reference.
            mp.DisplayTemperatureOnLabel = mp.DisplayTemperatureOnLabel;
          }
        }
      }
    }

    protected override void OnOK()
    {
      MarkerPoint mp = this.MarkerBeingEdited as MarkerPoint;
      MarkerPoint cloneMp = this.CloneMarker as MarkerPoint;

      // CloneMarker holds the values from when the dialog opened; the default for new points is
      // stored only if the user changed the setting.
      if (mp.DisplayTemperatureOnLabel != cloneMp.DisplayTemperatureOnLabel)
      {
        Selmetra.Thermography.SmartView.Components.Properties.Settings.Default.DisplayPointTempOnMarkerLabel = mp.DisplayTemperatureOnLabel;
      }

      base.OnOK();


    }

    private void MarkerPointProperties_Load(object sender, EventArgs e)
    {
      // This runs again on Load to repeat the constructor's checks, once MarkerBeingEdited is
      // known.
      this.UpdateTranslations(false);
    }

    /// <summary>
    /// This method is required for Windows Forms designer support.
    /// Do not change the method contents inside the source code editor.
    /// The Forms designer might need to load this method.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MarkerPointProperties));
      this.displayTemperatureCheckBox = new System.Windows.Forms.CheckBox();
      this.refPointCheckBox = new System.Windows.Forms.CheckBox();
      this.emissivityPage.SuspendLayout();
      this.annotationsTab.SuspendLayout();
      this.labelGroup.SuspendLayout();
      this.SuspendLayout();
      // 
      // emissivityPage
      // 
      resources.ApplyResources(this.emissivityPage, "emissivityPage");
      // 
      // emissivityCtrl
      // 
      resources.ApplyResources(this.emissivityCtrl, "emissivityCtrl");
      // 
      // annotationsTab
      // 
      resources.ApplyResources(this.annotationsTab, "tabCtrl");
      // 
      // labelPlacementGroupBox
      // 
      resources.ApplyResources(this.labelPlacementGroupBox, "labelPlacementGroupBox");
      // 
      // labelGroup
      // 
      this.labelGroup.Controls.Add(this.displayTemperatureCheckBox);
      resources.ApplyResources(this.labelGroup, "labelGroup");
      this.labelGroup.Controls.SetChildIndex(this.displayTemperatureCheckBox, 0);
      this.labelGroup.Controls.Add(this.refPointCheckBox);
      resources.ApplyResources(this.labelGroup, "labelGroup");
      this.labelGroup.Controls.SetChildIndex(this.refPointCheckBox, 1);
      // 
      // colorGroupBox
      // 
      resources.ApplyResources(this.colorGroupBox, "ColorGroupBox");
      // 
      // displayTemperatureCheckBox
      // 
      resources.ApplyResources(this.displayTemperatureCheckBox, "displayTemperatureCheckBox");
      this.displayTemperatureCheckBox.Name = "displayTemperatureCheckBox";
      this.displayTemperatureCheckBox.CheckedChanged += new System.EventHandler(this.displayTemperatureCheckBox_CheckedChanged);
      // 
      // refPointCheckBox
      // 
      resources.ApplyResources(this.displayTemperatureCheckBox, "refPointCheckBox");
      this.refPointCheckBox.Location = new System.Drawing.Point(106, 24);
      this.refPointCheckBox.Name = "refPointCheckBox";
      this.refPointCheckBox.Size = new System.Drawing.Size(132, 24);
      this.refPointCheckBox.Text = "Reference Point";
      this.refPointCheckBox.CheckedChanged += new System.EventHandler(this.refPointCheckBox_CheckedChanged);
      // 
      // MarkerPointProperties
      // 
      resources.ApplyResources(this, "$this");
      this.Name = "MarkerPointProperties";
      this.Load += new System.EventHandler(this.MarkerPointProperties_Load);
      this.emissivityPage.ResumeLayout(false);
      this.annotationsTab.ResumeLayout(false);
      this.labelGroup.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Methods
  }
}
