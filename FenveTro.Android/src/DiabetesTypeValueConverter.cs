/*
 * Returns true when the measurement's DiabetesType equals the integer passed as parameter.
 */
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace FenveTro.Android
{
    public class DiabetesTypeValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Convert.ToInt32 accepts a number or a numeric string, and turns a null parameter
            // into 0.
            var convParam = System.Convert.ToInt32(parameter);
            var result = false;

            // Only the exact BloodSugarMeasurementModel type takes this branch. Every other value
            // is cast to A1CMeasurementModel, which throws for unrelated types.
            if (value.GetType() == typeof(BloodSugarMeasurementModel))
            {
                if (((BloodSugarMeasurementModel)value).DiabetesType == convParam)
                {
                    result = true;
                }
            }
            else
            {
                if (((A1CMeasurementModel)value).DiabetesType == convParam)
                {
                    result = true;
                }
            }

            return result;
        }
    }
}
