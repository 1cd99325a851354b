/*
 * Lists recipes a user can swap into an eating plan, and sends the chosen swap to the service.
 * Prepare sets EatingPlanId on Android. GetSwapRecipes fills SwapRecipes for the meal type in
 * LastActiveTabIndex. SwapRecipe then pairs EatingPlanId with the chosen recipe id. Both requests
 * block on .Result and report failure only through HasException.
 */
namespace FenveTro.MVVM.ViewModels
{
    using System;
    using System.Net;
    using System.Text;
    using System.Net.Http;
    using MvvmCross.Base;
    using FenveTro.MVVM.Models;
    using FenveTro.MVVM.Helpers;
    using FenveTro.MVVM.Services;
    using System.Collections.Generic;
    using FenveTro.MVVM.Models.Nutrition;
    using Microsoft.Maui.Devices;


    public class SwapRecipeViewModel : NutritionBaseViewModel
    {
        #region Constructor

        public SwapRecipeViewModel()
        {
        }
        /// <summary>
        /// Sent as the eatingPlanMealTypeIds query value by GetSwapRecipes; it starts at 1.
        /// </summary>
        public int LastActiveTabIndex = 1;

        #endregion
        List<NutritionNewestRecipeModel> swapRecipes;
        public List<NutritionNewestRecipeModel> SwapRecipes
        {
            get { return swapRecipes; }
            set
            {
                swapRecipes = value;
                RaisePropertyChanged(() => SwapRecipes);
            }
        }

        /// <summary>
        /// Set from dictionaryParams only on Android; on other platforms it stays 0 unless assigned
        /// elsewhere.
        /// </summary>
        public long EatingPlanId;
        public override void Prepare(object parameter)
        {
            base.Prepare(parameter);
            if (DeviceInfo.Platform != DevicePlatform.Android) return;
            // long.Parse throws if the stored value is not numeric.
            if (dictionaryParams.ContainsKey("eatingPlanId")) EatingPlanId = long.Parse(dictionaryParams["eatingPlanId"]);
        }

        /// <summary>
        /// HasException is set on every path, true on a non-OK status or an exception and false
        /// only after an OK response, so it always describes this call.
        /// </summary>
        public void SwapRecipe(int recipeId)
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    // Sends the plan id and recipe id as one two-value JSON body in a PUT.
                    var pairData = new BiModel<long, int>(EatingPlanId, recipeId);

                    var json = JsonBaseConverter.SerializeObject(pairData);
                    var dataJson = new StringContent(json, Encoding.UTF8, "application/json");

                    var url = @"api/UserEatingPlan/SwapRecipe";

                    var requestMessage = client.Client.PutAsync(url, dataJson).Result;

                    if (requestMessage.StatusCode != HttpStatusCode.OK)
                    {
                        HasException = true;
                        return;
                    }
                    var response = requestMessage.Content.ReadAsStringAsync().Result;

                    HasException = false;
                }
            }
            catch (Exception)
            {
                HasException = true;
            }
        }


        /// <summary>
        /// On a non-OK status or an exception, SwapRecipes keeps its previous list and only
        /// HasException changes.
        /// </summary>
        public void GetSwapRecipes()
        {
            try
            {
                using (var client = new ServicesClient(SecurityContext.AuthCookie))
                {
                    var url = $@"api/Recipes/GetSummaries?eatingPlanMealTypeIds={LastActiveTabIndex}";

                    var requestMessage = client.Client.GetAsync(url).Result;

                    if (requestMessage.StatusCode != HttpStatusCode.OK)
                    {
                        HasException = true;
                        return;
                    }
                    var response = requestMessage.Content.ReadAsStringAsync().Result;

                    // Assigning through the property raises a change notification so bound lists
                    // refresh.
                    SwapRecipes = JsonBaseConverter.DeserializeObject<List<NutritionNewestRecipeModel>>(response); 
                    HasException = false;
                }
            }
            catch (Exception)
            {
                HasException = true;
            }
        }
    }
}
