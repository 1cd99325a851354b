/*
 * Builds a graph title from a measurement-type number passed as parameter. Numbers 22–30 give the
 * upper-case display name plus " HISTORICAL GRAPH". Numbers 6–21 give the upper-case name with its
 * last seven characters removed. Other numbers, a non-numeric parameter or any exception give the
 * empty string.
 */
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Globalization;

namespace FenveTro.Android
{
    public class GraphTextValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = "";

            try
            {
                // The range test reads the parameter's text, but the same parameter is later cast
                // to MeasurementType. It must therefore be that enum boxed; otherwise the cast
                // throws and the catch returns "".
                if(int.TryParse(parameter?.ToString(), out int val))
                {
                    if(val > 21 && val < 31)
                    {
                        var model = (BodyMeasurementsModel)value;
                        if (model != null)
                        {
                            result = MeasurementTypeHelper.GetDisplayNameOfMeasurementType((MeasurementType)parameter).ToUpperInvariant() + " HISTORICAL GRAPH";
                        }
                    } 
                    else if (val > 5 && val < 22)
                    {
                        var model = (PainMeasurementModel)value;
                        if (model != null)
                        {
                            result = MeasurementTypeHelper.GetDisplayNameOfMeasurementType((MeasurementType)parameter).ToUpperInvariant();
                            // A name shorter than seven characters makes Substring throw, and the
                            // catch also turns that into "".
                            result = result.Substring(0, result.Length - 7);
                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            return result;
        }
    }
}
