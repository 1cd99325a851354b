/*
 * Shows program categories as toggle buttons in a RecyclerView, together with an all-plans button
 * outside the list, and filters programs by the chosen ids. selectedCategoriesIDs is the shared
 * state: a category click toggles one id in or out of it and then passes the list to the view
 * model's FilterProgramsByCategories. The all-plans button has no Tag, so selecting it never
 * changes the list. It is shown as selected exactly when the list is empty. Clicking it clears the
 * list and deselects every category button bound so far.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using System.Collections.Generic;
using System.Linq;
using static Android.Widget.CalendarView;
using AndroidX.RecyclerView.Widget;

namespace FenveTro.Android.Adapters
{
    public class ProgramCategoryAdapter : RecyclerView.Adapter
    {
        /// <summary>
        /// Ids are read back from the button Tags; the view model receives this same list instance
        /// on each filter call.
        /// </summary>
        List<long> selectedCategoriesIDs = new List<long>();
        /// <summary>
        /// Every category button that has been bound, kept so ResetAllCategories can clear their
        /// look.
        /// </summary>
        List<View> allCategoryViews = new List<View>();
        List<CategoryModel> categories;
        Context context;
        ProgramSelectionViewModel viewModel;
        View btn_all_plans;
        public ProgramCategoryAdapter(List<CategoryModel> categories, Context context, ProgramSelectionViewModel viewModel, View btn_all_plans)
        {
            this.categories = categories;
            this.context = context;
            this.viewModel = viewModel;
            this.btn_all_plans = btn_all_plans;

            btn_all_plans.Click -= BtnAllPlans_Click;
            btn_all_plans.Click += BtnAllPlans_Click;

            // Nothing is selected at the start, so this shows the all-plans button as selected.
            SetCategorySelection(btn_all_plans, true);

        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override int ItemCount
        {
            get { return categories.Count; }
        }
        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            var holderProgram = (ProgramCategoryViewHolder)holder;

            var c = categories[position];

            // Removing and then adding keeps each recycled button in the list only once.
            allCategoryViews.Remove(holderProgram.btn_category);
            allCategoryViews.Add(holderProgram.btn_category);

            holderProgram.btn_category.Click -= BtnCategory_Click;
            holderProgram.btn_category.Click += BtnCategory_Click;
            holderProgram.btn_category.Tag = c.Id;
            // Selection is restored from the id list, because a recycled button may still show
            // another category's selection.
            holderProgram.btn_category.Selected = selectedCategoriesIDs.Contains(c.Id);
            holderProgram.btn_category.SetBackgroundResource(holderProgram.btn_category.Selected ? Resource.Color.colorPrimaryDark : Resource.Drawable.roundbutton);

            holderProgram.btn_category.FocusChange -= View_FocusChange;
            holderProgram.btn_category.FocusChange += View_FocusChange;

            holderProgram.btn_category.Text = c.Name;
        }
        public void BtnCategory_Click(object sender, System.EventArgs e)
        {

            var btnCategory = sender as Button;
            // Turning off the last selected category empties the list, which switches the
            // all-plans button back on.
            SetCategorySelection(btnCategory, !btnCategory.Selected);

            viewModel.FilterProgramsByCategories(selectedCategoriesIDs);

        }
        public void BtnAllPlans_Click(object sender, System.EventArgs e)
        {
            // Don't change if already selected
            var btnCategory = sender as Button;
            // Returns early when all plans is already on, so no repeat filter call is made with
            // the same empty list.
            if (btnCategory.Selected)
                return;

            // Reset All
            SetCategorySelection(btnCategory, true);
            // Runs after all plans has been selected; each category call inside leaves the list
            // empty, so the all-plans button ends up selected.
            ResetAllCategories();

            viewModel.FilterProgramsByCategories(selectedCategoriesIDs);
        }
        public void ResetAllCategories()
        {
            selectedCategoriesIDs.Clear();
            foreach (View v in allCategoryViews)
            {
                // Don't act on BtnAllPlans
                SetCategorySelection(v, false);
            }
        }
        /// <summary>
        /// Updates the button, then the id list, then the all-plans button from whether any id is
        /// left. For example, selecting category 5 adds 5, paints that button dark and sets all
        /// plans to the rounded, unselected style. Deselecting it empties the list and turns all
        /// plans back on.
        /// </summary>
        private void SetCategorySelection(View btnCategory, bool isSelected)
        {
            btnCategory.Selected = isSelected;
            // Only category buttons carry a Tag, holding the id set in OnBindViewHolder; the
            // all-plans button has none, so it never enters the list.
            if (btnCategory.Tag is not null)
            {
                // If selected
                if (isSelected)
                    selectedCategoriesIDs.Add((long)btnCategory.Tag);
                else
                    selectedCategoriesIDs.Remove((long)btnCategory.Tag);
            }


            var backgroundCategory = (btnCategory.Selected) ? Resource.Color.colorPrimaryDark : Resource.Drawable.roundbutton;
            btnCategory.SetBackgroundResource(backgroundCategory);

            if (!selectedCategoriesIDs.Any())
            {
                btn_all_plans.SetBackgroundResource(Resource.Color.colorPrimaryDark);
                btn_all_plans.Selected = true;
            }
            else
            {
                btn_all_plans.SetBackgroundResource(Resource.Drawable.roundbutton);
                btn_all_plans.Selected = false;
            }
        }
        /// <summary>
        /// Drops the background alpha to 100 of 255 while the button has focus.
        /// </summary>
        public void View_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            var relativeLayout = sender as View;
            if (relativeLayout == null || relativeLayout.Background == null) return;
            if (relativeLayout.IsFocused)
            {
                relativeLayout.Background.Alpha = 100;
            }
            else
                relativeLayout.Background.Alpha = 255;
        }
        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            //Setup views to be displayed in the recycler
            View itemView = LayoutInflater.From(context).Inflate(Resource.Layout.ProgramCategory, parent, false);

            var cvh = new ProgramCategoryViewHolder(itemView);
            return cvh;
        }

    }
    class ProgramCategoryViewHolder : RecyclerView.ViewHolder
    {
        public Button btn_category;

        public ProgramCategoryViewHolder(View itemView)
         : base(itemView)
        {
            btn_category = itemView.FindViewById<Button>(Resource.Id.btn_category);
        }
    }
}
