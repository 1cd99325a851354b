/*
 * Builds the nutrition "view more" menu. The caller sets an ordinal for each menu action, then
 * GenerateTableViewSource turns every nonzero ordinal into an item and exposes the sorted list
 * through ViewMoreItems. Each item class pairs an icon file and a label with a DoAction, and most
 * of them publish an MvvmCross messenger message with the item as sender. Items resolve the
 * messenger from the IoC container when constructed, so IMvxMessenger must be registered before
 * the menu is generated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using FenveTro.MVVM.Messages;
using FenveTro.MVVM.ViewModels;
using MvvmCross;
using MvvmCross.Base;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;

namespace FenveTro.MVVM.Models.Nutrition
{    
    public class ViewMoreMenuOptions : MvxViewModel
    {
        #region Properties
        

       /// <summary>
       /// Each ordinal both enables an item and sets its place: 0 leaves the item out, and higher
       /// values appear earlier.
       /// </summary>
       public int PrintWeekOrdinal { get; set; }
       public int PrintDayOrdinal { get; set; }  
       public int ShareWeekOrdinal { get; set; }        
       public int AddWeekToShoppingListOrdinal { get; set; }
       public int ViewShoppingListOrdinal { get; set; }       
       public int ChooseAnotherPlanOrdinal { get; set; }
       public int NavigateToNutriDashboardOrdinal { get; set; }
       public int NavigateToWeeklyPlansOrdinal { get; set; }
       public int PrintRecipeOrdinal { get; set; }
       public int ViewAllRecipesOrdinal { get; set; }
        
        /// <summary>
        /// Holds the generated menu in display order; it is null until GenerateTableViewSource
        /// runs.
        /// </summary>
        private ObservableCollection<IViewMoreMenuTableViewItems> viewMoreItems;
        public ObservableCollection<IViewMoreMenuTableViewItems> ViewMoreItems
        {
            get { return viewMoreItems; }
            set
            {
                viewMoreItems = value;
                RaisePropertyChanged(() => ViewMoreItems);
			}
        }
        #endregion


        #region Constructor
        public ViewMoreMenuOptions()
		{            
		}
        #endregion

        #region Methods
        /// <summary>
        /// Creates all ten candidate items on every call, so ordinals changed after an earlier call
        /// take effect when this runs again.
        /// </summary>
        public  void GenerateTableViewSource()
        {
            var list = new List<IViewMoreMenuTableViewItems>
            {
                new PrintWeek(PrintWeekOrdinal),
                new PrintDay(PrintDayOrdinal),  
                new ShareWeek(ShareWeekOrdinal),
                 new AddWeekToShoppingList(AddWeekToShoppingListOrdinal),
                new ViewShoppingList(ViewShoppingListOrdinal),
                new ChooseAnotherPlan(ChooseAnotherPlanOrdinal),
                new NavigateToNutriDashboard(NavigateToNutriDashboardOrdinal),
                new NavigateToWeeklyPlans(NavigateToWeeklyPlansOrdinal), 
                new PrintRecipe(PrintRecipeOrdinal), 
                new ViewAllRecipes(ViewAllRecipesOrdinal)
            };
            // default here is 0, so an action whose ordinal was never set is dropped; negative
            // ordinals are kept and sort last.
            list.RemoveAll(v => v.Ordinal == default);

            // Comparing y to x gives descending order: ordinals 1, 5 and 3 come out as 5, 3, 1
            // from top to bottom. List.Sort is not stable, so items with equal ordinals may appear
            // in either order.
            list.Sort((x, y) => y.Ordinal.CompareTo(x.Ordinal));

            // Assigning a new collection goes through the setter, which raises the ViewMoreItems
            // notification.
            ViewMoreItems = new ObservableCollection<IViewMoreMenuTableViewItems>(list);
        }

        #endregion        
    }
    /// <summary>
    /// Holds the ordinal that each menu item reports and that GenerateTableViewSource filters and
    /// sorts on.
    /// </summary>
    public abstract class ViewMoreBase
    {
        public int Ordinal { get; set; }
        public ViewMoreBase(int ordinal)
        {
            Ordinal = ordinal;
        }
    }
    /// <summary>
    /// Print item for the current week; selecting it publishes NutritionPrintObjectMessage with
    /// this item as sender.
    /// </summary>
    public class PrintWeek:ViewMoreBase,IViewMoreMenuTableViewItems
    {
        public string ImageName => "Printer_Icon.png";
        public string ItemName => "Print This Week's Plan";          
        /// <summary>
        /// Resolved when the item is constructed, not when DoAction runs, so the container must
        /// already hold an IMvxMessenger at that point.
        /// </summary>
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        public PrintWeek(int ordinal):base(ordinal){}
        /// <summary>
        /// The model argument is not read; the message carries only this item as sender.
        /// </summary>
        public void DoAction(object model = null)
        {
            messenger.Publish(new NutritionPrintObjectMessage(this));
        }
    }
    public class PrintDay : ViewMoreBase, IViewMoreMenuTableViewItems
    {
        public string ImageName => "Printer_Icon.png";
        public string ItemName => "Print This Day's Plan";
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        public PrintDay(int ordinal) : base(ordinal) { }
        public void DoAction(object model = null)
        {
            // PrintRecipe publishes this same message type, so the sender is the only difference
            // between the two.
            messenger.Publish(new NutritionPlanDailyDetailsPrintMessage(this));
        }
    }
    public class PrintRecipe : ViewMoreBase, IViewMoreMenuTableViewItems
    {
        public string ImageName => "Printer_Icon.png";
        public string ItemName => "Print Recipe";
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        public PrintRecipe(int ordinal) : base(ordinal) { }
        public void DoAction(object model = null)
        {
            messenger.Publish(new NutritionPlanDailyDetailsPrintMessage(this));
        }
    }
    public class ShareWeek: ViewMoreBase,IViewMoreMenuTableViewItems
    {
        public string ImageName => "Share_Icon.png";
        public string ItemName => "Share This Week's Plan";        
        public ShareWeek(int ordinal) : base(ordinal) { }
        public void DoAction(object model = null)
        {

        }
    }

    public class AddWeekToShoppingList : ViewMoreBase, IViewMoreMenuTableViewItems
    {
        public string ImageName => "Add_Icon.png";
        public string ItemName => "Add Week to Shopping List";
		public AddWeekToShoppingList(int ordinal) : base(ordinal) { }
        public void DoAction(object model = null)
        {
		}
    }
    public class ViewShoppingList : ViewMoreBase, IViewMoreMenuTableViewItems
    {
        public string ImageName => "Cart_Icon.png";
        public string ItemName => "View Shopping List";        
        public ViewShoppingList(int ordinal) : base(ordinal) { }
        public void DoAction(object model = null)
        {

        }
    }

    public class ChooseAnotherPlan:ViewMoreBase,IViewMoreMenuTableViewItems
    {
        public string ImageName => "click-white.png";
        public string ItemName => "Choose Another Plan";
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        public ChooseAnotherPlan(int ordinal) : base(ordinal) { }
        public void DoAction(object model = null)
        {
            messenger.Publish(new NutritionChooseAnotherPlanMessage(this));
        }
    }
    public class NavigateToNutriDashboard : ViewMoreBase,IViewMoreMenuTableViewItems
    {
        public string ImageName => "Layout_Icon.png";
        public string ItemName => "Nutrition Dashboard";
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        public NavigateToNutriDashboard(int ordinal): base(ordinal){ }
        public void DoAction(object model = null)
        {
            messenger.Publish(new NavToNutritionDashboardMessage(this));
        }
    }
    public class ViewAllRecipes : ViewMoreBase, IViewMoreMenuTableViewItems
    {
        public string ImageName => "book42.png";
        public string ItemName => "All Recipes";
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        public ViewAllRecipes(int ordinal) : base(ordinal) { }
        public void DoAction(object model = null)
        {
            messenger.Publish(new NavToNutritionRecipesMessage(this,0));
        }
    }

    /// <summary>
    /// The label reads "View Current Plan"; selecting it publishes NutritionPlanWeeksMessage with
    /// this item as sender.
    /// </summary>
    public class NavigateToWeeklyPlans : ViewMoreBase, IViewMoreMenuTableViewItems
    {
        public string ImageName => "calendar-white.png";
        public string ItemName => "View Current Plan";
        private readonly IMvxMessenger messenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        public NavigateToWeeklyPlans(int ordinal) : base(ordinal) { }
        public void DoAction(object model = null)
        {
            messenger.Publish(new NutritionPlanWeeksMessage(this));
        }
    }    

}
