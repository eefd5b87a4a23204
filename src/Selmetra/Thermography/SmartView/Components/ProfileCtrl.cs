/*
 * Displays the temperature data of one thermal image as a chart: a line, X or Y profile along each
 * line marker, a histogram of pixel temperatures, a 3D temperature surface, or a per-frame trend
 * of chosen marker statistics, with a value grid beside it. Assigning IsiImage splits the image
 * into its marker, histogram, palette and fusion interfaces, subscribes to their events and fills
 * the view selector. Those events then call LoadChartParameters, which picks a loader by
 * ChartType, while trend charts go through LoadTrendGraph. The chosen chart and the surface camera
 * are kept as XML in the image's GraphConfiguration string: ImportGraphConfiguration reads it and
 * ExportGraphConfiguration rewrites it whole. The static GetImage builds a hidden instance of the
 * control to render a chart into a bitmap for export.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Xml;
using System.Linq;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;
using Selmetra.Thermography.Utils;
using Nevron.Chart;
using Nevron.Chart.WinForm;
using Nevron.GraphicsCore;
using System.Drawing.Drawing2D;

namespace Selmetra.Thermography.SmartView.Components {
    /// <summary>
    /// Implements IUpdateableTranslation through UpdateTranslations. All chart state (selected
    /// type, camera, bins, trend selection, frame index) lives in instance fields, so each control
    /// shows one image at a time.
    /// </summary>
    public class ProfileCtrl : UserControl, IUpdateableTranslation {
        /// <summary>
        /// The integer values are persisted: SelectedGraph stores (int)ChartType and the export
        /// loop writes one Configuration per value from 0 up to Surface. Reordering or inserting
        /// members changes how configurations that are already stored are read back.
        /// </summary>
        public enum ChartTypes {
            LineProfile, XProfile, YProfile, Histogram, Surface, Trend
        };

        /// <summary>
        /// One histogram bucket. RecalculateHistogramBins gives each bucket an equal share of
        /// XAxisRange as Range and sets Count to the number of in-range pixel values that fall
        /// inside it.
        /// </summary>
        private class HistogramBin {
            public TemperatureRange Range { get; set; }
            public int Count { get; set; }
        }

        /// <summary>
        /// Identifies one marker for trending by name, index in file and marker type.
        /// markerStatistics maps each statistic this marker offers to whether it is trended, and
        /// each true entry becomes one data row and one line series. The class is round-tripped by
        /// ExportTrendGraphConfiguration and ImportTrendGraphConfiguration.
        /// </summary>
        public class TrendMarker {
            public string name;
            public int indexInFile;
            public IR_MARKER_TYPE markerType;
            public Dictionary<MarkerStatisticType, bool> markerStatistics;
        }

        /// <summary>
        /// RGB key that marks a transparent pixel. IsTransparent compares only R, G and B against
        /// it. The triangulated surface loader also skips points whose colour has these same RGB
        /// values.
        /// </summary>
        private static Color transparentPixel = Color.FromArgb(0, 8, 4, 8);
        /// <summary>
        /// Maps a combo box item index to the chart type it selects. The IsiImage setter writes an
        /// entry each time it adds an item, so key i belongs to Items[i]. Every lookup reads it by
        /// SelectedIndex.
        /// </summary>
        private readonly Dictionary<int, ChartTypes> graphDisplayComboBoxMapping = new Dictionary<int, ChartTypes>(0);

        private readonly System.ComponentModel.Container components;
        private HistogramBin[] _bins;
        private IHistogram _histogramInterface;
        private Palette _paletteInterface;
        private MenuItem copyGraphMenuItem;
        private NProjection currentProjection;
        private IFusion fusion;
        private ContextMenu graphContextMenu;
        private ComboBox graphDisplayComboBox;
        private Label graphViewLabel;
        private IsiImage image;
        private DataGridView markerDataGridView;
        private IMarkers markersInterface;
        private Panel panel1;
        private NChartControl profileChartControl;
        private Button refreshDataGridButton;
        private SplitContainer splitContainer;
        private TemperatureUnit unit;
        private PictureBox verticalDividerPictureBox1;
        private PictureBox verticalDividerPictureBox2;
        /// <summary>
        /// Nullable so that the ChartType getter can treat null as "not yet read" and import it
        /// from the image's stored configuration. It starts as LineProfile, so that import path
        /// runs only after the field has been set to null.
        /// </summary>
        private ChartTypes? chartType = ChartTypes.LineProfile;
        /// <summary>
        /// Frame whose sensor temperatures feed every profile, grid, histogram and surface query.
        /// The CurrentFrameIndex setter reloads the chart when the value changes and the control is
        /// visible.
        /// </summary>
        private int currentFrameIndex;
        /// <summary>
        /// Used as the surface floor texture when the fusion interface returns no visible-light
        /// image. Dispose disposes whatever bitmap is held here, so a bitmap assigned through
        /// CurrentFrameBackgroundImage becomes the control's to release.
        /// </summary>
        private Bitmap currentFrameBackgroundImage;

        /// <summary>
        /// Element and attribute names of the stored graph configuration XML. Import searches for
        /// exactly these strings, so changing any of them makes configurations that are already
        /// stored unreadable.
        /// </summary>
        private string persistentAttribute_Parameter = "Parameter";

        private string persistentAttribute_Parameter_Elevation = "Elevation";

        private string persistentAttribute_Parameter_PerspectiveAngle = "PerspectiveAngle";
        private string persistentAttribute_Parameter_Rotation = "Rotation";
        private string persistentAttribute_Parameter_ViewerRotation = "ViewerRotation";
        private string persistentAttribute_Parameter_XDepth = "XDepth";
        private string persistentAttribute_Parameter_YDepth = "YDepth";
        private string persistentAttribute_TypeName = "TypeName";
        private string persistentProperty_Configuration = "Configuration";
        private string persistentProperty_GraphConfiguration = "GraphConfiguration";
        private string persistentProperty_Projection = "Projection";
        private string persistentProperty_SelectedGraph = "SelectedGraph";

        /// <summary>
        /// Names for the trend marker XML, nested as TrendMarkers / Marker / (MarkerName,
        /// MarkerType, IndexInFile, MarkerStatistics / MarkerStatistic / (Key, Value)).
        /// </summary>
        private string persistentProperty_TrendMarkers = "TrendMarkers";
        private string persistentProperty_Marker = "Marker";
        private string persistentProperty_IndexInFile = "IndexInFile";
        private string persistentProperty_MarkerType = "MarkerType";
        private string persistentProperty_MarkerName = "MarkerName";

        private string persistentProperty_MarkerStatistics = "MarkerStatistics";
        private string persistentProperty_MarkerStatistic = "MarkerStatistic";
        private string persistentProperty_Key = "Key";
        private string persistentProperty_Value = "Value";

        /// <summary>
        /// UpdateTranslations must run after InitializeComponent because it writes captions into
        /// the controls that InitializeComponent creates.
        /// </summary>
        public ProfileCtrl() {
            InitializeComponent();
            UpdateTranslations(false);

            this.DoubleBuffered = true;
        }

        /// <summary>
        /// Replaces the designer captions of the copy menu item, the view label and the two trend
        /// buttons with looked-up strings. The combo box entries are translated separately when the
        /// IsiImage setter adds them.
        /// </summary>
        public void UpdateTranslations(bool updateDynamicData) {
            copyGraphMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_COPY");
            graphViewLabel.Text = LanguageLookup.GetString("VIEW");
            selectTrendMarkersButton.Text = LanguageLookup.GetString("START_TREND_ANALYSIS");
            refreshGraphButton.Text = LanguageLookup.GetString("REFRESH_TREND_GRAPH");
        }

        #region IDisposable Members
        /// <summary>
        /// Releases the chart and detaches from every source whose events this control handles.
        /// Setting Fusion, MarkersInterface, HistogramInterface and PaletteInterface to null goes
        /// through their setters, which unsubscribe the handlers, so the image objects no longer
        /// hold references to this control.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                // The chart's chart collection is cleared before the control is disposed, and the
                // field is nulled so later handlers that test it for null return early.
                if (profileChartControl != null) {
                    profileChartControl.Charts.Clear();
                    profileChartControl.Dispose();
                    profileChartControl = null;
                }
                if (components != null) {
                    components.Dispose();
                }
                // The IsiImageChanged handler is removed before the image reference is dropped. A
                // removed handler compares equal to the one that was added because both wrap the
                // same method on this instance.
                if(image != null) {
                    image.IsiImageChanged -= new EventHandler(IsiImage_IsiImageChanged);
                }
                image = null;
                Fusion = null;
                MarkersInterface = null;
                HistogramInterface = null;
                PaletteInterface = null;
                profileChartControl = null;
                markerDataGridView = null;
                // The background bitmap is disposed here even though it came from a caller. See
                // the field for that ownership rule.
                if (currentFrameBackgroundImage != null) {
                    currentFrameBackgroundImage.Dispose();
                    currentFrameBackgroundImage = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Designer layout. Panel1 of the split container holds the chart and a divider. Panel2
        /// holds the view combo box, the grid inside panel1, the refresh buttons and the two trend
        /// buttons. The chart's AutoRefresh is off, so every loader must call Refresh itself. The
        /// saved chart State is loaded inside try/catch so that a missing resource leaves the chart
        /// at its defaults.
        /// </summary>
        private void InitializeComponent() {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfileCtrl));
            graphContextMenu = new ContextMenu();
            copyGraphMenuItem = new MenuItem();
            graphDisplayComboBox = new ComboBox();
            graphViewLabel = new Label();
            profileChartControl = new NChartControl();
            splitContainer = new SplitContainer();
            verticalDividerPictureBox2 = new PictureBox();
            selectTrendMarkersButton = new Button();
            panel1 = new Panel();
            markerDataGridView = new DataGridView();
            verticalDividerPictureBox1 = new PictureBox();
            refreshDataGridButton = new Button();
            refreshGraphButton = new Button();
            ((ISupportInitialize)(splitContainer)).BeginInit();
            splitContainer.Panel1.SuspendLayout();
            splitContainer.Panel2.SuspendLayout();
            splitContainer.SuspendLayout();
            ((ISupportInitialize)(verticalDividerPictureBox2)).BeginInit();
            panel1.SuspendLayout();
            ((ISupportInitialize)(markerDataGridView)).BeginInit();
            ((ISupportInitialize)(verticalDividerPictureBox1)).BeginInit();
            SuspendLayout();
            // 
            // graphContextMenu
            // 
            graphContextMenu.MenuItems.AddRange(new MenuItem[] {
            copyGraphMenuItem});
            // 
            // copyGraphMenuItem
            // 
            copyGraphMenuItem.Index = 0;
            copyGraphMenuItem.Text = "Copy(&C)";
            copyGraphMenuItem.Click += new System.EventHandler(copyGraphMenuItem_Click);
            // 
            // graphDisplayComboBox
            // 
            graphDisplayComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            graphDisplayComboBox.Location = new System.Drawing.Point(8, 51);
            graphDisplayComboBox.MaxDropDownItems = 5;
            graphDisplayComboBox.Name = "graphDisplayComboBox";
            graphDisplayComboBox.Size = new System.Drawing.Size(116, 21);
            graphDisplayComboBox.TabIndex = 6;
            graphDisplayComboBox.SelectedValueChanged += new System.EventHandler(graphDisplayComboBox_SelectedValueChanged);
            // 
            // graphViewLabel
            // 
            graphViewLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            graphViewLabel.ImeMode = ImeMode.NoControl;
            graphViewLabel.Location = new System.Drawing.Point(43, 5);
            graphViewLabel.Name = "graphViewLabel";
            graphViewLabel.Size = new System.Drawing.Size(66, 31);
            graphViewLabel.TabIndex = 5;
            graphViewLabel.Text = "View";
            graphViewLabel.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // profileChartControl
            // 
            profileChartControl.AutoRefresh = false;
            profileChartControl.BackColor = System.Drawing.SystemColors.Control;
            profileChartControl.ContextMenu = graphContextMenu;
            profileChartControl.InputKeys = new Keys[0];
            profileChartControl.Location = new System.Drawing.Point(0, 21);
            profileChartControl.Name = "profileChartControl";
            profileChartControl.Size = new System.Drawing.Size(573, 424);
            try {
                profileChartControl.State = ((NState)(resources.GetObject("profileChartControl.State")));
            }
            catch {
            }
            profileChartControl.TabIndex = 0;
            // 
            // splitContainer
            // 
            splitContainer.Dock = DockStyle.Fill;
            splitContainer.Location = new System.Drawing.Point(0, 0);
            splitContainer.Name = "splitContainer";
            // 
            // splitContainer.Panel1
            // 
            splitContainer.Panel1.Controls.Add(verticalDividerPictureBox2);
            splitContainer.Panel1.Controls.Add(profileChartControl);
            splitContainer.Panel1.Resize += new System.EventHandler(splitContainer_Panel1_Resize);
            // 
            // splitContainer.Panel2
            // 
            splitContainer.Panel2.Controls.Add(refreshGraphButton);
            splitContainer.Panel2.Controls.Add(panel1);
            splitContainer.Panel2.Controls.Add(verticalDividerPictureBox1);
            splitContainer.Panel2.Controls.Add(refreshDataGridButton);
            splitContainer.Panel2.Controls.Add(graphDisplayComboBox);
            splitContainer.Panel2.Controls.Add(graphViewLabel);
            splitContainer.Size = new System.Drawing.Size(714, 450);
            splitContainer.SplitterDistance = 583;
            splitContainer.TabIndex = 8;
            // 
            // verticalDividerPictureBox2
            // 
            verticalDividerPictureBox2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Right)));
            verticalDividerPictureBox2.BackColor = System.Drawing.SystemColors.ControlDark;
            verticalDividerPictureBox2.ImeMode = ImeMode.NoControl;
            verticalDividerPictureBox2.Location = new System.Drawing.Point(579, 4);
            verticalDividerPictureBox2.Name = "verticalDividerPictureBox2";
            verticalDividerPictureBox2.Size = new System.Drawing.Size(2, 443);
            verticalDividerPictureBox2.TabIndex = 15;
            verticalDividerPictureBox2.TabStop = false;
            // 
            // selectTrendMarkersButton
            // 
            selectTrendMarkersButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            selectTrendMarkersButton.Location = new System.Drawing.Point(49, 255);
            selectTrendMarkersButton.Name = "selectTrendMarkersButton";
            selectTrendMarkersButton.Size = new System.Drawing.Size(64, 53);
            selectTrendMarkersButton.TabIndex = 16;
            selectTrendMarkersButton.Text = "Select Trend Markers";
            selectTrendMarkersButton.UseVisualStyleBackColor = true;
            selectTrendMarkersButton.Click += new System.EventHandler(selectTrendMarkersButton_Click);
            // 
            // panel1
            // 
            panel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            panel1.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel1.Controls.Add(selectTrendMarkersButton);
            panel1.Controls.Add(markerDataGridView);
            panel1.Location = new System.Drawing.Point(8, 78);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(116, 334);
            panel1.TabIndex = 15;
            // 
            // markerDataGridView
            // 
            markerDataGridView.AllowUserToAddRows = false;
            markerDataGridView.AllowUserToDeleteRows = false;
            markerDataGridView.AllowUserToResizeColumns = false;
            markerDataGridView.AllowUserToResizeRows = false;
            markerDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            markerDataGridView.Dock = DockStyle.Fill;
            markerDataGridView.EditMode = DataGridViewEditMode.EditProgrammatically;
            markerDataGridView.ImeMode = ImeMode.NoControl;
            markerDataGridView.Location = new System.Drawing.Point(0, 0);
            markerDataGridView.Name = "markerDataGridView";
            markerDataGridView.ReadOnly = true;
            markerDataGridView.RowHeadersWidth = 20;
            markerDataGridView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            markerDataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            markerDataGridView.ShowEditingIcon = false;
            markerDataGridView.Size = new System.Drawing.Size(116, 334);
            markerDataGridView.TabIndex = 8;
            markerDataGridView.SortCompare += new DataGridViewSortCompareEventHandler(markerDataGridView_SortCompare);
            markerDataGridView.SizeChanged += new System.EventHandler(markerDataGridView_SizeChanged);
            // 
            // verticalDividerPictureBox1
            // 
            verticalDividerPictureBox1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)));
            verticalDividerPictureBox1.BackColor = System.Drawing.SystemColors.ControlDark;
            verticalDividerPictureBox1.ImeMode = ImeMode.NoControl;
            verticalDividerPictureBox1.Location = new System.Drawing.Point(-8, 4);
            verticalDividerPictureBox1.Name = "verticalDividerPictureBox1";
            verticalDividerPictureBox1.Size = new System.Drawing.Size(10, 443);
            verticalDividerPictureBox1.TabIndex = 14;
            verticalDividerPictureBox1.TabStop = false;
            // 
            // refreshDataGridButton
            // 
            refreshDataGridButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            refreshDataGridButton.Image = global::Selmetra.Thermography.SmartView.Components.Properties.Resources.Refresh;
            refreshDataGridButton.Location = new System.Drawing.Point(94, 418);
            refreshDataGridButton.Name = "refreshDataGridButton";
            refreshDataGridButton.Size = new System.Drawing.Size(30, 27);
            refreshDataGridButton.TabIndex = 9;
            refreshDataGridButton.UseVisualStyleBackColor = true;
            refreshDataGridButton.Click += new System.EventHandler(refreshDataGridButton_Click);
            // 
            // refreshGraphButton
            // 
            refreshGraphButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            refreshGraphButton.Location = new System.Drawing.Point(57, 392);
            refreshGraphButton.Name = "refreshGraphButton";
            refreshGraphButton.Size = new System.Drawing.Size(64, 53);
            refreshGraphButton.TabIndex = 17;
            refreshGraphButton.Text = "Refresh Graph";
            refreshGraphButton.UseVisualStyleBackColor = true;
            refreshGraphButton.Click += new System.EventHandler(refreshGraphButton_Click);
            // 
            // ProfileCtrl
            // 
            Controls.Add(splitContainer);
            Name = "ProfileCtrl";
            Size = new System.Drawing.Size(714, 450);
            VisibleChanged += new System.EventHandler(ProfileCtrl_VisibleChanged);
            Resize += new System.EventHandler(ProfileCtrl_Resize);
            splitContainer.Panel1.ResumeLayout(false);
            splitContainer.Panel2.ResumeLayout(false);
            ((ISupportInitialize)(splitContainer)).EndInit();
            splitContainer.ResumeLayout(false);
            ((ISupportInitialize)(verticalDividerPictureBox2)).EndInit();
            panel1.ResumeLayout(false);
            ((ISupportInitialize)(markerDataGridView)).EndInit();
            ((ISupportInitialize)(verticalDividerPictureBox1)).EndInit();
            ResumeLayout(false);
        }
        #endregion

        #region ImageData Stuff
        /// <summary>
        /// Forwards to the histogram interface and reports Auto when there is none. Writes are
        /// dropped when there is no histogram.
        /// </summary>
        XAxisRangeMode XAxisRangeMode {
            get {
                return (HistogramInterface == null) ? XAxisRangeMode.Auto : HistogramInterface.XAxisRangeMode;
            }
            set {
                if(HistogramInterface != null) {
                    HistogramInterface.XAxisRangeMode = value;
                }
            }
        }
        /// <summary>
        /// The getter has side effects. Each read recomputes the range for the current mode, stores
        /// it back into HistogramInterface.XAxisRange and then returns that stored range. Without a
        /// histogram interface it returns null and stores nothing.
        /// </summary>
        TemperatureRange XAxisRange {
            get {
                if(HistogramInterface != null) {
                    // Auto rounds the image range outward to whole degrees. The other modes copy
                    // the calibration, display or image temperature range unchanged.
                    switch(XAxisRangeMode) {
                    case XAxisRangeMode.Auto:
                        XAxisRange = CalculateAutoXAxisRange();
                        break;
                    case XAxisRangeMode.CalibrationRange:
                        XAxisRange = HistogramInterface.CalRange;
                        break;
                    case XAxisRangeMode.DisplayRange:
                        XAxisRange = HistogramInterface.DisplayRange;
                        break;
                    case XAxisRangeMode.ImageRange:
                        XAxisRange = HistogramInterface.TempRange;
                        break;
                    }
                    // The value returned is read back from the interface, so it is whatever the
                    // interface keeps after the assignment above.
                    return HistogramInterface.XAxisRange;
                }
                return null;
            }
            set {
                if(HistogramInterface != null) {
                    HistogramInterface.XAxisRange = value;
                }
            }
        }
        /// <summary>
        /// Forwards to the histogram interface and reports Auto when there is none.
        /// </summary>
        BinCountMode BinCountMode {
            get {
                return (HistogramInterface == null) ? BinCountMode.Auto : HistogramInterface.BinCountMode;
            }
            set {
                if(HistogramInterface != null) {
                    HistogramInterface.BinCountMode = value;
                }
            }
        }
        /// <summary>
        /// The getter has side effects. In Auto mode each read recomputes the count from the chart
        /// width and rebuilds the bins when the count changed. RecalculateHistogramBins reads
        /// BinCount again, but by then the stored count already matches, so the rebuild does not
        /// recurse. Without a histogram the getter returns 0.
        /// </summary>
        int BinCount {
            get {
                if(HistogramInterface != null) {
                    if(BinCountMode == BinCountMode.Auto) {
                        int oldBinCount = HistogramInterface.BinCount;
                        BinCount = CalculateAutoBinCount();
                        // The bins are rebuilt only when the width-based count differs from the
                        // stored one. This keeps repeated reads cheap and leaves _bins in step
                        // with the count.
                        if(oldBinCount != HistogramInterface.BinCount) {
                            RecalculateHistogramBins();
                        }
                    }
                    return HistogramInterface.BinCount;
                }
                return 0;
            }
            set {
                if(HistogramInterface != null) {
                    HistogramInterface.BinCount = value;
                }
            }
        }

        /// <summary>
        /// Pixel values of the current frame in the current unit. The caller must make sure
        /// HistogramInterface is set.
        /// </summary>
        private double[] GetValues() {
            return HistogramInterface.GetValues(CurrentFrameIndex, unit);
        }

        TemperatureRange DisplayRange {
            get {
                if(HistogramInterface != null) {
                    return HistogramInterface.DisplayRange;
                }
                return null;
            }
        }
        /// <summary>
        /// Builds a new range from the histogram's image temperature range and clips it to the
        /// display range. Clipping the copy leaves the histogram's own range object unchanged.
        /// Without a histogram it returns null.
        /// </summary>
        TemperatureRange ImageRange {
            get {
                if(HistogramInterface != null) {
                    TemperatureRange imageRange = new TemperatureRange(HistogramInterface.TempRange);
                    imageRange.Constrain(DisplayRange);
                    return imageRange;
                }
                return null;
            }
        }

        /// <summary>
        /// Handles the HistogramValuesChanged event.
        /// </summary>
        private void HistogramValuesChanged(object sender, EventArgs e) {
            // Ignored while the control is hidden or showing another chart type. Otherwise the bin
            // count is refreshed first, so that InvalidateData rebuilds the bins with the right
            // count.
            if(Visible && ChartType == ChartTypes.Histogram) {
                ChangeBins();
                InvalidateData();
            }
        }
        /// <summary>
        /// Only in Auto bin mode does this overwrite the stored count. A count the user chose stays
        /// as it is.
        /// </summary>
        private void ChangeBins() {
            if(Visible && ChartType == ChartTypes.Histogram && BinCountMode == BinCountMode.Auto) {
                BinCount = CalculateAutoBinCount();
            }
        }

        /// <summary>
        /// Handles size changes of both the control and Panel1. The parent is repainted as well,
        /// then Update forces the paint to happen now instead of being queued.
        /// </summary>
        private void ProfileCtrl_Resize(object sender, EventArgs e) {
            // Only the height of this size is used, because ProfileCtrl_Resize(Size) replaces the
            // width with the width of Panel1.
            Size profileSize = new Size(Width - graphDisplayComboBox.Width - 5, Height);
            ProfileCtrl_Resize(profileSize);
            Invalidate(true);
            if(Parent != null) {
                Parent.Invalidate(true);
            }
            Update();
        }
        /// <summary>
        /// Rounds the clipped image range outward to whole units in the current temperature unit.
        /// Example: 21.3 to 37.8 °C becomes 21 to 38 °C. It is called only from the XAxisRange
        /// getter after that getter has checked the histogram interface, so ImageRange is not null
        /// here.
        /// </summary>
        private TemperatureRange CalculateAutoXAxisRange() {
            TemperatureUnit unit = this.TemperatureUnit;
            TemperatureRange range = ImageRange;
            double roundedMin = Math.Floor(range.Min.GetAs(unit));
            double roundedMax = Math.Ceiling(range.Max.GetAs(unit));
            return new TemperatureRange(new Temperature(unit, roundedMin), new Temperature(unit, roundedMax));
        }
        /// <summary>
        /// The bin count is one bin per 20 pixels of chart width, halved when the palette spans
        /// less than 5 °C. Example: width 573 gives 28 bins, and with a 3 °C palette it gives 14.
        /// It returns 10 when there is no histogram or palette. A very narrow chart yields 0, which
        /// LoadHistogram treats as nothing to draw.
        /// </summary>
        private int CalculateAutoBinCount() {
            if(HistogramInterface == null || HistogramInterface.Palette == null) {
                return 10;
            }
            TemperatureRange palRange = HistogramInterface.Palette.Palette.Range;
            // Integer division, so any leftover pixels are dropped.
            int binCount = profileChartControl.Width / 20; // based on available width
            // The comparison uses Celsius whatever the display unit is, so the 5-degree limit is a
            // Celsius span.
            if(palRange != null && palRange.Span.Celsius < 5) {
                binCount = binCount / 2;
            }
            return binCount;
        }

        /// <summary>
        /// Loading is deferred while the control is hidden, and the chart is rebuilt when it
        /// becomes visible. That is why many event handlers simply return when Visible is false.
        /// </summary>
        private void ProfileCtrl_VisibleChanged(object sender, EventArgs e) {
            // After Dispose the chart field is null, so a late visibility change must do nothing.
            if(profileChartControl == null) {
                return;
            }
            if(Visible) {
                graphDisplayComboBox.Visible = true;
                // A Trend chart is kept only for radiometric MeasureIR images. For any other image
                // the control falls back to LineProfile.
                if(ChartType == ChartTypes.Trend) {
                    if(!(image is IRadiometric) || image.ImageType != ImageTypes.MeasureIR) {
                        ChartType = ChartTypes.LineProfile;
                        // set combo box:
                        if(graphDisplayComboBox.Items.Count > 0) {
                            // Selects the combo item mapped to the current chart type so the
                            // selector matches the chart. If no item maps to it, the selection is
                            // left unchanged.
                            for(int i = 0; i < graphDisplayComboBox.Items.Count; i++) {
                                if(graphDisplayComboBoxMapping[i] == ChartType) {
                                    graphDisplayComboBox.SelectedIndex = i;
                                    break;
                                }
                            }
                            graphDisplayComboBox.Enabled = true;
                        }
                    }
                }

                // Trend charts have their own loader. Every other type goes through
                // LoadChartParameters with a full rebuild and a data table refresh.
                if(ChartType == ChartTypes.Trend) {
                    LoadTrendGraph(ChartType, profileChartControl);
                }
                else {
                    LoadChartParameters(null, true, true);
                }
                // Both layout handlers are called by hand so that grid and chart sizes are correct
                // for the chart just built. They accept null arguments because they do not read
                // them.
                splitContainer_Panel2_Resize(null, null);
                ProfileCtrl_Resize(null, null);
            }
        }

        /// <summary>
        /// Attached to the trackball tool's EndDrag in LoadGrid3DTriangularMesh. After the user
        /// rotates the surface, its projection is kept in currentProjection and written to the
        /// stored configuration, so the view survives reloads and reopening the image.
        /// </summary>
        void Chart_ProjectionChanged(object sender, EventArgs e) {
            NChart chart = profileChartControl.Charts[0];
            if(ChartTypes.Surface == ChartType && chart != null) {
                this.currentProjection = chart.Projection;
            }
            ExportGraphConfiguration();
        }
        #endregion // ImageData Stuff

        #region Chart Configuration XML Stuff
        /// <summary>
        /// Restores the selected chart type and the surface projection from the image's
        /// GraphConfiguration XML. A default projection is created first so that
        /// SetGraphConfigurationProperty always has an object to write into.
        /// </summary>
        private void ImportGraphConfiguration() {
            if(currentProjection == null) {
                currentProjection = CreateNewDefaultProjection();
            }

            IImageInfo imageInfoInterface = this.IsiImage as IImageInfo;
            if(imageInfoInterface != null) {
                string graphConfigurationString = imageInfoInterface.GraphConfiguration;
                if(!string.IsNullOrEmpty(graphConfigurationString)) {
                    XmlDocument document = new XmlDocument();
                    // A null resolver stops the XML document from fetching external resources such
                    // as DTDs while the stored string is parsed.
                    document.XmlResolver = null;
                    try {
                        document.LoadXml(graphConfigurationString);
                    }
                    catch {
                        // Unparseable stored XML is cleared on the image, and parsing continues
                        // with an empty document whose searches find nothing, so the current
                        // settings stay as they are.
                        imageInfoInterface.GraphConfiguration = string.Empty;
                    }
                    // The XPath "//SelectedGraph" matches the element at any depth, and only the
                    // first match is used.
                    String searchString = "//" + persistentProperty_SelectedGraph;
                    XmlNodeList nodes = document.SelectNodes(searchString);
                    if(nodes.Count > 0) {
                        // The integer is cast to ChartTypes without a range check, and int.Parse
                        // throws on text that is not an integer. That exception is not caught
                        // here.
                        int value = int.Parse(nodes[0].InnerText);
                        chartType = (ChartTypes)value;
                    }

                    // Also matches the outer Configuration container written by
                    // ExportGraphConfiguration. That element has no TypeName attribute, so
                    // graphType stays empty and SetGraphConfigurationProperty returns at once for
                    // it.
                    searchString = "//" + persistentProperty_Configuration;
                    nodes = document.SelectNodes(searchString);
                    foreach(XmlNode node in nodes) {
                        string graphType = string.Empty;
                        foreach(XmlAttribute attribute in node.Attributes) {
                            if(attribute.Name.CompareTo(persistentAttribute_TypeName) == 0) {
                                graphType = attribute.Value;
                            }
                        }
                        SetGraphConfigurationProperty(graphType, node);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one TrendMarker per Marker element in document order. Enum.Parse, int.Parse and
        /// bool.Parse throw on text they cannot read. A Marker with no MarkerStatistics child
        /// leaves markerStatistics null.
        /// </summary>
        private List<TrendMarker> ImportTrendGraphConfiguration(XmlDocument doc) {
            List<TrendMarker> markerList = new List<TrendMarker>();

            String searchString = "//" + persistentProperty_Marker;
            // Every element named Marker anywhere in the document is read, wherever it is nested.
            foreach(XmlNode trendMarker in doc.SelectNodes(searchString)) {
                TrendMarker markerStatisticInfo = new TrendMarker();
                markerList.Add(markerStatisticInfo);

                // Children are matched by element name, so their order does not matter. A repeated
                // child overwrites the earlier value.
                foreach(XmlNode nodePart in trendMarker) {
                    if(nodePart.Name.CompareTo(persistentProperty_MarkerName) == 0) {
                        markerStatisticInfo.name = nodePart.InnerText;
                    }
                    if(nodePart.Name.CompareTo(persistentProperty_MarkerType) == 0) {
                        // Accepts the enum member names written by ExportTrendGraphConfiguration
                        // through ToString.
                        markerStatisticInfo.markerType = (IR_MARKER_TYPE)Enum.Parse(typeof(IR_MARKER_TYPE), nodePart.InnerText);
                    }
                    if(nodePart.Name.CompareTo(persistentProperty_IndexInFile) == 0) {
                        markerStatisticInfo.indexInFile = int.Parse(nodePart.InnerText);
                    }
                    if(nodePart.Name.CompareTo(persistentProperty_MarkerStatistics) == 0) {
                        // A new dictionary is created for each MarkerStatistics element, so if
                        // there are two of them, the last one wins.
                        markerStatisticInfo.markerStatistics = new Dictionary<MarkerStatisticType, bool>();
                        foreach(XmlNode markerStatistic in nodePart) {
                            // A statistic element without a Key child is stored as Average. One
                            // without a Value child is stored as false.
                            MarkerStatisticType statisticType = MarkerStatisticType.Average;
                            bool valid = false;
                            foreach(XmlNode markerStatisticChild in markerStatistic) {
                                if(markerStatisticChild.Name.CompareTo(persistentProperty_Key) == 0) {
                                    statisticType = (MarkerStatisticType)Enum.Parse(typeof(MarkerStatisticType), markerStatisticChild.InnerText);
                                }
                                if(markerStatisticChild.Name.CompareTo(persistentProperty_Value) == 0) {
                                    valid = bool.Parse(markerStatisticChild.InnerText);
                                }
                            }
                            // Dictionary.Add throws ArgumentException when two statistics of one
                            // marker carry the same Key.
                            markerStatisticInfo.markerStatistics.Add(statisticType, valid);
                        }
                    }
                }
            }
            return markerList;
        }

        /// <summary>
        /// Applies the Projection children of one Configuration element to currentProjection. Each
        /// value was stored multiplied by 100 as an integer, so it is divided by 100 here. Example:
        /// a stored XDepth of 25 becomes 0.25. currentProjection must already exist, which
        /// ImportGraphConfiguration ensures.
        /// </summary>
        private void SetGraphConfigurationProperty(string graphType, XmlNode node) {
            // Elements without a TypeName attribute, such as the outer container, carry nothing to
            // apply.
            if(string.IsNullOrEmpty(graphType)) {
                return;
            }
            // int.Parse throws for a TypeName that is not numeric. ImportGraphConfiguration does
            // not catch this.
            int intGraphType = int.Parse(graphType);
            foreach(XmlNode nodePart in node.ChildNodes) {
                if(nodePart.Name.CompareTo(persistentProperty_Projection) == 0) {
                    // Each Projection element carries one Parameter attribute whose value names
                    // the projection property that the element's text sets.
                    foreach(XmlAttribute nd in nodePart.Attributes) {
                        try {
                            if(nd.Value.CompareTo(persistentAttribute_Parameter_Elevation) == 0) {
                                // A parse failure is caught per attribute below and leaves that
                                // property unchanged. The other parameters are still applied.
                                currentProjection.Elevation = float.Parse(nodePart.InnerText) / 100.0f;
                            }

                            if(nd.Value.CompareTo(persistentAttribute_Parameter_PerspectiveAngle) == 0) {
                                currentProjection.PerspectiveAngle = float.Parse(nodePart.InnerText) / 100.0f;
                            }
                            if(nd.Value.CompareTo(persistentAttribute_Parameter_Rotation) == 0) {
                                currentProjection.Rotation = float.Parse(nodePart.InnerText) / 100.0f;
                            }
                            if(nd.Value.CompareTo(persistentAttribute_Parameter_ViewerRotation) == 0) {
                                currentProjection.ViewerRotation = float.Parse(nodePart.InnerText) / 100.0f;
                            }
                            if(nd.Value.CompareTo(persistentAttribute_Parameter_XDepth) == 0) {
                                // XDepth is parsed through decimal, unlike the other five
                                // properties, then converted to float before the division.
                                currentProjection.XDepth = (float)decimal.Parse(nodePart.InnerText) / 100.0f;
                            }
                            if(nd.Value.CompareTo(persistentAttribute_Parameter_YDepth) == 0) {
                                currentProjection.YDepth = float.Parse(nodePart.InnerText) / 100.0f;
                            }
                        }
                        catch { }
                    }
                }
            }
        }

        /// <summary>
        /// Rewrites the whole GraphConfiguration string on the image from the current state. It is
        /// called when the chart type changes, when the chart is reloaded, after the surface is
        /// rotated and after trend markers are chosen. Images that do not implement IImageInfo are
        /// skipped.
        /// </summary>
        private void ExportGraphConfiguration() {
            IImageInfo imageInfoInterface = this.IsiImage as IImageInfo;
            if(imageInfoInterface != null) {
                XmlDocument document = new XmlDocument();

                #region Create xml root
                // The layout is GraphConfiguration, then SelectedGraph and a Configuration
                // container, which holds one Configuration element with a TypeName attribute for
                // each chart type.
                XmlNode rootNode = document.CreateNode(XmlNodeType.Element, persistentProperty_GraphConfiguration, string.Empty);
                document.AppendChild(rootNode);
                #endregion

                #region Create graph settings * selected graph and parameters *
                // The selected type is stored as its enum integer, which ImportGraphConfiguration
                // casts back.
                XmlNode nodePart = document.CreateNode(XmlNodeType.Element, persistentProperty_SelectedGraph, string.Empty);
                nodePart.InnerText = ((int)this.ChartType).ToString();
                rootNode.AppendChild(nodePart);

                nodePart = document.CreateNode(XmlNodeType.Element, persistentProperty_Configuration, string.Empty);
                rootNode.AppendChild(nodePart);

                // Covers the enum values 0 through Surface, so Trend gets no Configuration
                // element.
                for(int i = 0; i <= (int)ChartTypes.Surface; i++) {
                    XmlNode graphTypeNode;
                    graphTypeNode = document.CreateNode(XmlNodeType.Element, persistentProperty_Configuration, string.Empty);

                    XmlAttribute typeName = document.CreateAttribute(persistentAttribute_TypeName);
                    typeName.Value = i.ToString();
                    graphTypeNode.Attributes.Append(typeName);

                    // Only Surface has settings to store. The profile and histogram cases write an
                    // empty Configuration element that carries only its TypeName.
                    switch((ChartTypes)i) {
                    case ChartTypes.Surface:
                    if(null != currentProjection) {
                        // Multiplying by 100 and casting to int truncates to two decimal places.
                        // Example: an Elevation of 12.345 is stored as 1234 and read back as
                        // 12.34.
                        int increment = (int)(100.0 * (currentProjection.Elevation));
                        graphTypeNode.AppendChild(CreateParameterNode(document, persistentProperty_Projection,
                            persistentAttribute_Parameter, persistentAttribute_Parameter_Elevation, increment.ToString()));

                        increment = (int)(100.0 * (currentProjection.PerspectiveAngle));
                        graphTypeNode.AppendChild(CreateParameterNode(document, persistentProperty_Projection,
                            persistentAttribute_Parameter, persistentAttribute_Parameter_PerspectiveAngle, increment.ToString()));

                        increment = (int)(100.0 * (currentProjection.Rotation));
                        graphTypeNode.AppendChild(CreateParameterNode(document, persistentProperty_Projection,
                            persistentAttribute_Parameter, persistentAttribute_Parameter_Rotation, increment.ToString()));

                        increment = (int)(100.0 * (currentProjection.ViewerRotation));
                        graphTypeNode.AppendChild(CreateParameterNode(document, persistentProperty_Projection,
                            persistentAttribute_Parameter, persistentAttribute_Parameter_ViewerRotation, increment.ToString()));

                        increment = (int)(100.0 * (currentProjection.XDepth));
                        graphTypeNode.AppendChild(CreateParameterNode(document, persistentProperty_Projection,
                            persistentAttribute_Parameter, persistentAttribute_Parameter_XDepth, increment.ToString()));

                        increment = (int)(100.0 * (currentProjection.YDepth));
                        graphTypeNode.AppendChild(CreateParameterNode(document, persistentProperty_Projection,
                            persistentAttribute_Parameter, persistentAttribute_Parameter_YDepth, increment.ToString()));
                    }
                    break;

                    case ChartTypes.LineProfile:
                    case ChartTypes.XProfile:
                    case ChartTypes.YProfile:
                    case ChartTypes.Histogram:
                    break;
                    }

                    nodePart.AppendChild(graphTypeNode);
                }
                #endregion

                // InnerXml of the document is the serialized XML that ImportGraphConfiguration
                // parses.
                imageInfoInterface.GraphConfiguration = document.InnerXml;
            }
        }

        /// <summary>
        /// Writes the trend selection under parentNode in the shape that
        /// ImportTrendGraphConfiguration reads. Enum values are written with ToString and booleans
        /// as True or False, which Enum.Parse and bool.Parse accept, so a list survives a round
        /// trip. Each marker's markerStatistics must not be null, because the loop below enumerates
        /// it.
        /// </summary>
        private void ExportTrendGraphConfiguration(XmlDocument doc, XmlNode parentNode, List<TrendMarker> trendMarkersList) {
            // Any missing argument turns the call into a no-op instead of writing a partial tree.
            if(doc == null || parentNode == null || trendMarkersList == null) {
                return;
            }

            // One TrendMarkers container is added per call, so calling twice on the same parent
            // leaves two containers.
            XmlNode trendMarkersParentNode = doc.CreateNode(XmlNodeType.Element, persistentProperty_TrendMarkers, string.Empty);
            parentNode.AppendChild(trendMarkersParentNode);

            foreach(var trendMarker in trendMarkersList) {
                XmlNode trendMarkerNode = doc.CreateNode(XmlNodeType.Element, persistentProperty_Marker, string.Empty);
                trendMarkersParentNode.AppendChild(trendMarkerNode);

                var node = doc.CreateNode(XmlNodeType.Element, persistentProperty_MarkerName, string.Empty);
                node.InnerText = trendMarker.name;
                trendMarkerNode.AppendChild(node);

                node = doc.CreateNode(XmlNodeType.Element, persistentProperty_MarkerType, string.Empty);
                node.InnerText = trendMarker.markerType.ToString();
                trendMarkerNode.AppendChild(node);

                node = doc.CreateNode(XmlNodeType.Element, persistentProperty_IndexInFile, string.Empty);
                node.InnerText = trendMarker.indexInFile.ToString();
                trendMarkerNode.AppendChild(node);

                XmlNode statisticsParentNode = doc.CreateNode(XmlNodeType.Element, persistentProperty_MarkerStatistics, string.Empty);
                trendMarkerNode.AppendChild(statisticsParentNode);

                // One MarkerStatistic element with Key and Value children is written per
                // dictionary entry, including entries that are false, so unselected statistics are
                // kept as well.
                foreach(KeyValuePair<MarkerStatisticType, bool> statistic in trendMarker.markerStatistics) {
                    XmlNode statisticNode = doc.CreateNode(XmlNodeType.Element, persistentProperty_MarkerStatistic, string.Empty);
                    statisticsParentNode.AppendChild(statisticNode);

                    node = doc.CreateNode(XmlNodeType.Element, persistentProperty_Key, string.Empty);
                    node.InnerText = statistic.Key.ToString();
                    statisticNode.AppendChild(node);

                    node = doc.CreateNode(XmlNodeType.Element, persistentProperty_Value, string.Empty);
                    node.InnerText = statistic.Value.ToString();
                    statisticNode.AppendChild(node);
                }
            }
        }

        /// <summary>
        /// Builds an element with one attribute and a text value. Example: nodeName Projection,
        /// attribute Parameter with value Elevation and text 1234 give &lt;Projection
        /// Parameter="Elevation"&gt;1234&lt;/Projection&gt;.
        /// </summary>
        public XmlNode CreateParameterNode(XmlDocument doc, string nodeName, string attributeName, string attributeValue, string nodeValue) {
            XmlAttribute attribute = doc.CreateAttribute(attributeName);
            XmlNode node = doc.CreateNode(XmlNodeType.Element, nodeName, string.Empty);
            attribute.Value = attributeValue;
            node.Attributes.Append(attribute);
            node.InnerText = nodeValue;
            return node;
        }

        /// <summary>
        /// Starting camera for the surface chart. The orthogonal preset is applied first, then each
        /// angle and depth is set explicitly, so the result does not depend on the preset's values.
        /// </summary>
        NProjection CreateNewDefaultProjection() {
            NProjection newProjection = new NProjection();
            newProjection.SetPredefinedProjection(PredefinedProjection.Orthogonal);
            newProjection.Elevation = 0;
            newProjection.PerspectiveAngle = 60;
            newProjection.Rotation = 0;
            newProjection.ViewerRotation = 0;
            newProjection.XDepth = .25f;
            newProjection.YDepth = .25f;
            // The surface loaders also set Zoom to 85 on every load, so this value matches what
            // they apply.
            newProjection.Zoom = 85.0f;
            return newProjection;
        }
        #endregion // Chart Configuration XML Stuff

        #region Properties
        /// <summary>
        /// The getter imports the stored configuration when the field is null and falls back to
        /// LineProfile if the import sets nothing, so it never returns without a value.
        /// </summary>
        public ChartTypes ChartType {
            get {
                if(chartType == null) {
                    ImportGraphConfiguration();
                }
                if(chartType == null) {
                    chartType = ChartTypes.LineProfile;
                }
                return chartType.Value;
            }
            set {
                // The setter accepts a new type only when it is supported. The three profile types
                // need a markers interface that supports line markers. Histogram and Surface are
                // accepted always. Trend has no case here, so assigning it leaves the type
                // unchanged.
                bool typeAccepted = false;
                switch(value) {
                case ChartTypes.LineProfile:
                case ChartTypes.XProfile:
                case ChartTypes.YProfile:
                typeAccepted = (MarkersInterface != null && (MarkersInterface.SupportedMarkerTypes & MarkerTypes.Line) == MarkerTypes.Line);
                break;

                case ChartTypes.Histogram:
                case ChartTypes.Surface:
                typeAccepted = true;
                break;
                }
                // A rejected value changes nothing, including the stored configuration.
                if(typeAccepted) {
                    chartType = value;
                    // An accepted type is persisted at once, so the image remembers the last
                    // chosen view.
                    graphDisplayComboBox.SelectedValue = chartType;
                    graphDisplayComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    ExportGraphConfiguration();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current IsiImage.
        /// </summary>
        public IsiImage IsiImage {
            get {
                return image;
            }
            // Rewires the control to a new image. The old image's IsiImageChanged handler is
            // removed, the new image is split into its optional interfaces, and each interface
            // setter swaps its own event subscriptions.
            set {
                if(image != null) {
                    image.IsiImageChanged -= new EventHandler(IsiImage_IsiImageChanged);
                }
                image = value;
                // Assigning null leaves the interface properties pointing at the previous image's
                // objects. Only the IsiImageChanged handler is removed in that case.
                if(image != null) {
                    IMarkers imageMarkers = image as IMarkers;
                    IRadiometricPalette imageRadiometricPalette = image as IRadiometricPalette;
                    IImageInfo imageImageInfo = image as IImageInfo;
                    IFusion imageFusion = image as IFusion;
                    IHistogram imageHistogram = image as IHistogram;

                    Fusion = imageFusion;
                    MarkersInterface = imageMarkers;
                    HistogramInterface = imageHistogram;
                    // The palette is replaced only when the new image implements
                    // IRadiometricPalette. Otherwise the earlier palette stays attached.
                    if(imageRadiometricPalette != null) {
                        PaletteInterface = imageRadiometricPalette.Palette;
                    }

                    if(MarkersInterface != null) {
                        LanguageLookup translations = new LanguageLookup();
                        int index = 0;

                        // The stored configuration is imported before the combo box is filled, so
                        // ChartType already reflects the saved choice when the matching item is
                        // selected below.
                        ImportGraphConfiguration();

                        // List and identify all matching profiles
                        MarkerTypes lineType = MarkerTypes.Line;
                        // The three profile items are offered only when the image supports line
                        // markers. Each Add returns the item's index, which becomes the mapping
                        // key.
                        if((MarkersInterface.SupportedMarkerTypes & lineType) == lineType) {
                            string key = LanguageLookup.GetString("LINE");
                            index = graphDisplayComboBox.Items.Add(key);
                            graphDisplayComboBoxMapping[index] = ChartTypes.LineProfile;

                            key = LanguageLookup.GetString("X_PROFILE");
                            index = graphDisplayComboBox.Items.Add(key);
                            graphDisplayComboBoxMapping[index] = ChartTypes.XProfile;

                            key = LanguageLookup.GetString("Y_PROFILE");
                            index = graphDisplayComboBox.Items.Add(key);
                            graphDisplayComboBoxMapping[index] = ChartTypes.YProfile;
                        }
                        else {
                            // Without line support, a stored profile type cannot be shown, so the
                            // chart switches to Histogram when the image can provide one.
                            // Otherwise the type is left as it is.
                            switch(ChartType) {
                            case ChartTypes.LineProfile:
                            case ChartTypes.XProfile:
                            case ChartTypes.YProfile:
                            if(HistogramInterface != null && HistogramInterface.SupportsHistogram) {
                                ChartType = ChartTypes.Histogram;
                            }
                            break;
                            }
                        }

                        // Histogram and Surface items are added after the profile items, so their
                        // indices follow on from the profile items that were added.
                        if(imageHistogram != null && imageHistogram.SupportsHistogram) {
                            string key = LanguageLookup.GetString("HISTOGRAM");
                            index = graphDisplayComboBox.Items.Add(key);
                            graphDisplayComboBoxMapping[index] = ChartTypes.Histogram;
                        }

                        if(image.Supports3DGraph && (image as IRadiometric).TempRange != null) {
                            string key = LanguageLookup.GetString("SURFACE");
                            index = graphDisplayComboBox.Items.Add(key);
                            graphDisplayComboBoxMapping[index] = ChartTypes.Surface;
                        }

                        // The button and grid visibility is set before any data is loaded, so the
                        // trend-only buttons are hidden for the other chart types.
                        ConfigureUIForGraphType(ChartType);

                        graphDisplayComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                        // Selects the item mapped to the current type. The selector is disabled
                        // when the image offers no chart at all.
                        if(graphDisplayComboBox.Items.Count > 0) {
                            for(int i = 0; i < graphDisplayComboBox.Items.Count; i++) {
                                if(graphDisplayComboBoxMapping[i] == ChartType) {
                                    graphDisplayComboBox.SelectedIndex = i;
                                    break;
                                }
                            }
                            graphDisplayComboBox.Enabled = true;
                        }
                        else {
                            graphDisplayComboBox.Enabled = false;
                        }

                        // While the control is hidden the load is skipped, because
                        // ProfileCtrl_VisibleChanged builds the chart when it is shown.
                        if(this.Visible) {
                            graphDisplayComboBox.Visible = true;
                            LoadChartParameters(null, true, true);
                        }
                    }

                    // The handler is added on every assignment and removed from the previous image
                    // and in Dispose.
                    image.IsiImageChanged += new EventHandler(IsiImage_IsiImageChanged);
                }
            }
        }

        /// <summary>
        /// Hidden from designer serialization because the value is set from an image at run time.
        /// The setter moves the HistogramValuesChanged subscription from the old interface to the
        /// new one.
        /// </summary>
        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        public IHistogram HistogramInterface {
            get {
                return _histogramInterface;
            }
            set {
                if(HistogramInterface != null) {
                    HistogramInterface.HistogramValuesChanged -= new EventHandler(HistogramValuesChanged);
                }
                _histogramInterface = value;
                if(HistogramInterface != null) {
                    HistogramInterface.HistogramValuesChanged += new EventHandler(HistogramValuesChanged);
                    // When a histogram chart is shown, assigning a new interface rebuilds it at
                    // once. For other chart types this only repaints.
                    InvalidateData();
                }
            }
        }

        /// <summary>
        /// Gets or sets the current IFusion.
        /// </summary>
        public IFusion Fusion {
            get {
                return fusion;
            }
            // Moves the display-mode, alpha and image-info subscriptions from the old fusion
            // object to the new one. Image-info changes are watched only when the fusion object
            // also implements IImageInfo.
            set {
                if(fusion != null) {
                    fusion.DisplayModeChanged -= new EventHandler(fusion_DisplayModeChanged);
                    fusion.AlphaLevelChanged -= new EventHandler(fusion_AlphaLevelChanged);
                    IImageInfo imageInfoInterface = fusion as IImageInfo;
                    if(imageInfoInterface != null) {
                        imageInfoInterface.ImageInfoChanged -= new ImageInfoChangedEventHandler(image_ImageInfoChanged);
                    }
                }
                fusion = value;
                if(fusion != null) {
                    fusion.DisplayModeChanged += new EventHandler(fusion_DisplayModeChanged);
                    fusion.AlphaLevelChanged += new EventHandler(fusion_AlphaLevelChanged);
                    IImageInfo imageInfoInterface = fusion as IImageInfo;
                    if(imageInfoInterface != null) {
                        imageInfoInterface.ImageInfoChanged += new ImageInfoChangedEventHandler(image_ImageInfoChanged);
                    }
                }

                // Has an empty body. It runs after each assignment, including an assignment of
                // null.
                OnNewFusion();
            }
        }

        private void OnNewFusion() {
        }

        /// <summary>
        /// Gets or sets the IMarkers.
        /// </summary>
        public IMarkers MarkersInterface {
            get {
                return markersInterface;
            }
            // Moves the four marker event subscriptions from the old interface to the new one. A
            // null value leaves the control with no marker events.
            set {
                if(MarkersInterface != null) {
                    MarkersInterface.MarkerAdded -= new EventHandler(MarkerAdded);
                    MarkersInterface.MarkerModified -= new EventHandler(MarkerModified);
                    MarkersInterface.MarkerRemoved -= new EventHandler(MarkerRemoved);
                    MarkersInterface.ShowMarkersChanged -= new EventHandler(ShowMarkersChanged);
                }
                markersInterface = value;
                if(MarkersInterface != null) {
                    MarkersInterface.MarkerAdded += new EventHandler(MarkerAdded);
                    MarkersInterface.MarkerModified += new EventHandler(MarkerModified);
                    MarkersInterface.MarkerRemoved += new EventHandler(MarkerRemoved);
                    MarkersInterface.ShowMarkersChanged += new EventHandler(ShowMarkersChanged);
                }
            }
        }

        /// <summary>
        /// Gets or sets the TemperatureUnit.
        /// </summary>
        public TemperatureUnit TemperatureUnit {
            get {
                return unit;
            }
            // Changing the unit does not redraw anything. Callers must reload the chart, for
            // example with ReloadChart, for the new unit to appear.
            set {
                unit = value;
            }
        }

        /// <summary>
        /// Gets or sets the Palette.
        /// </summary>
        public Palette PaletteInterface {
            get {
                return _paletteInterface;
            }
            // Moves the PaletteChanged subscription to the new palette.
            set {
                if(PaletteInterface != null) {
                    PaletteInterface.PaletteChanged -= new Palette.PaletteChangedHandler(Palette_Changed);
                }
                _paletteInterface = value;
                if(PaletteInterface != null) {
                    PaletteInterface.PaletteChanged += new Palette.PaletteChangedHandler(Palette_Changed);
                    // Calls the handler once by hand so the chart matches the new palette at once.
                    // The handler does nothing while the control is hidden.
                    Palette_Changed(PaletteInterface, PaletteChangedHint.Unknown);
                }
            }
        }

        /// <summary>
        /// Gets or sets the CurrentFrameIndex.
        /// </summary>
        public int CurrentFrameIndex {
            get {
                return currentFrameIndex;
            }
            // Assigning the current frame again is a no-op, and a hidden control only stores the
            // index. The chart then follows the new frame the next time it is loaded.
            set {
                if(this.currentFrameIndex != value) {
                    currentFrameIndex = value;
                    if(Visible) {
                        ReloadChart();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the CurrentFrameBackgroundImage.
        /// </summary>
        public Bitmap CurrentFrameBackgroundImage {
            get {
                return currentFrameBackgroundImage;
            }
            // The previous bitmap is not disposed when it is replaced. Only the bitmap held at
            // Dispose time is released.
            set {
                currentFrameBackgroundImage = value;
            }
        }
        #endregion

        #region Event Handling (from interfaces)
        /// <summary>
        /// Handles the Palette_Changed event.
        /// </summary>
        protected void Palette_Changed(object sender, PaletteChangedHint e) {
            // Palette changes are ignored while the control is hidden, because the chart is
            // rebuilt when it becomes visible.
            if(!Visible) {
                return;
            }

            if(profileChartControl == null || profileChartControl.Charts == null) {
                return;
            }
            // Histogram bar colours and surface colours come from the palette, so those charts
            // reload. Profile charts keep their series and only refit the Y axis to the new
            // palette range.
            switch(this.ChartType) {
            case ChartTypes.Surface:
            case ChartTypes.Histogram:
            LoadChartParameters(null, false, true);
            break;

            case ChartTypes.LineProfile:
            case ChartTypes.XProfile:
            case ChartTypes.YProfile:
            if(profileChartControl != null && profileChartControl.Charts.Count > 0) {
                UpdateYAxisScaling(profileChartControl.Charts[0]);
            }
            profileChartControl.Refresh();
            profileChartControl.Invalidate();
            break;
            }
        }

        /// <summary>
        /// Has an empty body. The IsiImage setter and Dispose add and remove it by the same method,
        /// so the subscription stays balanced.
        /// </summary>
        private void IsiImage_IsiImageChanged(object sender, EventArgs e) {
        }

        #region shared histo / surface stuff
        // shared between HistogramInterface and surface
        private void ProfileValuesChanged(object sender, EventArgs e) {
            InvalidateData();
        }

        /// <summary>
        /// Copies the current chart to the clipboard. GetImage renders at twice the size passed in,
        /// so a 714×450 control gives a 1428×900 bitmap. Nothing is copied for a Trend chart or an
        /// image without raw sensor data, because GetImage returns null for those.
        /// </summary>
        private void copyGraphMenuItem_Click(object sender, EventArgs e) {
            Size exportSize = this.Size;
            // The control's size is passed as the export size instead of the chart's size.
            Image graphImage = GetImage(this.IsiImage, CurrentFrameIndex, unit, exportSize, false, ChartType);
            if(graphImage != null) {
                Clipboard.SetDataObject(graphImage);
            }
        }
        #endregion // shared histo / surface stuff

        /// <summary>
        /// Handles the ImageInfoChanged event.
        /// </summary>
        public void image_ImageInfoChanged(object sender, ImageInfoChangedEventArgs e) {
            // Like the other event handlers, this does nothing while the control is hidden.
            if(!Visible) {
                return;
            }
            // Reacts only to background temperature, emissivity, transmission or humidity
            // compensation changes. Those are the inputs from which pixel temperatures are
            // computed. Other image info changes leave the chart alone.
            if((e.ImageInfoTypes & ImageInfoTypes.BackgroundTemp) == ImageInfoTypes.BackgroundTemp
                || (e.ImageInfoTypes & ImageInfoTypes.Emissivity) == ImageInfoTypes.Emissivity
                || (e.ImageInfoTypes & ImageInfoTypes.Transmission) == ImageInfoTypes.Transmission
                || (e.ImageInfoTypes & ImageInfoTypes.HumidityCompensation) == ImageInfoTypes.HumidityCompensation) {
                ChartTypes type = ChartType;
                // Surface and histogram are rebuilt in full with no data table refresh. Profile
                // charts are not reloaded by this handler.
                switch(type) {
                case ChartTypes.Surface:
                case ChartTypes.Histogram:
                LoadChartParameters(null, true, false);
                break;
                }
            }
        }

        private void fusion_AlphaLevelChanged(object sender, EventArgs e) {
        }

        /// <summary>
        /// Handles the DisplayModeChanged event.
        /// </summary>
        private void fusion_DisplayModeChanged(object sender, EventArgs e) {
            // A display mode change rebuilds only the surface. The histogram case is listed but
            // does nothing.
            if(!Visible) {
                return;
            }
            ChartTypes type = ChartType;
            switch(type) {
            case ChartTypes.Histogram:
            break;

            case ChartTypes.Surface:
            LoadChartParameters(null, true, false);
            break;
            }
        }

        /// <summary>
        /// Handles the MarkerAdded event.
        /// </summary>
        private void MarkerAdded(object sender, EventArgs e) {
            // The trend refresh button is enabled before the visibility check, so an added marker
            // can trigger a trend reload even if it was added while the control was hidden.
            refreshGraphButton.Enabled = true;
            if(!Visible) {
                return;
            }
            switch(ChartType) {
            case ChartTypes.Histogram:
            case ChartTypes.Surface:
            break;

            default:
            // Only line markers affect the profile charts. LoadChartParameters is called with
            // updateDataTable true, which discards the marker argument, so the whole chart is
            // rebuilt.
            if(sender is MarkerLine) {
                LoadChartParameters(sender as MarkerRadiometric, false, true);
                LoadLineDataTable(ChartType, markerDataGridView);
            }
            break;
            }
        }

        /// <summary>
        /// Handles the MarkerModified event.
        /// </summary>
        private void MarkerModified(object sender, EventArgs e) {
            // A changed marker invalidates the trend data, so the trend chart is emptied until the
            // user presses Refresh Graph.
            refreshGraphButton.Enabled = true;
            // This runs before the visibility check, so a hidden trend chart is also emptied.
            if(ChartType == ChartTypes.Trend) {
                profileChartControl.Clear();
                profileChartControl.Refresh();
                profileChartControl.Invalidate();
                profileChartControl.Update();
            }
            if(!Visible) {
                return;
            }
            switch(ChartType) {
            case ChartTypes.Histogram:
            case ChartTypes.Surface:
            break;

            default:
            // As in MarkerAdded, the updateDataTable value of true makes LoadChartParameters
            // ignore the marker and rebuild all series.
            if(sender is MarkerLine) {
                MarkerRadiometric marker = sender as MarkerRadiometric;
                LoadChartParameters(marker, false, true);
            }
            break;
            }
        }

        /// <summary>
        /// Handles the MarkerModificationCompleted event
        /// </summary>
        private void MarkerModificationCompleted(object sender, EventArgs e) {
            // Passes fullInit false and updateDataTable true, which discard the marker argument,
            // so the whole profile chart is rebuilt.
            if(!Visible) {
                return;
            }

            switch(ChartType) {
            case ChartTypes.Histogram:
            case ChartTypes.Surface:
            break;

            default:
            MarkerRadiometric marker = sender as MarkerRadiometric;
            LoadChartParameters(marker, false, true);
            break;
            }
        }

        /// <summary>
        /// Handles the MarkerRemoved event.
        /// </summary>
        private void MarkerRemoved(object sender, EventArgs e) {
            // A removed marker's series must go, so the trend chart is emptied and the profile
            // chart rebuilt without it.
            refreshGraphButton.Enabled = true;
            if(ChartType == ChartTypes.Trend) {
                profileChartControl.Clear();
                profileChartControl.Refresh();
                profileChartControl.Invalidate();
                profileChartControl.Update();
            }
            if(!Visible) {
                return;
            }
            switch(ChartType) {
            case ChartTypes.Histogram:
            case ChartTypes.Surface:
            break;

            default:
            LoadChartParameters(null, false, true);
            break;
            }
        }

        /// <summary>
        /// Handles the ShowMarkersChanged event.
        /// </summary>
        private void ShowMarkersChanged(object sender, EventArgs e) {
            // Showing or hiding markers rebuilds the profile chart and its value grid. Histogram
            // and surface are not affected.
            if(!Visible) {
                return;
            }
            switch(ChartType) {
            case ChartTypes.Histogram:
            case ChartTypes.Surface:
            break;

            default:
            LoadChartParameters(sender as MarkerRadiometric, false, true);
            LoadLineDataTable(ChartType, markerDataGridView);
            break;
            }
        }
        #endregion

        /// <summary>
        /// Panel1 size changes reuse the control-level resize so the chart follows the splitter.
        /// </summary>
        private void splitContainer_Panel1_Resize(object sender, EventArgs e) {
            ProfileCtrl_Resize(sender, e);
        }

        /// <summary>
        /// Keeps the grid three pixels from the left and stretches it down to three pixels above
        /// the grid refresh button. Example: with the button at Y 418 and the grid at Y 78, the
        /// grid gets height 337.
        /// </summary>
        private void splitContainer_Panel2_Resize(object sender, EventArgs e) {
            if(markerDataGridView != null) {
                // The grid's Y position is kept, and only X and the size are adjusted.
                markerDataGridView.Location = new Point(3, markerDataGridView.Location.Y);
                markerDataGridView.Size =
                    new Size(splitContainer.Panel2.Width, refreshDataGridButton.Location.Y - markerDataGridView.Location.Y - 3);
                markerDataGridView.Refresh();
            }
            this.Invalidate(true);
            if(this.Parent != null) {
                this.Parent.Invalidate(true);
            }
            this.Update();
        }

        private void splitContainer_Resize(object sender, EventArgs e) {
            splitContainer_Panel1_Resize(sender, e);
            splitContainer_Panel2_Resize(sender, e);
        }

        /// <summary>
        /// The button's Enabled state is checked again before the table is rebuilt.
        /// </summary>
        private void refreshDataGridButton_Click(object sender, EventArgs e) {
            if(refreshDataGridButton.Enabled) {
                LoadLineDataTable(ChartType, markerDataGridView);
            }
        }

        /// <summary>
        /// Column widths are refitted whenever the grid is resized.
        /// </summary>
        private void markerDataGridView_SizeChanged(object sender, EventArgs e) {
            ResizeColumns();
            markerDataGridView.ScrollBars = ScrollBars.Both;
            int gridHeight = markerDataGridView.Height;
            int gridWidth = markerDataGridView.Width;
            markerDataGridView.Invalidate();
            markerDataGridView.Update();
        }

        #region Graph Image Export
        /// <summary>
        /// Gets the graph image.
        /// </summary>
        public static Image GetImage(IsiImage image, int frameIndex, TemperatureUnit unit, bool overrideChartType, ChartTypes chartType) {
            // Renders at 320×240, which GetImage doubles into a 640×480 bitmap.
            return GetImage(image, frameIndex, unit, new Size(320, 240), overrideChartType, chartType);
        }
        /// <summary>
        /// Renders a chart of the image into a new bitmap twice the given size, and the caller
        /// receives it. Returns null when the image is not radiometric, has no sensor temperatures
        /// for the frame, is set to Trend, or rendering fails.
        /// </summary>
        public static Image GetImage(IsiImage imageData, int frameIndex, TemperatureUnit unit, Size size, bool overrideChartType, ChartTypes chartType) {
            // See if it has a graph to show (if its not measure-able, then it could just be a markerless fusion photo)
            Image image = null;
            // An image without IRadiometric has no chart to show, so null is returned at once.
            IRadiometric radImage = imageData as IRadiometric;
            if(radImage != null) {
                // check that raw data exists first
                bool rawDataExists = false;
                // Any exception while the sensor temperatures are fetched counts as "no raw data"
                // instead of being passed on.
                try {
                    Size sensorSize;
                    List<SensorTemperaturePoint> sensorTemperaturePoints
                        = radImage.GetAllSensorTemperatures(frameIndex, out sensorSize) as List<SensorTemperaturePoint>;
                    if(sensorTemperaturePoints != null && sensorTemperaturePoints.Count > 0) {
                        rawDataExists = true;
                    }
                }
                catch { }

                if(rawDataExists) {
                    // The bitmap is twice the requested width and height, with alpha, and it is
                    // the object returned on success.
                    Bitmap bitmap = new Bitmap(size.Width * 2, size.Height * 2, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                    image = bitmap;
                    try {
                        // A temporary control is built off screen, fed the image, unit and frame,
                        // and disposed when the rendering is done.
                        using(ProfileCtrl ctrl = new ProfileCtrl()) {
                            if(ctrl != null) {
                                ctrl.IsiImage = imageData;
                                IHistogram glueHistogram = imageData as IHistogram;
                                ctrl.HistogramInterface = glueHistogram;
                                ctrl.TemperatureUnit = unit;
                                // The export uses the frame given by frameIndex.
                                ctrl.CurrentFrameIndex = frameIndex;

                                // Without an override, the chart type comes from the image's
                                // stored configuration, which the IsiImage setter imports.
                                if(overrideChartType) {
                                    ctrl.ChartType = chartType;
                                }
                                // Trend charts are not exported. The bitmap is disposed before
                                // null is returned so it is not leaked.
                                if(ctrl.ChartType == ChartTypes.Trend) {
                                    bitmap.Dispose();
                                    return null;
                                }

                                // The chart is sized to the bitmap before loading, because layout
                                // quantities such as the histogram aspect ratio and the auto bin
                                // count are derived from the chart's width and height.
                                ctrl.profileChartControl.Size = bitmap.Size;
                                if(chartType == ChartTypes.Trend) {
                                    ctrl.LoadTrendGraph(chartType, ctrl.profileChartControl);
                                }
                                else {
                                    ctrl.LoadChartParameters(null, true, true);
                                }
                                // Fast shape rendering and one-bit text rendering are used for the
                                // bitmap export.
                                ctrl.profileChartControl.Settings.ShapeRenderingMode = ShapeRenderingMode.Fast;
                                ctrl.profileChartControl.Settings.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;
                                ((NStandardFrameStyle)ctrl.profileChartControl.BackgroundStyle.FrameStyle).InnerBorderWidth = new NLength(3);

                                // A rendering failure disposes the bitmap and returns null instead
                                // of a half-drawn image.
                                try {
                                    ctrl.profileChartControl.ImageExporter.RenderToBitmap(bitmap, false);
                                }
                                catch {
                                    bitmap.Dispose();
                                    return null;
                                }
                            }
                        }
                    }
                    catch(Exception) {
                        image = null;
                    }
                    finally {
                        // Collects generation 0 after each export to reclaim the temporary
                        // control's allocations promptly.
                        GC.Collect(0);
                    }
                }
            }
            return image;
        }
        /// <summary>
        /// Gets the number of Profiles present in the image.
        /// </summary>
        /// <param name="imageData">The IsiImage to get profile count from.</param>
        /// <returns>Returns the number of profiles.</returns>
        public static int GetNumberOfProfiles(IsiImage imageData, bool overrideChartType, ChartTypes chartType) {
            // Counts how many charts an image produces. Histogram and Surface count as one.
            // Otherwise each line marker counts once. Example: two lines and a point give 2.
            int result = 0;
            // With an explicit histogram or surface type the answer is known without creating a
            // control.
            if(overrideChartType) {
                if(chartType == ChartTypes.Histogram || chartType == ChartTypes.Surface) {
                    return 1;
                }
            }
            // A temporary control is created only to read the image's stored chart type when no
            // type is given.
            using(ProfileCtrl ctrl = new ProfileCtrl()) {
                if(!overrideChartType) {
                    ctrl.IsiImage = imageData;
                    chartType = ctrl.ChartType;
                }
                if(chartType == ChartTypes.Histogram || chartType == ChartTypes.Surface) {
                    return 1;
                }
                // Counting uses the image's own marker list, so line markers count whether or not
                // they are visible.
                IMarkers markers = imageData as IMarkers;
                if(markers != null) {
                    foreach(Marker marker in markers.Markers) {
                        if(marker is MarkerLine) {
                            result++;
                        }
                    }
                    return result;
                }
                if(ctrl.MarkersInterface != null) {
                    foreach(Marker marker in ctrl.MarkersInterface.Markers) {
                        if(marker is MarkerLine) {
                            result++;
                        }
                    }
                }
            }
            return result;
        }
        #endregion

        #region Temperature Data and Charts

        #region Data To Controls
        /// <summary>
        /// Resizes the ProfileCtrl using the specified size.
        /// </summary>
        public void ProfileCtrl_Resize(Size sz) {
            // Resizes the chart to fill Panel1 less two pixels, keeping the height passed in.
            // Panel2 is laid out first so the grid stays in step.
            Size ctrlSize = sz;
            splitContainer_Panel2_Resize(null, null);
            // The chart width follows the splitter panel, whatever width the caller passed.
            ctrlSize.Width = splitContainer.Panel1.Width - 2;
            profileChartControl.Size = ctrlSize;
            profileChartControl.Location = new Point(0, 0);
            // The histogram chart is given a width-to-height aspect with a height of 1, then
            // rebuilt, because the auto bin count depends on the chart width. Example: a 581×424
            // chart gets a width of about 1.37.
            if(ChartType == ChartTypes.Histogram) {
                NChart chart = profileChartControl.Charts[0];
                chart.Width = profileChartControl.Width / (float)profileChartControl.Height;
                chart.Height = 1;
                InvalidateData();
            }
        }

        /// <summary>
        /// Clears the grid.
        /// </summary>
        private void ClearGrid() {
            // Empties the grid and leaves it disabled, but only when it has rows. The grid is
            // enabled for the clear and disabled again afterwards.
            if(markerDataGridView.Rows.Count > 0) {
                markerDataGridView.Enabled = true;
                markerDataGridView.Rows.Clear();
                markerDataGridView.Columns.Clear();
                markerDataGridView.Enabled = false;
            }
        }
        /// <summary>
        /// Fills the grid for the three profile types: column 0 holds the axis value and each line
        /// marker gets its own column of formatted temperatures. Other chart types return at once
        /// and leave the grid untouched.
        /// </summary>
        private void LoadLineDataTable(ChartTypes ordinalAxisChoice, DataGridView markerDataGridView) {
            switch(ordinalAxisChoice) {
            default:
            return;
            case ChartTypes.LineProfile:
            case ChartTypes.XProfile:
            case ChartTypes.YProfile:
            break;
            }

            // The previous cursor is saved so it can be restored after the wait cursor.
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            markerDataGridView.SuspendLayout();

            refreshDataGridButton.Enabled = false;
            markerDataGridView.Enabled = true;
            markerDataGridView.Visible = true;
            // The grid is rebuilt from scratch, with one empty axis column and one starting row
            // that InitLineDataTable fills or extends.
            markerDataGridView.Rows.Clear();
            markerDataGridView.Columns.Clear();
            markerDataGridView.Columns.Add("", "");
            markerDataGridView.Rows.Add();

            // Marker columns start at index 1 because column 0 holds the axis values.
            int column = 1;
            IMarkers markers = this.IsiImage as IMarkers;
            Size sensorSize;
            // An image that does not implement IMarkers adds no marker columns.
            if(markers != null)
            foreach(Marker marker in markers.Markers) {
                MarkerRadiometric radiometric = marker as MarkerRadiometric;
                if(radiometric != null) {
                    MarkerLine line = radiometric as MarkerLine;
                    if(line != null) {
                        // Temperatures are read for the current frame along this line. sensorSize
                        // receives the sensor dimensions, which the rotation step in
                        // SortTemperatureList needs.
                        List<SensorTemperaturePoint> temperatures = markers.GetAllSensorTemperatures(CurrentFrameIndex, line, out sensorSize) as List<SensorTemperaturePoint>;
                        markerDataGridView.Columns.Add(marker.Name, marker.Name);
                        // The column counter moves on only for line markers, so columns stay
                        // contiguous when other marker types sit between lines.
                        InitLineDataTable(ordinalAxisChoice, line, temperatures, sensorSize, markerDataGridView, column++);
                    }
                }
            }
            // Sorting by column 0 goes through markerDataGridView_SortCompare, which sorts the
            // axis values numerically.
            if(markerDataGridView.Columns.Count > 0) {
                markerDataGridView.Sort(markerDataGridView.Columns[0], System.ComponentModel.ListSortDirection.Ascending);
            }
            refreshDataGridButton.Enabled = false;
            refreshDataGridButton.Visible = true;
            markerDataGridView.ResumeLayout();
            markerDataGridView.Enabled = true;
            markerDataGridView.Visible = true;
            Cursor.Current = currentCursor;
        }
        // values marked with one of these characters are not exact and are converted to a comparable number:
        // '<' subtracts 1, '>' adds 1, '~' just drops the character
        string GetComparisonStringValue(string formattedTemperatureValue) {
            // Only the first of the three marker characters found is handled. The rest of the
            // string must then parse as a decimal under the current culture, otherwise
            // decimal.Parse throws. Example: "<20.0" gives "19.0", ">150.0" gives "151.0" and
            // "~35.2" gives "35.2".
            char[] comparisonChars = { '~', '<', '>' };
            string result = formattedTemperatureValue;
            int index = formattedTemperatureValue.IndexOfAny(comparisonChars);
            if(index >= 0) {
                string value = formattedTemperatureValue.Remove(index, 1);
                char type = formattedTemperatureValue[index];
                decimal number;
                switch(type) {
                // The adjusted number is formatted with one decimal place, so "<20.25" comes back
                // as "19.3" after rounding.
                case '<':
                number = decimal.Parse(value);
                number = (decimal)((float)number - 1f);
                result = number.ToString("F1");
                break;

                case '>':
                number = decimal.Parse(value);
                number = (decimal)((float)number + 1f);
                result = number.ToString("F1");
                break;

                case '~':
                result = value;
                break;
                }
            }
            return result;
        }

        /// <summary>
        /// Assigns the ChartType title.
        /// </summary>
        private void AssignChartTypeTitle(NChart chart, ChartTypes chartType) {
            // Sets the single header label of the chart control to the localized name of the chart
            // type. Any existing labels are removed first, so repeated loads do not stack titles.
            string chartTitleString = string.Empty;
            switch(chartType) {
            case ChartTypes.LineProfile:
            chartTitleString = LanguageLookup.GetString("LINE");
            break;

            case ChartTypes.XProfile:
            chartTitleString = LanguageLookup.GetString("X_PROFILE");
            break;

            case ChartTypes.YProfile:
            chartTitleString = LanguageLookup.GetString("Y_PROFILE");
            break;

            case ChartTypes.Surface:
            chartTitleString = LanguageLookup.GetString("SURFACE");
            break;

            case ChartTypes.Histogram:
            chartTitleString = LanguageLookup.GetString("HISTOGRAM");
            break;
            case ChartTypes.Trend:
            chartTitleString = LanguageLookup.GetString("TREND");
            break;
            }
            // A space is added on each side of the title string.
            chartTitleString = " " + chartTitleString + " ";

            profileChartControl.Labels.Clear();
            NLabel title = profileChartControl.Labels.AddHeader(chartTitleString);

            // Each font constructor is tried in turn until one succeeds. If all three fail, the
            // label keeps its default font.
            try {
                title.TextStyle.FontStyle = new NFontStyle("Arial", 14.0f, FontStyle.Bold);
            }
            catch {
                try {
                    title.TextStyle.FontStyle = new NFontStyle(new Font(FontFamily.GenericSansSerif, 14));
                }
                catch {
                    try {
                        title.TextStyle.FontStyle = new NFontStyle("Arial", 14);
                    }
                    catch {
                    }
                }
            }

            title.TextStyle.FillStyle = new NColorFillStyle(Color.Black);
            title.TextStyle.ShadowStyle.Type = ShadowType.None;
            title.ContentAlignment = ContentAlignment.BottomCenter;
            // The title is anchored at 50 % of the width and 0 % of the height, and with
            // bottom-centre alignment it sits centred at the top edge.
            title.Location = new NPointL(new NLength(50, NRelativeUnit.ParentPercentage), new NLength(0, NRelativeUnit.ParentPercentage));
            title.Cache = true;
        }

        /// <summary>
        /// Handles the SortCompare event of the markerDataGridView control.
        /// </summary>
        private void markerDataGridView_SortCompare(object sender, DataGridViewSortCompareEventArgs e) {
            // Empty cells sort after cells with values. Example: null against "20.0" gives 1, so
            // the empty cell goes below.
            if(e.CellValue1 == null && e.CellValue2 == null) {
                e.SortResult = 0;
                return;
            }
            else if(e.CellValue1 == null && e.CellValue2 != null) {
                e.SortResult = 1;
                return;
            }
            else if(e.CellValue1 != null && e.CellValue2 == null) {
                e.SortResult = -1;
                return;
            }

            // Cell text is turned into a plain number first, so values marked as approximate or
            // out of range compare by their adjusted value.
            String temperatureValue1 = GetComparisonStringValue(e.CellValue1.ToString());
            String temperatureValue2 = GetComparisonStringValue(e.CellValue2.ToString());

            decimal decValue1 = decimal.Parse(temperatureValue1);
            decimal decValue2 = decimal.Parse(temperatureValue2);
            // Rows are compared numerically, so "9.5" sorts before "10.0", which a text sort would
            // put the other way round.
            if(decValue1 < decValue2) {
                e.SortResult = -1;
            }
            else if(decValue1 > decValue2) {
                e.SortResult = 1;
            }
            else {
                // Equal values fall back to the axis value in column 0. Example: two rows both at
                // 35.0 °C with axis 12 and 7 put row 7 first when a data column is sorted.
                temperatureValue1 = GetComparisonStringValue(markerDataGridView.Rows[e.RowIndex1].Cells[0].Value.ToString());
                temperatureValue2 = GetComparisonStringValue(markerDataGridView.Rows[e.RowIndex2].Cells[0].Value.ToString());

                decValue1 = decimal.Parse(temperatureValue1);
                decValue2 = decimal.Parse(temperatureValue2);

                // When column 0 itself is sorted, equal axis values are left with a result of 0.
                if(e.SortResult == 0 && e.Column.Index != 0) {
                    if(decValue1 < decValue2) {
                        e.SortResult = -1;
                    }
                    else if(decValue1 > decValue2) {
                        e.SortResult = 1;
                    }
                    else {
                        e.SortResult = 0;
                    }
                }
            } // b) sorting for data columns

            e.Handled = true;
        }

        /// <summary>
        /// Redraws the chart for the Histogram profile.
        /// </summary>
        private void InvalidateData() {
            // Only the histogram is rebuilt here. Other chart types are just repainted.
            if(ChartType == ChartTypes.Histogram) {
                LoadChartParameters(null, true, true);
            }
            this.Invalidate();
        }
        #endregion // Data To Controls

        #region UI Stuff
        /// <summary>
        /// Fixes each column to the preferred width of its cells, ignoring the header, so narrow
        /// headers do not widen the columns.
        /// </summary>
        private void ResizeColumns() {
            markerDataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            foreach(DataGridViewColumn col in markerDataGridView.Columns) {
                col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                // The second argument asks for the width the column needs to fit these cells on
                // its own, not the fill width.
                int prefWidth = col.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCellsExceptHeader, true);
                col.Width = prefWidth;

            }
        }

        /// <summary>
        /// Finds the chart type mapped to the selected index and reloads only when it differs from
        /// the current one. If the setter rejects the new type, ReloadChart still rebuilds the
        /// chart as it was.
        /// </summary>
        private void graphDisplayComboBox_SelectedValueChanged(object sender, EventArgs e) {
            ChartTypes newChartType = ChartTypes.LineProfile;
            // The loop stops at the matching key. If SelectedIndex matches no key, the variable
            // holds the type of the last key visited.
            foreach(int key in graphDisplayComboBoxMapping.Keys) {
                newChartType = graphDisplayComboBoxMapping[key];
                if(key == graphDisplayComboBox.SelectedIndex) {
                    break;
                }
            }
            if(ChartType != newChartType) {
                ChartType = newChartType;
                ReloadChart();
            }
        }

        /// <summary>
        /// Full reload in a fixed order: keep the surface camera, set button visibility, persist
        /// the configuration, rebuild the chart, then rebuild the grid.
        /// </summary>
        public void ReloadChart() {
            NChart chart = profileChartControl.Charts[0];
            // A surface that is already on screen may have been rotated, so its projection is
            // saved before the rebuild replaces it.
            if(ChartTypes.Surface == ChartType && chart.Enable3D && chart != null) {
                currentProjection = chart.Projection;
            }
            ConfigureUIForGraphType(ChartType);
            ExportGraphConfiguration();
            LoadChartParameters(null, true, true);
            LoadLineDataTable(ChartType, markerDataGridView);
        }

        /// <summary>
        /// Trend charts hide the value grid and its refresh button and show the marker selection
        /// and graph refresh buttons. Every other type does the reverse.
        /// </summary>
        private void ConfigureUIForGraphType(ChartTypes chartType) {
            if(ChartTypes.Trend == chartType) {
                markerDataGridView.Visible = false;
                refreshDataGridButton.Visible = false;
                selectTrendMarkersButton.Visible = true;
                refreshGraphButton.Visible = true;
            }
            else {
                markerDataGridView.Visible = true;
                refreshDataGridButton.Visible = true;
                selectTrendMarkersButton.Visible = false;
                refreshGraphButton.Visible = false;
            }
        }

        /// <summary>
        /// Rebuilds the chart of the current type. A Trend chart has no case here and is loaded by
        /// LoadTrendGraph instead.
        /// </summary>
        public void LoadChartParameters(MarkerRadiometric specificMarker, bool fullInit, bool updateDataTable) {
            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            // The marker argument is used only when fullInit and updateDataTable are both false.
            // Example: (m, false, false) keeps m, while (m, false, true) and (m, true, any) pass
            // null, which makes LoadXYScatter redraw every line.
            MarkerRadiometric marker = null;
            if(!fullInit) {
                marker = specificMarker;
            }
            if(updateDataTable) {
                marker = null;
            }
            // Each font constructor is tried in turn until one succeeds. If all three fail, the
            // chart keeps its previous font.
            try {
                profileChartControl.Font = new Font("Arial", 14.0f, FontStyle.Bold);
            }
            catch {
                try {
                    profileChartControl.Font = new Font(FontFamily.GenericSansSerif, 14f);
                }
                catch {
                    try {
                        profileChartControl.Font = new Font("Arial", 14f);
                    }
                    catch {
                    }
                }
            }

            switch(ChartType) {
            case ChartTypes.LineProfile:
            case ChartTypes.XProfile:
            case ChartTypes.YProfile:
            LoadXYScatter(ChartType, profileChartControl, marker);
            break;

            case ChartTypes.Surface:
            LoadGrid3DTriangularMesh(fullInit, ChartType, profileChartControl);
            break;

            case ChartTypes.Histogram:
            // Bins are rebuilt before the histogram is drawn so the bars reflect the current
            // frame, unit and range.
            RecalculateHistogramBins();
            LoadHistogram(ChartType, profileChartControl);
            break;
            }
            Cursor.Current = currentCursor;
            this.Refresh();
        }
        #endregion // UI Stuff

        #region Load Trend Graphs
        private void selectTrendMarkersButton_Click(object sender, EventArgs e) {
            // The list is brought up to date with the markers now visible before the dialog shows
            // it, so the dialog never offers markers that are gone.
            updateTrendMarkerSettings();

            TrendMarkerSelectionDialog trendMarkerSelectionDialog = new TrendMarkerSelectionDialog(trendMarkers);
            using(trendMarkerSelectionDialog) {
                // Only OK replaces the selection. The new list is persisted and the trend chart
                // rebuilt.
                if(trendMarkerSelectionDialog.ShowDialog() == DialogResult.OK) {
                    trendMarkers = trendMarkerSelectionDialog.TrendMarkerList;
                    ExportGraphConfiguration();
                    LoadTrendGraph(ChartType, profileChartControl);
                }
            }
        }

        /// <summary>
        /// Reloads the trend chart with the current selection, for example after a marker change
        /// emptied it.
        /// </summary>
        private void refreshGraphButton_Click(object sender, EventArgs e) {
            LoadTrendGraph(ChartType, profileChartControl);
        }

        /// <summary>
        /// Null until the first trend load or selection. From then on updateTrendMarkerSettings
        /// rebuilds it from the visible markers each time.
        /// </summary>
        List<TrendMarker> trendMarkers;
        private Button selectTrendMarkersButton;
        private Button refreshGraphButton;

        /// <summary>
        /// Synchronises the trend list with the visible markers. MarkersInterface must be set.
        /// </summary>
        private void updateTrendMarkerSettings() {
            // On first use every visible marker gets a fresh entry with all statistics off, so
            // nothing is plotted until the user selects some.
            if(trendMarkers == null) {
                trendMarkers = new List<TrendMarker>();
                // add all visible markers
                foreach(Marker marker in MarkersInterface.Markers) {
                    if(marker.Visible) {
                        this.addNewTrendMarker(marker, trendMarkers);
                    }
                }
            }
            else {
                // copy all previously stored markers
                List<TrendMarker> tempTrendMarkers = new List<TrendMarker>();
                // add all visible markers
                foreach(Marker marker in MarkersInterface.Markers) {
                    // Markers that are no longer visible drop out of the rebuilt list together
                    // with their selections.
                    if(marker.Visible) {
                        TrendMarker trendMarkerData = null;
                        // if the marker has been previously defined keep the structure and data associated with it
                        foreach(TrendMarker item in trendMarkers) {
                            // A stored entry is reused when the name matches ignoring case and the
                            // type is the same. The selections are kept and only the file index is
                            // updated, because a marker's index can change while its name stays
                            // unique.
                            if(String.Compare(item.name, marker.Name, true) == 0 && item.markerType == getMarkerType(marker)) {
                                trendMarkerData = item;
                                trendMarkerData.indexInFile = marker.IndexInFile; // only 1 marker can be assigned to a given name in the tool, therfore indices above 0 may change
                                break;
                            }
                        }
                        // otherwise add a new structure for the marker
                        if(trendMarkerData != null) {
                            tempTrendMarkers.Add(trendMarkerData);
                        }
                        else {
                            addNewTrendMarker(marker, tempTrendMarkers);
                        }
                    }
                }
                // The rebuilt list keeps the order of the current marker collection, not the order
                // of the old list.
                trendMarkers = tempTrendMarkers;
            }
        }

        /// <summary>
        /// Creates a trend entry with the statistics its marker type can provide, all initially
        /// off.
        /// </summary>
        private void addNewTrendMarker(Marker marker, List<TrendMarker> trendMarkerList) {
            TrendMarker trendMarkerData = new TrendMarker();
            trendMarkerData.name = marker.Name;
            trendMarkerData.indexInFile = marker.IndexInFile;
            trendMarkerData.markerStatistics = new Dictionary<MarkerStatisticType, bool>();

            trendMarkerData.markerType = getMarkerType(marker);

            // Text and uncertainty markers get an empty statistics dictionary, so they never
            // produce a series.
            if(trendMarkerData.markerType != IR_MARKER_TYPE.IR_UNCERTAINTY && trendMarkerData.markerType != IR_MARKER_TYPE.IR_TEXT) {
                if(trendMarkerData.markerType == IR_MARKER_TYPE.IR_POINT || trendMarkerData.markerType == IR_MARKER_TYPE.IR_CENTER
                    || trendMarkerData.markerType == IR_MARKER_TYPE.IR_COLD || trendMarkerData.markerType == IR_MARKER_TYPE.IR_HOT) {
                    // single value markers
                    trendMarkerData.markerStatistics.Add(MarkerStatisticType.Average, false);
                }
                else {
                    // Radiometric marker with Min, Max, Avg options
                    trendMarkerData.markerStatistics.Add(MarkerStatisticType.Min, false);
                    trendMarkerData.markerStatistics.Add(MarkerStatisticType.Max, false);
                    trendMarkerData.markerStatistics.Add(MarkerStatisticType.Average, false);
                }
            }
            trendMarkerList.Add(trendMarkerData);
        }

        /// <summary>
        /// Maps a marker object to the file marker type used by the statistics API. Markers not
        /// listed here map to IR_UNCERTAINTY.
        /// </summary>
        private IR_MARKER_TYPE getMarkerType(Marker marker) {
            IR_MARKER_TYPE markerType = IR_MARKER_TYPE.IR_UNCERTAINTY;
            // An IndexInFile of -1 marks the standard markers (centre point, centre box, cold,
            // hot). These are looked up by type in getTrendGraphData. The other markers are looked
            // up by their index in the file.
            if(marker.IndexInFile == -1) {
                if(marker is MarkerCenterPoint) {
                    markerType = IR_MARKER_TYPE.IR_CENTER;
                }
                else if(marker is MarkerCenterBox) {
                    markerType = IR_MARKER_TYPE.IR_BOX;
                }
                else if(marker is MarkerCold) {
                    markerType = IR_MARKER_TYPE.IR_COLD;
                }
                else if(marker is MarkerHot) {
                    markerType = IR_MARKER_TYPE.IR_HOT;
                }
            }
            else {
                // The order of these type tests matters only if one marker class derives from
                // another.
                if(marker is MarkerPoint) {
                    markerType = IR_MARKER_TYPE.IR_POINT;
                }
                else if(marker is MarkerLine) {
                    markerType = IR_MARKER_TYPE.IR_LINE;
                }
                else if(marker is MarkerRectangle) {
                    markerType = IR_MARKER_TYPE.IR_QUIT;
                }
                else if(marker is MarkerEllipse) {
                    markerType = IR_MARKER_TYPE.IR_ELLI;
                }
                else if(marker is MarkerPolygon) {
                    markerType = IR_MARKER_TYPE.IR_POLY;
                }
                else if(marker is MarkerText) {
                    markerType = IR_MARKER_TYPE.IR_TEXT;
                }
            }
            return markerType;
        }

        /// <summary>
        /// Builds the trend chart: one line per selected statistic of each trended marker, plotted
        /// across all frames. It needs a radiometric MeasureIR image with fusion attributes and
        /// returns without drawing otherwise.
        /// </summary>
        private void LoadTrendGraph(ChartTypes ordinalAxisChoice, NChartControl chartControl) {
            // Disabled as soon as loading starts. Marker events enable it again to show that the
            // plotted data is out of date.
            refreshGraphButton.Enabled = false; // set to false when data is loaded into the tool

            if(!(image is IRadiometric) || image.ImageType != ImageTypes.MeasureIR || image.FusionAttributes == null) {
                return;
            }

            if(chartControl == null) {
                return;
            }

            NChart chart = null;

            // The chart is cleared before the marker list is refreshed, so an early return leaves
            // an empty chart.
            chartControl.Clear();
            updateTrendMarkerSettings();

            if(trendMarkers == null) {
                return;
            }

            chartControl.SuspendLayout();

            if(chart == null) {
                if(this.Parent == null) {
                    chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(Color.White);
                }
                else {
                    chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(this.Parent.BackColor);
                }

                // The axes are set up the same way as in LoadXYScatter, with an orthogonal
                // projection, a hidden depth axis and no wall borders.
                chart = chartControl.Charts[0];
                chart.Projection.SetPredefinedProjection(PredefinedProjection.Orthogonal);
                chart.Axis(StandardAxis.Depth).Visible = false;

                NLinearScaleConfigurator y1 = new NLinearScaleConfigurator();
                chart.Axis(StandardAxis.PrimaryX).ScaleConfigurator = y1;
                y1.LabelStyle.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);
                y1.MajorGridStyle.SetShowAtWall(ChartWallType.Back, true);

                chart.Wall(ChartWallType.Back).Width = 0;
                chart.Wall(ChartWallType.Left).Width = 0;
                chart.Wall(ChartWallType.Floor).Width = 0;

                // Set Y axis font
                NAxis valueAxis = chart.Axis(StandardAxis.PrimaryY);
                (valueAxis.ScaleConfigurator as NLinearScaleConfigurator).LabelStyle.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);
            }

            // Returns one row per selected statistic, in the same nested order as the loops below,
            // so markerNumber doubles as the row index.
            float[][] trendGraphData = getTrendGraphData(trendMarkers);

            double yMax = 0;
            double yMin = 999999;
            double xMin = 999999;
            double xMax = -9999;


            // Counts the series drawn so far. It picks both the data row and the line colour.
            int markerNumber = 0;
            Color lineColor;

            TemperatureUnit tempUnit = this.TemperatureUnit;
            // Statistics that are off are skipped without using a row, matching how
            // getTrendGraphData counts rows.
            foreach(TrendMarker trendMarker in trendMarkers) {
                foreach(KeyValuePair<MarkerStatisticType, bool> temp in trendMarker.markerStatistics) {
                    if(temp.Value) {
                        NLineSeries pointSeries = null;
                        pointSeries = (NLineSeries)chart.Series.Add(SeriesType.Line);
                        pointSeries.Tag = trendMarker.name + trendMarker.indexInFile.ToString() + temp.Key.ToString();

                        double yMax1, yMin1;
                        yMax1 = yMin1 = 0;
                        double xMax1 = 999999;
                        double xMin1 = -9999;

                        // Colours cycle every eight series. Example: series 0 is black, 1 red, 3
                        // blue and 8 black again.
                        switch(markerNumber % 8) {
                        default:
                        lineColor = Color.Black;
                        break;

                        case 1:
                        lineColor = Color.Red;
                        break;

                        case 2:
                        lineColor = Color.Green;
                        break;

                        case 3:
                        lineColor = Color.Blue;
                        break;

                        case 4:
                        lineColor = Color.Orange;
                        break;

                        case 5:
                        lineColor = Color.Yellow;
                        break;

                        case 6:
                        lineColor = Color.Indigo;
                        break;

                        case 7:
                        lineColor = Color.Violet;
                        break;
                        }

                        InitTrendMarker(ordinalAxisChoice, pointSeries, trendMarker, temp.Key, lineColor, ref yMax1, ref yMin1, ref xMax1, ref xMin1, markerDataGridView, markerNumber, trendGraphData);

                        yMin = Math.Min(yMin, yMax1);
                        yMax = Math.Max(yMax, yMin1);
                        xMin = Math.Min(xMin, xMax1);
                        xMax = Math.Max(xMax, xMin1);
                        markerNumber++;
                    }
                }
            }
            NAxis yAxis = chart.Axis(StandardAxis.PrimaryY);
            yAxis.View = new NRangeAxisView(new NRange1DD(xMin, xMax + 1.0));
            SetAxisTemperatureLabel(yAxis, TemperatureUnit);
            chart.Axis(StandardAxis.PrimaryX).View = new NRangeAxisView(new NRange1DD(yMin, yMax + 1.0));
            AssignChartTypeTitle(chart, ordinalAxisChoice);
            chartControl.ResumeLayout();
            chartControl.Refresh();
            chartControl.Invalidate();
            chartControl.Update();
            // The grid is cleared only when at least one series was drawn.
            if(markerNumber > 0) {
                ClearGrid();
                refreshDataGridButton.Enabled = true;
            }
        }

        /// <summary>
        /// Styles one trend series and fills it from row markerStatisticIndex of the data, one
        /// value per frame. Every row is assumed to be as long as row 0.
        /// </summary>
        public void InitTrendMarker(ChartTypes ordinalAxisChoice, NLineSeries pointSeries, TrendMarker trendMarker, MarkerStatisticType statsType, Color lineColor, ref double xMin, ref double xMax, ref double yMin, ref double yMax, DataGridView markerDataGridView, int markerStatisticIndex, float[][] trendMarkerData) {
            pointSeries.Legend.Mode = SeriesLegendMode.SeriesTitle;
            pointSeries.BorderStyle.Width = new NLength(1);
            pointSeries.BorderStyle.Color = lineColor;
            pointSeries.DataLabelStyle.Visible = false;

            string key = statsType.ToString();
            switch(statsType) {
            case MarkerStatisticType.Min:
            key = LanguageLookup.GetString("MIN");
            break;
            case MarkerStatisticType.Max:
            key = LanguageLookup.GetString("MAX");
            break;
            case MarkerStatisticType.Average:
            key = LanguageLookup.GetString("AVG");
            break;
            case MarkerStatisticType.CurrentValue:
            key = LanguageLookup.GetString("VALUE");
            break;
            }

            pointSeries.Name = trendMarker.name + ", " + key;
            pointSeries.LineSegmentShape = LineSegmentShape.Line;
            pointSeries.LineSize = new NLength(1, NGraphicsUnit.Pixel);
            pointSeries.FillStyle = new NColorFillStyle(lineColor);
            pointSeries.MarkerStyle.Visible = false;
            pointSeries.MarkerStyle.PointShape = PointShape.Circle;
            pointSeries.MarkerStyle.FillStyle = new NColorFillStyle(lineColor);
            pointSeries.MarkerStyle.Width = new NLength(3);
            pointSeries.MarkerStyle.Height = new NLength(3);

            // X values are not used, so points are spaced by their position in the series, and the
            // XValues added below stay unused.
            pointSeries.UseXValues = false;

            // The caller creates a series only after getTrendGraphData has produced rows, so row 0
            // exists when it is read here.
            int rows = trendMarkerData.Length;
            int columns = trendMarkerData[0].Length;
            for(int i = 0; i < columns; i++) {
                double temp = trendMarkerData[markerStatisticIndex][i];
                // The raw values are treated as Celsius and converted for display. Example: 25
                // becomes 77 °F or 298.15 K.
                if(TemperatureUnit == TemperatureUnit.Fahrenheit) {
                    temp = temp * 9f / 5f + 32f;
                }
                else if(TemperatureUnit == TemperatureUnit.Kelvin) {
                    temp = temp + 273.15f;
                }
                pointSeries.Values.Add(temp);
                pointSeries.XValues.Add(i.ToString());

                // Update Min and Max values
                xMin = Math.Min(i, xMin);
                // Extends the bounds passed by reference with this frame's index and temperature.
                xMax = Math.Max(i, xMax);
                yMin = Math.Min(temp, yMin);
                yMax = Math.Max(temp, yMax);
            }
        }
        /// <summary>
        /// Resolves each selected statistic to a file marker and asks the marker collection to fill
        /// one row per statistic with a value for each frame.
        /// </summary>
        private float[][] getTrendGraphData(List<TrendMarker> trendMarkersList) {
            // The image must be radiometric. LoadTrendGraph checks this before calling.
            MarkersCollection trendMarkersCollection = (image as IRadiometric).GetMarkersCollection();

            // The number of rows equals the number of statistics switched on across all markers.
            int marksCount = getNumberOfStatisticsBeingTrended(trendMarkersList);

            IRMarker[] irMarkers = new IRMarker[marksCount];
            MarkerStatisticType[] markerStatisticType = new MarkerStatisticType[marksCount];
            int index = 0;
            // Fills two parallel arrays in the same order as LoadTrendGraph walks the list, so row
            // i belongs to the i-th series drawn there.
            foreach(TrendMarker trendMarker in trendMarkersList) {
                foreach(KeyValuePair<MarkerStatisticType, bool> entry in trendMarker.markerStatistics) {
                    if(entry.Value) {
                        IRMarker irMarker = null;
                        // Standard markers are fetched by type. Point, line, rectangle, ellipse
                        // and polygon markers are fetched by their index in the file. Entries
                        // built by addNewTrendMarker for text and uncertainty markers have no
                        // statistics, so they never reach this branch.
                        if(trendMarker.markerType == IR_MARKER_TYPE.IR_CENTER) {
                            irMarker = trendMarkersCollection.GetStdMarker(IR_MARKER_TYPE.IR_CENTER);
                        }
                        else if(trendMarker.markerType == IR_MARKER_TYPE.IR_BOX) {
                            irMarker = trendMarkersCollection.GetStdMarker(IR_MARKER_TYPE.IR_BOX);
                        }
                        else if(trendMarker.markerType == IR_MARKER_TYPE.IR_COLD) {
                            irMarker = trendMarkersCollection.GetStdMarker(IR_MARKER_TYPE.IR_COLD);
                        }
                        else if(trendMarker.markerType == IR_MARKER_TYPE.IR_HOT) {
                            irMarker = trendMarkersCollection.GetStdMarker(IR_MARKER_TYPE.IR_HOT);
                        }
                        else if(trendMarker.markerType == IR_MARKER_TYPE.IR_POINT) {
                            irMarker = trendMarkersCollection.GetPointMarkerByIndex(trendMarker.indexInFile);
                        }
                        else if(trendMarker.markerType == IR_MARKER_TYPE.IR_LINE) {
                            irMarker = trendMarkersCollection.GetLineMarkerByIndex(trendMarker.indexInFile);
                        }
                        else if(trendMarker.markerType == IR_MARKER_TYPE.IR_QUIT) {
                            irMarker = trendMarkersCollection.GetRectangleMarkerByIndex(trendMarker.indexInFile);
                        }
                        else if(trendMarker.markerType == IR_MARKER_TYPE.IR_ELLI) {
                            irMarker = trendMarkersCollection.GetEllipseMarkerByIndex(trendMarker.indexInFile);
                        }
                        else if(trendMarker.markerType == IR_MARKER_TYPE.IR_POLY) {
                            irMarker = trendMarkersCollection.GetPolygonMarkerByIndex(trendMarker.indexInFile);
                        }

                        // A marker type with no branch above leaves a null entry in the array.
                        irMarkers[index] = irMarker;
                        markerStatisticType[index] = entry.Key;
                        index++;
                    }
                }
            }

            // The frame count comes from the frame map of the image's loadable object, read as an
            // IRMovie.
            Selmetra.Thermography.IRAccess.FrameMapEntry[] frameArray = (this.image.LoadableObject as Selmetra.Thermography.IRAccess.IRMovie).GetFrameMap();
            int skipFrames = 1;
            // Each row has one slot per frame plus one. Example: 100 frames give 101 slots when
            // skipFrames is 1.
            int marksSize = frameArray.Length / skipFrames + 1;
            float[][] trendMarkerData = new float[marksCount][];
            for(int i = 0; i < marksCount; i++) {
                trendMarkerData[i] = new float[marksSize];
            }

            // The rows are filled in place by the marker collection.
            trendMarkersCollection.GetMarkerStatistics(irMarkers, markerStatisticType, skipFrames, trendMarkerData);
            return trendMarkerData;
        }

        /// <summary>
        /// Counts the statistics set to true across all markers, which gives the number of data
        /// rows and series.
        /// </summary>
        private int getNumberOfStatisticsBeingTrended(List<TrendMarker> trendMarkersList) {
            int count = 0;
            foreach(TrendMarker trendMarker in trendMarkersList) {
                foreach(KeyValuePair<MarkerStatisticType, bool> temp in trendMarker.markerStatistics) {
                    if(temp.Value) {
                        count++;
                    }
                }
            }

            return count;
        }
        #endregion // Load Trend Graphs

        #region Load 2D Graphs
        /// <summary>
        /// Draws the line, X or Y profile, one line series per line marker. With a specific marker,
        /// the existing chart is kept and only that marker's series is refilled. Without one, the
        /// chart is rebuilt from scratch.
        /// </summary>
        private void LoadXYScatter(ChartTypes ordinalAxisChoice, NChartControl chartControl, MarkerRadiometric specificMarker) {
            int loadedLines = 0;
            refreshDataGridButton.Enabled = false;

            NChart chart = null;
            // A full load clears the chart first. A single-marker load keeps the other series.
            if(specificMarker == null) {
                chartControl.Clear();
            }

            IMarkers markers = this.IsiImage as IMarkers;
            if(markers == null) {
                chartControl.Clear();
                return;
            }
            chartControl.SuspendLayout();

            // A partial update reuses the chart as it is. A full load goes through the axis and
            // wall setup below.
            if(specificMarker != null) {
                chart = chartControl.Charts[0];
            }

            if(chart == null) {
                if(this.Parent == null) {
                    chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(Color.White);
                }
                else {
                    chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(this.Parent.BackColor);
                }

                chart = chartControl.Charts[0];
                chart.Projection.SetPredefinedProjection(PredefinedProjection.Orthogonal);
                chart.Axis(StandardAxis.Depth).Visible = false;

                NLinearScaleConfigurator y1 = new NLinearScaleConfigurator();
                chart.Axis(StandardAxis.PrimaryX).ScaleConfigurator = y1;
                y1.LabelStyle.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);
                y1.MajorGridStyle.SetShowAtWall(ChartWallType.Back, true);

                chart.Wall(ChartWallType.Back).Width = 0;
                chart.Wall(ChartWallType.Left).Width = 0;
                chart.Wall(ChartWallType.Floor).Width = 0;

                // Set Y axis font
                NAxis valueAxis = chart.Axis(StandardAxis.PrimaryY);
                (valueAxis.ScaleConfigurator as NLinearScaleConfigurator).LabelStyle.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);

            }

            double yMax = 0;
            double yMin = 0;

            Color lineColor;
            double xmin = 0;
            double xmax = 0;
            int lines = 0;
            // Markers are walked in collection order, and lines counts every line marker met,
            // including those skipped in a partial update, so each line keeps the same colour
            // index in full and partial loads.
            foreach(Marker marker in markers.Markers) {
                MarkerRadiometric radiometric = marker as MarkerRadiometric;
                if(radiometric != null) {

                    // In a partial update every other marker is skipped but still counted when it
                    // is a line.
                    if(specificMarker != null && specificMarker != radiometric) {
                        MarkerLine temp02;
                        if((temp02 = radiometric as MarkerLine) != null) {
                            lines++;
                        }
                        continue;
                    }

                    MarkerLine line;
                    if((line = radiometric as MarkerLine) != null) {
                        lines++;
                        NLineSeries pointSeries = null;
                        // The marker's existing series is found by its Tag and emptied. If it is
                        // not found, a new series is added.
                        if(specificMarker != null) {
                            foreach(NSeries series in chart.Series) {
                                if(series.Tag == specificMarker) {
                                    pointSeries = series as NLineSeries;
                                }
                            }
                            if(pointSeries != null) {
                                pointSeries.ClearDataPoints();
                            }
                        }
                        if(pointSeries == null) {
                            pointSeries = (NLineSeries)chart.Series.Add(SeriesType.Line);
                            pointSeries.Tag = marker;
                        }
                        // The horizontal extent is reset for each marker. InitXYMarker widens it
                        // from 0.
                        xmin = xmax = 0;
                        // A marker's own colour is used unless it is white. White markers take a
                        // colour from the cycle by line number. Example: the first line is red,
                        // the second green and the eighth black.
                        if(marker.Color != Color.White) {
                            lineColor = marker.Color;
                        }
                        else {
                            switch(lines % 8) {
                            case 1:
                            lineColor = Color.Red;
                            break;

                            case 2:
                            lineColor = Color.Green;
                            break;

                            case 3:
                            lineColor = Color.Blue;
                            break;

                            case 4:
                            lineColor = Color.Orange;
                            break;

                            case 5:
                            lineColor = Color.Yellow;
                            break;

                            case 6:
                            lineColor = Color.Indigo;
                            break;

                            case 7:
                            lineColor = Color.Violet;
                            break;

                            default:
                            lineColor = Color.Black;
                            break;
                            }
                        }
                        // lines is passed as the column argument. InitXYMarker does not use it.
                        InitXYMarker(ordinalAxisChoice, pointSeries, line, lineColor, ref xmin, ref xmax, markerDataGridView, lines);
                        loadedLines++;
                        // yMin and yMax gather the horizontal extent of every line and later set
                        // the X axis view. Both start at 0, so the axis always includes 0.
                        yMin = Math.Min(yMin, xmin);
                        yMax = Math.Max(yMax, xmax);
                    }
                }
            }

            // The vertical axis follows the palette range, not the plotted data, so every profile
            // chart of an image uses the same temperature scale.
            UpdateYAxisScaling(chart);
            // One extra unit is added at the right end. Example: an X profile over pixels 12 to 87
            // shows 0 to 88.
            chart.Axis(StandardAxis.PrimaryX).View = new NRangeAxisView(new NRange1DD(yMin, yMax + 1.0));
            AssignChartTypeTitle(chart, ordinalAxisChoice);
            chartControl.ResumeLayout();
            chartControl.Refresh();
            chartControl.Invalidate();
            chartControl.Update();

            // After any line is drawn the grid is emptied and its refresh button enabled. The user
            // fills the grid on demand.
            if(loadedLines > 0) {
                ClearGrid();
                refreshDataGridButton.Enabled = true;
            }
        }
        /// <summary>
        /// Sets the vertical axis range and unit title from the palette. Nothing happens when no
        /// palette is attached.
        /// </summary>
        private void UpdateYAxisScaling(NChart chart) {
            if(PaletteInterface == null) {
                return;
            }
            // The palette bounds are converted to the unit without rounding, despite the variable
            // names.
            TemperatureRange palRange = PaletteInterface.Range;
            Temperature minTemp = palRange.Min, maxTemp = palRange.Max;
            double roundedMin;
            TemperatureUnit unit = this.TemperatureUnit;
            roundedMin = minTemp.GetAs(unit);
            double roundedMax = maxTemp.GetAs(unit);

            // A surface with an isotherm colour alarm narrows the axis to the alarm band instead
            // of the full palette.
            if(this.ChartType == ChartTypes.Surface) {
                IRadiometric rad = this.IsiImage as IRadiometric;
                IFusion fusion = this.IsiImage as IFusion;
                IRadiometricPalette radPalette = this.IsiImage as IRadiometricPalette;
                if(fusion != null && fusion.ColorAlarm.AlarmMode == ColorAlarmMode.Isotherm) {
                    Temperature alarmMin, alarmMax;
                    // Hot runs from the upper threshold to the palette maximum, and Cold from the
                    // palette minimum to the lower threshold. Inside uses the full palette and
                    // Outside the palette minimum to the lower threshold. Any other value uses the
                    // two thresholds.
                    switch(fusion.ColorAlarm.AlarmRange) {
                    case ColorAlarmRangeSelection.Hot:
                        alarmMin = fusion.ColorAlarm.ThresholdValues.Max;
                        alarmMax = radPalette.Palette.Range.Max;
                        // Bounds less than 0.01 °C apart are pushed 0.01 °C apart so the axis has
                        // a non-zero span. Example: an upper threshold and palette maximum both at
                        // 60 °C give 60 to 60.01 °C. A new Temperature is created first so the
                        // alarm or palette object is not changed.
                        if(Math.Abs(alarmMin.Celsius - alarmMax.Celsius) < 0.01) {
                            alarmMax = new Temperature(alarmMax);
                            alarmMax.Celsius += 0.01;
                        }
                        break;
                    case ColorAlarmRangeSelection.Cold:
                        alarmMin = radPalette.Palette.Range.Min;
                        alarmMax = fusion.ColorAlarm.ThresholdValues.Min;
                        if(Math.Abs(alarmMin.Celsius - alarmMax.Celsius) < 0.01) {
                            alarmMin = new Temperature(alarmMin);
                            alarmMin.Celsius += 0.01;
                        }
                        break;
                    default:
                        alarmMin = fusion.ColorAlarm.ThresholdValues.Min;
                        alarmMax = fusion.ColorAlarm.ThresholdValues.Max;
                        if(Math.Abs(alarmMin.Celsius - alarmMax.Celsius) < 0.01) {
                            alarmMax = new Temperature(alarmMax);
                            alarmMax.Celsius += 0.01;
                        }
                        break;
                    case ColorAlarmRangeSelection.Inside:
                        alarmMin = radPalette.Palette.Range.Min;
                        alarmMax = radPalette.Palette.Range.Max;
                        if(Math.Abs(alarmMin.Celsius - alarmMax.Celsius) < 0.01) {
                            alarmMax = new Temperature(alarmMax);
                            alarmMax.Celsius += 0.01;
                        }
                        break;
                    case ColorAlarmRangeSelection.Outside:
                        alarmMin = radPalette.Palette.Range.Min;
                        alarmMax = fusion.ColorAlarm.ThresholdValues.Min;
                        if(Math.Abs(alarmMin.Celsius - alarmMax.Celsius) < 0.01) {
                            alarmMin = new Temperature(alarmMin);
                            alarmMin.Celsius += 0.01;
                        }
                        break;
                    }
                    // The alarm band replaces the palette range, converted to the display unit.
                    // Celsius is also the fallback for any other unit.
                    switch(unit) {
                    case TemperatureUnit.Celsius:
                    default:
                        roundedMin = alarmMin.Celsius;
                        roundedMax = alarmMax.Celsius;
                        break;
                    case TemperatureUnit.Fahrenheit:
                        roundedMin = alarmMin.Fahrenheit;
                        roundedMax = alarmMax.Fahrenheit;
                        break;
                    case TemperatureUnit.Kelvin:
                        roundedMin = alarmMin.Kelvin;
                        roundedMax = alarmMax.Kelvin;
                        break;
                    }
                }
            }

            // The range is applied to the primary Y axis and the unit is written as its title.
            NAxis yAxis = chart.Axis(StandardAxis.PrimaryY);
            yAxis.View = new NRangeAxisView(new NRange1DD(roundedMin, roundedMax));
            SetAxisTemperatureLabel(yAxis, unit);
        }
        /// <summary>
        /// Writes the localized unit symbol as the axis title, with an angle of 0 so it is not
        /// rotated. Unknown units get an empty title.
        /// </summary>
        private void SetAxisTemperatureLabel(NAxis axis, TemperatureUnit unit) {
            NStandardScaleConfigurator configurator = (NStandardScaleConfigurator)axis.ScaleConfigurator;
            string unitLabel;
            switch(unit) {
            case TemperatureUnit.Celsius: unitLabel = LanguageLookup.GetString("DEGREE_C"); break;
            case TemperatureUnit.Fahrenheit: unitLabel = LanguageLookup.GetString("DEGREE_F"); break;
            case TemperatureUnit.Kelvin: unitLabel = LanguageLookup.GetString("DEGREE_K"); break;
            default: unitLabel = ""; break;
            }
            configurator.Title.Text = unitLabel;
            // The cast requires an axis whose configurator derives from
            // NStandardScaleConfigurator.
            configurator.Title.Angle = new NScaleLabelAngle(0f);
        }
        /// <summary>
        /// Styles one profile series and fills it with the temperatures along the line for the
        /// current frame. xMin and xMax are widened to cover the axis values of the plotted points.
        /// </summary>
        public void InitXYMarker(ChartTypes ordinalAxisChoice, NLineSeries pointSeries, MarkerLine marker, Color lineColor, ref double xMin, ref double xMax, DataGridView markerDataGridView, int column) {
            pointSeries.Legend.Mode = SeriesLegendMode.SeriesTitle;
            pointSeries.BorderStyle.Width = new NLength(1);
            pointSeries.BorderStyle.Color = lineColor;
            pointSeries.DataLabelStyle.Visible = false;
            if(!string.IsNullOrEmpty(marker.Name)) {
                pointSeries.Name = marker.Name;
            }
            else {
                pointSeries.Name = " ";
            }
            pointSeries.LineSegmentShape = LineSegmentShape.Line;
            pointSeries.LineSize = new NLength(1, NGraphicsUnit.Pixel);
            pointSeries.FillStyle = new NColorFillStyle(lineColor);
            pointSeries.MarkerStyle.Visible = false;
            pointSeries.MarkerStyle.PointShape = PointShape.Circle;
            pointSeries.MarkerStyle.FillStyle = new NColorFillStyle(lineColor);
            pointSeries.MarkerStyle.Width = new NLength(3);
            pointSeries.MarkerStyle.Height = new NLength(3);

            // A line profile plots the points in their sorted order. X and Y profiles plot each
            // temperature against its pixel column or row.
            switch(ordinalAxisChoice) {
            case ChartTypes.LineProfile:
                pointSeries.UseXValues = false;
                break;

            case ChartTypes.XProfile:
            case ChartTypes.YProfile:
                pointSeries.UseXValues = true;
                break;

            default:
                break;
            }

            IRadiometric irImage = this.IsiImage as IRadiometric;
            Size sensorSize;

            // The image must implement both IRadiometric and IMarkers, because this cast and the
            // calls on irImage depend on both.
            List<SensorTemperaturePoint> sensorPoints = (irImage as IMarkers).GetAllSensorTemperatures(CurrentFrameIndex, marker, out sensorSize) as List<SensorTemperaturePoint>;

            NDataPoint tempDataPoint = new NDataPoint(0, 0);

            double irWidth = irImage.RadiometricArea.Width;
            Size mainSize = marker.ParentImage.MainImage.Size;

            // The points are rotated to the marker's angle and sorted or de-duplicated for the
            // chosen axis before plotting.
            List<SensorTemperaturePoint> modifiedPoints = SortTemperatureList(sensorPoints, marker.Angle, ordinalAxisChoice, sensorSize);

            TemperatureUnit tempUnit = this.TemperatureUnit;
            int valueOnAxis;

            for(int i = 0; i < modifiedPoints.Count; i++) {
                var point = modifiedPoints[i];
                // Each point's temperature is taken in the display unit, and any unit not listed
                // falls back to Celsius.
                switch(tempUnit) {
                case TemperatureUnit.Kelvin:
                tempDataPoint.Value = point.TemperatureValue.Kelvin;
                break;
                case TemperatureUnit.Fahrenheit:
                tempDataPoint.Value = point.TemperatureValue.Fahrenheit;
                break;
                default:
                tempDataPoint.Value = point.TemperatureValue.Celsius;
                break;
                }
                // The Y values are always added. X values are added only for X and Y profiles, so
                // both lists stay the same length when they are used.
                pointSeries.Values.Add(tempDataPoint.Value);

                // check for aligned points (X or Y)
                switch(ordinalAxisChoice) {
                case ChartTypes.LineProfile:
                valueOnAxis = i;
                break;
                case ChartTypes.XProfile:
                valueOnAxis = point.X;
                break;
                case ChartTypes.YProfile:
                valueOnAxis = point.Y;
                break;
                default:
                valueOnAxis = i;
                break;
                }
                valueOnAxis.ToString();
                // Only X and Y profiles get explicit X values. A line profile uses the point
                // index.
                switch(ordinalAxisChoice) {
                case ChartTypes.XProfile:
                case ChartTypes.YProfile:
                pointSeries.XValues.Add(valueOnAxis);
                break;
                }

                // Update Min and Max values
                if(valueOnAxis < xMin) {
                    // The bounds widen as points are read. Because the caller starts both at 0,
                    // xMin stays at 0 or below.
                    xMin = valueOnAxis;
                }
                else if(valueOnAxis > xMax) {
                    xMax = valueOnAxis;
                }
            }
        }
        /// <summary>
        /// Fills the "line data table"
        /// </summary>
        public void InitLineDataTable(ChartTypes ordinalAxisChoice, MarkerLine marker, List<SensorTemperaturePoint> temperatures, Size sensorSize, DataGridView markerDataGridView, int column) {
            // Writes one marker's temperatures into the grid column. The calibration and display
            // ranges go to the temperature formatter, and its output is the text that SortCompare
            // parses back into numbers.
            TemperatureRange calRange = null;
            TemperatureRange displayRange = null;
            IImageInfo imageInfo = this.IsiImage as IImageInfo;
            if(imageInfo != null) {
                calRange = imageInfo.CalRange;
                displayRange = imageInfo.DisplayRange;
            }
            // The same rotation and sorting as the chart is applied, so grid rows line up with the
            // plotted points.
            temperatures = SortTemperatureList(temperatures, marker.Angle, ordinalAxisChoice, sensorSize);

            // For a line profile, rows are added up front so there are enough rows for this
            // marker's points.
            if(markerDataGridView.Rows.Count < temperatures.Count && ordinalAxisChoice == ChartTypes.LineProfile) {
                int diff = Math.Abs(temperatures.Count - markerDataGridView.Rows.Count);
                markerDataGridView.Rows.Add(diff);
            }

            string pixelValue;
            TemperatureUnit tempUnit = this.TemperatureUnit;
            int valueOnAxis;
            // The axis value is the pixel column for X profiles, the pixel row for Y profiles, and
            // the point's index otherwise.
            for(int i = 0; i < temperatures.Count; i++) {
                var point = temperatures[i];
                pixelValue = string.Empty;
                switch(ordinalAxisChoice) {
                case ChartTypes.XProfile:
                valueOnAxis = point.X;
                break;
                case ChartTypes.YProfile:
                valueOnAxis = point.Y;
                break;
                default:
                valueOnAxis = i;
                break;
                }
                int tableRowIndex = -1;
                // Line profiles write point i into row i, but the last row is never targeted, so
                // that point gets a newly appended row.
                if(ordinalAxisChoice == ChartTypes.LineProfile || (ordinalAxisChoice != ChartTypes.XProfile && ordinalAxisChoice != ChartTypes.YProfile)) {
                    if(markerDataGridView.Rows.Count - 1 > i) {
                        tableRowIndex = i;
                    }
                }
                else {
                    // X and Y profiles share rows by coordinate. A row is reused when its axis
                    // value matches or it has no axis value yet. Example: marker A covering x 10
                    // to 12 and marker B covering 11 to 13 give rows 10, 11, 12 and 13, with A's
                    // cell on row 13 left empty.
                    if(markerDataGridView.Rows.Count > 0) {
                        for(int r = 0; r < markerDataGridView.Rows.Count - 1; r++) {
                            if(markerDataGridView[0, r].Value == null) {
                                tableRowIndex = r;
                                break;
                            }
                            else if((int)markerDataGridView[0, r].Value == valueOnAxis) {
                                tableRowIndex = r;
                                break;
                            }
                        }
                    }
                }
                // When no row fits, a new one is appended at the end. The final sort in
                // LoadLineDataTable restores the order.
                if(-1 == tableRowIndex) {
                    tableRowIndex = markerDataGridView.Rows.Add();
                }
                if(markerDataGridView[0, tableRowIndex].Value == null) {
                    markerDataGridView[0, tableRowIndex].Value = valueOnAxis;
                }
                // The axis cell is written only when it is empty, so markers that share a row
                // never overwrite it.
                pixelValue = point.TemperatureValue.ToString(tempUnit, calRange, displayRange, false);
                markerDataGridView[column, tableRowIndex].Value = pixelValue;
            }
            ResizeColumns();
        }

        /// <summary>
        /// Maps the sensor points into the frame of a rotated image, then orders them for the
        /// chosen axis. Only 0, 90, 180 and 270 degrees are handled. Any other non-zero angle adds
        /// no points, so the result is empty.
        /// </summary>
        List<SensorTemperaturePoint> SortTemperatureList(List<SensorTemperaturePoint> points, float angle, ChartTypes ordinalAxisChoice, Size sensorSize) {
            List<SensorTemperaturePoint> modifiedPoints = new List<SensorTemperaturePoint>(points.Count);
            // At 0 degrees the input list itself is used. The ordering below still builds a new
            // list for the three profile types.
            if(angle == 0) {
                modifiedPoints = points;
            }
            else {
                foreach(SensorTemperaturePoint sensorPoint in points) {
                    SensorTemperaturePoint point = null;
                    // At 90 degrees the point (x, y) maps to (height − y, x). Example: with a
                    // 240-pixel-high sensor, (10, 20) becomes (220, 10). At 180 degrees it maps to
                    // (width − x, height − y), and at 270 degrees to (y, width − x).
                    if(angle == 90) {
                        point = new SensorTemperaturePoint(sensorSize.Height - sensorPoint.Y, sensorPoint.X, sensorPoint.TemperatureValue, sensorPoint.PixelColor);
                    }
                    else if(angle == 180) {
                        point = new SensorTemperaturePoint(sensorSize.Width - sensorPoint.X, sensorSize.Height - sensorPoint.Y, sensorPoint.TemperatureValue, sensorPoint.PixelColor);
                    }
                    else if(angle == 270) {
                        point = new SensorTemperaturePoint(sensorPoint.Y, sensorSize.Width - sensorPoint.X, sensorPoint.TemperatureValue, sensorPoint.PixelColor);
                    }
                    if(point != null) {
                        modifiedPoints.Add(point);
                    }
                }
            }
            // A line profile is ordered by X only. X and Y profiles are also de-duplicated with
            // the XCompare or YCompare comparer.
            if(ordinalAxisChoice == ChartTypes.LineProfile) {
                return modifiedPoints.OrderBy(point => point.X).ToList();
            }
            else if(ordinalAxisChoice == ChartTypes.XProfile) {
                return modifiedPoints.OrderBy(point => point.X).Distinct(new XCompare()).ToList();
            }
            else if(ordinalAxisChoice == ChartTypes.YProfile) {
                return modifiedPoints.OrderBy(point => point.Y).Distinct(new YCompare()).ToList();
            }
            return modifiedPoints;
        }
        #endregion // Load 2D Graphs

        #region Historgram
        /// <summary>
        /// Rebuilds the bins as equal slices of XAxisRange and counts the current frame's pixel
        /// values into them. A count of 0 leaves an empty array.
        /// </summary>
        void RecalculateHistogramBins() {
            int binCount = this.BinCount;
            // Reading BinCount in Auto mode may recalculate the count first. See the BinCount
            // getter.
            _bins = new HistogramBin[binCount];
            if(binCount > 0) {
                // Every XAxisRange read here recomputes the range from its mode, so the bins and
                // the index maths below use the same range as long as nothing changes in between.
                TemperatureSpan binSpan = XAxisRange.Span / binCount;
                Temperature start = XAxisRange.Min, end;
                for(int i = 0; i < binCount; i++) {
                    end = start + binSpan;
                    _bins[i] = new HistogramBin();
                    _bins[i].Count = 0;
                    _bins[i].Range = new TemperatureRange(start, end);
                    start = end;
                }
                TemperatureUnit unit = this.TemperatureUnit;
                double xAxisRangeMin = XAxisRange.Min.GetAs(unit);
                double binSpanAmount = binSpan.GetAs(unit);
                double displayRangeMin = DisplayRange.Min.GetAs(unit);
                double displayRangeMax = DisplayRange.Max.GetAs(unit);
                // A zero-width range would divide by zero below, so no values are counted and
                // every bin keeps a count of 0.
                if(binSpanAmount > 0) {
                    foreach(double value in this.GetValues()) {
                        // values outside the Display Range are filtered out
                        if(value >= displayRangeMin && value <= displayRangeMax) {
                            // The bin index comes from the distance above the range start.
                            // Example: range 20 to 40 °C with 10 bins gives 2-degree bins, so 27.5
                            // °C lands in bin 3 (26 to 28). A value of exactly 40 gives index 10
                            // and is dropped by the check below.
                            int index = (int)System.Math.Floor((value - xAxisRangeMin) / binSpanAmount);
                            if(index >= 0 && index < binCount) {
                                _bins[index].Count++;
                            }
                        }
                    } // for each value
                } // if binSpanAmount > 0
            }
        }

        /// <summary>
        /// Draws one bar per bin, coloured from the palette, with matching labels, and fills a
        /// two-column grid with each bin's label and count.
        /// </summary>
        private void LoadHistogram(ChartTypes ordinalAxisChoice, NChartControl chartControl) {
            refreshDataGridButton.Enabled = false;

            Cursor currentCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            NChart chart = null;
            // Reading BinCount in Auto mode may rebuild the bins on its own. The explicit rebuild
            // here covers a count of zero.
            if(BinCount == 0) {
                RecalculateHistogramBins();
            }
            // The histogram always clears the chart and starts over, unlike the profile chart's
            // partial update.
            chartControl.Clear();
            if(this.Parent == null) {
                chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(Color.White);
            }
            else {
                chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(this.Parent.BackColor);
            }

            chart = chartControl.Charts[0];
            chart.Axis(StandardAxis.Depth).Visible = false;
            chartControl.Legends.Clear();
            // The chart is given the control's width-to-height aspect with a height of 1, as in
            // ProfileCtrl_Resize.
            chart.Width = chartControl.Width / (float)chartControl.Height;
            chart.Height = 1;

            // Add new Bar series
            NBarSeries series = (NBarSeries)chart.Series.Add(SeriesType.Bar);
            // Borders, shadows and value labels are switched off so adjacent bars read as one
            // continuous distribution.
            series.BorderStyle.Width = new NLength(0, NGraphicsUnit.Pixel);
            series.ShadowStyle.Type = ShadowType.None;
            series.DataLabelStyle.Visible = false;
            series.DataLabelStyle.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);

            NAxis xAxis = chart.Axis(StandardAxis.PrimaryX);
            NOrdinalScaleConfigurator xconfigurator = xAxis.ScaleConfigurator as NOrdinalScaleConfigurator;
            xconfigurator.Invert = false;
            xconfigurator.AutoLabels = false;
            // The X labels are turned 90 degrees and hidden when they do not fit, so dense bins do
            // not overlap.
            xconfigurator.LabelStyle.TextStyle.Orientation = 90;
            NScaleLabelAngle angle = new NScaleLabelAngle(ScaleLabelAngleMode.Angle, 90, true);
            xconfigurator.LabelStyle.Angle = angle;
            xconfigurator.MajorTickMode = MajorTickMode.AutoMaxCount;
            xconfigurator.LabelFitModes = new LabelFitMode[] {
                LabelFitMode.NoRotationScroll,
                LabelFitMode.Hide
            };

            NStandardScaleConfigurator yconfigurator = (NStandardScaleConfigurator)xAxis.ScaleConfigurator;
            yconfigurator.AutoLabels = false;
            yconfigurator.MajorTickMode = MajorTickMode.RegularInterval;
            SetAxisTemperatureLabel(xAxis, this.unit);

            // Set Y axis font
            NAxis yAxis = chart.Axis(StandardAxis.PrimaryY);
            NLinearScaleConfigurator yLinearConfigurator = yAxis.ScaleConfigurator as NLinearScaleConfigurator;
            yLinearConfigurator.LabelStyle.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);

            // Set chart title
            AssignChartTypeTitle(chart, ordinalAxisChoice);

            // The grid is rebuilt with two unnamed columns: the bin temperature label and the
            // count.
            markerDataGridView.Enabled = true;
            markerDataGridView.Rows.Clear();
            markerDataGridView.Columns.Clear();
            markerDataGridView.Columns.Add("", "");
            markerDataGridView.Columns.Add("", "");

            Color blockColor;

            // With no bins, the grid, chart and refresh button are hidden instead of drawing an
            // empty histogram.
            int pointCount = BinCount;
            if(pointCount <= 0) {
                markerDataGridView.Visible = false;
                chartControl.Visible = false;
                refreshDataGridButton.Visible = false;
            }
            else {
                // All rows are added in one call so row i can be filled directly in the loop.
                markerDataGridView.Rows.Add(pointCount);
                for(int i = 0; i < pointCount; i++) {
                    int pointValue = _bins[i].Count;
                    series.AddDataPoint(new NDataPoint(pointValue, ""));

                    // Without a palette every bar is black.
                    if(HistogramInterface.Palette == null) {
                        blockColor = Color.Black;
                    }
                    else {
                        // Each bar's colour is the palette colour at the bin's Level temperature.
                        // The red and blue channels are swapped when the Color is built, and alpha
                        // is set to opaque.
                        Color convColor = HistogramInterface.Palette.GetColorFromTemp(_bins[i].Range.Level);
                        blockColor = Color.FromArgb(255, convColor.B, convColor.G, convColor.R);
                    }
                    series.FillStyles[i] = new NColorFillStyle(blockColor);
                    // The same label text goes onto the axis and into grid column 0.
                    string labelValue = _bins[i].Range.Level.ToString(this.TemperatureUnit, false);
                    xconfigurator.Labels.Add(labelValue);

                    markerDataGridView.Rows[i].Cells[0].Value = labelValue;
                    markerDataGridView.Rows[i].Cells[1].Value = pointValue;
                }
                refreshDataGridButton.Visible = true;
            }
            markerDataGridView.Visible = true;
            markerDataGridView.Enabled = true;
            chartControl.Refresh();
            chartControl.Update();
            ResizeColumns();
            markerDataGridView.Refresh();
            refreshDataGridButton.Enabled = false;

            Cursor.Current = currentCursor;
            markerDataGridView.Invalidate();
            if(this.Parent != null) {
                this.Parent.Refresh();
            }
        }
        #endregion // Histogram

        #region Surface
        /// <summary>
        /// Builds a 3D grid surface with selector and trackball tools. The chart's width-to-depth
        /// ratio follows the image, and heights come from FillDataFromSensorMesh.
        /// </summary>
        private void LoadGrid3DMeshOriginal(ChartTypes ordinalAxisChoice, NChartControl chartControl) {
            chartControl.SuspendLayout();
            chartControl.Clear();

            // get image size to calculate the X and Z size ratio
            int imageWidth = this.IsiImage.MainImage.Width;
            // Fusion attributes, when present, override the image size with the nominal fused
            // size.
            int imageHeight = this.IsiImage.MainImage.Height;
            FusionImageDrawingAttributes attribs = this.IsiImage.FusionAttributes;
            if(attribs != null) {
                imageWidth = attribs.NominalFusedImageSize.Width;
                imageHeight = attribs.NominalFusedImageSize.Height;
            }

            // Chart
            NChart chart = chartControl.Charts[0];
            chart.Enable3D = true;
            chart.Projection.SetPredefinedProjection(PredefinedProjection.Combined);

            // Rendering
            chartControl.Settings.ShapeRenderingMode = ShapeRenderingMode.HighQuality;
            chartControl.Controller.Selection.Add(chart);
            chartControl.Controller.Tools.Add(new NSelectorTool());
            chartControl.Controller.Tools.Add(new NTrackballTool());
            chartControl.Settings.ShapeRenderingMode = ShapeRenderingMode.HighQuality;

            // Background fill
            if(this.Parent == null) {
                chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(Color.White);
            }
            else {
                chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(this.Parent.BackColor);
            }

            // A stored camera is reused, otherwise a default one is created and kept, so later
            // loads share it.
            if(currentProjection == null) {
                currentProjection = CreateNewDefaultProjection();
                chart.Projection = currentProjection;
            }
            else {
                chart.Projection = currentProjection;
            }

            chart.Projection.Zoom = 85f;

            // Set Light model
            chart.LightModel.SetPredefinedLightModel(PredefinedLightModel.Light3);

            // Add header
            NLabel title = chartControl.Labels.AddHeader("Surface Chart");
            title.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 18.0f, FontStyle.Italic);
            title.TextStyle.FillStyle = new NColorFillStyle(Color.Indigo);
            title.TextStyle.ShadowStyle.Type = ShadowType.Outer;
            title.TextStyle.ShadowStyle.Color = Color.White;
            title.TextStyle.ShadowStyle.FadeLength = new NLength(2);
            title.ContentAlignment = ContentAlignment.BottomRight;
            title.Location = new NPointL(new NLength(2, NRelativeUnit.ParentPercentage), new NLength(2, NRelativeUnit.ParentPercentage));
            title.Cache = true;

            // set to 3D plus set XZ size ratio
            double ratio = (double)imageWidth / (double)imageHeight;
            // Width is fixed at 90 and depth scales by the image aspect. Example: 640×480 gives a
            // ratio of 1.33 and a depth of 67.5.
            double x = 90.0;
            double z = x / ratio;
            chart.Width = (float)x;
            chart.Depth = (float)z;
            chart.Height = 40.0f;
            chart.BoundsMode = BoundsMode.Auto;

            // Set range of Y axis
            UpdateYAxisScaling(chart);

            // Set X axis grids and labels
            NLinearScaleConfigurator configurator = new NLinearScaleConfigurator();
            configurator.MajorGridStyle.SetShowAtWall(ChartWallType.Floor, true);
            configurator.MajorGridStyle.SetShowAtWall(ChartWallType.Back, true);
            configurator.RoundToTickMax = false;
            configurator.RoundToTickMin = false;
            chart.Axis(StandardAxis.PrimaryX).ScaleConfigurator = configurator;

            // Set Z axis grids and labels
            configurator = new NLinearScaleConfigurator();
            configurator.MajorGridStyle.SetShowAtWall(ChartWallType.Floor, true);
            configurator.MajorGridStyle.SetShowAtWall(ChartWallType.Left, true);
            configurator.RoundToTickMax = false;
            configurator.RoundToTickMin = false;
            chart.Axis(StandardAxis.Depth).ScaleConfigurator = configurator;

            NAxis x2 = chart.Axis(StandardAxis.PrimaryX);
            x2.View = new NRangeAxisView(new NRange1DD(0, imageWidth));
            x2.Visible = false;

            // Set Z Axis
            NAxis zAxis = chart.Axis(StandardAxis.Depth);
            (zAxis.ScaleConfigurator as NLinearScaleConfigurator).LabelStyle.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);

            // Set chart title
            AssignChartTypeTitle(chart, ordinalAxisChoice);

            // Add surface
            NGridSurfaceSeries surface = (NGridSurfaceSeries)chart.Series.Add(SeriesType.Surface);
            surface.Name = "Surface";
            surface.Legend.Mode = SeriesLegendMode.Series;

            surface.FillMode = SurfaceFillMode.Solid;

            // PositionValue, SyncPaletteWithAxisScale and the format are set twice, so the later
            // values 10 and "0.0" apply. The fill mode ends as Hypsometric.
            surface.PositionValue = 0.5;
            surface.SyncPaletteWithAxisScale = false;
            surface.ValueFormatter.FormatSpecifier = "0.00";

            surface.PositionValue = 10;
            surface.SyncPaletteWithAxisScale = false;
            surface.ValueFormatter.FormatSpecifier = "0.0";

            surface.FillMode = SurfaceFillMode.Hypsometric;

            // Heights are filled only after the palette and fill mode are set.
            FillDataFromSensorMesh(surface);

            chartControl.Refresh();
            chartControl.ResumeLayout();
        }
        /// <summary>
        /// Builds the same grid surface chart as LoadGrid3DMeshOriginal but with smooth palette and
        /// shading, no legend and no automatic palette. It does not add the chart to the controller
        /// selection.
        /// </summary>
        private void LoadGrid3DMeshTesting(ChartTypes ordinalAxisChoice, NChartControl chartControl) {
            chartControl.SuspendLayout();
            chartControl.Clear();

            // get image size to calculate the X and Z size ratio
            int imageWidth = this.IsiImage.MainImage.Width;
            int imageHeight = this.IsiImage.MainImage.Height;
            FusionImageDrawingAttributes attribs = this.IsiImage.FusionAttributes;
            if(attribs != null) {
                imageWidth = attribs.NominalFusedImageSize.Width;
                imageHeight = attribs.NominalFusedImageSize.Height;
            }

            // Chart
            NChart chart = chartControl.Charts[0];
            chart.Enable3D = true;
            chart.Projection.SetPredefinedProjection(PredefinedProjection.Combined);

            // Rendering
            chartControl.Settings.ShapeRenderingMode = ShapeRenderingMode.HighQuality;
            chartControl.Controller.Tools.Add(new NSelectorTool());
            chartControl.Controller.Tools.Add(new NTrackballTool());

            // Background fill
            if(this.Parent == null) {
                chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(Color.White);
            }
            else {
                chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(this.Parent.BackColor);
            }

            if(currentProjection == null) {
                currentProjection = CreateNewDefaultProjection();
                chart.Projection = currentProjection;
            }
            else {
                chart.Projection = currentProjection;
            }

            chart.Projection.Zoom = 85f;

            // Set Light model
            chart.LightModel.SetPredefinedLightModel(PredefinedLightModel.Light3);

            // Add header
            NLabel title = chartControl.Labels.AddHeader("Surface Chart");
            title.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 18.0f, FontStyle.Italic);
            title.TextStyle.FillStyle = new NColorFillStyle(Color.Indigo);
            title.TextStyle.ShadowStyle.Type = ShadowType.Outer;
            title.TextStyle.ShadowStyle.Color = Color.White;
            title.TextStyle.ShadowStyle.FadeLength = new NLength(2);
            title.ContentAlignment = ContentAlignment.BottomRight;
            title.Location = new NPointL(new NLength(2, NRelativeUnit.ParentPercentage), new NLength(2, NRelativeUnit.ParentPercentage));
            title.Cache = true;

            // set to 3D plus set XZ size ratio
            double ratio = (double)imageWidth / (double)imageHeight;
            double x = 90.0;
            double z = x / ratio;
            chart.Width = (float)x;
            chart.Depth = (float)z;
            chart.Height = 40.0f;
            chart.BoundsMode = BoundsMode.Auto;

            // Set range of Y axis
            UpdateYAxisScaling(chart);

            // Set X axis grids and labels
            NLinearScaleConfigurator configurator = new NLinearScaleConfigurator();
            configurator.MajorGridStyle.SetShowAtWall(ChartWallType.Floor, true);
            configurator.MajorGridStyle.SetShowAtWall(ChartWallType.Back, true);
            configurator.RoundToTickMax = false;
            configurator.RoundToTickMin = false;
            chart.Axis(StandardAxis.PrimaryX).ScaleConfigurator = configurator;

            // Set Z axis grids and labels
            configurator = new NLinearScaleConfigurator();
            configurator.MajorGridStyle.SetShowAtWall(ChartWallType.Floor, true);
            configurator.MajorGridStyle.SetShowAtWall(ChartWallType.Left, true);
            configurator.RoundToTickMax = false;
            configurator.RoundToTickMin = false;
            chart.Axis(StandardAxis.Depth).ScaleConfigurator = configurator;

            NAxis x2 = chart.Axis(StandardAxis.PrimaryX);
            x2.View = new NRangeAxisView(new NRange1DD(0, imageWidth));
            x2.Visible = false;

            // Set Z Axis
            NAxis zAxis = chart.Axis(StandardAxis.Depth);
            (zAxis.ScaleConfigurator as NLinearScaleConfigurator).LabelStyle.TextStyle.FontStyle = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);

            // Set chart title
            AssignChartTypeTitle(chart, ordinalAxisChoice);

            // Add surface
            NGridSurfaceSeries surface = (NGridSurfaceSeries)chart.Series.Add(SeriesType.Surface);
            surface.Name = "Surface";
            surface.Legend.Mode = SeriesLegendMode.None;
            surface.PositionValue = 10;
            surface.SyncPaletteWithAxisScale = false;
            surface.FillMode = SurfaceFillMode.Solid;
            surface.SmoothPalette = true;
            surface.ShadingMode = ShadingMode.Smooth;

            surface.AutomaticPalette = false;
            surface.DrawFlat = false;

            FillDataFromSensorMesh(surface);

            chartControl.Refresh();
            chartControl.ResumeLayout();
        }


        /// <summary>
        /// Sizes the grid to the image and fills it with a formula of the grid coordinates over −15
        /// to 15 on each axis. No sensor data is used.
        /// </summary>
        private void FillData(NGridSurfaceSeries surface) {
            surface.Data.SetGridSize(this.IsiImage.MainImage.Width, this.IsiImage.MainImage.Height);

            double a, b, c;
            int ngridx = surface.Data.GridSizeX, ngridz = surface.Data.GridSizeZ;
            // The step per grid cell is 30 divided by the cell count. Example: 320 columns give
            // steps of 0.09375.
            double x = (15.0 - (-15.0)) / ngridx, z = (15.0 - (-15.0)) / ngridz;
            c = -15.0;
            for(int j = 0; j < ngridz; j++) {
                b = -15.0;
                for(int i = 0; i < ngridx; i++) {
                    // Negative square-root arguments are avoided with Math.Abs. Cells where the
                    // result is zero are replaced by 1 + cos(b / 2.4).
                    a = b * c / 64.0 - Math.Sin(c / 2.4) * Math.Cos(b / 2.4);
                    a = 10 * Math.Sqrt(Math.Abs(a));
                    if(a <= 0) {
                        a = 1 + Math.Cos(b / 2.4);
                    }
                    surface.Data.SetValue(i, j, a);
                    b += x;
                }
                c += z;
            }
        }
        /// <summary>
        /// Builds the surface chart that LoadChartParameters uses: a triangulated mesh of sensor
        /// temperatures over the IR region, with the visible-light image as the floor when one is
        /// available. fullInit rebuilds the chart, tools and sizing. Otherwise the existing chart
        /// is reused and only the data and axes are refreshed.
        /// </summary>
        private void LoadGrid3DTriangularMesh(bool fullInit, ChartTypes ordinalAxisChoice, NChartControl chartControl) {
            chartControl.SuspendLayout();
            NChart chart;

            // get image size to calculate the X and Z size ratio
            int imageWidth = this.IsiImage.MainImage.Width;
            int imageHeight = this.IsiImage.MainImage.Height;
            // Fusion attributes, when present, replace the main image size with the nominal fused
            // size, which sets the axis extents below.
            FusionImageDrawingAttributes attribs = this.IsiImage.FusionAttributes;
            if(attribs != null) {
                imageWidth = attribs.NominalFusedImageSize.Width;
                imageHeight = attribs.NominalFusedImageSize.Height;
            }

            // Chart
            if(fullInit) {
                // A full rebuild clears the chart and adds a new selector and trackball. The
                // trackball's EndDrag saves the rotated camera through Chart_ProjectionChanged.
                chartControl.Clear();
                refreshDataGridButton.Enabled = false;
                chart = chartControl.Charts[0];
                // Rendering
                chartControl.Settings.ShapeRenderingMode = ShapeRenderingMode.HighQuality;
                chartControl.Controller.Selection.Add(chart);
                // Tools are added only on a full rebuild. The Clear call above is assumed to
                // remove the previous ones.
                NTrackballTool ballTool = new NTrackballTool();
                ballTool.EndDrag += new EventHandler(Chart_ProjectionChanged);
                chartControl.Controller.Tools.Add(ballTool);
                chartControl.Controller.Tools.Add(new NSelectorTool());
                // Background fill
                if(this.Parent == null) {
                    chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(Color.White);
                }
                else {
                    chartControl.BackgroundStyle.FillStyle = new NColorFillStyle(this.Parent.BackColor);
                }
                chartControl.Legends.Clear();
                // Width is fixed at 90 and depth scales by the image aspect. Example: 640×480
                // gives a depth of 67.5.
                double ratio = (double)imageWidth / (double)imageHeight;
                double x = 90.0;
                double z = x / ratio;
                chart.Width = (float)x;
                chart.Depth = (float)z;
                chart.Height = 40.0f;
                chart.BoundsMode = BoundsMode.Auto;
            }
            else {
                chart = chartControl.Charts[0];
            }
            chart.Enable3D = true;

            // Reusing currentProjection keeps the user's rotation across reloads.
            if(currentProjection == null) {
                currentProjection = CreateNewDefaultProjection();
                chart.Projection = currentProjection;
            }
            else {
                chart.Projection = currentProjection;
            }

            chart.Projection.Zoom = 85f;

            // Set Light model
            chart.LightModel.SetPredefinedLightModel(PredefinedLightModel.Light3);

            // Set range of Y axis
            UpdateYAxisScaling(chart);

            // Set X axis grids and labels
            NLinearScaleConfigurator configurator = new NLinearScaleConfigurator();
            configurator.RoundToTickMax = false;
            configurator.RoundToTickMin = false;
            configurator.MajorGridStyle.ShowAtWalls = new ChartWallType[] {
                ChartWallType.Floor,
                ChartWallType.Back
            };
            configurator.MajorGridStyle.LineStyle.Pattern = LinePattern.Dot;
            chart.Axis(StandardAxis.PrimaryX).ScaleConfigurator = configurator;
            (chart.Axis(StandardAxis.PrimaryX).ScaleConfigurator as NLinearScaleConfigurator).LabelStyle.TextStyle.FontStyle
                = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);

            NAxis x2 = chart.Axis(StandardAxis.PrimaryX);
            x2.View = new NRangeAxisView(new NRange1DD(0, imageWidth));
            x2.Visible = false;

            // Set Y axis font
            (chart.Axis(StandardAxis.PrimaryY).ScaleConfigurator as NLinearScaleConfigurator).LabelStyle.TextStyle.FontStyle
                = new NFontStyle("Palatino Linotype", 10.0f, FontStyle.Regular);

            // Set chart title
            AssignChartTypeTitle(chart, ordinalAxisChoice);

            // Set Z axis labels
            configurator = new NLinearScaleConfigurator();
            configurator.RoundToTickMax = false;
            configurator.RoundToTickMin = false;
            configurator.MajorGridStyle.ShowAtWalls = new ChartWallType[] {
                ChartWallType.Floor,
                ChartWallType.Left,
            };
            configurator.MajorGridStyle.LineStyle.Pattern = LinePattern.Dot;
            chart.Axis(StandardAxis.Depth).ScaleConfigurator = configurator;

            NAxis z2 = chart.Axis(StandardAxis.Depth);
            // The depth axis runs from −imageHeight to 0 because the mesh stores each point's Y as
            // a negative depth, which keeps image rows in their screen order.
            z2.View = new NRangeAxisView(new NRange1DD((double)-imageHeight, 0));
            z2.Visible = false;
            SetAxisTemperatureLabel(z2, this.unit);

            // Old series are removed before the mesh is refilled, so partial reloads do not stack
            // surfaces.
            chart.Series.Clear();
            FillDataFromSensorTriangulatedMesh(ordinalAxisChoice, chart);


            // The floor image is looked up only on a full rebuild. It is tried first with AutoSize
            // cropping, then with Complete cropping, then the caller's background image.
            if(fullInit) {
                IFusion fusion = this.IsiImage as IFusion;
                if(fusion != null) {
                    Size maxSize = new Size(-1, -1);
                    // A size of (−1, −1) is passed as the size limit for the visible-light image.
                    var background = fusion.GetVisibleLightImage(maxSize, CropSize.AutoSize, 0);
                    if(background == null) {
                        background = fusion.GetVisibleLightImage(maxSize, CropSize.Complete, 0);
                        if(background == null) {
                            background = CurrentFrameBackgroundImage;
                        }
                    }
                    // The floor is textured with the image and both axis views are reset to span
                    // the whole image.
                    if(background != null) {
                        chart.Wall(ChartWallType.Floor).FillStyle = new NImageFillStyle((Bitmap)background);
                        z2 = chart.Axis(StandardAxis.Depth);
                        z2.View = new NRangeAxisView(new NRange1DD((double)-imageHeight, 0));
                        chart.Axis(StandardAxis.PrimaryX).View = new NRangeAxisView(new NRange1DD(0, imageWidth));
                    }
                }
            }

            // The projection is applied again at the end so it matches currentProjection after the
            // setup above.
            if(currentProjection == null) {
                currentProjection = CreateNewDefaultProjection();
                chart.Projection = currentProjection;
            }
            else {
                chart.Projection = currentProjection;
            }

            chartControl.Refresh();
            chartControl.ResumeLayout();
            chartControl.Invalidate();
            chartControl.Update();
        }

        /// <summary>
        /// Arranges the frame's sensor points into a grid indexed [x, y] from the first point,
        /// keeping only points whose coordinates are multiples of includePointsSkip. The first and
        /// last points of the list are taken as the top-left and bottom-right corners.
        /// </summary>
        private SensorTemperaturePoint[,] Get3DData(IRadiometric radImage, int includePointsSkip, out Size sensorSize) {
            List<SensorTemperaturePoint> data3D = radImage.GetAllSensorTemperatures(CurrentFrameIndex, out sensorSize) as List<SensorTemperaturePoint>;
            // With no points the result is a 1×1 grid holding null.
            SensorTemperaturePoint[,] result = new SensorTemperaturePoint[1, 1];
            if(data3D.Count > 0) {
                SensorTemperaturePoint topLeftPoint = data3D[0];
                SensorTemperaturePoint bottomRightPoint = data3D[data3D.Count - 1];
                // The grid dimensions come from the corner distance plus one, divided by the skip.
                // Example: (0, 0) to (319, 239) with a skip of 4 gives 80×60.
                int sensorEffectiveWidth = bottomRightPoint.X - topLeftPoint.X;
                int sensorEffectiveHeight = bottomRightPoint.Y - topLeftPoint.Y;
                sensorEffectiveWidth = (sensorEffectiveWidth + 1) / includePointsSkip;
                sensorEffectiveHeight = (sensorEffectiveHeight + 1) / includePointsSkip;

                // Odd dimensions are raised by one so both are even. Cells with no point stay
                // null.
                if(sensorEffectiveWidth % 2 != 0) {
                    sensorEffectiveWidth++;
                }
                if(sensorEffectiveHeight % 2 != 0) {
                    sensorEffectiveHeight++;
                }
                result = new SensorTemperaturePoint[sensorEffectiveWidth, sensorEffectiveHeight];

                foreach(SensorTemperaturePoint sensorPoint in data3D) {
                    // Points are thinned by their absolute coordinates, then indexed relative to
                    // the top-left point. Example: with a skip of 4, x 316 goes to column 79.
                    if((sensorPoint.X % includePointsSkip == 0) && (sensorPoint.Y % includePointsSkip == 0)) {
                        int xPointIndex = (sensorPoint.X - topLeftPoint.X) / includePointsSkip;
                        int yPointIndex = (sensorPoint.Y - topLeftPoint.Y) / includePointsSkip;
                        result[xPointIndex, yPointIndex] = sensorPoint;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A colour counts as transparent if it equals Color.Transparent, has the RGB of
        /// transparentPixel at any alpha, has alpha 0, or has the same ARGB value as
        /// Color.Transparent.
        /// </summary>
        private bool IsTransparent(Color c) {
            if(c.Equals(Color.Transparent)) {
                return true;
            }
            if(c.R == transparentPixel.R && c.G == transparentPixel.G && c.B == transparentPixel.B) {
                return true;
            }
            if(c.A == 0) {
                return true;
            }
            if(c.ToArgb() == Color.Transparent.ToArgb()) {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Labels the grid cells with region numbers: 0 for empty or transparent cells and 1
        /// upwards for each region of connected opaque cells. mapCount receives the number of
        /// labels used.
        /// </summary>
        int[,] GetConnectedMap(bool colorAlarmsEnabled, SensorTemperaturePoint[,] gridData, out int mapCount) {
            // The map arrays are sized by GetUpperBound, which is the last index, so every loop
            // covers indices below the upper bound in each dimension.
            int[,] connectedPointsMap = new int[gridData.GetUpperBound(0), gridData.GetUpperBound(1)];
            int masterNumber = 0;
            mapCount = 0;
            int maxY = gridData.GetUpperBound(1);
            int maxX = gridData.GetUpperBound(0);
            // With colour alarms off, every cell is labelled 1 and there is a single region.
            if(!colorAlarmsEnabled) {
                for(int y = 0; y < maxY; ++y) {
                    for(int x = 0; x < maxX; ++x) {
                        connectedPointsMap[x, y] = 1;
                    }
                }
                mapCount = 1;
                return connectedPointsMap;
            }

            // Empty and transparent cells are labelled 0. The other cells are marked −1 and
            // counted as unprocessed.
            int unprocessedPixelCount = 0;
            for(int y = 0; y < maxY; ++y) {
                for(int x = 0; x < maxX; ++x) {
                    var pixel = gridData[x, y];
                    if(pixel == null) {
                        connectedPointsMap[x, y] = 0;
                    }
                    else if(IsTransparent(pixel.PixelColor)) {
                        connectedPointsMap[x, y] = 0;
                    }
                    else {
                        connectedPointsMap[x, y] = -1;
                        ++unprocessedPixelCount;
                    }
                }
            }

            // The first opaque cell found becomes the seed of region 1.
            unprocessedPixelCount = ColorFirstPixel(gridData, connectedPointsMap, unprocessedPixelCount, ++masterNumber);
            // When the seed was the only unprocessed cell, every cell in the map is set to the
            // region number, including cells labelled 0.
            if(0 == unprocessedPixelCount) {
                // all pixels are of one mapNumber, so bail out early
                for(int y = 0; y < maxY; ++y) {
                    for(int x = 0; x < maxX; ++x) {
                        connectedPointsMap[x, y] = masterNumber;
                    }
                }
            }
            else {
                // Each pass takes a label from a neighbour that is already labelled. When a pass
                // leaves cells unlabelled, a new region is seeded and the passes repeat until none
                // remain.
                while(unprocessedPixelCount > 0) {
                    for(int y = 0; y < maxY; ++y) {
                        for(int x = 0; x < maxX; ++x) {
                            // Only unprocessed cells are examined. Labelled and empty cells keep
                            // their values.
                            if(-1 == connectedPointsMap[x, y]) {
                                var pixel = gridData[x, y];
                                if(pixel == null) {
                                    connectedPointsMap[x, y] = 0;
                                    unprocessedPixelCount--;
                                    continue;
                                }
                                else if(IsTransparent(pixel.PixelColor)) {
                                    connectedPointsMap[x, y] = 0;
                                    unprocessedPixelCount--;
                                    continue;
                                }

                                // Cells in the first column look up, up-right, right and then
                                // down. Other cells look left, upper-left, upper and upper-right,
                                // so labels spread from the region's seed.
                                if(x == 0 && y > 0) {
                                    // look up
                                    int temp = connectedPointsMap[x, y - 1];
                                    if(temp > 0) {
                                        connectedPointsMap[x, y] = temp;
                                        unprocessedPixelCount--;
                                        continue;
                                    }
                                    // look up right
                                    temp = connectedPointsMap[x + 1, y - 1];
                                    if(temp > 0) {
                                        connectedPointsMap[x, y] = temp;
                                        unprocessedPixelCount--;
                                        continue;
                                    }
                                    // look right
                                    temp = connectedPointsMap[x + 1, y];
                                    if(temp > 0) {
                                        connectedPointsMap[x, y] = temp;
                                        unprocessedPixelCount--;
                                        continue;
                                    }
                                    // look down
                                    if(y < (maxY - 1)) {
                                        temp = connectedPointsMap[x, y + 1];
                                        if(temp > 0) {
                                            connectedPointsMap[x, y] = temp;
                                            unprocessedPixelCount--;
                                            continue;
                                        }
                                    }
                                }
                                // The first labelled neighbour in the checking order wins. A cell
                                // with no labelled neighbour stays −1 for a later pass.
                                if(x > 0) {
                                    // see if our left neighbor already has a mapNumber, and give it to us if it does
                                    int temp = connectedPointsMap[x - 1, y];
                                    if(temp > 0) {
                                        connectedPointsMap[x, y] = temp;
                                        unprocessedPixelCount--;
                                    }
                                    else if(y > 0) {
                                        // see if our "upper-left neighbor" already has a mapNumber, and give it to us if it does
                                        int upperLeft = connectedPointsMap[x - 1, y - 1];
                                        if(upperLeft > 0) {
                                            connectedPointsMap[x, y] = upperLeft;
                                            unprocessedPixelCount--;
                                        }
                                        else {
                                            // see if our "upper neighbor" already has a mapNumber, and give it to us if it does
                                            int upper = connectedPointsMap[x, y - 1];
                                            if(upper > 0) {
                                                connectedPointsMap[x, y] = upper;
                                                unprocessedPixelCount--;
                                            }
                                            else if(x < maxX - 1) {
                                                // see if our "upper-right neighbor" already has a mapNumber, and give it to us if it does
                                                int upperRight = connectedPointsMap[x + 1, y - 1];
                                                if(0 < upperRight) {
                                                    connectedPointsMap[x, y] = upperRight;
                                                    unprocessedPixelCount--;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // New regions are seeded only while unprocessed cells remain.
                    if(unprocessedPixelCount > 0) {
                        unprocessedPixelCount = ColorFirstPixel(gridData, connectedPointsMap, unprocessedPixelCount, ++masterNumber);
                    }
                }
            }
            // The highest region number used is the region count.
            mapCount = masterNumber;
            return connectedPointsMap;
        }
        /// <summary>
        /// Scans row by row for the first unprocessed cell. Empty or transparent cells met on the
        /// way are labelled 0. The first opaque cell gets the given label. Returns how many
        /// unprocessed cells remain.
        /// </summary>
        int ColorFirstPixel(SensorTemperaturePoint[,] gridData, int[,] connectedData, int unprocessedPixelCount, int value) {
            bool foundOne = false; // found one in this pass
            int numTransparents = 0;
            int i, j;
            int maxY = gridData.GetUpperBound(1), maxX = gridData.GetUpperBound(0);
            // The loop conditions test foundOne, so the outer loop also stops once a cell has been
            // labelled.
            for(i = 0; i < maxY && !foundOne; i++) {
                for(j = 0; j < maxX && !foundOne; j++) {
                    if(-1 == connectedData[j, i]) {
                        var obj = gridData[j, i];
                        if(obj == null) {
                            ++numTransparents;
                            connectedData[j, i] = 0;
                            --unprocessedPixelCount;
                        }
                        else if(IsTransparent(obj.PixelColor)) {
                            ++numTransparents;
                            connectedData[j, i] = 0;
                            --unprocessedPixelCount;
                        }
                        else {
                            connectedData[j, i] = value;
                            unprocessedPixelCount--;
                            foundOne = true;
                            // The break leaves the inner loop, and the outer loop's condition ends
                            // the scan.
                            break;  // if one found, quit searching
                        }
                    }
                }
            }
            return unprocessedPixelCount;
        }

        /// <summary>
        /// Creates a triangulated surface series with hypsometric fill, a smooth fixed palette,
        /// flat shading and no frame lines, and adds it to the chart.
        /// </summary>
        private NTriangulatedSurfaceSeries CreateNewTriangularSurface(NChart chart) {
            NTriangulatedSurfaceSeries surface = (NTriangulatedSurfaceSeries)chart.Series.Add(SeriesType.Triangulated);
            surface.Name = "Surface";
            surface.SyncPaletteWithAxisScale = false;
            surface.ValueFormatter.FormatSpecifier = "0.00";
            surface.SmoothPalette = true;
            surface.AutomaticPalette = false;
            surface.FillMode = SurfaceFillMode.Hypsometric;
            surface.FrameMode = SurfaceFrameMode.None;
            surface.FrameColorMode = SurfaceFrameColorMode.Area;
            surface.ShadingMode = ShadingMode.Flat;
            surface.DrawFlat = false;
            surface.UsePreciseGeometry = true;
            return surface;
        }
        /// <summary>
        /// Fills the triangulated surface with sensor temperatures as heights and pixel colours as
        /// point colours, placed in the coordinates of the fused image. Any exception is swallowed,
        /// so a failure leaves the surface partly filled or empty.
        /// </summary>
        private void FillDataFromSensorTriangulatedMesh(ChartTypes ordinalAxisChoice, NChart chart) {
            try {
                IRadiometric irImage = this.IsiImage as IRadiometric;
                // Images without IRadiometric produce no surface.
                if(irImage == null) {
                    return;
                }
                // list of surfaces, one per connected map
                List<NTriangulatedSurfaceSeries> surfaces = new List<NTriangulatedSurfaceSeries>(1);
                surfaces.Add(CreateNewTriangularSurface(chart));
                // Point alpha is the inverse of the fusion alpha. Example: a fusion Alpha of 0
                // gives 255 (opaque), and an Alpha of 64 gives 191.
                int alpha = 255;
                if(Fusion != null) {
                    float alphaFloat = (float)Fusion.Alpha / (float)255;
                    alpha = (int)((float)255 - (alphaFloat * (float)255));
                }
                // Sensors whose larger side is 320 or 400 pixels use every fourth point in each
                // direction. All other sizes use every point.
                int includePointsSkip = 1;
                int offset = 0, sensorPixelOffset = 0;
                int maxSensorSize = irImage.RadiometricArea.Width;
                double ratio = (double)irImage.RadiometricArea.Width / (double)irImage.RadiometricArea.Height;
                if(this.IsiImage.FusionAttributes != null) {
                    offset = this.IsiImage.FusionAttributes.IRRegion.Left;
                    sensorPixelOffset = this.IsiImage.FusionAttributes.IRRegion.Top;
                    maxSensorSize = Math.Max(this.IsiImage.FusionAttributes.IRSensorSize.Width, this.IsiImage.FusionAttributes.IRSensorSize.Height);
                }
                switch(maxSensorSize) {
                case 320:
                case 400:
                includePointsSkip = 4;
                break;
                case 160:
                default:
                includePointsSkip = 1;
                break;
                }
                Size sensorSize;
                // The grid of sensor points is built with the chosen skip. The sensor size
                // returned sets the scale below.
                SensorTemperaturePoint[,] gridData = Get3DData(irImage, includePointsSkip, out sensorSize);
                int radIrAreaWidth = this.IsiImage.FusionAttributes.IRRegion.Width;
                int radIrAreaHeight = this.IsiImage.FusionAttributes.IRRegion.Height;
                double radIrAreaRatio = (double)radIrAreaWidth / (double)radIrAreaHeight;
                // When the sensor is smaller than the IR region, coordinates are scaled up by the
                // height ratio. Example: a 240-pixel-high sensor in a 480-pixel-high region
                // doubles every coordinate.
                double scale = (double)this.IsiImage.FusionAttributes.IRRegion.Height / (double)sensorSize.Height;
                ratio = 1;
                if(sensorSize.Height < this.IsiImage.FusionAttributes.IRRegion.Height || sensorSize.Width < this.IsiImage.FusionAttributes.IRRegion.Width) {
                    ratio = scale;
                }
                // Colour alarms are turned off here, so the connected map labels every cell 1.
                bool colorAlarmsEnabled = false;
                int maps;
                int[,] masterMapPixels = GetConnectedMap(colorAlarmsEnabled, gridData, out maps);
                Color[] colors = null;

                markerDataGridView.Enabled = false;
                markerDataGridView.Visible = false;
                refreshDataGridButton.Visible = false;
                TemperatureUnit unit = this.TemperatureUnit;

                // maxX holds the upper bound of dimension 1 (the y index) and maxY that of
                // dimension 0 (the x index), matching the loop variables below.
                int maxX = gridData.GetUpperBound(1), maxY = gridData.GetUpperBound(0), nextMapNumber = 1;
                NTriangulatedSurfaceSeries currentSurface = surfaces[nextMapNumber - 1];
                currentSurface.FrameMode = SurfaceFrameMode.None;
                currentSurface.UsePreciseGeometry = false;
                currentSurface.FrameColorMode = SurfaceFrameColorMode.Area;
                currentSurface.FillMode = SurfaceFillMode.Hypsometric;
                currentSurface.AutomaticPalette = true;
                currentSurface.SmoothPalette = true;
                for(int y = 0; y < maxX; y++) {
                    for(int x = 0; x < maxY; x++) {
                        var point = gridData[x, y];
                        if(point != null) {
                            int mapPixel = masterMapPixels[x, y];
                            if(surfaces.Count > 1) { // colorAlarmsEnabled
                                if(mapPixel > 0 && nextMapNumber != mapPixel) {
                                    nextMapNumber = mapPixel;
                                    currentSurface = surfaces[nextMapNumber - 1];
                                }
                            }
                            if(point.TemperatureValue != null) {
                                double temp = point.TemperatureValue.GetAs(unit);
                                // Only cells inside a region with a visible colour are added.
                                // Points whose RGB matches transparentPixel are skipped as well.
                                if(mapPixel >= 1) {
                                    if(point.PixelColor.A != 0) {
                                        if(8 == point.PixelColor.R) {
                                            if(4 == point.PixelColor.G) {
                                                if(8 == point.PixelColor.B) {
                                                    continue;
                                                }
                                            }
                                        }
                                        // The point colour keeps the pixel's RGB, with the alpha
                                        // derived from the fusion alpha.
                                        NArgbColorValue pixelColor = new NArgbColorValue((byte)alpha, point.PixelColor.R, point.PixelColor.G, point.PixelColor.B);
                                        currentSurface.Values.Add((float)temp);
                                        // X is shifted by the IR region's left offset before
                                        // scaling, so the mesh lines up with the floor image.
                                        currentSurface.XValues.Add((point.X + offset) * ratio);
                                        // Z is the negated row minus the region's top offset,
                                        // scaled, which matches the depth axis running from
                                        // −imageHeight to 0.
                                        currentSurface.ZValues.Add((((-point.Y) - sensorPixelOffset) * ratio));
                                        if(colors != null) {
                                            currentSurface.Colors.Add(colors[mapPixel]);
                                        }
                                        else {
                                            currentSurface.Colors.Add(pixelColor);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch {
            }
        }
        /// <summary>
        /// Fills a grid surface with the current frame's sensor temperatures, placed in fused-image
        /// coordinates, with a palette built from the image's radiometric palette when it has one.
        /// The image must be radiometric.
        /// </summary>
        private void FillDataFromSensorMesh(NGridSurfaceSeries surface) {
            IRadiometric irImage = this.IsiImage as IRadiometric;
            int radIrAreaWidth = 0, radIrAreaHeight = 0;
            FusionImageDrawingAttributes attributes = this.IsiImage.FusionAttributes;
            if(attributes != null) {
                radIrAreaWidth = attributes.IRRegion.Width;
                radIrAreaHeight = attributes.IRRegion.Height;
            }
            Size sensorSize;
            // All sensor points of the current frame are read. sensorSize sets the scale below.
            IEnumerable<SensorTemperaturePoint> sensorPoints = irImage.GetAllSensorTemperatures(CurrentFrameIndex, out sensorSize);
            // The grid is sized to the main image, so sensor points are scaled into image
            // coordinates.
            surface.Data.SetGridSize(this.IsiImage.MainImage.Width, this.IsiImage.MainImage.Height);
            // As in the triangulated loader, coordinates are scaled up by the height ratio only
            // when the sensor is smaller than the IR region.
            double scale = (double)this.IsiImage.FusionAttributes.IRRegion.Height / (double)sensorSize.Height;
            double ratio = 1;
            if(sensorSize.Height < this.IsiImage.FusionAttributes.IRRegion.Height || sensorSize.Width < this.IsiImage.FusionAttributes.IRRegion.Width) {
                ratio = scale;
            }
            double xStart = 0, yStart = 0;
            double radIrAreaRatio = (double)irImage.RadiometricArea.Width / (double)irImage.RadiometricArea.Height;
            if(this.IsiImage.FusionAttributes != null) {
                xStart = this.IsiImage.FusionAttributes.IRRegion.Left;
                yStart = this.IsiImage.FusionAttributes.IRRegion.Top;
                Math.Max(this.IsiImage.FusionAttributes.IRSensorSize.Width, this.IsiImage.FusionAttributes.IRSensorSize.Height);
            }

            TemperatureUnit unit = this.TemperatureUnit;
            List<SensorTemperaturePoint> correctedPoints = sensorPoints as List<SensorTemperaturePoint>;

            // With a skip of 1, every sensor point is used.
            int includePointsSkip = 1;

            // use palette
            IRadiometricPalette rad_palette = irImage as IRadiometricPalette;
            // Builds a palette of 129 entries spread over the image palette's range. It starts 0.1
            // unit below the minimum so the lowest temperatures still find a colour. Example: a 20
            // to 40 °C range gives steps of 0.15625 °C starting at 19.9 °C.
            if(rad_palette != null) {
                NPalette palette = new NPalette();
                TemperatureRange range = rad_palette.Palette.Range;
                int steps = 128;
                TemperatureSpan span = new TemperatureSpan(unit, (range.Max.GetAs(unit) - range.Min.GetAs(unit)) / steps);
                Temperature temp = new Temperature(range.Min);
                temp.SubtractTemperatureSpan(new TemperatureSpan(unit, 0.1));
                for(int i = 0; i <= steps; ++i) {
                    var color = rad_palette.GetColorFromTemp(temp);
                    palette.Add(temp.GetAs(unit), color);
                    temp.AddTemperatureSpan(span);
                }
                surface.PaletteSteps = steps;
                surface.Palette = palette;
                surface.FillMode = SurfaceFillMode.Hypsometric;
            }

            foreach(SensorTemperaturePoint sensorPoint in correctedPoints) {
                if((sensorPoint.X % includePointsSkip == 0) && (sensorPoint.Y % includePointsSkip == 0)) {
                    if(sensorPoint.TemperatureValue != null) {
                        // Transparent pixels become DBNull, which leaves a gap in the surface
                        // instead of a height.
                        if(IsTransparent(sensorPoint.PixelColor)) {
                            surface.Data.SetValue(sensorPoint.X, sensorPoint.Y, DBNull.Value);
                            continue;
                        }
                        double temp = sensorPoint.TemperatureValue.GetAs(unit);
                        // The grid index is the point plus the region offset, scaled and truncated
                        // to an integer.
                        surface.Data.SetValue((int)(((double)sensorPoint.X + xStart) * ratio), (int)(((double)sensorPoint.Y + yStart) * ratio), temp);
                    }
                }
            }
        }

        #endregion // Surface
        #endregion // Temperature Data and Charts
    }
}
