/*
 * Reports whether a bound value holds any workout or nutrition item. A List or
 * ObservableCollection of VideoResult or NutritionModel is true when non-empty, and a single
 * VideoResult or NutritionModel is always true. Null or any other type gives false.
 */
using FenveTro.MVVM.Models;
using MvvmCross.Converters;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace FenveTro.Android
{
    public class WorkoutExistsValueConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }
            else
            {
                // The checks match these exact collection shapes, so an array of VideoResult, for
                // example, matches none of them and returns false.
                if (value is ObservableCollection<VideoResult> workouts)
                {
                    return workouts.Count > 0;
                }

                if (value is List<VideoResult> workoutsList)
                {
                    return workoutsList.Count > 0;
                }

                if (value is VideoResult workoutSingle)
                {
                    return true;
                }

                if (value is ObservableCollection<NutritionModel> nutritionList)
                {
                    return nutritionList.Count > 0;
                }

                if (value is List<NutritionModel> nutritionListNormal)
                {
                    return nutritionListNormal.Count > 0;
                }

                if (value is NutritionModel nutritionSingle)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
