/*
 * Always returns Session's lock icon, ignoring the value and the parameter.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class LockedIconValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return Session.LockIcon;
		}
	}
}
