// Stand-in for MvvmCross's Android list views (MvvmCross.Platforms.Android.Binding.Views: IMvxAdapter, MvxAdapter,
// MvxSpinner): lists whose rows come from an ItemsSource. A row is the item template inflated for the item
// (its DataContext, bound), or a text view with the item's text when there is no template.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.Platforms.Android.Binding.Views
{
    public interface IMvxAdapter : IListAdapter, ISpinnerAdapter
    {
        IEnumerable ItemsSource { get; set; }

        int ItemTemplateId { get; set; }

        object GetRawItem(int position);
    }

    public class MvxAdapter : BaseAdapter, IMvxAdapter
    {
        readonly Context context;
        IEnumerable itemsSource;

        public MvxAdapter(Context context)
        {
            this.context = context;
        }

        public IEnumerable ItemsSource
        {
            get => itemsSource;
            set
            {
                if (itemsSource is INotifyCollectionChanged oldItems)
                    oldItems.CollectionChanged -= OnCollectionChanged;
                itemsSource = value;
                if (itemsSource is INotifyCollectionChanged newItems)
                    newItems.CollectionChanged += OnCollectionChanged;
                NotifyDataSetChanged();
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => global::Android.OS.Looper.MainLooper.Post(NotifyDataSetChanged);

        public int ItemTemplateId { get; set; }

        public override int Count => itemsSource?.Cast<object>().Count() ?? 0;

        public object GetRawItem(int position) => itemsSource?.Cast<object>().ElementAtOrDefault(position);

        public override Java.Lang.Object GetItem(int position) => Java.Lang.Object.FromObject(GetRawItem(position));

        public override long GetItemId(int position) => position;

        /// <summary>
        /// GetView ignores convertView and builds a new row on every call, whereas MvvmCross's
        /// MvxAdapter reuses a recycled row view when Android passes one.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = GetRawItem(position);
            if (ItemTemplateId == 0)
                return new TextView(context) { Text = item?.ToString() };
            var view = new MvxAndroidBindingContext(context, item).BindingInflate(ItemTemplateId, parent, false);
            view.Tag = Java.Lang.Object.FromObject(item);
            return view;
        }
    }

    /// <summary>
    /// Unlike MvvmCross's MvxSpinner, this stub has no SelectedItem or HandleItemSelected, so
    /// choosing a row updates no bound property and runs no command.
    /// </summary>
    public class MvxSpinner : Spinner
    {
        public MvxSpinner(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Adapter = new MvxAdapter(context);
        }

        public new IMvxAdapter Adapter
        {
            get => base.Adapter as IMvxAdapter;
            set => base.Adapter = value;
        }

        public IEnumerable ItemsSource
        {
            get => Adapter?.ItemsSource;
            set => Adapter.ItemsSource = value;
        }

        public int ItemTemplateId
        {
            get => Adapter?.ItemTemplateId ?? 0;
            set => Adapter.ItemTemplateId = value;
        }
    }
}
