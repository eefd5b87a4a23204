/*
 * Keeps running min, max, sum and sum of squares, updated on each AddDatum. The list supplies only
 * the count, so Avg and Stdev are derived from the sums without rescanning the data.
 */
using System;
using System.Collections.Generic;

namespace Selmetra.Thermography.SmartView.Components
{
	public class StatisticsCalculator
	{
		double min;
		double max;
		double sumX;
		double sumX2;
		List<double> data = new List<double>();

		public StatisticsCalculator()
		{
		}

		public void ResetData()
		{
			data = new List<double>();
		}

		public void AddDatum(double datum)
		{
			data.Add(datum);
			// The first datum seeds min and max and zeroes both sums, so ResetData only needs to
			// clear the list.
			if(data.Count == 1)
			{
				min = datum;
				max = datum;
				sumX = 0;
				sumX2 = 0;
			}
			min = Math.Min(min, datum);
			max = Math.Max(max, datum);
			sumX += datum;
			sumX2 += datum*datum;
		}

		public double Min
		{
			get { return min; }
		}

		public double Max
		{
			get { return max; }
		}

		public double Avg
		{
			get { return sumX / data.Count; }
		}

		public double Stdev
		{
			get
			{
				int n = data.Count;
				if(n > 1)
				{
					// Sample deviation, n-1 in the denominator; for 2 and 4, (2*20 - 36)/2 = 2, so
					// about 1.414. A variance below zero is rounding of equal values.
					return Math.Sqrt(Math.Max(0, (n*sumX2 - sumX*sumX)/(n*(n-1))));					
				}
				else
				{
					return 0;
				}
			}
		}
	}
}
