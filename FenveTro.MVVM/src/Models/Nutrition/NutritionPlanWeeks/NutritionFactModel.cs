/*
 * One named nutrition fact with optional amount and calorie value.
 */
namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
	public class NutritionFactModel
	{
		public string NutritionFactName { get; set; }
		public decimal? Value { get; set; }
		public decimal? ValueAsCalories { get; set; }
	}
}
