/*
 * Collects height and weight during sign-up, in imperial (feet, inches, pounds) or metric (metres,
 * centimetres, kilograms) units picked with two toggle views. OnViewCreated looks up the views,
 * wires the click and text-change handlers, then refills the fields from
 * SessionContext.RegisterModel. Each text-change handler parses its field into a numeric field,
 * sets a validity flag and an error label, then calls CheckFormValidState, which enables Next only
 * when all three flags hold. Switching units clears the fields, which reruns the validators. Next
 * writes the parsed values into RegisterModel and the host view model before going to the gender
 * step.
 */
using Android.Animation;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FenveTro.MVVM;
using System;
using static FenveTro.Android.Views.SignUpBirthDayView;
using Microsoft.Maui.Media;
using Android.Content.PM;
using FenveTro.Android.Support;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using FenveTro.MVVM.ViewModels;
using Microsoft.Extensions.Logging;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Platforms.Android.Views;
using Microsoft.Maui.Devices;

namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(BaseViewModel))]
    public class SignUpWeightView : BaseOFragment
    {
        /// <summary>
        /// Host activity, set in OnAttach and set to null in OnDetach, so it can only be used
        /// between those two calls.
        /// </summary>
        RegisterView activity;

        private TextView tv_imperial;
        private TextView tv_metric;
        private EditText et_heightfirst;
        private EditText et_heightsecond;
        private EditText et_weight;
        private TextView tv_heightfirst_error;
        private TextView tv_heightsecond_error;
        private TextView tv_weight_error;
        private Button btn_previous;
        private Button btn_next;

        /// <summary>
        /// Starts as imperial, so values restored by PopulateUi on a fresh instance are checked
        /// against the imperial ranges.
        /// </summary>
        bool isImperialSelected = true;
        /// <summary>
        /// The three flags start false, so Next stays disabled until every field has passed its
        /// validator at least once.
        /// </summary>
        bool isWeightValid = false;
        bool isHeightFirstValid = false;
        bool isHeightSecondValid = false;
        private LinearLayout ll_logout;

        /// <summary>
        /// Written through the TryParse out parameters in the text-change handlers, so they hold
        /// the last parsed value, or 0 when parsing failed; UpdateUserData reads them instead of
        /// re-reading the text.
        /// </summary>
        double firstHeight;
        double secondHeight;
        double weight;

        public static BaseOFragment NewInstance()
        {
            // Created without an arguments bundle; all prefilled state comes from SessionContext
            // in PopulateUi.
            var frag1 = new SignUpWeightView { };
            return frag1;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The direct cast throws InvalidCastException if the fragment is attached to any
            // activity other than RegisterView.
            activity = (RegisterView)context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            //this supports the landscape mode for tablets
            analyticsService.LogScreen("SignupWeight");
            // The requested orientation is set before the layout is chosen. Only the TV idiom gets
            // landscape and the landscape layout; other devices get portrait.
            activity.RequestedOrientation = Microsoft.Maui.Devices.DeviceInfo.Idiom == DeviceIdiom.TV ? ScreenOrientation.Landscape : ScreenOrientation.Portrait;
            if (Microsoft.Maui.Devices.DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                return inflater.Inflate(Resource.Layout.fragment_register_3_layout_land, container, false);
            }
            else
            {
                return inflater.Inflate(Resource.Layout.fragment_register_3_layout, container, false);
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Lookups must finish before the three calls below, because each of them touches these
            // fields.
            tv_imperial = view.FindViewById<TextView>(Resource.Id.tv_imperial);
            tv_metric = view.FindViewById<TextView>(Resource.Id.tv_metric);
            et_heightfirst = view.FindViewById<EditText>(Resource.Id.et_heightfirst);
            et_heightsecond = view.FindViewById<EditText>(Resource.Id.et_heightsecond);
            et_weight = view.FindViewById<EditText>(Resource.Id.et_weight);
            ll_logout = view.FindViewById<LinearLayout>(Resource.Id.ll_logout);

            tv_heightfirst_error = view.FindViewById<TextView>(Resource.Id.tv_heightfirst_error);
            tv_heightsecond_error = view.FindViewById<TextView>(Resource.Id.tv_heightsecond_error);
            tv_weight_error = view.FindViewById<TextView>(Resource.Id.tv_weight_error);
            btn_previous = view.FindViewById<Button>(Resource.Id.btn_previous);
            btn_next = view.FindViewById<Button>(Resource.Id.btn_next);

            this.SetEventHandlers();
            this.SetTypefaces();
            // PopulateUi runs after SetEventHandlers, so setting the field text there fires the
            // AfterTextChanged handlers and re-validates the restored values.
            this.PopulateUi();
        }

        private void AnimateWeightChange(View increasingView, View decreasingView)
        {
            // The casts require both toggles to sit directly inside a LinearLayout.
            LinearLayout.LayoutParams increasingParams = (LinearLayout.LayoutParams)increasingView.LayoutParameters;
            LinearLayout.LayoutParams decreasingParams = (LinearLayout.LayoutParams)decreasingView.LayoutParameters;

            // Both animators run over the same 0.2–0.8 range for 300 ms, so the selected toggle
            // grows while the other shrinks by the same amount.
            var animInc = ObjectAnimator.OfFloat(increasingView, "layout_weight", 0.2f, 0.8f);
            var animDec = ObjectAnimator.OfFloat(decreasingView, "layout_weight", 0.8f, 0.2f);
            animInc.SetDuration(300);
            animDec.SetDuration(300);

            // The Update handlers copy each animated value into LayoutParams.Weight and request a
            // new layout, which is what makes the width change appear on screen.
            animInc.Update += (sender, e) =>
            {
                increasingParams.Weight = (float)e.Animation.AnimatedValue;
                increasingView.RequestLayout();
            };
            animDec.Update += (sender, e) =>
            {
                decreasingParams.Weight = (float)e.Animation.AnimatedValue;
                decreasingView.RequestLayout();
            };

            animInc.Start();
            animDec.Start();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            activity = null;
        }
        public override void OnDestroy()
        {
            // Handlers are detached here so the views no longer call back into this fragment.
            this.RemoveEventHandlers();
            base.OnDestroy();
        }
        void TvImperial_Click(object sender, EventArgs e)
        {
            // Tapping the unit that is already selected returns early, so it neither animates nor
            // clears the fields.
            if (isImperialSelected) return;
            isImperialSelected = true;

            AnimateWeightChange(tv_imperial, tv_metric);

            this.ChangeUnits();
        }

        void TvMetric_Click(object sender, EventArgs e)
        {
            if (!isImperialSelected) return;
            isImperialSelected = false;

            AnimateWeightChange(tv_metric, tv_imperial);

            this.ChangeUnits();
        }

        void BtnPrevious_Click(object sender, EventArgs e)
        {
            // Returns to the previous sign-up step without saving what was typed here.
            this.activity.SupportFragmentManager.PopBackStackImmediate();
        }

        void BtnNext_Click(object sender, EventArgs e)
        {
            analyticsService.LogClick("SignupContinueBtn(WeightMeasurements)");
            // The data is saved before navigating so the next step sees the updated RegisterModel.
            this.UpdateUserData();
            activity.GoTo(SignUpViews.Gender);
        }

        void ChangeUnits()
        {
            if (isImperialSelected)
            {
                // Whichever unit is active gets the left_select drawable and the other gets
                // right_noselect, whatever their position on screen.
                tv_imperial.SetBackgroundResource(Resource.Drawable.register_mea_2_left_select);
                tv_metric.SetBackgroundResource(Resource.Drawable.register_mea_2_right_noselect);

                // Hints are set before the text is cleared because the validators build their
                // error messages from the hint, so the errors name the new units.
                et_heightfirst.Hint = "Height (ft)";
                et_heightsecond.Hint = "Height (in)";
                et_weight.Hint = "Weight (lbs)";
            }
            else
            {
                tv_metric.SetBackgroundResource(Resource.Drawable.register_mea_2_left_select);
                tv_imperial.SetBackgroundResource(Resource.Drawable.register_mea_2_right_noselect);

                et_heightfirst.Hint = "Height (m)";
                et_heightsecond.Hint = "Height (cm)";
                et_weight.Hint = "Weight (kg)";
            }

            // Clearing each field fires its AfterTextChanged handler, which marks it invalid and
            // shows a "required" error; values typed in the old units are never converted.
            et_heightfirst.Text = "";
            et_heightsecond.Text = "";
            et_weight.Text = "";

            this.CheckFormValidState();
        }

        void SetTypefaces()
        {

        }
        void SetEventHandlers()
        {
            tv_imperial.Click += TvImperial_Click;
            tv_metric.Click += TvMetric_Click;
            btn_next.Click += BtnNext_Click;
            btn_previous.Click += BtnPrevious_Click;
            ll_logout.Click += LlLogout_Click;

            et_heightfirst.AfterTextChanged += EtHeightFirst_AfterTextChanged;
            et_heightsecond.AfterTextChanged += EtHeightSecond_AfterTextChanged;
            et_weight.AfterTextChanged += EtWeight_AfterTextChanged;

        }
        /// <summary>
        /// async void, so an exception thrown by Logout is not returned to the click event's
        /// caller.
        /// </summary>
        public async void LlLogout_Click(object sender, EventArgs e)
        {
            await activity.viewModel.Logout();
        }
        void EtHeightFirst_AfterTextChanged(object? sender, AfterTextChangedEventArgs e)
        {
            // Validation for imperial: max 9 ft
            if(isImperialSelected)
            {
                // Imperial feet must parse and be at most 9; for example "5" passes and "10"
                // fails. Empty text already fails TryParse, so the trailing empty check never
                // changes the result.
                this.isHeightFirstValid = double.TryParse(et_heightfirst.Text, out firstHeight) && firstHeight <= 9 && !string.IsNullOrEmpty(et_heightfirst.Text);
            }
            else
            {
                // Metric metres must lie between 1 and 2 inclusive; for example "1.8" passes and
                // "0.9" fails, and the centimetres go in the second field.
                this.isHeightFirstValid = double.TryParse(et_heightfirst.Text, out firstHeight) && firstHeight >= 1 && firstHeight <= 2 && !string.IsNullOrEmpty(et_heightfirst.Text);
            }

            // An empty field gets a "required" message, while a non-empty value that fails parsing
            // or the range gets "invalid".
            if (string.IsNullOrEmpty(et_heightfirst.Text))
            {
                tv_heightfirst_error.Visibility = ViewStates.Visible;
                tv_heightfirst_error.Text = $"{et_heightfirst.Hint} is required";
            }
            else if(!this.isHeightFirstValid)
            {
                tv_heightfirst_error.Visibility = ViewStates.Visible;
                tv_heightfirst_error.Text = $"{et_heightfirst.Hint} is invalid";
            }
            else
            {
                tv_heightfirst_error.Visibility = ViewStates.Gone;
            }

            this.CheckFormValidState();
        }
        void EtHeightSecond_AfterTextChanged(object? sender, AfterTextChangedEventArgs e)
        {
            // Validation for imperial: max 12 inch
            if (isImperialSelected)
            {
                // Imperial inches must be at most 12; metric centimetres must be under 100, so
                // "99" passes and "100" fails.
                this.isHeightSecondValid = double.TryParse(et_heightsecond.Text, out secondHeight) && secondHeight <= 12 && !string.IsNullOrEmpty(et_heightsecond.Text);
            }
            else
            {
                this.isHeightSecondValid = double.TryParse(et_heightsecond.Text, out secondHeight)  && secondHeight < 100 && !string.IsNullOrEmpty(et_heightsecond.Text);
            }
            if (string.IsNullOrEmpty(et_heightsecond.Text))
            {
                tv_heightsecond_error.Visibility = ViewStates.Visible;
                tv_heightsecond_error.Text = $"{et_heightsecond.Hint} is required";
            }
            else if(!this.isHeightSecondValid)
            {
                tv_heightsecond_error.Visibility = ViewStates.Visible;
                tv_heightsecond_error.Text = $"{et_heightsecond.Hint} is invalid";
            }
            else
            {
                tv_heightsecond_error.Visibility = ViewStates.Gone;
            }

            this.CheckFormValidState();
        }
        void EtWeight_AfterTextChanged(object? sender, AfterTextChangedEventArgs e)
        {
            // Weight only has to parse and be above zero; the same rule applies in both unit
            // systems, and only the hint changes.
            this.isWeightValid = double.TryParse(et_weight.Text, out weight) && weight > 0 && !string.IsNullOrEmpty(et_weight.Text);

            if (string.IsNullOrEmpty(et_weight.Text))
            {
                tv_weight_error.Visibility = ViewStates.Visible;
                tv_weight_error.Text = $"{et_weight.Hint} is required";
            }
            else if (!this.isWeightValid)
            {
                tv_weight_error.Visibility = ViewStates.Visible;
                tv_weight_error.Text = $"{et_weight.Hint} is invalid";
            }
            else
            {
                tv_weight_error.Visibility = ViewStates.Gone;
            }

            this.CheckFormValidState();
        }

        void RemoveEventHandlers()
        {
            // tv_imperial is null when OnViewCreated never ran, and all the views are assigned
            // together, so this single check covers every unsubscription.
            if (tv_imperial != null)
            {
                tv_imperial.Click -= TvImperial_Click;
                tv_metric.Click -= TvMetric_Click;
                btn_next.Click -= BtnNext_Click;
                btn_previous.Click -= BtnPrevious_Click;
                ll_logout.Click -= LlLogout_Click;

                et_heightfirst.AfterTextChanged -= EtHeightFirst_AfterTextChanged;
                et_heightsecond.AfterTextChanged -= EtHeightSecond_AfterTextChanged;
                et_weight.AfterTextChanged -= EtWeight_AfterTextChanged;

            }
        }

        void CheckFormValidState()
        {
            // The flags are read as they are; this method does not re-validate the text.
            bool valid = isWeightValid && isHeightFirstValid && isHeightSecondValid;

            btn_next.Enabled = valid;
        }

        void UpdateUserData()
        {
            SessionContext.RegisterModel.IsWeightMetric = !this.isImperialSelected;
            // The weight is parsed again from the text; Next is only enabled while TryParse
            // accepted this text, so Parse gets the same input.
            SessionContext.RegisterModel.Weight = double.Parse(et_weight.Text);
            this.activity.viewModel.UserProfileMissingProperties.Weight = double.Parse(et_weight.Text);

            int heightValue;
            // Height becomes one integer: imperial gives total inches (5 ft 10 in → 5*12+10 = 70)
            // and metric gives total centimetres (1 m 75 cm → 175; "1.8" m with 0 cm → 180).
            // Convert.ToInt32 rounds to the nearest integer, and halves go to the even one (66.5 →
            // 66).
            if (isImperialSelected) heightValue = Convert.ToInt32(firstHeight * 12 + secondHeight);
            else heightValue = Convert.ToInt32(firstHeight * 100 + secondHeight);

            SessionContext.RegisterModel.IsHeightMetric = !this.isImperialSelected;
            // Both text parts are stored only when the first part is positive; otherwise the
            // earlier RegisterModel values are kept.
            SessionContext.RegisterModel.HeightMeterFeetPart = firstHeight > 0 ? firstHeight.ToString() : SessionContext.RegisterModel.HeightMeterFeetPart;
            SessionContext.RegisterModel.HeightCmInchPart = firstHeight > 0 ? secondHeight.ToString() : SessionContext.RegisterModel.HeightCmInchPart;
            // A total of zero or less keeps the earlier stored height, and the view model then
            // receives that stored value.
            SessionContext.RegisterModel.Height = heightValue > 0 ? heightValue : SessionContext.RegisterModel.Height;

            this.activity.viewModel.UserProfileMissingProperties.Height = SessionContext.RegisterModel.Height;
        }

        void PopulateUi()
        {
            // Without a RegisterModel the fields stay empty, and Next stays disabled because its
            // state is only ever set through CheckFormValidState.
            if (SessionContext.RegisterModel == null) return;

            if (!string.IsNullOrEmpty(SessionContext.RegisterModel.HeightMeterFeetPart))
            {
                // The padding spaces do not stop validation, because double.TryParse with its
                // default number styles accepts leading and trailing white space.
                et_heightfirst.Text = " " + SessionContext.RegisterModel.HeightMeterFeetPart + " ";
            }

            if (!string.IsNullOrEmpty(SessionContext.RegisterModel.HeightCmInchPart))
            {
                et_heightsecond.Text = " " + SessionContext.RegisterModel.HeightCmInchPart + " ";
            }

            // A stored weight of 0 counts as not entered and leaves the field empty.
            if (SessionContext.RegisterModel.Weight != 0)
            {
                et_weight.Text = SessionContext.RegisterModel.Weight.ToString();
            }

            // This call sets the Next button's state even when no field was restored, so no text
            // handler has run.
            this.CheckFormValidState();
        }
    }
}
