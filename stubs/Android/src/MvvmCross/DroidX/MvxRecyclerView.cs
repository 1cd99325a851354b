// Stand-in for MvvmCross.DroidX.RecyclerView (MvxRecyclerView, IMvxRecyclerAdapter, MvxRecyclerAdapter,
// MvxRecyclerViewHolder): a RecyclerView whose rows come from an ItemsSource. A row is the item template inflated for
// the item (its DataContext, bound), or a text view with the item's text; tapping a row runs ItemClick with the item.
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Binding.BindingContext;

namespace MvvmCross.DroidX.RecyclerView
{
    public interface IMvxRecyclerAdapter
    {
        IEnumerable ItemsSource { get; set; }

        int ItemTemplateId { get; set; }

        ICommand ItemClick { get; set; }

        object GetItem(int position);
    }

    public class MvxRecyclerViewHolder : AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder, IMvxBindingContextOwner
    {
        public MvxRecyclerViewHolder(View itemView, IMvxBindingContext context) : base(itemView)
        {
            BindingContext = context;
        }

        public IMvxBindingContext BindingContext { get; set; }

        public object DataContext
        {
            get => BindingContext.DataContext;
            set => BindingContext.DataContext = value;
        }
    }

    public class MvxRecyclerAdapter : AndroidX.RecyclerView.Widget.RecyclerView.Adapter, IMvxRecyclerAdapter
    {
        IEnumerable itemsSource;

        public MvxRecyclerAdapter()
        {
        }

        public MvxRecyclerAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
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

        /// <summary>
        /// Any collection change redraws the whole list here, whereas the MvvmCross adapter turns
        /// each change action into ranged insert, remove, move or change notifications.
        /// </summary>
        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Android.OS.Looper.MainLooper.Post(NotifyDataSetChanged);

        public int ItemTemplateId { get; set; }

        public ICommand ItemClick { get; set; }

        public override int ItemCount => itemsSource?.Cast<object>().Count() ?? 0;

        public object GetItem(int position) => itemsSource?.Cast<object>().ElementAtOrDefault(position);

        public override AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
        {
            var context = new MvxAndroidBindingContext(parent.Context);
            var view = ItemTemplateId == 0 ? new TextView(parent.Context) : context.BindingInflate(ItemTemplateId, parent, false);
            var holder = new MvxRecyclerViewHolder(view, context);
            view.Click += (s, e) =>
            {
                if (ItemClick?.CanExecute(holder.DataContext) == true)
                    ItemClick.Execute(holder.DataContext);
            };
            return holder;
        }

        public override void OnBindViewHolder(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder, int position)
        {
            var item = GetItem(position);
            ((MvxRecyclerViewHolder)holder).DataContext = item;
            if (holder.ItemView is TextView text && ItemTemplateId == 0)
                text.Text = item?.ToString();
        }

        /// <summary>Drops the discarded row's bindings (they no longer watch its item).</summary>
        public override void OnViewRecycled(AndroidX.RecyclerView.Widget.RecyclerView.ViewHolder holder)
        {
            ((MvxRecyclerViewHolder)holder).DataContext = null;
        }
    }

    public class MvxRecyclerView : AndroidX.RecyclerView.Widget.RecyclerView
    {
        /// <summary>
        /// Unlike MvvmCross, whose MvxRecyclerView reads the item template from the layout's
        /// MvxItemTemplate attribute, this stub ignores attrs for the template, so rows stay plain
        /// text views until ItemTemplateId is set in code.
        /// </summary>
        public MvxRecyclerView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            SetAdapter(new MvxRecyclerAdapter());
        }

        public MvxRecyclerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            SetAdapter(new MvxRecyclerAdapter());
        }

        protected MvxRecyclerView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public new IMvxRecyclerAdapter Adapter
        {
            get => GetAdapter() as IMvxRecyclerAdapter;
            set => SetAdapter((AndroidX.RecyclerView.Widget.RecyclerView.Adapter)value);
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

        public ICommand ItemClick
        {
            get => Adapter?.ItemClick;
            set => Adapter.ItemClick = value;
        }
    }
}
