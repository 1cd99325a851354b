/*
 * Maps difficulty levels 1 to 5 to five fixed integers. Any other level, including 0 and
 * negatives, keeps the default set before the switch.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class DetailDifficultyValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var caseSwitch = (int)value;
			// Default returned for every level outside 1–5.
			int result = 2131231133;
			switch (caseSwitch)
			{
				case 1:
					result = 2131231134;
					break;
				case 2:
					result = 2131231135;
					break;
				case 3:
					result = 2131231136;
					break;
				case 4:
					result = 2131231137;
					break;
				case 5:
					result = 2131231138;
					break;
		        default: break;
			}
			return result;
		}
	}
}
