/*
 * Ignores the value and the parameter and always returns true.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class CameraVisibilityValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var gone = true;
			return gone;
		}
	}
}
