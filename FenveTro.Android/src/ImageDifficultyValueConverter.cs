/*
 * Chooses a fixed integer for a difficulty level, using separate tables depending on the
 * parameter's type.
 */
using System;
using System.Globalization;
using FenveTro.MVVM.Models;
using MvvmCross.Converters;

namespace FenveTro.Android
{
	public class ImageDifficultyValueConverter : MvxValueConverter
	{
		public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var intValue = (int)value;
			var result = 0;

			// VideoResult and DefaultWorkoutProgramModel use levels 1–5, while NutritionModel uses
			// 0–2. Any other parameter type or level returns 0.
			if(parameter is VideoResult || parameter is DefaultWorkoutProgramModel)
			{
				switch (intValue)
				{
					case 1:
						result = 2131231298;
						break;
					case 2:
						result = 2131230865;
						break;
					case 3:
						result = 2131232148;
						break;
					case 4:
						result = 2131231801;
						break;
					case 5:
						result = 2131231930;
						break;
				}
			} else if (parameter is NutritionModel) {
				switch (intValue) {
					case 0:
						result = 2131231603;
						break;
					case 1:
						result = 2131232138;
						break;
					case 2:
                        result = 2131231153;
						break;
				}
			}
			return result;
		}
	}
}
