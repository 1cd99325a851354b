/*
 * Runs the biological-sex step of sign-up as three selectable tiles plus Previous and Next
 * buttons. OnCreateView picks a phone or TV layout, and OnViewCreated finds the views, subscribes
 * the click handlers and then calls the male or female handler directly to restore or default the
 * choice. Choosing male or female saves the value at once to the registration model and the view
 * model and enables Next. The third tile only highlights itself and shows a popup. Next goes on to
 * the referral-source step, and Previous pops the back stack.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FenveTro.Android.Support;
using Fragment = AndroidX.Fragment.App.Fragment;
using FenveTro.Android;
using FenveTro.MVVM;
using System;
using AndroidX.Core.Content;
using Microsoft.Maui.Devices;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(BaseViewModel))]
    public class SignUpGenderView : BaseOFragment
    {

        ImageView img_other;
        /// <summary>
        /// Creates the fragment with no arguments; the step reads and writes its state through
        /// SessionContext and the host activity instead.
        /// </summary>
        public static BaseOFragment NewInstance()
        {
            var fragment = new SignUpGenderView();
            return fragment;
        }

        /// <summary>
        /// Resolved from the application context when the fragment is constructed, not when it is
        /// attached.
        /// </summary>
        readonly Color colorGenderUnselected = new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.colorUnSelectedGenderIcon));
        readonly Color colorGenderSelected = new Color(ContextCompat.GetColor(global::Android.App.Application.Context, Resource.Color.colorSelectedGenderIcon));
        /// <summary>
        /// Set in OnAttach by casting the host context, so hosting this fragment in anything other
        /// than RegisterView throws InvalidCastException; cleared in OnDetach, so handlers that use
        /// it assume the fragment is attached.
        /// </summary>
        private RegisterView activity;
        RelativeLayout rl_female;
        RelativeLayout rl_male;
        RelativeLayout rl_other;
        TextView tv_biologicalsex;
        Button btn_previous;
        Button btn_next;
        GradientDrawable rlMaleDrawable;
        GradientDrawable rlFemaleDrawable;
        ImageView img_male;
        ImageView img_female;
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            activity = (RegisterView)context;
        }
        /// <summary>
        /// Logs the screen view and locks the host to portrait before inflating; both layouts need
        /// every id looked up in OnViewCreated, because those views are used without null checks.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            analyticsService.LogScreen("SignupGender");
            activity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.Portrait;
            if (Microsoft.Maui.Devices.DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                return inflater.Inflate(Resource.Layout.fragment_signup_gender_tv, container, false);
            }
            return inflater.Inflate(Resource.Layout.fragment_signup_gender, container, false);
            
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);
          
            rl_other = (RelativeLayout)view.FindViewById(Resource.Id.rl_other);
            rl_male = (RelativeLayout)view.FindViewById(Resource.Id.rl_male);
            rl_female = (RelativeLayout)view.FindViewById(Resource.Id.rl_female);
            btn_next = (Button)view.FindViewById(Resource.Id.btn_next);
            btn_previous = (Button)view.FindViewById(Resource.Id.btn_previous);
            tv_biologicalsex = (TextView)view.FindViewById(Resource.Id.tv_biologicalsex);
            img_male = (ImageView)view.FindViewById(Resource.Id.img_male);
            img_female = (ImageView)view.FindViewById(Resource.Id.img_female);
            img_other = (ImageView)view.FindViewById(Resource.Id.img_other);
            // Initial focus on female gives TV remote navigation a starting point.
            rl_female.RequestFocus();
            SetEventHandlers();
            SetTypefaces();
            PopulateUi();
            // A stored male choice (0) is restored; otherwise female (1) is selected and saved
            // each time the step is shown.
            if (SessionContext.RegisterModel.Gender == 0)
                RlMale_Click(null, null);
            else
                RlFemale_Click(null, null);
        }

        public override void OnDetach()
        {
            base.OnDetach();

            activity = null;

        }
        /// <summary>
        /// Detaching here pairs with the subscription in OnViewCreated, which runs again each time
        /// the view is recreated from the back stack.
        /// </summary>
        public override void OnDestroyView()
        {
            RemoveEventHandlers();
            base.OnDestroyView();
        }

        /// <summary>
        /// Selects the female tile, swaps the three icons to match and saves 1 immediately, so the
        /// choice is stored even if Next is never pressed; OnViewCreated also calls this with null
        /// arguments.
        /// </summary>
        private void RlFemale_Click(object sender, EventArgs e)
        {
            rl_female.Selected = true;
            rl_male.Selected = false;
            rl_other.Selected = false;
            img_female.SetImageResource(Resource.Drawable.ic_profile_gender_female_selected);
            img_male.SetImageResource(Resource.Drawable.ic_profile_gender_male_solid);
            img_other.SetImageResource(Resource.Drawable.ic_profile_gender_other_solid);
            btn_next.Enabled = true;
            UpdateUserData(false);
        }

        /// <summary>
        /// Mirror of RlFemale_Click for the male tile, saving 0; for example, a stored Gender of 0
        /// brings the user back to this tile selected.
        /// </summary>
        private void RlMale_Click(object sender, EventArgs e)
        {
            rl_female.Selected = false;
            rl_male.Selected = true;
            rl_other.Selected = false;
            img_female.SetImageResource(Resource.Drawable.ic_profile_gender_female_solid);
            img_male.SetImageResource(Resource.Drawable.ic_profile_gender_male_selected);
            img_other.SetImageResource(Resource.Drawable.ic_profile_gender_other_solid);
            btn_next.Enabled = true;
            UpdateUserData(true);
        }

        /// <summary>
        /// The non-binary choice leaves the stored gender as it was; the popup asks the user to
        /// pick female or male for biometric calculations instead.
        /// </summary>
        private void RlOther_Click(object sender, EventArgs e)
        {
            rl_female.Selected = false;
            rl_male.Selected = false;
            rl_other.Selected = true;
            img_female.SetImageResource(Resource.Drawable.ic_profile_gender_female_solid);
            img_male.SetImageResource(Resource.Drawable.ic_profile_gender_male_solid);
            img_other.SetImageResource(Resource.Drawable.ic_profile_gender_other_selected);
            ShowNonBinaryPopup();
        }

        /// <summary>
        /// Pops the top back stack entry synchronously, returning to the step shown before this
        /// one.
        /// </summary>
        private void BtnPrevious_Click(object sender, EventArgs e)
        {
            activity.SupportFragmentManager.PopBackStackImmediate();
        }
        private void BtnNext_Click(object sender, EventArgs e)
        {
            // With the other option selected, Next only shows the popup again and does not
            // advance.
            if (rl_other.Selected)
            {
                ShowNonBinaryPopup();
            }
            else
            {
                // Navigation happens only on a real click, which always supplies a sender.
                if (sender != null)
                    activity.GoTo(SignUpViews.ReferralSource);
            }
        }

        private void IvBack_Click(object sender, EventArgs e)
        {
            activity.SupportFragmentManager.PopBackStackImmediate();
        }

        private void SetTypefaces()
        {

        }

        /// <summary>
        /// All view fields are assigned together in OnViewCreated, so checking rl_female alone
        /// covers the case where the view was never created and nothing was subscribed.
        /// </summary>
        private void RemoveEventHandlers()
        {

            if (rl_female != null)
            {

                rl_female.Click -= RlFemale_Click;
                rl_male.Click -= RlMale_Click;
                rl_other.Click -= RlOther_Click;
                btn_next.Click -= BtnNext_Click;
                btn_previous.Click -= BtnPrevious_Click;
            }
        }

        /// <summary>
        /// Builds the alert on the host activity; OK only dismisses it, and the other tile stays
        /// selected, so the user must tap male or female before Next can advance.
        /// </summary>
        private void ShowNonBinaryPopup()
        {
            var alert = new AlertDialog.Builder(Activity);
            alert.SetTitle("Non-binary Gender");
            alert.SetMessage(
                "Please select the gender profile that should be used to calculate your biometrics.");
            alert.SetPositiveButton("OK", (senderAlert, args) =>
            {
            });
            Dialog dialog = alert.Create();
            dialog.Show();
        }

        /// <summary>
        /// Subscribes only the three tiles and the two buttons; the icons and the label get no
        /// handlers, so taps on them count only if they reach the surrounding tile.
        /// </summary>
        private void SetEventHandlers()
        {


            rl_female.Click += RlFemale_Click;
            rl_male.Click += RlMale_Click;
            rl_other.Click += RlOther_Click;
            btn_next.Click += BtnNext_Click;
            btn_previous.Click += BtnPrevious_Click;

           
        }


        /// <summary>
        /// Stores 0 for male and 1 for female in both the registration model and the
        /// missing-profile properties; PopulateUi treats -1 or lower as unset.
        /// </summary>
        private void UpdateUserData(bool isMale)
        {
            SessionContext.RegisterModel.SetGender(isMale ? 0 : 1);
            activity.viewModel.UserProfileMissingProperties.Gender = isMale ? 0 : 1;
        }
        private void PopulateUi()
        {
            if (SessionContext.RegisterModel.Gender > -1)
            {
            }
        }
    }
}
