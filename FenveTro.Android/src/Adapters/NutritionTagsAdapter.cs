/*
 * Shows nutrition tags as toggle buttons in a RecyclerView and lets the user undo the toggling.
 * When the adapter is built it takes a snapshot of each tag's Selected flag, keyed by id. A tap
 * flips the flag on the shared model and restyles that button at once, while CancelChanges writes
 * the snapshot back and rebinds every row. Each view holder keeps one click handler, which calls
 * back into the adapter with the position stored on the button's Tag.
 */
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Content;
using Android.Content.Res;
using FenveTro.MVVM.Models;
using System.Collections.Generic;
using System.Linq;
using System;
using AndroidX.RecyclerView.Widget;
using AndroidX.Core.Util;

namespace FenveTro.Android.Adapters
{
    public class NutritionTagsAdapter : RecyclerView.Adapter
    {
        private readonly List<NutritionTagModel> tags;
        /// <summary>
        /// Selected state of each tag id at construction; ToDictionary throws if two tags share an
        /// id.
        /// </summary>
        private readonly Dictionary<long, bool> initialTagsState;
        private readonly Context context;

        public NutritionTagsAdapter(List<NutritionTagModel> tags, Context context)
        {
            this.tags = tags;
            this.initialTagsState = tags.ToDictionary(tag => tag.Id, tag => tag.Selected);
            this.context = context;
        }

        public override int ItemCount => tags.Count;

        public override long GetItemId(int position) => position;

        public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
        {
            // Holders of any other type are left unbound.
            if (holder is not NutritionTagsViewHolder tagHolder) return;

            var tag = tags[position];
            tagHolder.Bind(tag, position, ToggleTagSelection);
        }

        public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var view = global::Android.Views.LayoutInflater.From(context).Inflate(Resource.Layout.NutritionTag, parent, false);
            return new NutritionTagsViewHolder(view);
        }

        /// <summary>
        /// Tags whose id is missing from the snapshot keep their current state.
        /// NotifyDataSetChanged is needed because changing the models alone does not redraw the
        /// buttons.
        /// </summary>
        public void CancelChanges()
        {
            foreach (var tag in tags)
            {
                if (initialTagsState.TryGetValue(tag.Id, out bool initialState))
                {
                    tag.Selected = initialState;
                }
            }
            NotifyDataSetChanged();
        }

        /// <summary>
        /// Changes the model and restyles only the tapped button without notifying the adapter,
        /// which keeps the shown state and the model in step for that row.
        /// </summary>
        private void ToggleTagSelection(Button button, int position)
        {
            var tag = tags[position];
            tag.Selected = !tag.Selected;
            UpdateButtonAppearance(button, tag.Selected);
        }

        /// <summary>
        /// Selected tags get the accent tint with white text, and others get white with black text.
        /// The holder's UpdateAppearance applies the same styling, so the two must change together.
        /// </summary>
        private static void UpdateButtonAppearance(Button button, bool isSelected)
        {
            var color = isSelected ? Color.ParseColor("#2da7df") : Color.White;
            button.BackgroundTintList = ColorStateList.ValueOf(color);
            button.SetTextColor(isSelected ? Color.White : Color.Black);
        }
    }

    public class NutritionTagsViewHolder : RecyclerView.ViewHolder
    {
        private readonly Button btntag;
        private Action<Button, int>? currentToggleAction;

        public NutritionTagsViewHolder(View itemView) : base(itemView)
        {
            btntag = itemView.FindViewById<Button>(Resource.Id.btn_tag);
        }

        /// <summary>
        /// Runs on every bind, including for recycled holders, so the position tag and the
        /// appearance are rewritten each time.
        /// </summary>
        public void Bind(NutritionTagModel tag, int position, Action<Button, int> toggleAction)
        {
            btntag.Text = tag.Name;
            btntag.Tag = position;
            UpdateAppearance(tag.Selected);

            // Remover manejadores de eventos anteriores para evitar duplicados
            if (currentToggleAction != null)
            {
                // Handlers exist only after a first bind has set currentToggleAction, so this
                // removal keeps exactly one Click and one FocusChange handler per button.
                btntag.Click -= HandleClick;
                btntag.FocusChange -= btnTag_FocusChange;
            }

            // Configurar nuevo manejador de eventos
            currentToggleAction = toggleAction;
            btntag.Click += HandleClick;
            btntag.FocusChange += btnTag_FocusChange;
        }

        /// <summary>
        /// Reads the position from the button's Tag at tap time, so it follows whatever row the
        /// holder is bound to now.
        /// </summary>
        private void HandleClick(object? sender, EventArgs e)
        {
            currentToggleAction?.Invoke(btntag, (int)btntag.Tag);
        }

        /// <summary>
        /// Fades the button background to alpha 50 of 255 while it has focus and restores full
        /// opacity when focus leaves.
        /// </summary>
        void btnTag_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            var btnTag = sender as View;
            if (btnTag == null || btnTag.Background == null) return;

            if (btnTag.IsFocused)
            {
                btnTag.Background.Alpha = 50;
            }
            else
            {
                btnTag.Background.Alpha = 255;
            }
        }

        private void UpdateAppearance(bool isSelected)
        {
            var backgroundColor = isSelected ? Color.ParseColor("#2da7df") : Color.White;
            btntag.BackgroundTintList = ColorStateList.ValueOf(backgroundColor);
            btntag.SetTextColor(isSelected ? Color.White : Color.Black);
        }
    }
}
