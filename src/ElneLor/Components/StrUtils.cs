using System;
using Microsoft.VisualBasic;
using System.Collections;
using crmServices;

namespace ElneLor.Components
{
	#region myCultureComparer
	/// <summary>
	/// CaseInSensitive hashtable
	/// </summary>
	internal class myCultureComparer : IEqualityComparer
	{
		/// <summary>
		/// Case-insensitive ordering decides key equality, so keys that differ only in letter case
		/// match the same entry.
		/// </summary>
		public System.Collections.CaseInsensitiveComparer myComparer = new System.Collections.CaseInsensitiveComparer();
		#region IEqualityComparer Members

		bool System.Collections.IEqualityComparer.Equals(object x, object y)
		{
			// Zero from Compare counts as equal; null against null compares equal too.
			return myComparer.Compare(x, y) == 0;
		}

		/// <summary>
		/// Strings hash through Util.GetHashCode so that keys that compare equal land in the same
		/// bucket; other objects keep their own hash.
		/// </summary>
		int System.Collections.IEqualityComparer.GetHashCode(object obj)
		{
			if (obj is string)
				return Util.GetHashCode((string)obj);
			else
				return obj.GetHashCode();
		}
		#endregion
	}
	#endregion

	/// <summary>
	/// Specifies the method (binary / text) to be used when comparing strings.
	/// </summary>
	/// <remarks>
	/// This enum is ported from the Visual Basic constant of the same name.
	/// In VB.NET, this constant is used as a parameter to the String.StrComp method.
	/// </remarks>
	public enum StringCompareMethod
	{
		/// <summary>
		/// Perform a binary comparison
		/// </summary>
		Binary,
		/// <summary>
		/// Perform a textual comparison
		/// </summary>
		Text
	}
}
