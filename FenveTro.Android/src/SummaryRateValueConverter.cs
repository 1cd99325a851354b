/*
 * Returns one of five diamond bitmaps for a rating position. The parameter, 1 to 5, picks which
 * diamond. The large set is used when the bound rate differs from the parameter and the small set
 * when they match. Any failure, such as a non-int value or a parameter outside 1 to 5, is caught
 * and yields null.
 */
using System;
using System.Globalization;
using MvvmCross.Converters;
using Android.Graphics;

namespace FenveTro.Android
{
    public class SummaryRateValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Bitmap imageBitmap = null;
            try
            {
                Bitmap[] images = new Bitmap[5];
                int rate = (int)value;
                int alternateParam = System.Convert.ToInt32(parameter);
                if (rate != alternateParam)
                {
                    images[0] = Session.Diamond1Large;
                    images[1] = Session.Diamond2Large;
                    images[2] = Session.Diamond3Large;
                    images[3] = Session.Diamond4Large;
                    images[4] = Session.Diamond5Large;
                }
                else
                {
                    images[0] = Session.Diamond1Small;
                    images[1] = Session.Diamond2Small;
                    images[2] = Session.Diamond3Small;
                    images[3] = Session.Diamond4Small;
                    images[4] = Session.Diamond5Small;
                } 
                // For example, rate 3 with parameter 3 gives Diamond3Small, and rate 2 with
                // parameter 3 gives Diamond3Large.
                imageBitmap = images[alternateParam - 1];
            }
            catch (Exception)
            {
            }
            return imageBitmap;
        }
    }
}
