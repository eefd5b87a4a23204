/*
 * Shows one row per visible radiometric marker in a details ListView and keeps the rows in step
 * with an IMarkers source. Assigning MarkersInterface subscribes to the source's add, modify,
 * remove and show-markers events, and each event adds, refreshes, removes or rebuilds rows.
 * SetItemFromMarker formats the cells in the chosen TemperatureUnit and stores the marker in the
 * row's Tag. The Sorter, row lookup, selection and context-menu handlers read the marker back from
 * that Tag. When AllowMarkerChanges is set, selecting a row pushes the marker back as the selected
 * marker, and double-click or the context menu edits or deletes it. Copy and drag export the rows
 * as RTF and tab-separated text built through a DataTable.
 */
using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace Selmetra.Thermography.SmartView.Components
{
    public class MarkerDataCtrl : UserControl, IUpdateableTranslation
    {
        /// <summary>
        /// Source of markers, ranges and selection. The setter of MarkersInterface is the only
        /// place that hooks and unhooks its events.
        /// </summary>
        private IMarkers markersInterface;
        /// <summary>
        /// Gates every path that changes markers: selection push-back, double-click edit, and the
        /// context menu's delete and edit items.
        /// </summary>
        private bool allowMarkerChanges;
        /// <summary>
        /// Raised only while SetItemFromMarker copies a marker's selection onto its row. This stops
        /// that programmatic change from being pushed back to the source as a user selection.
        /// </summary>
        private bool ignoreListViewItemSelectionChange;
        /// <summary>
        /// Display unit for every temperature cell. When it is Unknown, the emissivity, temperature
        /// and stdev cells are left blank.
        /// </summary>
        private TemperatureUnit unit;
        /// <summary>
        /// Marker under the cursor at the last right-button press, or null. The popup and the
        /// delete and edit handlers read it later.
        /// </summary>
        private Marker contextMenuMarker;

        private ListView dataListCtrl;
        private ColumnHeader labelColumn;
        private ColumnHeader emissivityColumn;
        private ColumnHeader bgTempColumn;
        private ColumnHeader minTempColumn;
        private ColumnHeader avgTempColumn;
        private ColumnHeader maxTempColumn;
        private ColumnHeader stdevColumn;
        private ColumnHeader unitColumn;
        private ColumnHeader deltaTColumn;
        private ContextMenu contextMenu;
        private MenuItem copyMenuItem;
        private MenuItem contextMenuSeparator;
        private MenuItem deleteMarkerMenuItem;
        private MenuItem editMarkerPropertiesMenuItem;
        private System.ComponentModel.Container components;

        /// <summary>
        /// The values follow the IComparer sign convention, so casting a result to int yields the
        /// comparison value directly.
        /// </summary>
        enum CompareResults
        {
            LessThan = -1,
            Equal = 0,
            GreaterThan = 1
        }
        
        /// <summary>
        /// Orders rows for the ListView by one column. Rows whose Tag is not a MarkerRadiometric
        /// always sort after real markers, and within a numeric column, markers lacking the value
        /// sort after those that have it.
        /// </summary>
        class Sorter : IComparer
        {
            public enum CompareColumn
            {
                Label,
                Emissivity,
                BgTemp,
                Min,
                Avg,
                Max,
                Stdev,
                Unit,
                DeltaT
            }
            
            /// <summary>
            /// Fixed at construction; a new Sorter is created for each sort request.
            /// </summary>
            private CompareColumn _column;
            
            public Sorter(CompareColumn column)
            {
                _column = column;
            }

            [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
            private static extern int StrCmpLogicalW(string strA, string strB);

            /// <summary>
            /// The result starts as Equal and both value tests are separate ifs. Equal values, and
            /// the Unit and DeltaT columns, which have no case below, therefore leave the pair
            /// comparing as equal.
            /// </summary>
            public int Compare(object a, object b)
            {
                MarkerDataCtrl.CompareResults result = MarkerDataCtrl.CompareResults.Equal;

                MarkerRadiometric markerA = ((ListViewItem)a).Tag as MarkerRadiometric;
                MarkerRadiometric markerB = ((ListViewItem)b).Tag as MarkerRadiometric;

                bool isMarkerARealMarker = markerA != null;
                bool isMarkerBRealMarker = markerB != null;

                if ((isMarkerARealMarker == false) && (isMarkerBRealMarker == false))
                {
                    result = MarkerDataCtrl.CompareResults.Equal;
                }
                else if ((isMarkerARealMarker == true) && (isMarkerBRealMarker == false))
                {
                    result = MarkerDataCtrl.CompareResults.LessThan;
                }
                else if ((isMarkerARealMarker == false) && (isMarkerBRealMarker == true))
                {
                    result = MarkerDataCtrl.CompareResults.GreaterThan;
                }
                else
                {
                    switch (_column)
                    {
                        case CompareColumn.Label:
                            try
                            {
                                // The natural-order shell comparison treats digit runs as numbers,
                                // so "M2" sorts before "M10". Its integer result is cast through
                                // the enum and returned unchanged.
                                result = (MarkerDataCtrl.CompareResults)StrCmpLogicalW(markerA.Name, markerB.Name);
                            }
                            catch
                            {
                                // Reached when the native call throws, for example if the shell
                                // library cannot be loaded. Ordinal-free culture comparison is
                                // then reduced to the three enum values.
                                int compareResult = string.Compare(markerA.Name, markerB.Name);
                                if (compareResult < 0)
                                {
                                    result = MarkerDataCtrl.CompareResults.LessThan;
                                }
                                if (compareResult > 0)
                                {
                                    result = MarkerDataCtrl.CompareResults.GreaterThan;
                                }
                            }
                            break;
                        case CompareColumn.Emissivity:
                            // Both flags are recomputed per column because "valid" means the
                            // specific value for that column is present, not just that the marker
                            // is real.
                            bool isValidA = isMarkerARealMarker && markerA.Emissivity != null;
                            bool isValidB = isMarkerBRealMarker && markerB.Emissivity != null;

                            if ((isValidA == false) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.Equal;
                            }
                            else if ((isValidA == true) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.LessThan;
                            }
                            else if ((isValidA == false) && (isValidB == true))
                            {
                                result = MarkerDataCtrl.CompareResults.GreaterThan;
                            }
                            else
                            {
                                if (markerA.Emissivity < markerB.Emissivity)
                                {
                                    result = MarkerDataCtrl.CompareResults.LessThan;
                                }
                                if (markerA.Emissivity > markerB.Emissivity)
                                {
                                    result = MarkerDataCtrl.CompareResults.GreaterThan;
                                }
                            }
                            break;
                        case CompareColumn.BgTemp:
                            isValidA = isMarkerARealMarker && markerA.BackgroundTemp != null;
                            isValidB = isMarkerBRealMarker && markerB.BackgroundTemp != null;

                            if ((isValidA == false) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.Equal;
                            }
                            else if ((isValidA == true) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.LessThan;
                            }
                            else if ((isValidA == false) && (isValidB == true))
                            {
                                result = MarkerDataCtrl.CompareResults.GreaterThan;
                            }
                            else
                            {
                                if (markerA.BackgroundTemp < markerB.BackgroundTemp)
                                {
                                    result = MarkerDataCtrl.CompareResults.LessThan;
                                }
                                if (markerA.BackgroundTemp > markerB.BackgroundTemp)
                                {
                                    result = MarkerDataCtrl.CompareResults.GreaterThan;
                                }
                            }
                            break;
                        case CompareColumn.Min:
                            // Min and Max both depend on TempRange, so a marker without a range
                            // sorts last for either column.
                            isValidA = isMarkerARealMarker && markerA.TempRange != null;
                            isValidB = isMarkerBRealMarker && markerB.TempRange != null;

                            if ((isValidA == false) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.Equal;
                            }
                            else if ((isValidA == true) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.LessThan;
                            }
                            else if ((isValidA == false) && (isValidB == true))
                            {
                                result = MarkerDataCtrl.CompareResults.GreaterThan;
                            }
                            else
                            {
                                if (markerA.TempRange.Min < markerB.TempRange.Min)
                                {
                                    result = MarkerDataCtrl.CompareResults.LessThan;
                                }
                                if (markerA.TempRange.Min > markerB.TempRange.Min)
                                {
                                    result = MarkerDataCtrl.CompareResults.GreaterThan;
                                }
                            }
                            break;
                        case CompareColumn.Avg:
                            isValidA = isMarkerARealMarker && markerA.AverageTemp != null;
                            isValidB = isMarkerBRealMarker && markerB.AverageTemp != null;

                            if ((isValidA == false) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.Equal;
                            }
                            else if ((isValidA == true) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.LessThan;
                            }
                            else if ((isValidA == false) && (isValidB == true))
                            {
                                result = MarkerDataCtrl.CompareResults.GreaterThan;
                            }
                            else
                            {
                                if (markerA.AverageTemp < markerB.AverageTemp)
                                {
                                    result = MarkerDataCtrl.CompareResults.LessThan;
                                }
                                if (markerA.AverageTemp > markerB.AverageTemp)
                                {
                                    result = MarkerDataCtrl.CompareResults.GreaterThan;
                                }
                            }
                            break;
                        case CompareColumn.Max:
                            isValidA = isMarkerARealMarker && markerA.TempRange != null;
                            isValidB = isMarkerBRealMarker && markerB.TempRange != null;

                            if ((isValidA == false) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.Equal;
                            }
                            else if ((isValidA == true) && (isValidB == false))
                            {
                                result = MarkerDataCtrl.CompareResults.LessThan;
                            }
                            else if ((isValidA == false) && (isValidB == true))
                            {
                                result = MarkerDataCtrl.CompareResults.GreaterThan;
                            }
                            else
                            {
                                if (markerA.TempRange.Max < markerB.TempRange.Max)
                                {
                                    result = MarkerDataCtrl.CompareResults.LessThan;
                                }
                                if (markerA.TempRange.Max > markerB.TempRange.Max)
                                {
                                    result = MarkerDataCtrl.CompareResults.GreaterThan;
                                }
                            }
                            break;
                        case CompareColumn.Stdev:
                            // Unlike the other numeric columns, Stdev has no presence check and
                            // compares the raw values directly.
                            if (markerA.Stdev < markerB.Stdev)
                            {
                                result = MarkerDataCtrl.CompareResults.LessThan;
                            }
                            if (markerA.Stdev > markerB.Stdev)
                            {
                                result = MarkerDataCtrl.CompareResults.GreaterThan;
                            }
                            break;
                    }
                }

                return (int)result;
            }
        }

        /// <summary>
        /// Sets the menu and column header texts from the language table. DetailTable reuses the
        /// header texts, so the RTF export follows the current language too.
        /// </summary>
        public void UpdateTranslations(bool updateDynamicData)
        {
            editMarkerPropertiesMenuItem.Text = LanguageLookup.GetString("EDIT_MARKER_PROPERTIES_DO_NOT_TRANSLATE_ELL");
            deleteMarkerMenuItem.Text = LanguageLookup.GetString("DELETE_MARKER_DO_NOT_TRANSLATE");
            labelColumn.Text = LanguageLookup.GetString("LABEL");
            emissivityColumn.Text = LanguageLookup.GetString("EMISSIVITY");
            bgTempColumn.Text = LanguageLookup.GetString("BACKGROUND_TEMP");
            minTempColumn.Text = LanguageLookup.GetString("MIN");
            avgTempColumn.Text = LanguageLookup.GetString("AVG");
            maxTempColumn.Text = LanguageLookup.GetString("MAX");
            stdevColumn.Text = LanguageLookup.GetString("STDEV");
            unitColumn.Text = LanguageLookup.GetString("UNITS");
            copyMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_COPY");
            deltaTColumn.Text = LanguageLookup.GetString("DELTA_T");
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IMarkers MarkersInterface
        {
            get { return this.markersInterface; }
            // Unhooks from the previous source before replacing it, so the old source no longer
            // calls into this control. The new source is then hooked and the list is rebuilt from
            // it. Assigning null just empties the list.
            set 
            {
                if (this.MarkersInterface != null)
                {
                    this.MarkersInterface.MarkerAdded        -= new EventHandler(this.MarkerAdded);
                    this.MarkersInterface.MarkerModified     -= new EventHandler(this.MarkerModified);
                    this.MarkersInterface.MarkerRemoved      -= new EventHandler(this.MarkerRemoved);
                    this.MarkersInterface.ShowMarkersChanged -= new EventHandler(this.ShowMarkersChanged);
                }

                this.markersInterface = value;

                if (this.MarkersInterface != null)
                {
                    this.MarkersInterface.MarkerAdded        += new EventHandler(this.MarkerAdded);
                    this.MarkersInterface.MarkerModified     += new EventHandler(this.MarkerModified);
                    this.MarkersInterface.MarkerRemoved      += new EventHandler(this.MarkerRemoved);
                    this.MarkersInterface.ShowMarkersChanged += new EventHandler(this.ShowMarkersChanged);
                }

                this.ResetItems();
            }
        }

        /// <summary>
        /// Returns null when no source is set, which ResetItems treats as "no markers".
        /// </summary>
        private List<Marker> Markers
        {
            get { return (this.MarkersInterface != null) ? this.MarkersInterface.Markers : null; }
        }

        /// <summary>
        /// Defaults to false without a source, which makes every add, update and format method do
        /// nothing.
        /// </summary>
        private bool ShowMarkers
        {
            get { return (this.MarkersInterface != null) ? this.MarkersInterface.ShowMarkers : false; }
        }

        /// <summary>
        /// The temperature range accessors return null without a source. They are passed through to
        /// Temperature.ToString when formatting min, max and average.
        /// </summary>
        private TemperatureRange AccurateRange
        {
            get { return (this.MarkersInterface != null) ? this.MarkersInterface.AccurateRange : null; }
        }

        private TemperatureRange ApproximateRange
        {
            get { return (this.MarkersInterface != null) ? this.MarkersInterface.ApproximateRange : null; }
        }

        private TemperatureRange CalculationsRange
        {
            get { return (this.MarkersInterface != null) ? this.MarkersInterface.CalculationsRange : null; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public TemperatureUnit TemperatureUnit
        {
            get { return this.unit; }
            // Rebuilding the list reformats every cell, including the unit column and Delta-T, in
            // the new unit.
            set
            {
                this.unit = value;
                this.ResetItems();
            }
        }

        public bool AllowMarkerChanges
        {
            get { return this.allowMarkerChanges; }
            set { this.allowMarkerChanges = value; }
        }

        private Marker ContextMenuMarker
        {
            get { return this.contextMenuMarker; }
            set { this.contextMenuMarker = value; }
        }

        /// <summary>
        /// InitializeComponent must run first, because UpdateTranslations writes to the menu items
        /// and column headers it creates.
        /// </summary>
        public MarkerDataCtrl()
        {
            InitializeComponent();
            this.UpdateTranslations(false);
        }

        /// <summary>
        /// Disposes the designer container's components along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the list, its nine columns and the context menu, and wires the list and menu
        /// events. The column order set here is the sub-item order that SetItemFromMarker writes
        /// and GetImageInfoDataObject reads by index.
        /// </summary>
        private void InitializeComponent()
        {
            this.dataListCtrl = new System.Windows.Forms.ListView();
            this.labelColumn = new System.Windows.Forms.ColumnHeader();
            this.emissivityColumn = new System.Windows.Forms.ColumnHeader();
            this.bgTempColumn = new System.Windows.Forms.ColumnHeader();
            this.minTempColumn = new System.Windows.Forms.ColumnHeader();
            this.avgTempColumn = new System.Windows.Forms.ColumnHeader();
            this.maxTempColumn = new System.Windows.Forms.ColumnHeader();
            this.stdevColumn = new System.Windows.Forms.ColumnHeader();
            this.unitColumn = new System.Windows.Forms.ColumnHeader();
            this.deltaTColumn = new System.Windows.Forms.ColumnHeader();
            this.contextMenu = new System.Windows.Forms.ContextMenu();
            this.copyMenuItem = new System.Windows.Forms.MenuItem();
            this.contextMenuSeparator = new System.Windows.Forms.MenuItem();
            this.deleteMarkerMenuItem = new System.Windows.Forms.MenuItem();
            this.editMarkerPropertiesMenuItem = new System.Windows.Forms.MenuItem();
            this.SuspendLayout();
            // 
            // dataListCtrl
            // 
            this.dataListCtrl.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.labelColumn,
            this.emissivityColumn,
            this.bgTempColumn,
            this.minTempColumn,
            this.avgTempColumn,
            this.maxTempColumn,
            this.stdevColumn,
            this.unitColumn,
            this.deltaTColumn});
            this.dataListCtrl.ContextMenu = this.contextMenu;
            this.dataListCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataListCtrl.HideSelection = false;
            this.dataListCtrl.Location = new System.Drawing.Point(0, 0);
            this.dataListCtrl.Name = "dataListCtrl";
            this.dataListCtrl.Size = new System.Drawing.Size(480, 144);
            this.dataListCtrl.TabIndex = 0;
            this.dataListCtrl.UseCompatibleStateImageBehavior = false;
            this.dataListCtrl.View = System.Windows.Forms.View.Details;
            this.dataListCtrl.SelectedIndexChanged += new System.EventHandler(this.dataListCtrl_SelectedIndexChanged);
            this.dataListCtrl.DoubleClick += new System.EventHandler(this.dataListCtrl_DoubleClick);
            this.dataListCtrl.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.dataListCtrl_ColumnClick);
            this.dataListCtrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataListCtrl_MouseDown);
            this.dataListCtrl.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.dataListCtrl_ItemDrag);
            // 
            // labelColumn
            // 
            this.labelColumn.Text = "Label";
            this.labelColumn.Width = 44;
            // 
            // emissivityColumn
            // 
            this.emissivityColumn.Text = "Emissivity";
            this.emissivityColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.emissivityColumn.Width = 62;
            // 
            // bgTempColumn
            // 
            this.bgTempColumn.Text = "Background Temp";
            this.bgTempColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.bgTempColumn.Width = 103;
            // 
            // minTempColumn
            // 
            this.minTempColumn.Text = "Min";
            this.minTempColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.minTempColumn.Width = 39;
            // 
            // avgTempColumn
            // 
            this.avgTempColumn.Text = "Avg";
            this.avgTempColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.avgTempColumn.Width = 39;
            // 
            // maxTempColumn
            // 
            this.maxTempColumn.Text = "Max";
            this.maxTempColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.maxTempColumn.Width = 39;
            // 
            // stdevColumn
            // 
            this.stdevColumn.Text = "Stdev";
            this.stdevColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.stdevColumn.Width = 43;
            // 
            // unitColumn
            // 
            this.unitColumn.Text = "Unit";
            this.unitColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.unitColumn.Width = 37;
            // 
            // deltaTColumn
            // 
            this.deltaTColumn.Text = "Delta-T";
            this.deltaTColumn.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.deltaTColumn.Width = 39;
            // 
            // contextMenu
            // 
            this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.copyMenuItem,
            this.contextMenuSeparator,
            this.deleteMarkerMenuItem,
            this.editMarkerPropertiesMenuItem});
            this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Index = 0;
            this.copyMenuItem.Text = "&Copy";
            this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
            // 
            // contextMenuSeparator
            // 
            this.contextMenuSeparator.Index = 1;
            this.contextMenuSeparator.Text = "-";
            // 
            // deleteMarkerMenuItem
            // 
            this.deleteMarkerMenuItem.Index = 2;
            this.deleteMarkerMenuItem.Text = "[Delete marker] - Do not translate";
            this.deleteMarkerMenuItem.Click += new System.EventHandler(this.deleteMarkerMenuItem_Click);
            // 
            // editMarkerPropertiesMenuItem
            // 
            this.editMarkerPropertiesMenuItem.Index = 3;
            this.editMarkerPropertiesMenuItem.Text = "[Edit marker properties...] - Do not translate";
            this.editMarkerPropertiesMenuItem.Click += new System.EventHandler(this.editMarkerPropertiesMenuItem_Click);
            // 
            // MarkerDataCtrl
            // 
            this.Controls.Add(this.dataListCtrl);
            this.Name = "MarkerDataCtrl";
            this.Size = new System.Drawing.Size(480, 144);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Rebuilds all rows from the source: clears the list, then adds only visible
        /// MarkerRadiometric markers, and only while ShowMarkers is true. It ends with a label
        /// sort, so any column order the user chose is replaced by label order after each rebuild.
        /// </summary>
        public void ResetItems()
        {
            // Repainting is suspended for the whole rebuild. The inner BeginUpdate/EndUpdate pairs
            // in AddMarkerItem and SetItemFromMarker run inside this one.
            this.dataListCtrl.BeginUpdate();

            this.dataListCtrl.Items.Clear();

            if ((this.ShowMarkers == true) && (this.Markers != null))
            {
                foreach (Marker marker in this.Markers)
                {
                    MarkerRadiometric markerRadiometric = marker as MarkerRadiometric;
                    if ((markerRadiometric != null) && (markerRadiometric.Visible == true))
                    {
                        this.AddMarkerItem(markerRadiometric);
                    }
                }
            }

            this.Sort(Sorter.CompareColumn.Label);

            this.dataListCtrl.EndUpdate();
        }

        /// <summary>
        /// Repeats the visibility checks, so a null sender or a hidden marker from the MarkerAdded
        /// event adds nothing.
        /// </summary>
        private void AddMarkerItem(MarkerRadiometric marker)
        {
            if ((this.ShowMarkers == true) && (marker != null) && (marker.Visible == true))
            {
                this.dataListCtrl.BeginUpdate();
                ListViewItem item = new ListViewItem();
                // The item is added to the list before it is filled, because SetItemFromMarker
                // uses item.Index for EnsureVisible, which needs the item to be in the list.
                this.dataListCtrl.Items.Add(item);
                this.SetItemFromMarker(item, marker);
                this.dataListCtrl.EndUpdate();
            }
        }

        /// <summary>
        /// Refreshes a row when its marker is still visible and removes it when hidden. A visible
        /// marker that has no row yet gets a new one, which covers a marker becoming visible again.
        /// Senders that are not MarkerRadiometric are ignored.
        /// </summary>
        private void UpdateItem(IsiImage isiImage)
        {
            if (this.ShowMarkers == true)
            {
                MarkerRadiometric marker = isiImage as MarkerRadiometric;
                if (marker != null)
                {
                    ListViewItem item = this.FindItemForMarker(marker);
                    if (item != null)
                    {
                        if (marker.Visible == true)
                        {
                            this.SetItemFromMarker(item, marker);
                        }
                        else
                        {
                            item.Remove();
                        }
                    }
                    else if (isiImage.Visible == true)
                    {
                        this.dataListCtrl.BeginUpdate();
                        item = new ListViewItem();
                        this.dataListCtrl.Items.Add(item);
                        this.SetItemFromMarker(item, marker);
                        this.dataListCtrl.EndUpdate();
                    }
                }
            }
        }

        /// <summary>
        /// Linear search by reference equality against each row's Tag. It returns null for a null
        /// marker or when no row holds it, and callers treat null as "nothing to update or remove".
        /// </summary>
        private ListViewItem FindItemForMarker(MarkerRadiometric marker)
        {
            ListViewItem foundItem = null;

            if (marker != null)
            {
                foreach (ListViewItem item in this.dataListCtrl.Items)
                {
                    if (item.Tag == marker)
                    {
                        foundItem = item;
                        break;
                    }
                }
            }

            return foundItem;
        }

        /// <summary>
        /// Formats every cell of one row from the marker. Each cell defaults to an empty string, so
        /// a missing value shows as blank rather than zero.
        /// </summary>
        private void SetItemFromMarker(ListViewItem item, MarkerRadiometric marker)
        {
            if (this.ShowMarkers == true)
            {
                String name        = String.Empty;
                String emissivity  = String.Empty;
                String bg          = String.Empty;
                String min         = String.Empty;
                String avg         = String.Empty;
                String max         = String.Empty;
                String stdev       = String.Empty;
                String currentUnit = String.Empty;
                String deltaT      = String.Empty;

                if (marker != null)
                {
                    name = marker.Name;

                    // With an Unknown unit, only the label, unit and Delta-T cells can be
                    // non-empty.
                    if (this.TemperatureUnit != TemperatureUnit.Unknown)
                    {
                        // Emissivity and background temperature are shown only when the marker
                        // also has a temperature range, even if their own values exist.
                        if ((marker.Emissivity != null) && (marker.TempRange != null))
                        {
                            emissivity = marker.Emissivity.ToString();
                        }

                        if ((marker.BackgroundTemp != null) && (marker.TempRange != null))
                        {
                            bg = marker.BackgroundTemp.ToString(TemperatureUnit, false);
                        }

                        if (marker.TempRange != null)
                        {
                            min = marker.TempRange.Min.ToString(TemperatureUnit, AccurateRange, ApproximateRange, false);
                            max = marker.TempRange.Max.ToString(TemperatureUnit, AccurateRange, ApproximateRange, false);
                        }

                        if (marker.AverageTemp != null)
                        {
                            avg = marker.AverageTemp.ToString(TemperatureUnit, AccurateRange, ApproximateRange, false);
                        }

                        if (marker.TempRange != null)
                        {
                            // Shape markers format their own stdev. Other markers have their raw
                            // stdev value converted and shown with two decimals, e.g. 1.5 in
                            // Fahrenheit becomes 2.70.
                            MarkerShape markerShape = marker as MarkerShape;
                            if (markerShape != null)
                            {
                                stdev = markerShape.StdevDisplayString(TemperatureUnit);
                            }
                            else
                            {
                                double stdevValue = this.ConvertToDisplayUnits(marker.Stdev, TemperatureUnit);
                                stdev = stdevValue.ToString("F2", CultureInfo.CurrentCulture);
                            }
                        }
                    }
                }

                currentUnit = Temperature.GetUnitAbbreviation(TemperatureUnit);

                // Delta-T is filled only when a reference marker exists, this marker is a point
                // marker and both have an average temperature; otherwise the cell stays blank.
                // This runs even when the unit is Unknown.
                MarkerRadiometric deltaMarker = this.MarkersInterface.DeltaTRefMarker as MarkerRadiometric;
                IPointMarker deltaPointMarker = marker as IPointMarker;

                if (deltaMarker == null || deltaPointMarker == null ||
                    marker.AverageTemp == null || deltaMarker.AverageTemp == null)
                {
                    deltaT = "";
                }
                else
                {
                    // Starts with the Kelvin difference, which is kept for Kelvin, Unknown and any
                    // other unit. Celsius and Fahrenheit recompute the difference in their own
                    // scale. For example, averages of 30 °C and 25 °C give 5.00 in Celsius and
                    // 9.00 in Fahrenheit.
                    double deltaTValue = marker.AverageTemp.Kelvin - deltaMarker.AverageTemp.Kelvin;
                    switch (TemperatureUnit)
                    {
                        case TemperatureUnit.Celsius:
                            deltaTValue = marker.AverageTemp.Celsius - deltaMarker.AverageTemp.Celsius;
                            break;
                        case TemperatureUnit.Fahrenheit:
                            deltaTValue = marker.AverageTemp.Fahrenheit - deltaMarker.AverageTemp.Fahrenheit;
                            break;
                        case TemperatureUnit.Kelvin:
                        case TemperatureUnit.Unknown:
                        default:
                            break;
                    }
                    // The reference marker's own row shows a translated label instead of its zero
                    // difference.
                    if (marker == deltaMarker)
                    {
                        deltaT = LanguageLookup.GetString("REFERENCE_MARKER");
                    }
                    else
                    {
                        deltaT = deltaTValue.ToString("F2", CultureInfo.CurrentCulture);
                    }
                }

                // Scrolls to a row whose marker became selected elsewhere, before its row is
                // marked selected. Rows already selected are not scrolled to again.
                if ((item.Selected == false) && (marker.Selected == true))
                {
                    this.dataListCtrl.EnsureVisible(item.Index);
                }
                this.dataListCtrl.BeginUpdate();
                // The item text is sub-item 0 and the eight adds that follow match the column
                // order. GetImageInfoDataObject reads them back by index 0 to 8.
                item.SubItems.Clear();
                item.Text = name;
                item.SubItems.Add(emissivity);
                item.SubItems.Add(bg);
                item.SubItems.Add(min);
                item.SubItems.Add(avg);
                item.SubItems.Add(max);
                item.SubItems.Add(stdev);
                item.SubItems.Add(currentUnit);
                item.SubItems.Add(deltaT);
                // The flag brackets the selection change so dataListCtrl_SelectedIndexChanged does
                // not write the same marker back to the source.
                this.ignoreListViewItemSelectionChange = true;
                item.Selected = marker.Selected;
                this.ignoreListViewItemSelectionChange = false;
                // The Tag is what FindItemForMarker, the Sorter and all handlers use to get from a
                // row back to its marker.
                item.Tag = marker;
                this.dataListCtrl.EndUpdate(); 
            }
        }

        /// <summary>
        /// Converts a Celsius difference, not an absolute temperature. Fahrenheit scales by 9/5
        /// with no offset, e.g. 2.0 becomes 3.6. Kelvin and every other unit return the value
        /// unchanged.
        /// </summary>
        private double ConvertToDisplayUnits(double celsiusValue, TemperatureUnit destUnit)
        {
            double displayValue = celsiusValue;

            switch (destUnit)
            {
                case TemperatureUnit.Fahrenheit:
                    displayValue = 9.0 * celsiusValue / 5.0;
                    break;

                case TemperatureUnit.Kelvin:
                    displayValue = celsiusValue;
                    break;
            }

            return displayValue;
        }

        /// <summary>
        /// Finds the clicked header by reference among the column fields and sorts by the matching
        /// key. Each click sorts ascending; clicking the same header again produces the same order.
        /// </summary>
        private void dataListCtrl_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (this.dataListCtrl.Columns[e.Column] == this.labelColumn)
            {
                this.Sort(Sorter.CompareColumn.Label);
            }
            else if (this.dataListCtrl.Columns[e.Column] == this.emissivityColumn)
            {
                this.Sort(Sorter.CompareColumn.Emissivity);
            }
            else if (this.dataListCtrl.Columns[e.Column] == this.bgTempColumn)
            {
                this.Sort(Sorter.CompareColumn.BgTemp);
            }
            else if (this.dataListCtrl.Columns[e.Column] == this.minTempColumn)
            {
                this.Sort(Sorter.CompareColumn.Min);
            }
            else if (this.dataListCtrl.Columns[e.Column] == this.avgTempColumn)
            {
                this.Sort(Sorter.CompareColumn.Avg);
            }
            else if (this.dataListCtrl.Columns[e.Column] == this.maxTempColumn)
            {
                this.Sort(Sorter.CompareColumn.Max);
            }
            else if (this.dataListCtrl.Columns[e.Column] == this.stdevColumn)
            {
                this.Sort(Sorter.CompareColumn.Stdev);
            }
            else if (this.dataListCtrl.Columns[e.Column] == this.unitColumn)
            {
                this.Sort(Sorter.CompareColumn.Unit);
            }
            else if (this.dataListCtrl.Columns[e.Column] == this.deltaTColumn)
            {
                this.Sort(Sorter.CompareColumn.DeltaT);
            }
        }

        /// <summary>
        /// The sorter stays assigned to the list after sorting.
        /// </summary>
        private void Sort(Sorter.CompareColumn column)
        {
            this.dataListCtrl.ListViewItemSorter = new Sorter(column);
            this.dataListCtrl.Sort();
        }

        #region Event Handlers

        /// <summary>
        /// A sender that is not a MarkerRadiometric becomes null, and AddMarkerItem ignores it.
        /// </summary>
        private void MarkerAdded(object sender, EventArgs e)
        {
            this.AddMarkerItem(sender as MarkerRadiometric);
        }

        private void MarkerModified(object sender, EventArgs e)
        {
            // The sender is passed as IsiImage; UpdateItem decides whether it is a radiometric
            // marker.
            this.UpdateItem(sender as IsiImage);
        }

        /// <summary>
        /// Removes only the matching row; a null or unknown sender changes nothing.
        /// </summary>
        private void MarkerRemoved(object sender, EventArgs e)
        {
            ListViewItem item = this.FindItemForMarker(sender as MarkerRadiometric);
            if (item != null)
            {
                item.Remove();
            }
        }

        /// <summary>
        /// A full rebuild handles both directions: when markers are hidden, ResetItems adds nothing
        /// and the list ends up empty.
        /// </summary>
        private void ShowMarkersChanged(object sender, EventArgs e)
        {
            this.ResetItems();
        }

        /// <summary>
        /// Only a single selected row is pushed back to the source. Clearing the selection or
        /// selecting several rows leaves the source's selected marker as it was.
        /// </summary>
        private void dataListCtrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if ((this.ignoreListViewItemSelectionChange == false) &&
                (this.AllowMarkerChanges == true) && 
                (this.dataListCtrl.SelectedItems.Count == 1))
            {
                ListViewItem item = this.dataListCtrl.SelectedItems[0];
                this.MarkersInterface.SelectedMarker = item.Tag as Marker;
            }
        }

        /// <summary>
        /// The list is rebuilt after the double-click whether or not an edit happened, so values
        /// changed in the properties dialog appear at once.
        /// </summary>
        private void dataListCtrl_DoubleClick(object sender, EventArgs e)
        {
            if ((this.AllowMarkerChanges == true) && 
                (this.dataListCtrl.SelectedItems.Count == 1))
            {
                Marker marker = this.dataListCtrl.SelectedItems[0].Tag as Marker;

                if (marker != null)
                {
                    marker.EditProperties(this.TemperatureUnit);
                }
            }

            this.ResetItems();
        }

        /// <summary>
        /// The marker is captured on mouse down, before the menu pops up. Right-clicking empty
        /// space clears it, which hides the marker items in the popup.
        /// </summary>
        private void dataListCtrl_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                this.ContextMenuMarker = null;

                ListViewItem item = this.dataListCtrl.GetItemAt(e.X, e.Y);

                if (item != null)
                {
                    this.ContextMenuMarker = item.Tag as Marker;
                }
            }
        }

        /// <summary>
        /// Copy is always shown. The separator, delete and edit items are shown only for a marker
        /// row while changes are allowed. Delete is also disabled for markers that are not
        /// deletable.
        /// </summary>
        private void contextMenu_Popup(object sender, EventArgs e)
        {
            bool enabled = (this.ContextMenuMarker != null) && (this.AllowMarkerChanges == true);

            this.contextMenuSeparator.Visible       = enabled;
            this.deleteMarkerMenuItem.Visible       = enabled;
            this.editMarkerPropertiesMenuItem.Visible = enabled;

            if (enabled == true)
            {
                String markerName = this.ContextMenuMarker.Name;
                this.deleteMarkerMenuItem.Enabled   = this.ContextMenuMarker.Deleteable;
                // The translated texts carry a "%1" placeholder that is replaced with the marker's
                // name.
                this.deleteMarkerMenuItem.Text      = LanguageLookup.GetString("DELETE_PERCENT_1").Replace("%1", markerName);
                this.editMarkerPropertiesMenuItem.Text = LanguageLookup.GetString("EDIT_PERCENT_1_PROPERTIES_ELL").Replace("%1", markerName);
            }
        }

        /// <summary>
        /// The list is not touched here; the row goes away only if the source raises MarkerRemoved,
        /// which this control handles.
        /// </summary>
        private void deleteMarkerMenuItem_Click(object sender, EventArgs e)
        {
            if ((this.AllowMarkerChanges == true) && (this.ContextMenuMarker != null) && (this.MarkersInterface != null))
            {
                this.MarkersInterface.RemoveMarker(this.ContextMenuMarker);
            }
        }

        /// <summary>
        /// Unlike a double-click, this does not rebuild the list; the row refreshes only if the
        /// source raises MarkerModified.
        /// </summary>
        private void editMarkerPropertiesMenuItem_Click(object sender, EventArgs e)
        {
            if ((this.AllowMarkerChanges == true) && (this.ContextMenuMarker != null))
            {
                this.ContextMenuMarker.EditProperties(this.TemperatureUnit);
            }
        }

        private void copyMenuItem_Click(object sender, EventArgs e)
        {
            // Passing true keeps the data on the clipboard after the application exits.
            Clipboard.SetDataObject(this.GetImageInfoDataObject(), true);
        }

        /// <summary>
        /// Drags the whole table in the same formats as Copy, not just the dragged row.
        /// </summary>
        private void dataListCtrl_ItemDrag(object sender, ItemDragEventArgs e)
        {
            DataObject dataObject = this.GetImageInfoDataObject();
            this.dataListCtrl.DoDragDrop(dataObject, DragDropEffects.Copy);            
        }

        /// <summary>
        /// Copies every row's nine cell texts into a DataTable named MarkerInfo inside a DataSet
        /// named Markers. The table is then offered both as an RTF report and as tab-separated
        /// Unicode text.
        /// </summary>
        private DataObject GetImageInfoDataObject()
        {
            DataSet ds = new DataSet();
            DataTable dataTable = new DataTable();
            
            DataRow rowInInfoTable;

            DataColumn TempDataCol = new DataColumn("Label" , typeof(String));
            dataTable.Columns.Add(TempDataCol);
            TempDataCol = new DataColumn("Emissivity", typeof(String));
            dataTable.Columns.Add(TempDataCol);
            TempDataCol = new DataColumn("BackGroundTemp", typeof(String));
            dataTable.Columns.Add(TempDataCol);
            TempDataCol = new DataColumn("Min", typeof(String));
            dataTable.Columns.Add(TempDataCol);
            TempDataCol = new DataColumn("Avg", typeof(String));
            dataTable.Columns.Add(TempDataCol);
            TempDataCol = new DataColumn("Max", typeof(String));
            dataTable.Columns.Add(TempDataCol);
            TempDataCol = new DataColumn("Stdev", typeof(String));
            dataTable.Columns.Add(TempDataCol);
            TempDataCol = new DataColumn("Unit", typeof(String));
            dataTable.Columns.Add(TempDataCol);
            TempDataCol = new DataColumn("Delta-T", typeof(String));
            dataTable.Columns.Add(TempDataCol);

            int count = this.dataListCtrl.Items.Count;
            
            for (int i = 0; i < count; i++)
            {
                try
                {
                    rowInInfoTable = dataTable.NewRow();
                    rowInInfoTable[0] = this.dataListCtrl.Items[i].SubItems[0].Text;
                    rowInInfoTable[1] = this.dataListCtrl.Items[i].SubItems[1].Text;
                    rowInInfoTable[2] = this.dataListCtrl.Items[i].SubItems[2].Text;
                    rowInInfoTable[3] = this.dataListCtrl.Items[i].SubItems[3].Text;
                    rowInInfoTable[4] = this.dataListCtrl.Items[i].SubItems[4].Text;
                    rowInInfoTable[5] = this.dataListCtrl.Items[i].SubItems[5].Text;
                    rowInInfoTable[6] = this.dataListCtrl.Items[i].SubItems[6].Text;
                    rowInInfoTable[7] = this.dataListCtrl.Items[i].SubItems[7].Text;
                    rowInInfoTable[8] = this.dataListCtrl.Items[i].SubItems[8].Text;
                    dataTable.Rows.Add(rowInInfoTable);
                }
                catch
                {
                    // An item with fewer sub-items than expected throws on indexing. Export then
                    // stops at that row, keeping the rows already added.
                    break;
                }
            }
            
            dataTable.TableName = "MarkerInfo";
            ds.Tables.Add(dataTable);
            ds.DataSetName = "Markers";

            DataObject copyObject = new DataObject();
            copyObject.SetData(DataFormats.Rtf, true, this.CreateReport(ds));
            copyObject.SetData(DataFormats.UnicodeText, true, this.TableToString(ds.Tables[0]));

            return copyObject;
        }

        /// <summary>
        /// Emits the table name, a tab-separated header line and one tab-separated line per row,
        /// each ending in CRLF. GUID and byte-array columns are skipped; every column here is a
        /// string. An empty table gives the name followed by an empty-table note.
        /// </summary>
        private String TableToString(DataTable dt)
        {
            String s = dt.TableName + "\r\n";
            String t = String.Empty;

            if (dt.Rows.Count > 0)
            {
                foreach (DataColumn col in dt.Columns)
                {
                    if (col.DataType != typeof(System.Guid) && col.DataType != typeof(Byte[]))
                    {
                        s += t + col.ColumnName;
                        // The separator is empty before the first column and a tab after it, so
                        // lines have no leading tab. For example, a row reads "M1\t0.95\t..." with
                        // the label first.
                        t = "\t";
                    }
                }

                s += "\r\n";
                foreach (DataRow dr in dt.Rows)
                {
                    t = string.Empty;

                    foreach (DataColumn col in dt.Columns)
                    {
                        if (col.DataType != typeof(System.Guid) && col.DataType != typeof(Byte[]))
                        {
                            // Null cells are written as empty text, so the tab count per line
                            // stays equal to the header's.
                            if (!Convert.IsDBNull(dr[col.ColumnName]))
                            {
                                s += t + dr[col.ColumnName].ToString();
                            }
                            else
                            {
                                s += t + String.Empty;
                            }
                            t = "\t";
                        }
                    }
                    s += "\r\n";
                }
            }
            else
            {
                s += "\r\n" + "---> Table was empty!";
            }

            return s;
        }

        /// <summary>
        /// Wraps the table in an RTF document with an Arial font table, a color table, and a header
        /// and page-numbered footer, then closes the document's opening brace.
        /// </summary>
        public String CreateReport(DataSet ds)
        {
            String strret = string.Empty;
            strret = strret + "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033\\deflangfe1033{\\fonttbl{\\f0\\fswiss\\fcharset0 Arial;}}";
            strret = strret + "{\\*\\generator ReportGenerator ;}";
            strret = strret + "\\viewkind1\\uc1\\pard";
            // The color table starts with the default entry, so index 4 is the light gray (217,
            // 217, 217) that DetailTable uses as the data cell shading.
            strret = strret + "{\\colortbl;\\red255\\green255\\blue255;\\red80\\green80\\blue80;\\red169\\green169\\blue169;\\red217\\green217\\blue217;}";
            strret = strret + "{\\header\\pard\\qc{\\fs50 \\par}\\par\\par}";
            // The PAGE and NUMPAGES fields render as "Page n of m" in the footer; the cached
            // result 1 shows until a reader updates the fields.
            strret = strret + "{\\footer\\pard\\qc\\brdrt\\brdrs\\brdrw10\\brsp100\\fs18 Page {\\field{\\*\\fldinst PAGE}{\\fldrslt 1}} of {\\field{\\*\\fldinst NUMPAGES}{\\fldrslt 1}} \\par}";

            // add the table content
            strret = strret + this.DetailTable(ds);

            strret = strret + "}";
            return strret;
        }

        /// <summary>
        /// Writes a header row from the current column header texts, followed by one shaded, bold
        /// row per data row. Because the headers come from the column headers, the report is in the
        /// current language.
        /// </summary>
        public String DetailTable(DataSet ds)
        {
            String strRet = String.Empty;

            // Each \cellx value is the right edge of a cell in twips, measured from the row's left
            // edge. For example, 1500 twips is about 1.04 inches at 1440 twips per inch.
            strRet += "\\b0" + "\\cellx1500" + "\\b0" + "\\cellx2700" + "\\b0" + "\\cellx4800" + "\\b0" + "\\cellx5650" + "\\b0" + "\\cellx6500" + "\\b0" + "\\cellx7350" + "\\b0" + "\\cellx8200" + "\\b0" + "\\cellx8950";
            strRet += "\\pard\\intbl\\ql " + this.labelColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\ql " + this.emissivityColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\ql " + this.bgTempColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\ql " + this.minTempColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\ql " + this.avgTempColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\ql " + this.maxTempColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\ql " + this.stdevColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\ql " + this.unitColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\ql " + this.deltaTColumn.Text + " \\cell";
            strRet += "\\pard\\intbl\\row";

            for (int rowIndex = 0; rowIndex < ds.Tables[0].Rows.Count; rowIndex++)
            {
                // Each data row starts its own row definition with a small cell gap, no left
                // indent and a minimum height of 262 twips.
                strRet += "\\trowd\\trgaph30\\trleft0\\trrh262";
                // \clcbpat4 shades each cell with color table entry 4 and \b makes the cell text
                // bold.
                strRet += "\\clcbpat4" + "\\b" + "\\cellx1500" + "\\clcbpat4" + "\\b" + "\\cellx2700" + "\\clcbpat4" + "\\b" + "\\cellx4800" + "\\clcbpat4" + "\\b" + "\\cellx5650" + "\\clcbpat4" + "\\b" + "\\cellx6500" + "\\clcbpat4" + "\\b" + "\\cellx7350" + "\\clcbpat4" + "\\b" + "\\cellx8200" + "\\clcbpat4" + "\\b" + "\\cellx8950";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][0].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][1].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][2].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][3].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][4].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][5].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][6].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][7].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\ql " + ds.Tables[0].Rows[rowIndex][8].ToString() + "\\cell";
                strRet += "\\pard\\intbl\\row";
            }
            return strRet;
        }
        #endregion
    }
}
