/*
 * The parameter selects the test. 1 means true when no message is bound, and 2 means true when one
 * is. A null parameter or any other number returns false.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace FenveTro.Android
{
    public class IsMessageSelectedValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            MessageModel msgItem = (MessageModel)value;
            bool result = false;
            if(parameter != null)
            {
                // Convert.ToInt32 accepts both numbers and numeric strings such as "1".
                var paramInt = System.Convert.ToInt32(parameter);
                if(paramInt == 1)
                {
                    result = msgItem == null;
                }
                else if(paramInt == 2)
                {
                    result = msgItem != null;
                }
            }
            

            return result;
        }
    }
}
