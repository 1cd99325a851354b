/*
 * Parses the bound value's text as HTML into a styled span using legacy mode. A null value throws
 * on ToString.
 */
using System;
using System.Globalization;
using Android.Text;
using AndroidX.Core.Text;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class HtmlMessageValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return HtmlCompat.FromHtml(value.ToString(), HtmlCompat.FromHtmlModeLegacy);
		}
	}
}
