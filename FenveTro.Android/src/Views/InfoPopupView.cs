/*
 * A full-screen, dialog-themed activity that shows an info layout, logs the screen through the
 * analytics service resolved from MvvmCross IoC, and closes only through its close button. It also
 * acts as a touch listener that drags and pinch-zooms an ImageView by editing a Matrix. Down saves
 * the current image matrix and the start point for a drag; a second finger saves the matrix and
 * midpoint for a zoom; each move rebuilds the matrix from the saved copy. Gesture state lives in
 * fields between events, so the same listener instance must receive the whole gesture.
 */
using System;
using System.Text;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using FenveTro.MVVM.Services;
using MvvmCross.Platforms.Android.Views;
using MvvmCross;
using Android.Widget;

namespace FenveTro.Android.Views
{
    [Activity(Label = "InfoPopupView", Theme = "@style/CustomDialogTheme")]
    public class InfoPopupView : BaseMvxActivity, View.IOnTouchListener
    {
        /// <summary>
        /// Values for mode, which selects how Move events are interpreted.
        /// </summary>
        const int NONE = 0;
        const int DRAG = 1;
        const int ZOOM = 2;
        int mode;
        Button btnClose;
        Matrix matrix = new Matrix();
        Matrix savedMatrix = new Matrix();
        PointF start = new PointF();
        PointF mid = new PointF();
        /// <summary>
        /// Finger spacing captured when the zoom begins; each zoom move scales by the new spacing
        /// divided by this value.
        /// </summary>
        float oldDist = 1f;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                FenveTro.Android.Support.AppRestartHelper.RestartApp(this);
                return;
            }

            RequestWindowFeature(WindowFeatures.NoTitle);
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            // Touching outside does not dismiss the popup; only the close button does.
            SetFinishOnTouchOutside(false);
            SetContentView(Resource.Layout.screen_infopopup);

            IAnalyticsService analytics = Mvx.IoCProvider.Resolve<IAnalyticsService>();
            analytics.LogScreen("ScorecardInfo");

            // Sizing the window to the display's pixel size makes the dialog theme cover the whole
            // screen.
            WindowManagerLayoutParams wmd = Window.Attributes;
            wmd.Height = Resources.DisplayMetrics.HeightPixels;
            wmd.Width = Resources.DisplayMetrics.WidthPixels;
            Window.Attributes = wmd;


            btnClose = FindViewById<Button>(Resource.Id.infoPopupX);
            // Attached once here and removed in OnDestroy, whose null check covers the restart
            // path that returns early.
            btnClose.Click += BtnClose_Click;

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (btnClose != null)
                btnClose.Click -= BtnClose_Click;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            ImageView view = (ImageView)v;
            // The Matrix scale type is needed for the view to honour ImageMatrix.
            view.SetScaleType(ImageView.ScaleType.Matrix);
            DumpEvent(e);

            // Handle touch events here...
            switch (e.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.Down:
                    savedMatrix.Set(view.ImageMatrix);
                    start.Set(e.GetX(), e.GetY());
                    mode = DRAG;
                    break;
                case MotionEventActions.Up:
                // Lifting any finger ends the gesture; a remaining finger only starts dragging
                // again after a new Down.
                case MotionEventActions.PointerUp:
                    mode = NONE;
                    break;
                case MotionEventActions.PointerDown:
                    oldDist = Spacing(e);
                    // The 5-pixel threshold skips fingers that are nearly on top of each other,
                    // keeping oldDist away from a near-zero divisor. For example, fingers at 100
                    // px apart moving to 150 px scale the image by 1.5 around mid.
                    if (oldDist > 5f)
                    {
                        savedMatrix.Set(matrix);
                        MidPoint(mid, e);
                        mode = ZOOM;
                    }
                    break;
                case MotionEventActions.Move:
                    if (mode == DRAG)
                    {
                        matrix.Set(savedMatrix);
                        // The offset is measured from the first touch, so moving from (100,200) to
                        // (130,180) translates the saved matrix by (30,-20).
                        matrix.PostTranslate(e.GetX() - start.X, e.GetY() - start.Y);
                    }
                    else if (mode == ZOOM)
                    {
                        float newDist = Spacing(e);
                        if (newDist > 5f)
                        {
                            matrix.Set(savedMatrix);
                            float scale = (newDist / oldDist);
                            matrix.PostScale(scale, scale, mid.X, mid.Y);
                        }
                    }
                    break;
            }

            // Applied after every event, and returning true consumes it so the rest of the gesture
            // keeps arriving here.
            view.ImageMatrix = matrix;
            return true; // indicate event was handled
        }

        private void BtnClose_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private float Spacing(MotionEvent e)
        {
            // Reads pointers 0 and 1, so it is only called for PointerDown and zoom moves; an
            // offset of (3,4) gives 5.
            float x = e.GetX(0) - e.GetX(1);
            float y = e.GetY(0) - e.GetY(1);
            return (float)Math.Sqrt(x * x + y * y);
        }

        private void MidPoint(PointF point, MotionEvent e)
        {
            // Averages the first two pointers to get the pinch centre.
            float x = e.GetX(0) + e.GetX(1);
            float y = e.GetY(0) + e.GetY(1);
            point.Set(x / 2, y / 2);
        }

        //Build a text description of an event, for debugging
        private void DumpEvent(MotionEvent e)
        {
            // Indexed by the masked action code; codes 7–9 only get placeholder names.
            String[] names = { "DOWN", "UP", "MOVE", "CANCEL", "OUTSIDE",
               "POINTER_DOWN", "POINTER_UP", "7?", "8?", "9?" };

            StringBuilder sb = new StringBuilder();
            int action = (int) e.Action;
            int actionCode = action & (int) MotionEventActions.Mask;
            sb.Append("event ACTION_").Append(names[actionCode]);

            if (actionCode == (int) MotionEventActions.PointerDown || actionCode == (int) MotionEventActions.PointerUp)
            {
                // For pointer actions, shifting by PointerIdShift extracts the pointer index from
                // the action value.
                sb.Append("(pid ").Append(action >> (int) MotionEventActions.PointerIdShift);
                sb.Append(")");
            }

            sb.Append("[");
            for (int i = 0; i < e.PointerCount; i++)
            {
                sb.Append("#").Append(i);
                sb.Append("(pid ").Append(e.GetPointerId(i));
                sb.Append(")=").Append((int) e.GetX(i));
                sb.Append(",").Append((int) e.GetY(i));
                if (i + 1 < e.PointerCount) sb.Append(";");
            }

            sb.Append("]");
        }
    }
}
