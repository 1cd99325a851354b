using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.Services;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Body measurements, weight and health values of the user. Each Measurements* call loads one
    /// kind (weight, body, pain, blood pressure, blood sugar, A1C), whose charts GetChartData then
    /// loads. Every call blocks until the service answers and sets HasException when it fails; a
    /// successful update reloads the kind's model.
    /// </summary>
    public class MeasurementsViewModel : BaseViewModel
    {
        private string kind;
        private WeightMeasurementModel weightModel;
        private BodyMeasurementsModel measureModel;
        private PainMeasurementModel painModel;
        private BloodPressureMeasurementsModel bloodPressureModel;
        private BloodSugarMeasurementModel bloodSugarModel;
        private A1CMeasurementModel a1CModel;
        private MeasurementBaseModel currentMeasurement;
        private List<MeasurementChartValueModel> chartValues = new List<MeasurementChartValueModel>();

        public WeightMeasurementModel WeightModel
        {
            get => weightModel;
            set => SetProperty(ref weightModel, value);
        }

        public BodyMeasurementsModel MeasureModel
        {
            get => measureModel;
            set => SetProperty(ref measureModel, value);
        }

        public PainMeasurementModel PainModel
        {
            get => painModel;
            set => SetProperty(ref painModel, value);
        }

        public BloodPressureMeasurementsModel BloodPressureModel
        {
            get => bloodPressureModel;
            set => SetProperty(ref bloodPressureModel, value);
        }

        public BloodSugarMeasurementModel BloodSugarModel
        {
            get => bloodSugarModel;
            set => SetProperty(ref bloodSugarModel, value);
        }

        public A1CMeasurementModel A1CModel
        {
            get => a1CModel;
            set => SetProperty(ref a1CModel, value);
        }

        /// <summary>The body measurement or pain area the screen shows; updates and notes go to its type.</summary>
        public MeasurementBaseModel CurrentMeasurement
        {
            get => currentMeasurement;
            set => SetProperty(ref currentMeasurement, value);
        }

        /// <summary>The values GetChartData loaded, oldest first; never null.</summary>
        public List<MeasurementChartValueModel> ChartValues
        {
            get => chartValues;
            set => SetProperty(ref chartValues, value);
        }

        public void MeasurementsWeight()
        {
            if (Load("weight", out WeightMeasurementModel model))
                WeightModel = model;
        }

        /// <summary>Loads the body measurements and makes the type current (MetaMeasurementType_Display: the chest).</summary>
        public void MeasurementsMeasurements(MeasurementType type)
        {
            var shown = type == MeasurementType.MetaMeasurementType_Display ? MeasurementType.Chest : type;
            if (Load("body", out BodyMeasurementsModel model))
            {
                MeasureModel = model;
                CurrentMeasurement = Pick(model.Measurements, (int)shown);
            }
        }

        /// <summary>Loads the pain levels; the first area with a value or note becomes current (null when none).</summary>
        public void MeasurementsPain()
        {
            LoadPain(null);
        }

        public void MeasurementsBloodPressure()
        {
            if (Load("bloodpressure", out BloodPressureMeasurementsModel model))
                BloodPressureModel = model;
        }

        public void MeasurementsBloodSugar()
        {
            if (Load("bloodsugar", out BloodSugarMeasurementModel model))
                BloodSugarModel = model;
        }

        public void MeasurementsA1C()
        {
            if (Load("a1c", out A1CMeasurementModel model))
                A1CModel = model;
        }

        /// <summary>Loads the stored values of the type (of the current kind) into ChartValues; blood pressure brings both of its types.</summary>
        public void GetChartData(MeasurementType type)
        {
            HasException = !TrackerCalls.Send($"api/tracker/chartdata?kind={kind}&type={(int)type}", null, out List<MeasurementChartValueModel> values, out _);
            ChartValues = values ?? new List<MeasurementChartValueModel>();
            if (!HasException && CurrentMeasurement?.Measurement?.MeasurementTypeId == (int)type)
                CurrentMeasurement.ChartValues = ChartValues;
        }

        public List<MeasurementChartValueModel> GetMonthlyChartData() => ChartValuesSince(DateTime.Now.AddMonths(-1));

        public List<MeasurementChartValueModel> GetQuarterlyChartData() => ChartValuesSince(DateTime.Now.AddMonths(-3));

        public List<MeasurementChartValueModel> GetYearlyChartData() => ChartValuesSince(DateTime.Now.AddYears(-1));

        /// <summary>Stores a weight; SecurityContext.CurrentWeight follows.</summary>
        public void MeasurementsUpdateCurrentWeight(double weight)
        {
            if (!Update("weight", (int)MeasurementType.Weight, weight))
                return;
            SecurityContext.CurrentWeight = weight;
            MeasurementsWeight();
        }

        public void MeasurementsUpdateGoalWeight(double weight)
        {
            HasException = !TrackerCalls.Send("api/tracker/weighttargets", new { GoalWeight = weight }, out object _, out _);
            if (!HasException)
                MeasurementsWeight();
        }

        /// <summary>Sets the weight the progress counts from; SecurityContext.StartingWeight follows.</summary>
        public void MeasurementsUpdateStartingWeight(double weight)
        {
            HasException = !TrackerCalls.Send("api/tracker/weighttargets", new { StartingWeight = weight }, out object _, out _);
            if (HasException)
                return;
            SecurityContext.StartingWeight = weight;
            MeasurementsWeight();
        }

        /// <summary>Stores a value for CurrentMeasurement's body part, which stays current.</summary>
        public void MeasurementsUpdateBodyMeasurement(double value)
        {
            var type = CurrentMeasurement.Measurement.MeasurementTypeId;
            if (Update("body", type, value))
                MeasurementsMeasurements((MeasurementType)type);
        }

        /// <summary>Stores a pain level (0 to 10) for CurrentMeasurement's area, which stays current.</summary>
        public void MeasurementsUpdatePainMeasurement(int level)
        {
            var type = CurrentMeasurement.Measurement.MeasurementTypeId;
            if (Update("pain", type, level))
                LoadPain(type);
        }

        /// <summary>Adds a note to CurrentMeasurement's area, which stays current.</summary>
        public void MeasurementsAddUserNote(string note)
        {
            var type = CurrentMeasurement.Measurement.MeasurementTypeId;
            HasException = !TrackerCalls.Send("api/tracker/measurementnote", new { Kind = "pain", MeasurementTypeId = type, Note = note }, out object _, out _);
            if (!HasException)
                LoadPain(type);
        }

        public void MeasurementsUpdateSystolicBloodPressure(int value)
        {
            if (Update("bloodpressure", (int)MeasurementType.SystolicBP, value))
                MeasurementsBloodPressure();
        }

        public void MeasurementsUpdateDiastolicBloodPressure(int value)
        {
            if (Update("bloodpressure", (int)MeasurementType.DiastolicBP, value))
                MeasurementsBloodPressure();
        }

        public void MeasurementsUpdateBeforeMealBS(int value)
        {
            if (Update("bloodsugar", (int)MeasurementType.BeforeFirstMealBS, value))
                MeasurementsBloodSugar();
        }

        public void MeasurementsUpdateAfterMealBS(int value)
        {
            if (Update("bloodsugar", (int)MeasurementType.AfterLastMealBS, value))
                MeasurementsBloodSugar();
        }

        public void MeasurementsUpdateA1C(double value)
        {
            if (Update("a1c", (int)MeasurementType.A1C, value))
                MeasurementsA1C();
        }

        /// <summary>
        /// Stores the user's answer (a DiabetesType value) and sets it on the model of the screen
        /// that asked: A1CModel when measurementTypeId is A1C's (1), else BloodSugarModel.
        /// </summary>
        public async Task MeasurementsUpdateDiabetesType(int diabetesType, int measurementTypeId = 0)
        {
            HasException = !await Task.Run(() => TrackerCalls.Send("api/tracker/diabetestype", new { DiabetesType = diabetesType }, out object _, out _));
            if (HasException)
                return;
            if (measurementTypeId == (int)MeasurementType.A1C && A1CModel != null)
                A1CModel.DiabetesType = diabetesType;
            else if (BloodSugarModel != null)
                BloodSugarModel.DiabetesType = diabetesType;
        }

        private void LoadPain(int? type)
        {
            if (!Load("pain", out PainMeasurementModel model))
                return;
            PainModel = model;
            CurrentMeasurement = type == null ? model.Measurements.FirstOrDefault() : Pick(model.Measurements, type.Value);
        }

        private bool Load<T>(string newKind, out T model)
        {
            kind = newKind;
            HasException = !TrackerCalls.Send(newKind == "weight" ? "api/tracker/weight" : "api/tracker/measurements?kind=" + newKind, null, out model, out _);
            return !HasException;
        }

        private bool Update(string ofKind, int type, double value)
        {
            HasException = !TrackerCalls.Send("api/tracker/measurement", new { Kind = ofKind, MeasurementTypeId = type, Value = value }, out object _, out _);
            return !HasException;
        }

        /// <summary>The type's measurement, or a value-less one for a type never measured.</summary>
        private static MeasurementBaseModel Pick(List<MeasurementBaseModel> measurements, int type)
        {
            return measurements.FirstOrDefault(m => m.Measurement.MeasurementTypeId == type) ?? new MeasurementBaseModel
            {
                Measurement = new MeasurementModel { MeasurementTypeId = type },
                NoteList = new List<MeasurementUserNoteModel>()
            };
        }

        private List<MeasurementChartValueModel> ChartValuesSince(DateTime since)
        {
            return ChartValues.Where(v => v.CreatedOn.ToLocalTime() >= since).ToList();
        }
    }
}
