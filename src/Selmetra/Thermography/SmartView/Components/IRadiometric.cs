using System;
using System.Drawing;
using System.Collections.Generic;

using Selmetra.Thermography.IRAccess;

namespace Selmetra.Thermography.SmartView.Components
{

	/// <summary>
	/// Values are shared with other implementations, so values that already exist must not be
	/// renumbered.
	/// </summary>
	public enum IRLens_Type 
		/*
		Please note that ALL the change include new lens types, in this file and
		NativeMethods.cs (since the later wraps IRLens_Type to other enum types for COM),
		should also be also done you will find these files
		in .... Java implementation;
		in the Web version implementation;
		in the VisualBasic implementation!
		It's good to search the entire source for the existing enum definitions and make any necessary 
		changes as new lenses are developed or supported by iSee. Changes will need to be 
		made in a few places if .NET is updated but not COM and vice-versa, so search carefully.
		*/	
	{
		INVALID_IRLENS_TYPE = -1,
		/// <summary>
		/// Has the same value as INVALID_IRLENS_TYPE, so the two cannot be told apart at run time,
		/// and ToString may return either name.
		/// </summary>
		OPTIONAL_IRLENS_TYPE = -1,
		FLEXCAM_IRLENS_10mm = 0,
		FLEXCAM_IRLENS_20mm = 1,
		FLEXCAM_IRLENS_54mm = 2,
		GLADIATOR_IRLENS_20mm = 3,
		NEMESIS_IRLENS_normal = 4,
		NEMESIS_IRLENS_narrow = 5,
		NEMESIS_IRLENS_wide = 6,
		ROMULUS_IRLENS_STANDARD = 7,
		PHANTOM_STANDARD_IR_LENS = 8
	};


	/// <summary>
	/// Per-pixel temperatures for the calibrated region of an image.
	/// </summary>
	public interface IRadiometric
	{
		Rectangle RadiometricArea{get;}

		Temperature GetTemperature(int frameIndex, int x, int y);
		/// <summary>
		/// The overloads take emissivity and background temperature instead of using the image
		/// settings.
		/// </summary>
		Temperature GetTemperature(int frameIndex, int x, int y, double emiss, double bgTemp);
		/// <summary>
		/// Sensor overloads work in sensor coordinates, while the others use RadiometricArea
		/// coordinates.
		/// </summary>
		Temperature GetSensorTemperature(int frameIndex, int x, int y);
		Temperature GetSensorTemperature(int frameIndex, int x, int y, double emiss, double bgTemp);
		Color GetColor(int frameIndex, int x, int y);
		
		/// <summary>
		/// sensorSize returns the width and height needed to place the enumerated values.
		/// </summary>
		IEnumerable<Temperature> GetAllTemperatures(int frameIndex, out Size sensorSize);
		IEnumerable<SensorTemperaturePoint> GetAllSensorTemperatures(int frameIndex, out Size sensorSize);
		

		IEnumerable<Point> GetAllSensorPoints(out Size sensorSize);

		// by lazy convention, temperature ranges are "temperatures in whole C or F"
		TemperatureRange TempRange {get;}
		/// <summary>
		/// Stdev, ColdPoint and HotPoint describe the same data as AverageTemp.
		/// </summary>
		Temperature AverageTemp {get;}

		double Stdev {get;}
		
		Point ColdPoint {get;}
		Point HotPoint {get;}
		
		TemperatureRange AccurateRange { get; }
		TemperatureRange ApproximateRange { get; }
		
		TemperatureRange CalculationsRange { get; }

		event System.EventHandler RadiometryChanged;

		MarkersCollection GetMarkersCollection();

	}
}
