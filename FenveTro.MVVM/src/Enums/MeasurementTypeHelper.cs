using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace FenveTro.MVVM.Enums
{
    /// <summary>Display names of measurement types.</summary>
    public static class MeasurementTypeHelper
    {
        /// <summary>
        /// The first declared name of the type's value in words, e.g. "Left Shoulder Injury" for
        /// ShoulderLeft and "Left Bicep" for LeftBicep.
        /// </summary>
        public static string GetDisplayNameOfMeasurementType(this MeasurementType type)
        {
            var field = typeof(MeasurementType).GetFields(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(f => (MeasurementType)f.GetValue(null) == type);
            return field == null ? type.ToString() : Regex.Replace(field.Name, "(?<=[a-z])(?=[A-Z])", " ");
        }
    }
}
