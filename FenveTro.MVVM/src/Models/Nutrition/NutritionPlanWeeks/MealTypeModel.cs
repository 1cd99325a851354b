/*
 * Data holder pairing a meal type's id with its name.
 */
namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
	public class MealTypeModel
	{
        public long Id { get; set; }
        public string Name { get; set; }
	}
}
