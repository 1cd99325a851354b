/*
 * Returns true only when the bound value is true and the video's Ordinal is 0 or less.
 */
using System;
using System.Globalization;
using FenveTro.MVVM.Models.MyProgram;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class IsFirstPlusValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var canView = (bool)value;
			var model = (UserProgramVideos)parameter;
			var result = true;

			// A false value returns before the parameter is read, so the parameter may be null in
			// that case.
			if (!canView) return false;

            if (model.Ordinal > 0)
            {
                result = false;
            }

			return result;
		}
	}
}
