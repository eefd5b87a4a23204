/*
 * Compares case-insensitively with "True"; any other string, including null, yields false.
 */
using System;

namespace Selmetra.Thermography.SmartView.Components
{
	public class StringUtilities
	{
		private StringUtilities()
		{

		}

		public static bool StringToBool(string s)
		{
			return (String.Compare(s, Boolean.TrueString, true) == 0) ? true : false;
		}
	}
}
