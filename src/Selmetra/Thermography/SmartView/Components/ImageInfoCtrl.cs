/*
 * Shows the metadata of one thermal image or movie as a two-column caption/value list that the
 * user can copy or drag out. Setting ImageInfo detaches from the old source, recreates the row
 * objects with translated captions, and rebuilds the list in SetUpListViewItems. That rebuild adds
 * a row only when its value getter returns text. ImageInfoChanged then refreshes just the rows
 * named by the flags of each change event, plus the wireless meter rows. Copy and drag both go
 * through GetImageInfoDataObject, which turns the shown rows into a DataTable and then into
 * tab-separated text and an RTF table.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Globalization;

using Selmetra.Thermography.IRAccess;
using Selmetra.Thermography.IRAccess.Language;
using Selmetra.Thermography.SmartView.Interfaces.CameraTypes;
namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Implementing IUpdateableTranslation lets UpdateTranslations be called through that
	/// interface; row captions come from LanguageLookup keys.
	/// </summary>
	public class ImageInfoCtrl : System.Windows.Forms.UserControl, IUpdateableTranslation
	{
		/// <summary>
		/// Source of every displayed value; while it is null, SetUpListViewItems leaves the list
		/// empty.
		/// </summary>
		private IImageInfo imageInfo;
		/// <summary>
		/// Unit used to format temperatures. When it is TemperatureUnit.None, the getters for
		/// emissivity, background temperature, transmission, humidity compensation, image range,
		/// average temperature and calibration range return null, so those rows are not shown.
		/// </summary>
		private TemperatureUnit unit;
		/// <summary>
		/// Passed as MeasurementSystem when the distance reading is formatted.
		/// </summary>
		private MeasurementUnitSystem distanceUnit;
		private int previousFrameIndex;
		private System.Windows.Forms.ListView imageInfoView;
		private System.Windows.Forms.ColumnHeader propertyColumn;
		private System.Windows.Forms.ColumnHeader valueColumn;
		/// <summary>
		/// Every row field is replaced with a new object on each UpdateTranslations call;
		/// SubItems[1] of each row holds the value text that the Update methods write.
		/// </summary>
		private ListViewItem fileNameListItem;
		private ListViewItem imageTimeListItem;
		private ListViewItem emissivityListItem;
		private ListViewItem backgroundTempListItem;
		private ListViewItem transmissionListItem;
		private ListViewItem humidityCompensationListItem;
		private ListViewItem imageRangeListItem;
		private ListViewItem averageTempListItem;
		private ListViewItem severityListItem;
		private ListViewItem modelListItem;
		private ListViewItem modelSensorSizeListItem;
		private ListViewItem manufacturerListItem;
		private ListViewItem calRangeListItem;
		private ListViewItem cameraSerialNumListItem;
		private ListViewItem lensDescriptionListItem;
		private ListViewItem lensSerialNumListItem;
		private ListViewItem dspVersionListItem;
		private ListViewItem ocaVersionListItem;
		private ListViewItem compassBearingListItem;
		private ListViewItem gpsReadingListItem;
		private ListViewItem airTemperatureAdjustmentListItem;
		private ListViewItem humidityAdjustmentListItem;
		private ListViewItem distanceReadingListItem;
		private ListViewItem assetTagListItem;
		private ListViewItem assetFlagListItem;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem copyMenuItem;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Hidden from designer serialization so the forms designer does not write this runtime
		/// value into generated code.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public IImageInfo ImageInfo
		{
			get
			{
				return imageInfo;
			}

			set
			{
				// Detach from the previous source first, so later change events from it no longer
				// write into this control's rows.
				if (ImageInfo != null) {
					ImageInfo.ImageInfoChanged -= new ImageInfoChangedEventHandler(ImageInfoChanged);
				}

				imageInfo = value;
				UpdateTranslations(false);
				SetUpListViewItems();

				// Subscribe only after the rows have been rebuilt, so change events write into the
				// rows now in the list.
				if (ImageInfo != null) {
					ImageInfo.ImageInfoChanged += new ImageInfoChangedEventHandler(ImageInfoChanged);
				}
			}
		}

		/// <summary>
		/// The value getters below return null when ImageInfo is null or the value is missing;
		/// SetUpListViewItems treats that null as "leave the row out".
		/// </summary>
		string FileName {
			get {
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.FileName != null)) {
					tempString = ImageInfo.FileName;
				}

				return tempString;
			}
		}

		string ImageTime {
			get {
				string tempString = null;
				if (ImageInfo != null) {
					// Times before the year 2000 give null, so for example a time in 1999 hides
					// the image time row.
					if (ImageInfo.ImageTime.Year >= 2000)
					{
						// Formatted with the current culture, so the text follows the user's
						// regional settings.
						tempString = ImageInfo.ImageTime.ToString(CultureInfo.CurrentCulture);
					}
				}

				return tempString;
			}
		}

		string Emissivity {
			get
			{
				string tempString = null;
				// Emissivity does not depend on the unit, yet it is still hidden when the unit is
				// None.
				if ((unit != TemperatureUnit.None) && (ImageInfo != null) && (ImageInfo.Emissivity != null))
				{
					tempString = ImageInfo.GetFormattedEmissivity();
				}

				return tempString;
			}
		}

		string BackgroundTemperature {
			get
			{
				string tempString = null;
				if ((unit != TemperatureUnit.None) && (ImageInfo != null) && (ImageInfo.BackgroundTemp != null))
				{
					tempString = ImageInfo.GetFormattedBackgroundTemp(unit);
				}

				return tempString;
			}
		}

		string Transmission {
			get
			{
				string tempString = null;
				if ((unit != TemperatureUnit.None) && (ImageInfo != null) && (ImageInfo.Transmission != null))
				{
					// The fraction becomes a whole percentage: 0.92 is multiplied to 92 and
					// formatted as "92%". A zero or negative value gives null, so no row is shown.
					decimal transmittedValue = ImageInfo.Transmission.Value;
					if (transmittedValue > 0.0m) {
						transmittedValue *= 100;
						tempString = transmittedValue.ToString("0")+ "%";
					}
				}

				return tempString;
			}
		}

		string HumidityCompensation {
			get
			{
				string tempString = null;
				if ((unit != TemperatureUnit.None) && (ImageInfo != null) && (ImageInfo.HumidityCompensation != null))
				{
					int humidity = ImageInfo.HumidityCompensation.RelativeHumidityPercent;
					int distance = ImageInfo.HumidityCompensation.DistanceInMeters;

					// A zero humidity or a zero distance counts as no compensation and returns
					// null; for example, 50% at 0 m shows no row.
					if (0 == humidity || 0 == distance )
					{
						return tempString;
					}
					// The compensation object's own ToString supplies the displayed text.
					tempString = ImageInfo.HumidityCompensation.ToString();
				}

				return tempString;
			}
		}

		string ImageRange {
			get
			{
				string tempString = null;
				if ((unit != TemperatureUnit.None) && (ImageInfo != null) && (ImageInfo.TempRange != null))
				{
					tempString = ImageInfo.GetFormattedTempRange(unit);
				}

				return tempString;
			}
		}

		string AverageTemp {
			get
			{
				string tempString = null;
				if ((unit != TemperatureUnit.None) && (ImageInfo != null) && (ImageInfo.AverageTemp != null))
				{
					tempString = ImageInfo.GetFormattedAverageTemp(unit);
				}

				return tempString;
			}
		}

		string Severity {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.Severity != null))
				{
					tempString = ImageInfo.Severity;
				}

				return tempString;
			}
		}

		string Model {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.Model != null))
				{
					tempString = ImageInfo.Model;
				}

				return tempString;
			}
		}
		/// <summary>
		/// Null when the source reports a GenericVISUAL camera type or when the displayable IR
		/// width is not positive. Otherwise a 320 by 240 size becomes "320 x 240". A null ImageInfo
		/// also gives null, because the 'as' cast yields null and the later check skips it.
		/// </summary>
		string IrSensorDisplayedSize_string
		{
			get
			{
				string sizeString = null;
				bool start = true;
				//get size
				CameraType_Interface ctIf = ImageInfo as CameraType_Interface;
				// Visual-only cameras get no IR sensor size row.
				if (ctIf != null && ctIf.CameraType == CameraType_enum.GenericVISUAL)
				{
					start = false;
				}
				if (start)
				{
					IImageInfo iif = ImageInfo;
					if (iif != null)
					{
						Size displaySize = iif.DisplayableIRSize;
						if (displaySize.Width > 0)
						{
							sizeString = displaySize.Width + " x " + displaySize.Height;
						}
					}
				}
				return sizeString;
			}
		}
		string Manufacturer {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.Manufacturer != null))
				{
					tempString = ImageInfo.Manufacturer;
				}

				return tempString;
			}
		}

		string CalRange {
			get
			{
				string tempString = null;
				if ((unit != TemperatureUnit.None) && (ImageInfo != null) && (ImageInfo.CalRange != null))
				{
					tempString = ImageInfo.GetFormattedCalRange(unit);
				}

				return tempString;
			}
		}

		string DisplayRange {
			get
			{
				string tempString = null;
				if ((unit != TemperatureUnit.None) && (ImageInfo != null) && (ImageInfo.DisplayRange != null))
				{
					tempString = ImageInfo.GetFormattedDisplayRange(unit);
				}

				return tempString;
			}
		}

		string CameraSerialNum {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.CameraSerialNum != null))
				{
					tempString = ImageInfo.CameraSerialNum;
				}

				return tempString;
			}
		}

		string LensDescription {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.LensDescription != null))
				{
					tempString = ImageInfo.LensDescription;
				}

				return tempString;
			}
		}

		string LensSerialNum {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.LensSerialNum != null))
				{
					tempString = ImageInfo.LensSerialNum;
				}

				return tempString;
			}
		}

		string DspVersion {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.DspVersion != null))
				{
					tempString = ImageInfo.DspVersion.ToString();
				}

				return tempString;
			}
		}

		string DspVersionLabel {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.DspVersionLabel != null))
				{
					tempString = ImageInfo.DspVersionLabel;
				}

				return tempString;
			}
		}

		string OcaVersion {
			get
			{
				string tempString = null;
				if ((ImageInfo != null) && (ImageInfo.OcaVersion != null))
				{
					tempString = ImageInfo.OcaVersion.ToString();
				}

				return tempString;
			}
		}

		string GetCompassBearing(int frameIndexParam)
		{
			string tempString = null;
			// A negative index means "use the current movie frame". Sources that are not an
			// IsiImage have no movie frame index and use frame 0.
			int frameIndex = (0 > frameIndexParam) ? ((ImageInfo is IsiImage) ? ((IsiImage)ImageInfo).MovieFrameIndex : 0) : frameIndexParam;

			// With a null ImageInfo, the index expression above still works, because 'is' yields
			// false and frame 0 is chosen; this null check then returns null.
			if ((ImageInfo != null) && (imageInfo.GetCompassReadingValid(frameIndex)))
			{
				tempString = ImageInfo.GetCompassBearingString(frameIndex);
			}

			return tempString;
		}

		string GetGPSReading(int frameIndexParam)
		{
			string tempString = null;
			// Frame selection works the same way as in GetCompassBearing; the GPS row appears only
			// when the source marks the reading for that frame as valid.
			int frameIndex = (0 > frameIndexParam) ? ((ImageInfo is IsiImage) ? ((IsiImage)ImageInfo).MovieFrameIndex : 0) : frameIndexParam;

			if ((ImageInfo != null) && (imageInfo.GetGPSReadingValid(frameIndex)))
			{
				tempString = ImageInfo.GetGPSReadingString(frameIndex);
			}

			return tempString;
		}

		/// <summary>
		/// Unlike the per-frame getters, air temperature and relative humidity take no frame index
		/// and have no validity check here. Whatever the source returns, including null, decides
		/// whether the row appears.
		/// </summary>
		string GetAirTemperature()
		{
			string tempString = null;
			if (ImageInfo != null)
			{
				tempString = ImageInfo.GetAirTemperatureString();
			}

			return tempString;
		}

		string GetRelativeHumidity()
		{
			string tempString = null;
			if (ImageInfo != null)
			{
				tempString = ImageInfo.GetRelativeHumidityString();
			}

			return tempString;
		}

		/// <summary>
		/// The text depends on MeasurementSystem, which is why setting that property rebuilds the
		/// whole list.
		/// </summary>
		string GetDistanceMeasurement(int frameIndexParam)
		{
			string tempString = null;
			int frameIndex = (0 > frameIndexParam) ? ((ImageInfo is IsiImage) ? ((IsiImage)ImageInfo).MovieFrameIndex : 0) : frameIndexParam;

			if ((ImageInfo != null) && (ImageInfo.GetDistanceMeasurementValid(frameIndex)))
			{
				tempString = ImageInfo.GetDistanceMeasurementInMillimetersString(frameIndex, MeasurementSystem);
			}

			return tempString;
		}

		string GetAssetTag(int frameIndexParam)
		{
			string tempString = null;
			int frameIndex = (0 > frameIndexParam) ? ((ImageInfo is IsiImage) ? ((IsiImage)ImageInfo).MovieFrameIndex : 0) : frameIndexParam;

			// There is no validity check for asset tag or flag. A null or empty result hides the
			// row, because SetUpListViewItems tests these with IsNullOrEmpty.
			if (ImageInfo != null)
			{
				tempString = ImageInfo.GetAssetTagString(frameIndex);
			}

			return tempString;
		}

		string GetAssetFlag(int frameIndexParam)
		{
			string tempString = null;
			int frameIndex = (0 > frameIndexParam) ? ((ImageInfo is IsiImage) ? ((IsiImage)ImageInfo).MovieFrameIndex : 0) : frameIndexParam;

			if (ImageInfo != null)
			{
				tempString = ImageInfo.GetAssetFlagString(frameIndex);
			}

			return tempString;
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public TemperatureUnit TemperatureUnit {
			get
			{
				return unit;
			}

			set
			{
				// Many rows depend on the unit, and None hides some of them, so the whole list is
				// rebuilt rather than single rows being updated.
				unit = value;
				SetUpListViewItems();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public MeasurementUnitSystem MeasurementSystem
		{
			get
			{
				return distanceUnit;
			}
			set
			{
				// Rebuilding reformats the distance row with the new measurement system.
				distanceUnit = value;
				SetUpListViewItems();
			}
		}

		public ImageInfoCtrl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// This must run after InitializeComponent, because UpdateTranslations writes
			// copyMenuItem.Text and fills imageInfoView, and both are created there.
			UpdateTranslations(false);
		}

		/// <summary>
		/// Each call creates new ListViewItem objects and rebuilds the list with them, so the
		/// shown rows carry the new text and the Update methods write to the displayed objects.
		/// The ImageInfo setter also rebuilds the list right after calling this.
		/// </summary>
		public void UpdateTranslations(bool updateDynamicData)
		{
			// Replaces the designer's fixed "&Copy" text with the translated one.
			copyMenuItem.Text = LanguageLookup.GetString("MENU_ITEM_COPY");

			fileNameListItem = new ListViewItem(LanguageLookup.GetString("FILE_LOCATION"));
			fileNameListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			imageTimeListItem = new ListViewItem(LanguageLookup.GetString("IMAGE_TIME"));
			imageTimeListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			emissivityListItem = new ListViewItem(LanguageLookup.GetString("EMISSIVITY"));
			emissivityListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			backgroundTempListItem = new ListViewItem(LanguageLookup.GetString("BACKGROUND_TEMP"));
			backgroundTempListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			transmissionListItem = new ListViewItem(LanguageLookup.GetString("TRANSMISSION"));
			transmissionListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			humidityCompensationListItem = new ListViewItem(LanguageLookup.GetString("RELATIVE_HUMIDITY"));
			humidityCompensationListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			imageRangeListItem = new ListViewItem(LanguageLookup.GetString("IMAGE_RANGE"));
			imageRangeListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			averageTempListItem = new ListViewItem(LanguageLookup.GetString("AVERAGE_TEMP"));
			averageTempListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			severityListItem = new ListViewItem(LanguageLookup.GetString("SEVERITY"));
			severityListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			modelListItem = new ListViewItem(LanguageLookup.GetString("CAMERA_MODEL"));
			modelListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			modelSensorSizeListItem = new ListViewItem(LanguageLookup.GetString("IR_SENSOR_SIZE"));
			modelSensorSizeListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			manufacturerListItem = new ListViewItem(LanguageLookup.GetString("CAMERA_MANUFACTURER"));
			manufacturerListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			calRangeListItem = new ListViewItem(LanguageLookup.GetString("CALIBRATION_RANGE"));
			calRangeListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			cameraSerialNumListItem = new ListViewItem(LanguageLookup.GetString("CAMERA_SERIAL_NUMBER"));
			cameraSerialNumListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			lensDescriptionListItem = new ListViewItem(LanguageLookup.GetString("LENS_DESCRIPTION"));
			lensDescriptionListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			lensSerialNumListItem = new ListViewItem(LanguageLookup.GetString("LENS_SERIAL_NUMBER"));
			lensSerialNumListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			// This caption comes from the source's own label, not from LanguageLookup. It
			// therefore follows the current source and changes only when UpdateTranslations runs
			// again, as it does in the ImageInfo setter.
			dspVersionListItem = new ListViewItem(DspVersionLabel);
			dspVersionListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			ocaVersionListItem = new ListViewItem(LanguageLookup.GetString("OCA_VERSION"));
			ocaVersionListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			compassBearingListItem = new ListViewItem(LanguageLookup.GetString("COMPASS"));
			compassBearingListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			gpsReadingListItem = new ListViewItem(LanguageLookup.GetString("GPS"));
			gpsReadingListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			airTemperatureAdjustmentListItem = new ListViewItem(LanguageLookup.GetString("AIR_TEMP_ADJUSTMENT"));
			airTemperatureAdjustmentListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			humidityAdjustmentListItem = new ListViewItem(LanguageLookup.GetString("HUMIDITY_ADJUSTMENT"));
			humidityAdjustmentListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			distanceReadingListItem = new ListViewItem(LanguageLookup.GetString("DISTANCE_TO_TARGET"));
			distanceReadingListItem.SubItems.Add(new ListViewItem.ListViewSubItem());

			assetTagListItem = new ListViewItem(LanguageLookup.GetString("ASSET_TAG"));
			assetTagListItem.SubItems.Add (new ListViewItem.ListViewSubItem());

			assetFlagListItem = new ListViewItem(LanguageLookup.GetString("ASSET_FLAG"));
			assetFlagListItem.SubItems.Add (new ListViewItem.ListViewSubItem());

			SetUpListViewItems();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.imageInfoView = new System.Windows.Forms.ListView();
			this.propertyColumn = new System.Windows.Forms.ColumnHeader();
			this.valueColumn = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.copyMenuItem = new System.Windows.Forms.MenuItem();
			this.SuspendLayout();
			//
			// imageInfoView
			//
			this.imageInfoView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							this.propertyColumn,
																							this.valueColumn});
			this.imageInfoView.ContextMenu = this.contextMenu;
			this.imageInfoView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.imageInfoView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.imageInfoView.Location = new System.Drawing.Point(0, 0);
			this.imageInfoView.Name = "imageInfoView";
			this.imageInfoView.Size = new System.Drawing.Size(324, 224);
			this.imageInfoView.TabIndex = 0;
			this.imageInfoView.UseCompatibleStateImageBehavior = false;
			this.imageInfoView.View = System.Windows.Forms.View.Details;
			this.imageInfoView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this._lstInfo_ItemDrag);
			//
			// propertyColumn
			//
			this.propertyColumn.Text = "";
			this.propertyColumn.Width = 80;
			//
			// valueColumn
			//
			this.valueColumn.Text = "";
			this.valueColumn.Width = 240;
			//
			// contextMenu
			//
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.copyMenuItem});
			this.contextMenu.Popup += new System.EventHandler(this.copyMenuItem_Click);
			//
			// copyMenuItem
			//
			this.copyMenuItem.Index = 0;
			this.copyMenuItem.Text = "&Copy";
			this.copyMenuItem.Click += new System.EventHandler(this.copyMenuItem_Click);
			//
			// ImageInfoCtrl
			//
			this.Controls.Add(this.imageInfoView);
			this.Name = "ImageInfoCtrl";
			this.Size = new System.Drawing.Size(324, 224);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Each flag of the change mask is tested separately, so one event can refresh several
		/// rows. For example, a mask of Emissivity and Severity calls UpdateEmissivity and
		/// UpdateSeverity. The Update methods write into the row objects and do not add missing
		/// rows to the list, except UpdateHumidityCompensation.
		/// </summary>
		void ImageInfoChanged(object sender, ImageInfoChangedEventArgs e)
		{
			ImageInfoTypes chgType = e.ImageInfoTypes;

			if ((chgType & ImageInfoTypes.FileName) == ImageInfoTypes.FileName)
			{
				UpdateFileName();
			}

			if ((chgType & ImageInfoTypes.Emissivity) == ImageInfoTypes.Emissivity)
			{
				UpdateEmissivity();
			}

			if ((chgType & ImageInfoTypes.Transmission) == ImageInfoTypes.Transmission)
			{
				UpdateTransmission();
			}

			if ((chgType & ImageInfoTypes.HumidityCompensation) == ImageInfoTypes.HumidityCompensation)
			{
				UpdateHumidityCompensation();
			}

			if ((chgType & ImageInfoTypes.BackgroundTemp) == ImageInfoTypes.BackgroundTemp)
			{
				UpdateBackgroundTemp();
			}

			if ((chgType & ImageInfoTypes.ImageRange) == ImageInfoTypes.ImageRange)
			{
				UpdateImageRange();
			}

			if ((chgType & ImageInfoTypes.CompassReading) == ImageInfoTypes.CompassReading)
			{
				UpdateCompassBearing();
			}

			if ((chgType & ImageInfoTypes.AverageTemp) == ImageInfoTypes.AverageTemp)
			{
				UpdateAverageTemp();
			}

			if ((chgType & ImageInfoTypes.Severity) == ImageInfoTypes.Severity)
			{
				UpdateSeverity();
			}

			if ((chgType & ImageInfoTypes.LaserDistanceReading) == ImageInfoTypes.LaserDistanceReading)
			{
				UpdateDistanceReading();
			}

			// The four rows are reformatted with this control's own unit field. Rows whose
			// visibility depends on the unit are neither added nor removed here.
			if ((chgType & ImageInfoTypes.TemperatureUnit) == ImageInfoTypes.TemperatureUnit)
			{
				UpdateBackgroundTemp();
				UpdateImageRange();
				UpdateAverageTemp();
				UpdateCalRange();
			}

			// Runs on every event, whatever its flags, so wireless meter rows follow the current
			// movie frame.
			UpdateSelmetraWirelessDeviceMeasurements();
		}

		void UpdateFileName()
		{
			// A null value leaves the previous text in place instead of blanking the row; the
			// other simple Update methods behave the same way.
			if(FileName != null)
				fileNameListItem.SubItems[1].Text = FileName;
		}

		void UpdateImageTime()
		{
			// Called only from SetUpListViewItems, after ImageTime has been found non-null.
			if (ImageInfo != null)
				imageTimeListItem.SubItems[1].Text = ImageTime;
		}

		void UpdateEmissivity()
		{
			if (this.Emissivity != null)
				emissivityListItem.SubItems[1].Text = this.Emissivity;
		}

		void UpdateBackgroundTemp()
		{
			if (BackgroundTemperature != null)
				backgroundTempListItem.SubItems[1].Text = BackgroundTemperature;
		}

		void UpdateTransmission()
		{
			if (this.Transmission != null)
				transmissionListItem.SubItems[1].Text = this.Transmission;
		}

		void UpdateHumidityCompensation()
		{
			// Besides writing the text, this adds the row when it is missing, so a change event
			// can make it appear. The Contains check keeps it from being added twice.
			if (this.HumidityCompensation != null)
			{
				humidityCompensationListItem.SubItems[1].Text = this.HumidityCompensation;
				if (!imageInfoView.Items.Contains(humidityCompensationListItem))
				{
					imageInfoView.Items.Add(humidityCompensationListItem);
				}
			}
		}

		void UpdateImageRange()
		{
			string tempString = ImageRange;
			// Writes only a non-empty value that differs from the text already shown, so unchanged
			// values cause no write; an empty value keeps the old text.
			if (!string.IsNullOrEmpty(tempString) && string.Compare(imageRangeListItem.SubItems[1].Text, tempString) != 0)
			{
				imageRangeListItem.SubItems[1].Text = tempString;
			}
		}

		void UpdateAverageTemp()
		{
			string tempString = AverageTemp;
			if (!string.IsNullOrEmpty(tempString) && string.Compare(averageTempListItem.SubItems[1].Text, tempString) != 0)
			{
				averageTempListItem.SubItems[1].Text = tempString;
			}
		}

		void UpdateSeverity()
		{
			if (Severity != null)
				severityListItem.SubItems[1].Text = Severity;
		}

		void UpdateModel()
		{
			if (Model != null)
			{
				// Keeps only the text before the first '-', so "AB-12" shows "AB" and a model
				// without '-' is shown whole. Split always returns at least one element, so index
				// 0 exists.
				string[] substrings = Model.Split(new char[] {'-'});
				modelListItem.SubItems[1].Text = substrings[0];
			}
			// The sensor size text is written here, but SetUpListViewItems adds that row only when
			// Model is non-null.
			if (!string.IsNullOrEmpty(IrSensorDisplayedSize_string))
			{
				modelSensorSizeListItem.SubItems[1].Text = IrSensorDisplayedSize_string;
			}
		}

		void UpdateManufacturer()
		{
			if (Manufacturer != null)
				manufacturerListItem.SubItems[1].Text = Manufacturer;
		}

		void UpdateCalRange()
		{
			if (CalRange != null)
				calRangeListItem.SubItems[1].Text = CalRange;
		}

		void UpdateCameraSerialNum()
		{
			if (CameraSerialNum != null)
				cameraSerialNumListItem.SubItems[1].Text = CameraSerialNum;
		}

		void UpdateLensDescription()
		{
			if (LensDescription != null)
				lensDescriptionListItem.SubItems[1].Text = LensDescription;
		}

		void UpdateLensSerialNum()
		{
			if (LensSerialNum != null)
				lensSerialNumListItem.SubItems[1].Text = LensSerialNum;
		}

		void UpdateDspVersion()
		{
			if (DspVersion != null)
			{
				dspVersionListItem.SubItems[1].Text = DspVersion;
			}
		}

		void UpdateOcaVersion()
		{
			if (OcaVersion != null)
			{
				ocaVersionListItem.SubItems[1].Text = OcaVersion;
			}
		}

		void UpdateCompassBearing()
		{
			// Uses the actual current frame, or 0 for a source that is not an IsiImage. That is
			// the same frame that -1 selects in GetCompassBearing, so the row shows the value that
			// decided its visibility.
			IsiImage isiImage = ImageInfo as IsiImage;
			int frameIndex = 0;
			if (isiImage != null)
			{
				frameIndex = isiImage.MovieFrameIndex;
			}

			string currentString = GetCompassBearing(frameIndex);
			if (!string.IsNullOrEmpty(currentString) && string.Compare(compassBearingListItem.SubItems[1].Text, currentString) != 0)
			{
				compassBearingListItem.SubItems[1].Text = currentString;
			}
		}

		void UpdateGPSReading()
		{
			IsiImage isiImage = ImageInfo as IsiImage;
			int frameIndex = 0;
			if (isiImage != null)
			{
				frameIndex = isiImage.MovieFrameIndex;
			}

			string currentString = GetGPSReading(frameIndex);
			if (!string.IsNullOrEmpty(currentString) && string.Compare(gpsReadingListItem.SubItems[1].Text, currentString) != 0)
			{
				gpsReadingListItem.SubItems[1].Text = currentString;
			}
		}

		void UpdateAirTemperatureAdjustment()
		{
			string currentString = GetAirTemperature();
			if (!string.IsNullOrEmpty(currentString) && string.Compare(airTemperatureAdjustmentListItem.SubItems[1].Text, currentString) != 0)
			{
				airTemperatureAdjustmentListItem.SubItems[1].Text = currentString;
			}
		}

		void UpdateRelativeHumidity()
		{
			string currentString = GetRelativeHumidity();
			if (!string.IsNullOrEmpty(currentString) && string.Compare(humidityAdjustmentListItem.SubItems[1].Text, currentString) != 0)
			{
				humidityAdjustmentListItem.SubItems[1].Text = currentString;
			}
		}

		void UpdateDistanceReading()
		{
			IsiImage isiImage = ImageInfo as IsiImage;
			int frameIndex = 0;
			if (isiImage != null)
			{
				frameIndex = isiImage.MovieFrameIndex;
			}

			string currentString = GetDistanceMeasurement(frameIndex);
			if (!string.IsNullOrEmpty(currentString) && string.Compare(distanceReadingListItem.SubItems[1].Text, currentString) != 0)
			{
				distanceReadingListItem.SubItems[1].Text = currentString;
			}
		}

		void UpdateAssetTag()
		{
			IsiImage isiImage = ImageInfo as IsiImage;
			int frameIndex = 0;
			if (isiImage != null)
			{
				frameIndex = isiImage.MovieFrameIndex;
			}

			string currentString = GetAssetTag(frameIndex);
			if (!string.IsNullOrEmpty(currentString) && string.Compare(assetTagListItem.SubItems[1].Text, currentString) != 0)
			{
				assetTagListItem.SubItems[1].Text = currentString;
			}
		}

		void UpdateAssetFlag()
		{
			IsiImage isiImage = ImageInfo as IsiImage;
			int frameIndex = 0;
			if (isiImage != null)
			{
				frameIndex = isiImage.MovieFrameIndex;
			}

			string currentString = GetAssetFlag(frameIndex);
			if (!string.IsNullOrEmpty(currentString) && string.Compare(assetFlagListItem.SubItems[1].Text, currentString) != 0)
			{
				assetFlagListItem.SubItems[1].Text = currentString;
			}
		}

		/// <summary>
		/// Adds or refreshes one row per wireless meter measurement of the current frame. Rows are
		/// found again by their Tag, so a device keeps its row across events. A device with no
		/// measurement in the current frame keeps its last text until the list is rebuilt. A source
		/// that is not an IsiImage gets no meter rows.
		/// </summary>
		void UpdateSelmetraWirelessDeviceMeasurements()
		{
			IsiImage isiImage = ImageInfo as IsiImage;

			if (isiImage != null)
			{
				int frameIndex = isiImage.MovieFrameIndex;

				ISelmetraWirelessMeterData iSelmetraWirelessMeterData = null;
				IRLoadable loadable = isiImage.LoadableObject;
				if (loadable != null)
				{
					IRImg irImage = loadable as IRImg;
					if (irImage != null)
					{
						// An IRImg is cast directly, so it must implement IRImageCommonAttributes
						// or the cast throws InvalidCastException.
						iSelmetraWirelessMeterData = ((IRImageCommonAttributes)irImage).MeterData;
					}
					else
					{
						IRMovie irMovie = loadable as IRMovie;
						if (irMovie != null)
						{
							// The movie is cast with 'as', so a movie without
							// IRImageCommonAttributes simply yields no meter data.
							IRImageCommonAttributes irImageCommonAttributes = irMovie as IRImageCommonAttributes;
							if (irImageCommonAttributes != null)
							{
								iSelmetraWirelessMeterData = irImageCommonAttributes.MeterData;
							}
						}
					}
				}

				if (iSelmetraWirelessMeterData != null)
				{
					SelmetraWirelessDeviceInfo[] selmetraWirelessDeviceInfoArray = iSelmetraWirelessMeterData.GetDeviceInfoList();
					// Measurements are fetched for the current frame, so moving through a movie
					// changes the values shown.
					SelmetraWirelessMeterMeasurement[] selmetraWirelessMeterMeasurementArray = iSelmetraWirelessMeterData.GetMeasurementList(frameIndex);
					{
						string measurementString;

						for (int i = 0; i < selmetraWirelessMeterMeasurementArray.Length; i++)
						{
							// Stays -1 when no device info has a matching device number; such a
							// measurement neither creates a row nor updates one.
							int got_one_index = -1;

							measurementString = selmetraWirelessMeterMeasurementArray[i].PrettifiedMeasurementString.Trim();

							// get the device info
							//  find the entry in the device info array whose device number
							//  matches the device number of this measurement.
							for (int arr_ind = 0; arr_ind < selmetraWirelessDeviceInfoArray.Length; arr_ind++)
							{
								if (selmetraWirelessMeterMeasurementArray[i].DeviceNumber == selmetraWirelessDeviceInfoArray[arr_ind].DeviceNumber)
								{
									got_one_index = arr_ind; // the array index to look up info in the device info array
									break; // over the for loop, and continue on
								}
							}

							// now search the ImageInfo ListViewItem array for our existing entry
							//  the instrument (device) number is the Tag field in the ListViewItem.
							//  the two character number string can be prefixed with CNX to make illegal array
							//  index names.
							//  search each ListViewItem's Tag field for our device, use it if it's there, create it if not
							string deviceNumberAsString = "CNX" + selmetraWirelessMeterMeasurementArray[i].DeviceNumber.ToString("00"); // array index search key

							// Key example: device number 7 is formatted with "00" as "07", giving
							// the Tag "CNX07". The fixed rows get no Tag in this code, so the cast
							// to string yields null and never matches.
							ListViewItem listItem = null;

							for (int list_view_items_index = 0; list_view_items_index < imageInfoView.Items.Count; list_view_items_index++)
							{
								// string.Compare against a null Tag returns nonzero, so untagged
								// rows are skipped.
								if (string.Compare((string)imageInfoView.Items[list_view_items_index].Tag, deviceNumberAsString) == 0)
								{ // String compare like this is exact, no significant substrings allowed.

									// we found a pre-existing ListViewItem for this device.
									listItem = imageInfoView.Items[list_view_items_index];
								}
							}

							// if our device entry is not there already, create it.
							if (null == listItem)
							{
								if (got_one_index >= 0)
								{
									// Caption and Name both come from the device's trimmed user
									// string; later lookups match on the Tag, not on the caption.
									listItem = new ListViewItem(selmetraWirelessDeviceInfoArray[got_one_index].DeviceUserString.Trim());
									listItem.Tag = deviceNumberAsString;
									listItem.Name = selmetraWirelessDeviceInfoArray[got_one_index].DeviceUserString.Trim(); // name meaning as in string compare "non-default" key term
									listItem.SubItems.Add(new ListViewItem.ListViewSubItem());
									listItem.SubItems[1].Text = measurementString;
									imageInfoView.Items.Add(listItem);
								}
							}
							else
							{
								// its time to update our pre-existing record with the current string.
								if (got_one_index >= 0)
								{
									// verify unneeded ones are not updated gratuitously
									if (null != listItem)
									{
										// Rewrites the value only when it differs, so an unchanged
										// measurement does not touch the row.
										if (string.Compare(listItem.SubItems[1].Text, measurementString) != 0)
										{
											listItem.SubItems[1].Text = measurementString;
										}
									}
								}
							}
						}
					}
				}

				previousFrameIndex = frameIndex;
			}
		}

		/// <summary>
		/// Clears the list and refills it in the fixed order of the checks below, adding each row
		/// only when its getter has a value. The Update call before each Add fills that row's value
		/// text. BeginUpdate and EndUpdate hold off repainting until the refill is done.
		/// </summary>
		void SetUpListViewItems()
		{
			imageInfoView.BeginUpdate();
			imageInfoView.Items.Clear();

			if (ImageInfo != null)
			{
				if (FileName != null) {
					UpdateFileName();
					imageInfoView.Items.Add(fileNameListItem);
				}

				if (ImageTime != null)
				{
					UpdateImageTime();
					imageInfoView.Items.Add(imageTimeListItem);
				}

				if (this.Emissivity != null) {
					UpdateEmissivity();
					imageInfoView.Items.Add(emissivityListItem);
				}

				if (BackgroundTemperature != null) {
					UpdateBackgroundTemp();
					imageInfoView.Items.Add(backgroundTempListItem);
				}

				if (this.Transmission != null) {
					UpdateTransmission();
					imageInfoView.Items.Add(transmissionListItem);
				}

				if (this.HumidityCompensation != null)
				{
					UpdateHumidityCompensation();
					// UpdateHumidityCompensation has already added the row, so this check prevents
					// a second copy.
					if (!imageInfoView.Items.Contains(humidityCompensationListItem))
					{
						imageInfoView.Items.Add(humidityCompensationListItem);
					}
				}

				// Range and average are tested with IsNullOrEmpty because their Update methods
				// ignore empty text and would otherwise show an empty value.
				if (!string.IsNullOrEmpty(ImageRange)) {
					UpdateImageRange();
					imageInfoView.Items.Add(imageRangeListItem);
				}

				if (!string.IsNullOrEmpty(AverageTemp)) {
					UpdateAverageTemp();
					imageInfoView.Items.Add(averageTempListItem);
				}

				if (Severity != null) {
					UpdateSeverity();
					imageInfoView.Items.Add(severityListItem);
				}

				if (Model != null)
				{
					UpdateModel();
					imageInfoView.Items.Add(modelListItem);
					// The sensor size row is shown only together with the model row.
					if (!string.IsNullOrEmpty(IrSensorDisplayedSize_string))
					{
						imageInfoView.Items.Add(modelSensorSizeListItem);
					}
				}

				if (Manufacturer != null) {
					UpdateManufacturer();
					imageInfoView.Items.Add(manufacturerListItem);
				}

				if (CalRange != null) {
					UpdateCalRange();
					imageInfoView.Items.Add(calRangeListItem);
				}

				if (CameraSerialNum != null)
				{
					UpdateCameraSerialNum();
					imageInfoView.Items.Add(cameraSerialNumListItem);
				}

				if (!string.IsNullOrEmpty(LensDescription))
				{
					UpdateLensDescription();
					imageInfoView.Items.Add(lensDescriptionListItem);
				}

				if (!string.IsNullOrEmpty(LensSerialNum))
				{
					UpdateLensSerialNum();
					imageInfoView.Items.Add(lensSerialNumListItem);
				}

				if (DspVersion != null) {
					UpdateDspVersion();
					imageInfoView.Items.Add(dspVersionListItem);
				}

				if (OcaVersion != null) {
					UpdateOcaVersion();
					imageInfoView.Items.Add(ocaVersionListItem);
				}

				// Passing -1 selects the current movie frame, or frame 0 when ImageInfo is not an
				// IsiImage.
				if (GetCompassBearing(-1) != null) {
					UpdateCompassBearing();
					imageInfoView.Items.Add(compassBearingListItem);
				}

				if (GetGPSReading(-1) != null) {
					UpdateGPSReading();
					imageInfoView.Items.Add(gpsReadingListItem);
				}

				if (GetAirTemperature() != null) {
					UpdateAirTemperatureAdjustment();
					imageInfoView.Items.Add(airTemperatureAdjustmentListItem);
				}

				if (GetRelativeHumidity() != null) {
					UpdateRelativeHumidity();
					imageInfoView.Items.Add(humidityAdjustmentListItem);
				}

				if (!string.IsNullOrEmpty(GetDistanceMeasurement(-1))) {
					UpdateDistanceReading();
					imageInfoView.Items.Add(distanceReadingListItem);
				}

				if(!string.IsNullOrEmpty(GetAssetTag(-1))) {
					UpdateAssetTag();
					imageInfoView.Items.Add(assetTagListItem);
				}

				if(!string.IsNullOrEmpty(GetAssetFlag(-1))) {
					UpdateAssetFlag();
					imageInfoView.Items.Add(assetFlagListItem);
				}

				// Wireless meter rows always come after all the fixed rows.
				UpdateSelmetraWirelessDeviceMeasurements();
			}

			imageInfoView.EndUpdate();
		}

		/// <summary>
		/// Passing true keeps the data on the clipboard after the application exits.
		/// </summary>
		private void copyMenuItem_Click(object sender, EventArgs e)
		{
			// copy to the clipboard the contents of the lstInfo as text
			Clipboard.SetDataObject(GetImageInfoDataObject(), true);
		}

		private void _lstInfo_ItemDrag(object sender, System.Windows.Forms.ItemDragEventArgs e)
		{
			// Dragging any row offers the whole list, not just the dragged row, as a copy.
			DataObject dataObject = GetImageInfoDataObject();

			imageInfoView.DoDragDrop(dataObject, DragDropEffects.Copy);
		}

		/// <summary>
		/// Builds a two-column table named "ImageInfo" inside a DataSet named "Info" from the rows
		/// currently shown, caption then value. It is offered both as RTF and as Unicode text.
		/// </summary>
		private DataObject GetImageInfoDataObject()
		{
			DataSet ds = new DataSet();

			// create table, including Columns, for DataSet ds
			DataTable table = new DataTable();
			// Both columns are string-typed, so TableToString prints them; it skips only Guid and
			// byte[] columns.
			DataColumn c = new DataColumn("What", System.Type.GetType("System.String"));
			table.Columns.Add(c);
			c = new DataColumn("Description", System.Type.GetType("System.String"));
			table.Columns.Add(c);

			for (int i = 0; i < imageInfoView.Items.Count; i++)
			{
				try
				{
					DataRow newRow;
					newRow = table.NewRow();
					newRow[0] = imageInfoView.Items[i].SubItems[0].Text;
					// Backslashes are doubled, so a path like C:\a becomes C:\\a. Both the RTF and
					// the plain text are built from this same table, so both carry the doubled
					// form.
					newRow[1] = imageInfoView.Items[i].SubItems[1].Text.Replace(@"\", @"\\"); // kludge, quote slash chars
					table.Rows.Add(newRow);
				}
				catch
				{
					// The first row that throws ends the copy, and the rows after it are left out.
					break;
				}
			}

			table.TableName = "ImageInfo";
			ds.Tables.Add(table);
			ds.DataSetName = "Info";

			// create data to copy to the clipboard, as RTF and as text
			DataObject dataObject = new DataObject();
			// The true argument allows the data to be converted to compatible formats on request.
			dataObject.SetData(DataFormats.Rtf, true, CreateReport(ds));
			dataObject.SetData(DataFormats.UnicodeText, true, TableToString(ds.Tables[0]));

			return dataObject;
		}

		/// <summary>
		/// Returns the table name line, a header of column names, then one line per row, with tabs
		/// between columns and CRLF line ends. For example, a row "Emissivity"/"0.95" becomes
		/// "Emissivity", a tab, "0.95".
		/// </summary>
		private string TableToString(DataTable dt)
		{
			string tableString;
			tableString = dt.TableName + "\r\n";
			string rowString = string.Empty;

			if (dt.Rows.Count > 0)
			{
				foreach (DataColumn column in dt.Columns)
				{
					if (column.DataType != System.Type.GetType("System.Guid") && column.DataType != System.Type.GetType("System.Byte[]"))
					{
						// rowString is empty before the first printed column and a tab afterwards,
						// so tabs appear only between columns.
						tableString += rowString + column.ColumnName;
						rowString = "\t";
					}
				}

				tableString += "\r\n";

				foreach (DataRow row in dt.Rows)
				{
					rowString = string.Empty;
					foreach (DataColumn column in dt.Columns)
					{
						if (column.DataType != System.Type.GetType("System.Guid") && column.DataType != System.Type.GetType("System.Byte[]"))
						{
							// A DBNull cell prints as empty text but still keeps its tab position.
							if (!Convert.IsDBNull(row[column.ColumnName]))
								tableString += rowString + row[column.ColumnName].ToString();
							else
								tableString += rowString + string.Empty;

							rowString = "\t";
						}
					}
					tableString += "\r\n";
				}
			}
			else
			{
				// An empty table yields only the name line and this notice, with no header line.
				tableString += "\r\n---> Table was empty!";
			}

			return tableString;
		}

		/// <summary>
		/// Wraps the detail table in an RTF document with a font table, a colour table, a header of
		/// blank lines, and a centred, top-bordered footer that shows "Page N of M" through the
		/// PAGE and NUMPAGES fields.
		/// </summary>
		public static string CreateReport(DataSet ds)
		{
			string report;

			report = string.Empty
				+ @"{\rtf1\ansi\ansicpg1252\deff0\deflang1033\deflangfe1033{\fonttbl{\f0\fswiss\fcharset0 Arial;}}"
				+ @"{\*\generator ReportGenerator ;}"
				+ @"\viewkind1\uc1\pard"
				+ @"{\colortbl;\red255\green255\blue255;\red80\green80\blue80;\red169\green169\blue169;\red217\green217\blue217;}"

				+ @"{\header\pard\qc{\fs50 \par}\par\par}" // two vertical tab spaces
				+ @"{\footer\pard\qc\brdrt\brdrs\brdrw10\brsp100\fs18 Page {\field{\*\fldinst PAGE}{\fldrslt 1}} of {\field{\*\fldinst NUMPAGES}{\fldrslt 1}} \par}"

				+ DetailTable(ds)

				+ @"}";

			return report;
		}

		/// <summary>
		/// Writes one RTF table row per row of the first DataTable, with two cells whose right
		/// edges sit at 4000 and 9000 twips. The caption is left-aligned and the value centred, and
		/// both cells are shaded with colour 4 of the report's colour table. Cell text is inserted
		/// unchanged.
		/// </summary>
		public static string DetailTable(DataSet ds)
		{
			string detail_section;

			detail_section = string.Empty;
			detail_section +=
				@"\b0\cellx4000" +
				@"\b0\cellx9000";

			for (int record_index = 0; record_index < ds.Tables[0].Rows.Count; record_index++)
			{
				string what_string;
				string description_string;

				what_string = ds.Tables[0].Rows[record_index][0].ToString();
				description_string = ds.Tables[0].Rows[record_index][1].ToString();

				// trgaph30 is half the gap between cells and trrh262 the minimum row height, both
				// in twips.
				detail_section += @"\trowd\trgaph30\trleft0\trrh262"; // table row beginning
				detail_section +=
					@"\clcbpat4\b\cellx4000" +
					@"\clcbpat4\b\cellx9000";
				detail_section += @"\pard\intbl\ql " + what_string + @"\cell";
				detail_section += @"\pard\intbl\qc " + description_string + @"\cell";

				detail_section += @"\pard\intbl\row"; // necessary end of row marker
			}

			return detail_section;
		}
	}
}
