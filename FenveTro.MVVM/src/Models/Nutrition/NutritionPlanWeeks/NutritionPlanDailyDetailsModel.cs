/*
 * Backs a nutrition plan's daily detail screen: it holds the day's meals and totals what the user
 * has eaten. UpdateEatenRecipe flags a recipe as eaten or not, on the matching recipe and through
 * Day. GetEatenNutritionFacts then recomputes calories and macro totals from the eaten recipes,
 * refreshes the text properties and writes Day back into the session's current plan. The text
 * properties stay current only because that method raises their notifications.
 */
using System.Collections.Generic;
using System.Linq;
using FenveTro.MVVM.Interfaces;
using FenveTro.MVVM.ViewModels;
using MvvmCross.Binding;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models.Nutrition.NutritionPlanWeeks
{
    public class NutritionPlanDailyDetailsModel:NutritionBaseViewModel
    {

        #region Properties
        public long Id { get; set; }
        public long EatingPlanId { get; set; }

		private string eatingPlanName;
        public string EatingPlanName
        {
            get { return eatingPlanName; }
            set
            {
                eatingPlanName = value;
                RaisePropertyChanged(() => EatingPlanName);
            }
        }
        /// <summary>
        /// EatingPlanName must be non-null when this is read; "Keto" gives "MY PLAN: KETO".
        /// </summary>
        public string EatingPlanNameUpper => "MY PLAN: "+EatingPlanName.ToUpper();
		private NutritionPlanDayItemModel day;
        public NutritionPlanDayItemModel Day
        {
            get { return day; }
            set
            {
                day = value;
            }
        }
        /// <summary>
        /// WeekNumber counts from 0, so WeekNumber 0 shows as "Week 1"; Day must be set before this
        /// is read.
        /// </summary>
        public string PlanDailyDetailSubtitle => $"{EatingPlanName} | Week {(Day.WeekNumber + 1)}: {Day.DayAsDate.ToString("MMMM d, yyyy")}";

		private decimal eatenCalories { get; set; }
		public decimal EatenCalories
		{
			get { return eatenCalories; }
			set
			{
				eatenCalories = value;
				RaisePropertyChanged(() => EatenCalories);
			}
		}
		public List<NutritionFactModel> eatenNutritionFacts { get; set; }
		public List<NutritionFactModel> EatenNutritionFacts
		{
			get { return eatenNutritionFacts; }
			set
			{
				eatenNutritionFacts = value;
				RaisePropertyChanged(() => EatenNutritionFacts);
			}
		}
		public decimal eatenProtein { get; set; }
		public decimal EatenProtein
		{
			get { return eatenProtein; }
			set
			{
				eatenProtein = value;
				RaisePropertyChanged(() => EatenProtein);
			}
		}
		public decimal eatenFat{ get; set; }
		public decimal EatenFat
		{
			get { return eatenFat; }
			set
			{
				eatenFat = value;
				RaisePropertyChanged(() => EatenFat);
			}
		}
		public decimal eatenCarb { get; set; }
		public decimal EatenCarb
		{
			get { return eatenCarb; }
			set
			{
				eatenCarb = value;
				RaisePropertyChanged(() => EatenCarb);
			}
		}

		/// <summary>
		/// The 0.## format keeps at most two decimals and drops trailing zeros: 20 gives "20
		/// CALORIES", 12.5 gives "12.5 CALORIES".
		/// </summary>
		public string EatenCaloriesText => $"{EatenCalories:0.##} CALORIES";
		public string EatenProteinText => $"{EatenProtein:0.##}G  PROTEIN";
        public string EatenFatText => $"{EatenFat:0.##}G  FAT";
        public string EatenCarbText => $"{EatenCarb:0.##}G  CARBS";



		#endregion


		/// <summary>
		/// The id must match a recipe in one of Day's meals, because the match is used without a
		/// null check; the same flag is then passed on to Day.
		/// </summary>
		public void UpdateEatenRecipe(long recipeId,bool hasEaten)
        {
	        var meals = Day.Meals;
			var selectedRecipe = meals.SelectMany(meal => meal.Recipes.Where(recipe => recipe.Id == recipeId))
				.FirstOrDefault();
			selectedRecipe.HasEaten = hasEaten;
			
			Day.UpdateEatenRecipe(recipeId, hasEaten);
		}
		public void GetEatenNutritionFacts()
        {
	        var meals = Day.Meals;
			// Sums Calories over the recipes flagged HasEaten in every meal, giving 0 when none is
			// eaten.
			EatenCalories = meals.Sum(meal =>
		        meal.Recipes.Where(recipe => recipe.HasEaten).Sum(recipe => recipe.Calories));

	        var selectedRecipe = meals.SelectMany(meal => meal.Recipes.Where(recipe => recipe.HasEaten)).FirstOrDefault();
	        var eatenRecipes = meals
		        .SelectMany(meal => meal.Recipes.Where(recipe => recipe.HasEaten))
		        .ToList();
	        // Flattens the facts of all eaten recipes; a recipe whose NutritionFacts is null is
	        // skipped.
	        var nutriFacts = eatenRecipes.Where(r => r.NutritionFacts != null).SelectMany(r => r.NutritionFacts.Select(nf => nf)).ToList();

	        // These locals share names with the backing members; totals build up here so each
	        // public property is set, and notifies, only once.
	        decimal eatenProtein = 0;
	        decimal eatenCarb = 0;
	        decimal eatenFat = 0;

			foreach (var nf in nutriFacts)
			{
				// Names are matched exactly and case-sensitively; any other fact is ignored, and a
				// null Value adds 0.
				switch (nf.NutritionFactName)
				{
					case "Protein": eatenProtein += nf.Value ?? 0; break;
					case "Fat": eatenFat += nf.Value ?? 0; break;
					case "Carbohydrates": eatenCarb += nf.Value ?? 0; break;
				}
			}

			EatenFat = eatenFat;
	        EatenCarb = eatenCarb;
	        EatenProtein = eatenProtein;
			// Takes the facts of the first eaten recipe in meal order, or an empty list when
			// nothing is eaten or that recipe has no facts.
			if (selectedRecipe != null && selectedRecipe.NutritionFacts != null)
			{
				EatenNutritionFacts = selectedRecipe.NutritionFacts;
			}
			else
			{
				EatenNutritionFacts = new List<NutritionFactModel>();
			}
	        
	       

	        // The text properties are computed, and the setters above notify only the numeric
	        // properties, so bindings to the texts refresh here.
	        RaisePropertyChanged(() => EatenFatText);
	        RaisePropertyChanged(() => EatenProteinText);
	        RaisePropertyChanged(() => EatenCarbText);
	        RaisePropertyChanged(() => EatenCaloriesText);
			// WeekNumber indexes weeks from 0 while DayNumber counts from 1, so week 0, day 3 is
			// stored at Weeks[0].Days[2].
			SessionContext.UserCurrentNutritionPlan.Weeks[Day.WeekNumber].Days[Day.DayNumber - 1] = Day;

		}

	}
}
