// Stand-in for AndroidX.ViewPager.Widget.ViewPager and PagerAdapter (Xamarin.AndroidX.ViewPager): pages the user
// swipes through. Only the current page is built: a FragmentPagerAdapter's fragment for it is added to the fragment
// manager inside the pager (and gets its lifecycle); a plain PagerAdapter's page view from InstantiateItem.
using System;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    public class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        IOnPageChangeListener listener;
        Java.Lang.Object page;

        public ViewPager(Context context) : base(context)
        {
        }

        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewPager(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public int CurrentItem { get; private set; }

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                Clear();
                adapter = value;
                CurrentItem = 0;
                ShowPage();
            }
        }

        public void SetOnPageChangeListener(IOnPageChangeListener listener) => this.listener = listener;

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => this.listener = listener;

        /// <summary>Moves to page N: the page is built and the listener hears OnPageSelected.</summary>
        public void SetCurrentItem(int item, bool smoothScroll = true)
        {
            if (adapter == null || item < 0 || item >= adapter.Count || item == CurrentItem)
                return;
            Clear();
            CurrentItem = item;
            ShowPage();
            listener?.OnPageSelected(item);
        }

        void Clear()
        {
            if (adapter is AndroidX.Fragment.App.FragmentPagerAdapter fragments && page is AndroidX.Fragment.App.Fragment fragment)
            {
                fragment.UserVisibleHint = false;
                fragments.Manager.BeginTransaction().Remove(fragment).CommitNowAllowingStateLoss();
            }
            else if (page != null)
                adapter.DestroyItem(this, CurrentItem, page);
            page = null;
            RemoveAllViews();
        }

        void ShowPage()
        {
            if (adapter == null || adapter.Count == 0)
                return;
            if (Id <= 0)
                Id = GetHashCode() & 0x00FFFFFF;
            if (adapter is AndroidX.Fragment.App.FragmentPagerAdapter fragments)
            {
                var fragment = fragments.GetItem(CurrentItem);
                fragment.UserVisibleHint = true;
                page = fragment;
                fragments.Manager.BeginTransaction().Add(Id, fragment).CommitNowAllowingStateLoss();
            }
            else
                page = adapter.InstantiateItem(this, CurrentItem);
        }

        public interface IOnPageChangeListener : IJavaObject
        {
            void OnPageScrollStateChanged(int state);

            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);

            void OnPageSelected(int position);
        }
    }

    public abstract class PagerAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }
    }
}
