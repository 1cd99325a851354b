/*
 * Static helpers for an Activity: two hide or show the soft keyboard through the
 * InputMethodManager, and four return popup sizes and offsets chosen by the screen size bucket in
 * Session.ScreenLayout. The keyboard helpers fall back through the focused view, the decor root
 * view and the content view when no usable view is passed. The size helpers convert fixed amounts
 * to pixels with TypedValue.ApplyDimension against the activity's display metrics, except where
 * noted, and truncate to int. Session.ScreenLayout must be set before the size helpers run, since
 * each one tests it for Xlarge, then Large, and sends anything else to the last branch.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace FenveTro.Android.Support
{
    public static class LayoutMethods
    {
        /// <summary>
        /// Picks a window token by trying, in order, the given view, the focused view, the decor
        /// root view and the content view; the first non-null token wins. If none of them yields a
        /// token, the call does nothing.
        /// </summary>
        public static void HideSoftInput(Activity activity, View view = null)
        {
            InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Activity.InputMethodService);
            global::Android.OS.IBinder windowToken = null;
            if (view?.WindowToken != null)
            {                
                windowToken = view.WindowToken;
            }
            else
            {
                if (activity?.CurrentFocus?.WindowToken != null)
                {
                    windowToken = activity.CurrentFocus.WindowToken;
                }
                else
                {
                    if (activity?.Window?.DecorView?.RootView?.WindowToken != null)
                    {
                        windowToken = activity.Window.DecorView.RootView.WindowToken;
                    }
                    else
                    {
                        // The token is read inside the block, before the found view's wrapper is
                        // disposed at the end of the using.
                        using (var temp = activity?.FindViewById(global::Android.Resource.Id.Content))
                        {
                            if ((temp)?.WindowToken != null)
                            {
                                windowToken = temp.WindowToken;
                            }
                        }
                    }
                }
            }

            if (windowToken != null)
            {
                imm.HideSoftInputFromWindow(windowToken, global::Android.Views.InputMethods.HideSoftInputFlags.None);
            }
        }

        /// <summary>
        /// When a view is passed, it must accept focus before the keyboard is forced open for it;
        /// if RequestFocus returns false, nothing is shown.
        /// </summary>
        public static void ShowSoftInput(Activity activity, View view = null)
        {
            InputMethodManager imm = (InputMethodManager)activity.GetSystemService(Activity.InputMethodService);
            if (view == null)
            {
                if (activity?.CurrentFocus != null)
                {
                    view = activity.CurrentFocus;
                }
                else
                {
                    if (activity?.Window?.DecorView?.RootView != null)
                    {                        
                        view = activity?.Window?.DecorView?.RootView;
                    }
                    else
                    {
                        using (var temp = activity?.FindViewById(global::Android.Resource.Id.Content))
                        {
                            if ((temp) != null)
                            {
                                view = temp;
                            }
                        }
                    }
                }
            }
            else
            {
                if (view.RequestFocus() == true)
                {
                    imm.ShowSoftInput(view, ShowFlags.Forced);
                }
            }
        }

        /// <summary>
        /// Xlarge uses 130 sp, Large uses 65 pt, and other buckets use 75 sp. Sp scales by the
        /// display's scaledDensity and pt by xdpi/72, so 65 pt at an xdpi of 320 gives 65 * 320 /
        /// 72 ≈ 288.9, which is truncated to 288 pixels.
        /// </summary>
        public static int GetWidthGutterPixelNutritionPopUp(Activity activity)
        {
            float widthdp;
            if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.Xlarge)
            {
                widthdp = TypedValue.ApplyDimension(ComplexUnitType.Sp, 130, activity.Resources.DisplayMetrics);
            }
            else
            {
                if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.Large)
                {
                    widthdp = TypedValue.ApplyDimension(ComplexUnitType.Pt, 65, activity.Resources.DisplayMetrics);
                }
                else
                {
                    widthdp = TypedValue.ApplyDimension(ComplexUnitType.Sp, 75, activity.Resources.DisplayMetrics);
                }
            }
            return (int)widthdp;
        }

        /// <summary>
        /// Uses the same bucket selection as the width: 60 sp, 40 pt or 45 sp, converted with the
        /// activity's display metrics and truncated. For example, 45 sp with a scaledDensity of 3.0
        /// gives 135 pixels.
        /// </summary>
        public static int GetHeightGutterPixelNutritionPopUp(Activity activity)
        {
            float widthdp;
            if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.Xlarge)
            {
                widthdp = TypedValue.ApplyDimension(ComplexUnitType.Sp, 60, activity.Resources.DisplayMetrics);
            }
            else
            {
                if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.Large)
                {
                    widthdp = TypedValue.ApplyDimension(ComplexUnitType.Pt, 40, activity.Resources.DisplayMetrics);
                }
                else
                {
                    widthdp = TypedValue.ApplyDimension(ComplexUnitType.Sp, 45, activity.Resources.DisplayMetrics);
                }
            }
            return (int)widthdp;
        }

        /// <summary>
        /// Only the Xlarge branch converts, giving 25 dp times density, for example 25 * 2.0 = 50
        /// pixels. The Large value 30 and the default 0 are returned as they are, without scaling.
        /// </summary>
        public static int GetExtraXPositionNutritionPopup(Activity activity)
        {
            float widthdp;
            if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.Xlarge)
            {
                widthdp = TypedValue.ApplyDimension(ComplexUnitType.Dip, 25, activity.Resources.DisplayMetrics);                
            }
            else
            {
                if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.Large)
                {
                    widthdp = 30;
                }
                else
                {
                    widthdp = 0;
                }
            }
            return (int)widthdp;
        }

        /// <summary>
        /// Takes no activity because nothing is converted: it returns 0 for Xlarge and 20 for every
        /// other bucket, Large included.
        /// </summary>
        public static int GetExtraYPositionNutritionPopup()
        {
            int heightdp;
            if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.Xlarge)
            {
                heightdp = 0;
            }
            else
            {
                if (Session.ScreenLayout == global::Android.Content.Res.ScreenLayout.Large)
                {                  
                    heightdp = 20;                  
                }
                else
                {                    
                    heightdp = 20;
                }
            }
            return heightdp;
        }
    }
}
