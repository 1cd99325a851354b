/*
 * Shows the starting value of a body measurement, picked by an integer type id in the parameter,
 * with an inch or centimetre suffix that follows the model's IsMetric flag.
 */
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace FenveTro.Android
{
    public class MeasurementStartValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var measurementModel = value as BodyMeasurementsModel;
            var num = "";

            // When the value is not a body model, the result is just " cm" with a leading space
            // and no number.
            if (measurementModel == null)
            {
                return num + " cm";
            }

            // A parameter that is not an integer leaves the number empty, so only the unit suffix
            // is shown.
            if (int.TryParse(parameter.ToString(), out int typeId))
            {
                num = measurementModel.GetStartingValueOfType((MeasurementType)typeId);
            }

            if (!measurementModel.IsMetric)
            {
                return num + " ''";
            }

            return num + " cm";
        }
    }
}
