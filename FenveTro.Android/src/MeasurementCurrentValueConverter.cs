/*
 * Formats the current value of one measurement into display text, where the binding parameter is a
 * numeric type id. The range the id falls in decides which model type the bound value is read as:
 * 22–30 body measurements with a unit suffix, 6–21, 32 and 33 pain, 2–3 blood pressure, 4–5 blood
 * sugar, and 1 an A1C percentage. Each list branch takes the first measurement whose type id
 * equals the parameter. Any exception thrown inside is caught, and the text built so far, usually
 * empty, is returned.
 */
using MvvmCross.Converters;
using System;
using System.Linq;
using System.Globalization;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;

namespace FenveTro.Android
{
    public class MeasurementCurrentValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts empty, so ids outside every range, a value of the wrong model type, and
            // caught failures all yield an empty string.
            string num = "";
            try
            {
                decimal typeId;
                // A null value or a parameter that does not parse as a decimal returns empty text;
                // a null parameter throws inside the try, is caught, and also gives empty text.
                if (value == null || !Decimal.TryParse(parameter.ToString(), out typeId))
                {
                    return num;
                }
                // For body measurements, a missing entry or a zero current value returns empty
                // text with no unit, so only nonzero values get a suffix.
                if (typeId > 21 && typeId < 31)
                {
                    BodyMeasurementsModel bodyMeasurementsModel = value as BodyMeasurementsModel;
                    // The cast lets the measurement's type id compare against the decimal parsed
                    // from the parameter.
                    MeasurementBaseModel measurementBaseModel = bodyMeasurementsModel.Measurements.FirstOrDefault(x => (decimal)x.Measurement.MeasurementTypeId == typeId);
                    if (measurementBaseModel != null)
                    {
                        if (measurementBaseModel.Measurement.CurrentValue != 0)
                        {
                            num = measurementBaseModel.Measurement.CurrentValue.ToString();
                        }
                        else
                        {
                            return "";
                        }
                    }
                    else
                    {
                        return "";
                    }
                    // IsMetric false appends two apostrophes as the inch mark and true appends cm,
                    // so a value of 12 gives "12 cm" in metric.
                    if (!bodyMeasurementsModel.IsMetric)
                    {
                        num += " ''";
                    }
                    else
                    {
                        num += " cm";
                    }
                }
                else if (((typeId > 5 && typeId < 22) || typeId == 32) || typeId == 33)
                {
                    PainMeasurementModel painMeasurementsModel = value as PainMeasurementModel;
                    if (painMeasurementsModel != null)
                    {
                        MeasurementBaseModel measurementBaseModel = painMeasurementsModel.Measurements.FirstOrDefault(x => (decimal)x.Measurement.MeasurementTypeId == typeId);
                        if (measurementBaseModel != null)
                        {
                            num = measurementBaseModel.Measurement.CurrentValue.ToString();
                        }
                        else
                        {
                            num = "0";
                        }
                    }
                }
                else if (typeId > 1 && typeId < 4)
                {
                    BloodPressureMeasurementsModel pressureMeasurementsModel = value as BloodPressureMeasurementsModel;
                    // Only a fractional parameter strictly between 2 and 3, such as "2.5", reaches
                    // this combined branch, which joins the type 2 and type 3 values as, for
                    // example, "120 / 80" when both exist; a whole 2 or 3 goes to the single
                    // lookup below.
                    if (typeId > 2 && typeId < 3)
                    {
                        MeasurementBaseModel measurementSys = pressureMeasurementsModel.Measurements.FirstOrDefault(x => x.Measurement.MeasurementTypeId == 2);
                        MeasurementBaseModel measurementDia = pressureMeasurementsModel.Measurements.FirstOrDefault(x => x.Measurement.MeasurementTypeId == 3);
                        if (measurementSys != null && measurementDia != null)
                        {
                            num = measurementSys.Measurement.CurrentValue.ToString() + " / " + measurementDia.Measurement.CurrentValue.ToString();
                        }
                    }
                    else
                    {
                        // A blood pressure value of another type makes pressureMeasurementsModel
                        // null, so this lookup throws and is caught, giving empty text rather than
                        // "0".
                        MeasurementBaseModel measurement = pressureMeasurementsModel.Measurements.FirstOrDefault(x => (decimal)x.Measurement.MeasurementTypeId == typeId);
                        if (measurement != null)
                        {
                            num = measurement.Measurement.CurrentValue.ToString();
                        }
                        else
                        {
                            num = "0";
                        }
                    }
                }
                else if (typeId > 3 && typeId < 6)
                {
                    BloodSugarMeasurementModel bloodSugarMeasurementModel = value as BloodSugarMeasurementModel;
                    if (bloodSugarMeasurementModel != null)
                    {
                        MeasurementBaseModel measurement = bloodSugarMeasurementModel.Measurements.FirstOrDefault(x => (decimal)x.Measurement.MeasurementTypeId == typeId);
                        if (measurement != null)
                        {
                            num = measurement.Measurement.CurrentValue.ToString();
                        }
                        else
                        {
                            num = "0";
                        }
                    }
                }
                else if (typeId == 1)
                {
                    // A1C reads a single Measurement rather than a list, so a value of 6 becomes
                    // "6%"; a value of another type throws here, is caught, and leaves the text
                    // empty.
                    A1CMeasurementModel a1CMeasurementModel = value as A1CMeasurementModel;
                    num = a1CMeasurementModel.Measurement.CurrentValue.ToString() + "%";
                }
            }
            catch (Exception)
            {
            }
            return num;
        }
    }
}
