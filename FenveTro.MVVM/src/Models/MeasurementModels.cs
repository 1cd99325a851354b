using System;
using System.Collections.Generic;
using System.Linq;
using FenveTro.MVVM.Enums;

namespace FenveTro.MVVM.Models
{
    /// <summary>The latest value of one measurement type (Id 0 and CurrentValue 0 when none is stored).</summary>
    public class MeasurementModel
    {
        public int Id { get; set; }
        public int MeasurementTypeId { get; set; }
        public double CurrentValue { get; set; }

        public MeasurementType MeasurementType => (MeasurementType)MeasurementTypeId;
    }

    /// <summary>One measurement type with its history and (for pain) the user's notes.</summary>
    public class MeasurementBaseModel
    {
        public MeasurementModel Measurement { get; set; }
        /// <summary>Every stored value, oldest first; null for a type the user never measured.</summary>
        public List<MeasurementChartValueModel> ChartValues { get; set; }
        public List<MeasurementUserNoteModel> NoteList { get; set; }
    }

    /// <summary>One stored value of a measurement type.</summary>
    public class MeasurementChartValueModel
    {
        public DateTime CreatedOn { get; set; }
        public double Value { get; set; }
        public MeasurementType Type { get; set; }
    }

    /// <summary>A note the user wrote about an injury.</summary>
    public class MeasurementUserNoteModel
    {
        public int MeasurementTypeId { get; set; }
        public string Note { get; set; }
        /// <summary>In UTC.</summary>
        public DateTime CreatedOn { get; set; }
    }

    /// <summary>The user's weight: the latest value, the starting and goal weights.</summary>
    public class WeightMeasurementModel
    {
        public MeasurementModel Measurement { get; set; }
        public double? StartingWeight { get; set; }
        public double? GoalWeight { get; set; }
        /// <summary>Null while the height is unknown.</summary>
        public double? Height { get; set; }
        public bool IsMetric { get; set; }
        /// <summary>When the starting weight was taken.</summary>
        public DateTime CreatedOn { get; set; }
    }

    /// <summary>Body measurements (biceps, chest, waist, hips, thighs, calves).</summary>
    public class BodyMeasurementsModel
    {
        public bool IsMetric { get; set; }
        public List<MeasurementBaseModel> Measurements { get; set; }

        /// <summary>The first value stored for the type, as text; empty when there is none.</summary>
        public string GetStartingValueOfType(MeasurementType type)
        {
            return Measurements?.FirstOrDefault(m => m.Measurement.MeasurementTypeId == (int)type)?.ChartValues?.FirstOrDefault()?.Value.ToString() ?? string.Empty;
        }
    }

    /// <summary>Pain levels (0 to 10) per body area, with the user's notes.</summary>
    public class PainMeasurementModel
    {
        public List<MeasurementBaseModel> Measurements { get; set; }
    }

    /// <summary>Systolic and diastolic blood pressure; both are always listed.</summary>
    public class BloodPressureMeasurementsModel
    {
        public List<MeasurementBaseModel> Measurements { get; set; }
    }

    /// <summary>Blood sugar before the first and after the last meal; both are always listed.</summary>
    public class BloodSugarMeasurementModel
    {
        /// <summary>A DiabetesType value; null until the user answers.</summary>
        public int? DiabetesType { get; set; }
        public List<MeasurementBaseModel> Measurements { get; set; }
    }

    /// <summary>The latest A1C value in percent.</summary>
    public class A1CMeasurementModel
    {
        /// <summary>A DiabetesType value; null until the user answers.</summary>
        public int? DiabetesType { get; set; }
        public MeasurementModel Measurement { get; set; }
    }
}
