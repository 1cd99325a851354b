/*
 * Groups nutrition items under one tag and turns a tap on an item into navigation.
 * ShowNutritionDetail passes the chosen NutritionModel to DisplayItem. DisplayItem checks
 * SecurityContext.UserRoleType against the item's per-role watch flag. If the role is allowed, it
 * opens the detail view that matches the item's type; otherwise it publishes an AlertMessage that
 * carries the role. The static NutritionModel.DetailOpen flag is shared by every instance and
 * stops a second detail screen from opening while it is set.
 */
using FenveTro.MVVM.Database;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Collections.ObjectModel;
using NutritionModelType = FenveTro.MVVM.Enums.NutritionType;

namespace FenveTro.MVVM.Models
{
    public class TaggedNutritionModel : MvxViewModel
    {
        public TagResult Tag { get; set; }
        public ObservableCollection<NutritionModel> Nutritions { get; set; }
        /// <summary>
        /// Resolved from the MvvmCross IoC container while the object is constructed, so the
        /// container must already hold this registration before any instance is created.
        /// </summary>
        readonly IMvxNavigationService navigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        public TaggedNutritionModel()
        {
            this.Nutritions = new ObservableCollection<NutritionModel>();
        }

        public System.Windows.Input.ICommand ShowNutritionDetail
        {
            get
            {
                // A new command is built on each read, and its lambda parameter receives the
                // NutritionModel bound to the tapped item.
                return new MvxCommand<NutritionModel>((video) => this.DisplayItem(video));
            }
        }
        private void DisplayItem(NutritionModel nutrition)
        {
            // && binds tighter than ||, so each line is one role-and-flag pair. For example, a
            // Trial user whose item has TrialCanWatch false goes to the alert branch, as does any
            // role string that matches none of the four.
            if (SecurityContext.UserRoleType.Equals("Subscriber") && nutrition.SubsCanWatch ||
                SecurityContext.UserRoleType.Equals("Trial") && nutrition.TrialCanWatch ||
                SecurityContext.UserRoleType.Equals("Expired") && nutrition.ExpCanWatch ||
                SecurityContext.UserRoleType.Equals("Military") && nutrition.MilitaryCanWatch)
            {

                // Each branch sets the flag before it navigates. A NutritionType other than
                // Recipe, Video or Pdf leaves the flag unset and opens nothing.
                if (!NutritionModel.DetailOpen)
                {
                    if (nutrition.NutritionType == (int)NutritionModelType.Recipe)
                    {
                        NutritionModel.DetailOpen = true;
                        navigationService.Navigate<NutritionDetailsViewModel, object>(new { Id = nutrition.Id });
                    }
                    else if (nutrition.NutritionType == (int)NutritionModelType.Video)
                    {
                        NutritionModel.DetailOpen = true;
                        navigationService.Navigate<NutritionVideoDetailsViewModel, object>(new { Id = nutrition.Id });
                    }
                    else if (nutrition.NutritionType == (int)NutritionModelType.Pdf)
                    {
                        NutritionModel.DetailOpen = true;
                        // The PDF view receives the id under NutritionId, while the recipe and
                        // video views receive it as Id.
                        navigationService.Navigate<NutritionPdfDetailsViewModel, object>(new { NutritionId = nutrition.Id });
                    }
                }

            } else
                Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new AlertMessage(this, SecurityContext.UserRoleType));

        }
    }
}
