using System;
using System.Drawing;
using System.Collections.Generic;

using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{
	/// <summary>
	/// Bit flags, so SupportedMarkerTypes can list several types together.
	/// </summary>
	[Flags]
	public enum MarkerTypes
	{
		None						= 0,
		Select						= 0x1,
		Point						= 0x2,
		Line						= 0x4,
		Rectangle					= 0x8,
		Ellipse						= 0x10,
		Polygon						= 0x20,
		Arrow						= 0x40,
		Hot							= 0x80,
		Cold						= 0x100,
		CenterPoint					= 0x200,
		CenterBox					= 0x400
	}

	/// <summary>
	/// The marker set of one image, with change events and report views.
	/// </summary>
	public interface IMarkers
	{
		event System.EventHandler MarkerAdded;
		event System.EventHandler MarkerModified;
		event System.EventHandler MarkerRemoved;
		event System.EventHandler ShowMarkersChanged;

		MarkerTypes SupportedMarkerTypes{get;}
		List<Marker> Markers {get;}
		List<IPointMarker> PointMarkersForReport { get; }
		List<IShapeMarker> ShapeMarkersForReport { get; }
		bool ShowMarkers{get;set;}
		Marker SelectedMarker{get;set;}
		
		// The Delta-T reference marker is applicable when only one moveable marker exists
		// and it is to be compared to a single fixed reference temperature. This could be
		// a reference marker (a fixed marker with a temp less than or equal to ambient) or
		// a reference image (a fixed reference image annotation containing a temp less than
		// or equal to ambient)
		Marker DeltaTRefMarker{get;set;}

		void AddMarker(Marker marker);
		void AddCenterPointMarker();
		void AddCenterBoxMarker();
		void AddHotMarker();
		void AddColdMarker();
		void RemoveMarker(Marker marker);
		void RemoveAllMarkers();

		 
		/// <summary>
		/// Temperature units for the markers are given by displayUnits.
		/// </summary>
		void GetMarkers(TemperatureUnit displayUnits);

		TemperatureRange AccurateRange { get; }

		TemperatureRange ApproximateRange { get; }		
				
		TemperatureRange CalculationsRange { get; }

		void SetTemperatureUnit(TemperatureUnit unit);

		/// <summary>
		/// sensorSize returns the size of the sensor grid that the points belong to.
		/// </summary>
		IEnumerable<SensorTemperaturePoint> GetAllSensorTemperatures(int frameIndex, MarkerRadiometric marker, out Size sensorSize);
		IEnumerable<Point> GetAllSensorPoints(MarkerRadiometric marker, out Size sensorSize);
		/// <summary>
		/// The array is jagged, indexed by row and then column, with sizes given by sensorSize.
		/// </summary>
		float [][] GetAllSensorTemperatureValues(int frameIndex, MarkerRadiometric marker, TemperatureUnit units, out Size sensorSize);
	}
}
