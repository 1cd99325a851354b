/*
 * Returns Session's favorite image for true and its not-favorite image for false. The value must
 * be a bool.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class IsFavoriteVideoValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return (bool)value ? Session.Favorite : Session.NotFavorite;
		}
	}
}
