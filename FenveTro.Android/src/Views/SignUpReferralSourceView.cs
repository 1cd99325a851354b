/*
 * Runs a sign-up step where the user picks a referral source from a list and enters a phone
 * number, then saves both to the profile. NewInstance flattens the ReferralModel list into two
 * static parallel arrays of ids and names. The picker dialog shows the names, and the chosen index
 * (prevSelection) maps back to an id that UpdateUserData writes into SessionContext.RegisterModel
 * and into the host RegisterView's view model. OnAttach must run before the view is created,
 * because OnCreateView and every handler use the activity field. Handlers are wired in
 * OnViewCreated and removed in OnDestroy. Save awaits the view model's profile update, then goes
 * to the dashboard or shows an error toast.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using FenveTro.Android.Support;
using MvvmCross.Platforms.Android.Presenters.Attributes;
using FragmentManager = Android.App.FragmentManager;
using SupportFragmentManager = AndroidX.Fragment.App.FragmentManager;
using Microsoft.Maui.Devices;
using FenveTro.MVVM;
using FenveTro.MVVM.ViewModels;
using FenveTro.MVVM.Models;
using Android.Content.PM;
using Android.App;
using Android.Content;

namespace FenveTro.Android.Views
{
    [MvxFragmentPresentation(ViewModelType = typeof(BaseViewModel))]
    public class SignUpReferralSourceView : BaseOFragment
    {
        /// <summary>
        /// Host RegisterView, set in OnAttach and cleared in OnDetach. The async handlers check it
        /// for null after each await to tell whether the fragment has left in the meantime.
        /// </summary>
        private RegisterView activity;
        private RelativeLayout rlReferralSources;
        private EditText et_phone;
        private TextView tvTitle;
        private TextView tvReferralSources;
        private AlertDialog alertDialog;
        private NumberPicker picker;
        /// <summary>
        /// Index into both static arrays for the current choice. It starts at 0, so if the picker
        /// is never confirmed, UpdateUserData writes the first id.
        /// </summary>
        private int prevSelection;
        /// <summary>
        /// Parallel arrays: position i in each comes from the same ReferralModel. Being static,
        /// they are shared by every instance and replaced by each NewInstance call.
        /// </summary>
        private static int[] referralSourceIds;
        private static string[] referralSourceNames;
        private bool isReferralSourceValid;

        LinearLayout ll_logout;
        private Button btn_previous;
        private Button btn_save;

        /// <summary>
        /// A null list leaves both arrays empty rather than null, so the Length checks in
        /// ShowPicker and UpdateUserData see zero. Example: models {7,"Friend"} and {9,"Ad"} give
        /// ids [7,9] and names ["Friend","Ad"].
        /// </summary>
        public static BaseOFragment NewInstance(List<ReferralModel> lReferralSources)
        {
            var fragment = new SignUpReferralSourceView();
            var arrIds = Array.Empty<int>();
            var arrNames = Array.Empty<string>();
            if (lReferralSources != null)
            {
                arrIds = new int[lReferralSources.Count];
                arrNames = new string[lReferralSources.Count];
                for (var index = 0; index < lReferralSources.Count; index++)
                {
                    arrIds[index] = lReferralSources[index].Id;
                    arrNames[index] = lReferralSources[index].Name;
                }
            }

            referralSourceIds = arrIds;
            referralSourceNames = arrNames;
            return fragment;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            activity = (RegisterView)context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            analyticsService.LogScreen("SignupReferral");

            // Landscape is requested on every device, while the layout below still depends on the
            // idiom.
            activity.RequestedOrientation = ScreenOrientation.Landscape;

            // Both layouts must define every id looked up in OnViewCreated, or the casts and later
            // handler wiring fail.
            if (DeviceInfo.Idiom == DeviceIdiom.TV)
            {
                return inflater.Inflate(Resource.Layout.SignUpReferralSourceTV, container, false);
            }
            else
            {
                return inflater.Inflate(Resource.Layout.SignUpReferralSource, container, false);
            }
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            tvTitle = (TextView)view.FindViewById(Resource.Id.tvTitle);
            rlReferralSources = (RelativeLayout)view.FindViewById(Resource.Id.rlReferralSources);
            tvReferralSources = (TextView)view.FindViewById(Resource.Id.tvReferralSources);
            btn_previous = (Button)view.FindViewById(Resource.Id.btn_previous);
            btn_save = (Button)view.FindViewById(Resource.Id.btn_save);
            ll_logout = (LinearLayout)view.FindViewById(Resource.Id.ll_logout);
            et_phone = (EditText)view.FindViewById(Resource.Id.et_phone);

            // Gives initial focus to the referral row, whose FocusChange handler dims its
            // background while it is focused.
            rlReferralSources.RequestFocus();
            SetEventHandlers();
            SetTypefaces();
            // PopulateUi runs before CheckFormValidState so that isReferralSourceValid already
            // reflects a saved referral choice.
            PopulateUi();
            CheckFormValidState();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            activity = null;
        }

        /// <summary>
        /// Handlers are removed here, not when the view is destroyed. RemoveEventHandlers guards
        /// against the view never having been created.
        /// </summary>
        public override void OnDestroy()
        {
            RemoveEventHandlers();
            base.OnDestroy();
        }

        private void RlReferralSources_Click(object sender, EventArgs e) => ShowPicker();

        /// <summary>
        /// picker.Value is the picker index, kept as prevSelection. UpdateUserData writes the
        /// matching id, then PopulateUi maps that id back to an index and shows its name. Example:
        /// picking index 1 of ids [7,9] stores 9 and the label "Ad". PopulateUi also copies the
        /// phone back from the view model, which UpdateUserData has just set from the field.
        /// </summary>
        private void Dialog_OkAction(object sender, DialogClickEventArgs e)
        {
            prevSelection = picker.Value;
            UpdateUserData();
            PopulateUi();
            isReferralSourceValid = true;
            CheckFormValidState();
        }

        private void Dialog_CancelAction(object sender, DialogClickEventArgs e) => alertDialog?.Cancel();

        /// <summary>
        /// The activity is copied into registerView before the await. If OnDetach clears the field
        /// during the update, the loading dialog can still be dismissed through the copy.
        /// </summary>
        private async void BtnSave_Click(object sender, EventArgs e)
        {
            analyticsService.LogClick("SignupContinueBtn(SignupReferral)", null);
            UpdateUserData();
            var registerView = activity;
            PopupHelper.ShowLoadingDialog(registerView, "Loading");
            await registerView.viewModel.UpdateMissingProfilePropertiesAsync();
            if (activity == null)
            {
                PopupHelper.DismissLoadingDialog(registerView);
                return;
            }
            // An error leaves the user on this step with a toast, and success moves to the
            // dashboard. In both cases the loading dialog is dismissed afterward.
            if (activity.viewModel.HasException)
            {
                Toast.MakeText(activity, GetString(Resource.String.signuperror), ToastLength.Long).Show();
            }
            else
            {
                activity.GoTo(SignUpViews.DashBoard);
            }
            PopupHelper.DismissLoadingDialog(activity);
        }

        public async void LlLogout_Click(object sender, EventArgs e)
        {
            await activity.viewModel.Logout();
        }

        private void BtnPrevious_Click(object sender, EventArgs e)
        {
            // Pops the previous sign-up step back synchronously instead of queueing the
            // transaction.
            activity.SupportFragmentManager.PopBackStackImmediate();

        }
        private void SetTypefaces() { }
        private void SetEventHandlers()
        {
            rlReferralSources.Click += RlReferralSources_Click;
            rlReferralSources.FocusChange += RlReferralSources_FocusChange;
            btn_previous.Click += BtnPrevious_Click;
            btn_save.Click += BtnSave_Click;
            ll_logout.Click += LlLogout_Click;

            et_phone.AfterTextChanged += EtPhone_AfterTextChanged;
        }



        /// <summary>
        /// The null check skips unhooking when OnViewCreated never ran and the view fields were
        /// never assigned.
        /// </summary>
        private void RemoveEventHandlers()
        {
            if (rlReferralSources != null)
            {
                rlReferralSources.Click -= RlReferralSources_Click;
                rlReferralSources.FocusChange -= RlReferralSources_FocusChange;
                btn_previous.Click -= BtnPrevious_Click;
                btn_save.Click -= BtnSave_Click;
                ll_logout.Click -= LlLogout_Click;

                et_phone.AfterTextChanged -= EtPhone_AfterTextChanged;
            }
        }

        private void EtPhone_AfterTextChanged(object sender, global::Android.Text.AfterTextChangedEventArgs e)
        {
            // Every keystroke also writes the referral id when any referral sources exist.
            UpdateUserData();
        }

        private void CheckFormValidState()
        {
            var isValid = false;

            if (isReferralSourceValid)
                isValid = true;
        }

        /// <summary>
        /// With no names, only a toast appears. Otherwise a non-cancelable dialog opens, so only OK
        /// or CANCEL closes it. The picker is looked up after Show(), once the inflated view is
        /// part of the dialog.
        /// </summary>
        private void ShowPicker()
        {
            if (referralSourceNames == null || referralSourceNames.Length == 0)
            {
                Toast.MakeText(activity, GetString(Resource.String.signuperrorreferral), ToastLength.Long).Show();
            }
            else
            {
                var inflater = (LayoutInflater)activity.GetSystemService(Context.LayoutInflaterService);
                var builder = new AlertDialog.Builder(activity);
                builder.SetTitle(Resource.String.txt_u_referralsource);
                builder.SetView(inflater.Inflate(Resource.Layout.APickerView, null));
                builder.SetCancelable(false);
                builder.SetPositiveButton("OK", Dialog_OkAction);
                builder.SetNegativeButton("CANCEL", Dialog_CancelAction);
                alertDialog = builder.Create();
                alertDialog.Show();
                // Finds the platform's own dialog title view by its framework id name, so the
                // title can be centered.
                var titleView = alertDialog.FindViewById<TextView>(Resources.GetIdentifier("alertTitle", "id", "android"));
                titleView.Gravity = GravityFlags.Center;
                picker = (NumberPicker)alertDialog.FindViewById(Resource.Id.numberPicker);
                picker.MinValue = 0;
                // The range spans every name, so SetDisplayedValues gets exactly MaxValue -
                // MinValue + 1 entries. For example, three names give the range 0..2.
                picker.MaxValue = referralSourceNames.Length - 1;
                picker.Value = prevSelection;
                picker.SetDisplayedValues(referralSourceNames);
                // Blocking descendant focus stops the picker's inner text field from taking focus
                // and opening the keyboard.
                picker.DescendantFocusability = DescendantFocusability.BlockDescendants;
            }
        }
        /// <summary>
        /// The referral id is written only when sources exist, and prevSelection must be a valid
        /// index into referralSourceIds. The phone is copied on every call.
        /// </summary>
        private void UpdateUserData()
        {
            if (referralSourceIds.Length > 0)
            {
                SessionContext.RegisterModel.ReferralId = referralSourceIds[prevSelection];

                activity.viewModel.UserProfileMissingProperties.ReferralId = referralSourceIds[prevSelection];
            }
            activity.viewModel.UserProfileMissingProperties.Phone = et_phone.Text;

        }
        /// <summary>
        /// A ReferralId above -1 counts as a saved choice. The loop keeps the last matching index.
        /// If no id matches, prevSelection keeps its old value and that name is shown.
        /// </summary>
        private void PopulateUi()
        {
            if (SessionContext.RegisterModel.ReferralId > -1)
            {
                for (var index = 0; index < referralSourceIds.Length; index++)
                {
                    if (referralSourceIds[index] == SessionContext.RegisterModel.ReferralId)
                    {
                        prevSelection = index;
                    }
                }

                tvReferralSources.Text = referralSourceNames[prevSelection];
                isReferralSourceValid = true;

                et_phone.Text = activity.viewModel.UserProfileMissingProperties.Phone;
              
              

            }

        }

        /// <summary>
        /// Alpha runs from 0 to 255, so a focused row is drawn at roughly 40% opacity and an
        /// unfocused one at full opacity.
        /// </summary>
        private void RlReferralSources_FocusChange(object sender, View.FocusChangeEventArgs e)
        {
            if (!(sender is View view)) return;
            view.Background.Alpha = view.IsFocused ? 100 : 255;
        }
    }
}
