using System;

namespace Selmetra.Thermography.SmartView.Components
{
	#region Enumerators
	/// <summary>
	/// An enumeration defining the potential matches between the target device partner and the connected device partner.
	/// </summary>
	public enum ConnectedDeviceDebugLevel
	{
		/// <summary>
		/// The target device partner and the connected device partner are identical.
		/// </summary>
		Confirmed,
		/// <summary>
		/// The target device partner and the connected device partner are identical save the device version.
		/// </summary>
		NearMatch,
		/// <summary>
		/// The target device partner and the connected device partner are identical save the device model
		/// </summary>
		PossibleMatch
	}
	#endregion Enumerators

	#region Structures
	/// <summary>
	/// A structure defining the initial <i>mode</i> and <i>assessment</i> of a Connected Software Partner.
	/// <i>mode</i> is as one of (Confirmed,NearMatch,PossibleMatch);
	/// <i>assessment</i> is just a string representation of the results of the connection assessment.
	/// </summary>
	public struct ConnectedDeviceInfo
	{
		/// <summary>
		/// Confirmed,NearMatch,PossibleMatch
		/// </summary>
		public ConnectedDeviceDebugLevel DeviceAssessment;
		/// <summary>
		/// A string representation of the current connection assessment.
		/// </summary>
		public String Description;
	}
	#endregion Structures
}
