/*
 * Bindable data holders for a recipe's nutrition values, preparation steps and tags; only the
 * nutrition entry derives a display value.
 */
using FenveTro.MVVM.ViewModels;
using System;

namespace FenveTro.MVVM.Models.Nutrition
{
    public class RecipeNutritionFacts : BaseViewModel
    {
        public long Id { get; set; }
        public long NutritionFactId { get; set; }
        public string NutritionFactName { get; set; }
        public string Value { get; set; }
        /// <summary>
        /// A null Value counts as zero; otherwise it is parsed with the session's English culture
        /// and shown with at most two decimals, so "3.50" becomes "3.5g" and "3" becomes "3g".
        /// Non-numeric text throws.
        /// </summary>
        public string ValueText => $"{decimal.Parse(Value ?? "0", SessionContext.engCulture):0.##}g";
        public string Timestamp { get; set; }
    }

    public class RecipeStepsModel : BaseViewModel
    {
        public string Index { get; set; }
        public long Id { get; set; }
        public string Step { get; set; }
        public string Timestamp { get; set; }
    }
    public class RecipeTagModel : BaseViewModel
    {
        public long Id { get; set; }
        public int TagId { get; set; }
        public string TagName { get; set; }
    }

    public class SwapRecipeModel
    {
    }
}
