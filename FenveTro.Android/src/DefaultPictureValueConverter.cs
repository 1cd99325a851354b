/*
 * Inverts a boolean value, except on TV devices where it always returns false. The TV check runs
 * first, so on TV the value is never read.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class DefaultPictureValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.TV) return false;

			var state = (bool)value;
            return !state;
		}
	}
}
