namespace FenveTro.MVVM.Models.Nutrition.NutritionRecipeDetail
{
	/// <summary>
	/// Id and display name of a serving size.
	/// </summary>
	public class ServingSizeModel
	{
		public int Id { get;set; }
		public string Name { get;set; }
	}
}
