/*
 * Lets the user enter a height in feet and inches or in meters and centimeters during registration
 * and stores it on SessionContext.RegisterModel. On creation the stored unit and parts are shown.
 * A tap on the measurement area opens a dialog with three NumberPickers for the first part, the
 * second part and the unit. Confirming copies the picker values into the npPrev fields, which hold
 * what is later saved, and unit switches restyle the labels and, when the user triggers them,
 * reset the values to zero. Continue is enabled only when ValidateHeight accepts the height;
 * UpdateUserData then writes it and the activity moves to the weight step.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Fragment.App;
using FenveTro.MVVM;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    [MvvmCross.Platforms.Android.Presenters.Attributes.MvxFragmentPresentationAttribute(ViewModelType = typeof(BaseViewModel))]
    public class SignUpHeightView : BaseOFragment
    {
        /// <summary>
        /// Index order matters: 0 is imperial and 1 is metric, matching the unit picker's values
        /// and npPrevMeasurement2Value.
        /// </summary>
        readonly string[] lengthUnits = new string[] { "ft/in", "m/cm" };
        /// <summary>
        /// isCurrentUnitImperial is the unit the screen is styled for, and the one that saving and
        /// the dialog ranges use; isImperial is a working flag that several methods overwrite from
        /// the model or from the tapped control.
        /// </summary>
        bool isCurrentUnitImperial = true;
        bool isImperial = true;
        readonly Color colorActiveWhite = new Color(ContextCompat.GetColor(Application.Context, Resource.Color.white));
        readonly Color colorPassive = new Color(ContextCompat.GetColor(Application.Context, Resource.Color.gray));
        readonly Color colorTvMeasurementActive = new Color(ContextCompat.GetColor(Application.Context, Resource.Color.gray));
        readonly Color colorTvMeasurementPassive = new Color(ContextCompat.GetColor(Application.Context, Resource.Color.gray_light));


        /// <summary>
        /// Inclusive picker bounds per unit are feet 0–9 and inches 0–11, or meters 0–2 and
        /// centimeters 0–99; because every minimum is 0, a picker's value equals both its number
        /// and its index in the display lists.
        /// </summary>
        readonly int picker0MaxImperial = 9;
        readonly int picker1MaxImperial = 11;
        readonly int picker0MaxMetric = 2;
        readonly int picker1MaxMetric = 99;
        readonly int picker0MinImperial = 0;
        readonly int picker1MinImperial = 0;
        readonly int picker0MinMetric = 0;
        readonly int picker1MinMetric = 0;

        RegisterView activity;
        LinearLayout llMeasurementContainer;
        TextView tvTitle;
        TextView tvTitleSmall;
        TextView tvMeasurement0;
        TextView tvMeasurement1;
        TextView tvSwitchImperial;
        TextView tvSwitchMetric;
        TextView tvTitleUnit0;
        TextView tvTitleUnit1;
        TextView tvMeasurement0Symbol;
        TextView tvMeasurement1Symbol;
        Button btnContinue;
        ImageView ivBack;

        AlertDialog alertDialog;
        NumberPicker numberPicker0;
        NumberPicker numberPicker1;
        NumberPicker numberPicker2;
        RelativeLayout rlBtnSwitchImperial;
        RelativeLayout rlBtnSwitchMetric;

        /// <summary>
        /// Last confirmed values of the three pickers; they seed the dialog when it reopens and are
        /// what UpdateUserData converts and stores.
        /// </summary>
        int npPrevMeasurement0Value;
        int npPrevMeasurement1Value;
        int npPrevMeasurement2Value;

        bool isHeightValid;
        /// <summary>
        /// While true, RlBtnSwitch_Click restyles for the unit without resetting the entered values
        /// and without skipping an unchanged unit; callers raise it around PerformClick and clear
        /// it right after.
        /// </summary>
        bool doNotUpdateMeasurement;

        List<string> arrDisplayValues0;
        List<string> arrDisplayValues1;
        int maxValPicker0;
        int maxValPicker1;
        int minValPicker0;
        int minValPicker1;

        public static BaseOFragment NewInstance()
        {
            var fragment = new SignUpHeightView();
            return fragment;
        }

        public override void OnAttach(Context context)
        {
            base.OnAttach(context);
            // The host must be a RegisterView, or this cast throws; the reference is cleared again
            // in OnDetach.
            activity = (RegisterView)context;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            analyticsService.LogScreen("SignupHeight");
            // Puts the activity in landscape, letting the sensor choose between the two landscape
            // sides.
            activity.RequestedOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape;
            return inflater.Inflate(Resource.Layout.fragment_sign_up_height, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            tvTitle = (TextView)view.FindViewById(Resource.Id.tv_title);
            tvTitleSmall = (TextView)view.FindViewById(Resource.Id.tv_title_small);

            llMeasurementContainer = (LinearLayout)view.FindViewById(Resource.Id.ll_measurement_container);
            tvMeasurement0 = (TextView)view.FindViewById(Resource.Id.tv_measurement0);
            tvMeasurement1 = (TextView)view.FindViewById(Resource.Id.tv_measurement1);
            btnContinue = (Button)view.FindViewById(Resource.Id.btn_continue);
            ivBack = (ImageView)view.FindViewById(Resource.Id.iv_back);
            rlBtnSwitchImperial = (RelativeLayout)view.FindViewById(Resource.Id.rl_btn_switch_imperial);
            rlBtnSwitchMetric = (RelativeLayout)view.FindViewById(Resource.Id.rl_btn_switch_metric);
            tvSwitchImperial = (TextView)view.FindViewById(Resource.Id.tv_switch_imperial);
            tvSwitchMetric = (TextView)view.FindViewById(Resource.Id.tv_switch_metric);
            tvTitleUnit0 = (TextView)view.FindViewById(Resource.Id.tv_title_unit0);
            tvTitleUnit1 = (TextView)view.FindViewById(Resource.Id.tv_title_unit1);
            tvMeasurement0Symbol = (TextView)view.FindViewById(Resource.Id.tv_measurement0_symbol);
            tvMeasurement1Symbol = (TextView)view.FindViewById(Resource.Id.tv_measurement1_symbol);

            // Continue starts disabled; PopulateUi re-enables it if the stored height already
            // passes validation.
            btnContinue.Enabled = false;
            isImperial = !SessionContext.RegisterModel.IsHeightMetric;
            // Handlers must be attached before PopulateUi, because its PerformClick on a switch
            // button styles the screen only through RlBtnSwitch_Click; the display lists must also
            // exist before PopulateUi scans them.
            SetEventHandlers();
            SetTypefaces();
            CalculatePickerDisplayValues();
            PopulateUi();
        }

        public override void OnDetach()
        {
            base.OnDetach();
            activity = null;
        }

        public override void OnDestroy()
        {
            // RemoveEventHandlers does nothing when the views were never looked up.
            RemoveEventHandlers();
            base.OnDestroy();
        }

        void LlMeasurementContainer_Click(object sender, EventArgs e)
        {
            ShowMeasurementPicker();
        }

        void BtnContinue_Click(object sender, EventArgs e)
        {
            analyticsService.LogClick("SignupContinueBtn(SignupHeight)", null);
            // Data is written before navigating so the weight step sees the updated model and
            // profile height.
            UpdateUserData();
            activity.GoTo(Support.SignUpViews.Weight);
        }

        void Dialog_OkAction(object sender, DialogClickEventArgs e)
        {
            // Confirmed picker values replace the previous ones; Cancel leaves them untouched.
            npPrevMeasurement0Value = numberPicker0.Value;
            npPrevMeasurement1Value = numberPicker1.Value;
            npPrevMeasurement2Value = numberPicker2.Value;
            var val0 = npPrevMeasurement0Value;
            var val1 = npPrevMeasurement1Value;
            var unit = lengthUnits[npPrevMeasurement2Value];

            tvMeasurement0.Text = " " + val0 + " ";
            tvMeasurement1.Text = " " + val1 + " ";

            // A unit different from the current one is applied by clicking its switch button with
            // the flag raised, so the values just written above are not reset to zero.
            doNotUpdateMeasurement = true;
            if (unit.Equals(lengthUnits[0]) && !isCurrentUnitImperial)
            {
                rlBtnSwitchImperial.PerformClick();
            }
            else if (unit.Equals(lengthUnits[1]) && isCurrentUnitImperial)
            {
                rlBtnSwitchMetric.PerformClick();
            }
            doNotUpdateMeasurement = false;

            ValidateHeight();
            CheckFormValidState();
        }

        void Dialog_CancelAction(object sender, DialogClickEventArgs e)
        {
            // The npPrev values stay as they were, so the next opening shows the last confirmed
            // height.
            alertDialog.Cancel();
        }

        void IvBack_Click(object sender, EventArgs e)
        {
            activity.SupportFragmentManager.PopBackStackImmediate();
        }

        void NumberPicker2_ValueChanged(object sender, NumberPicker.ValueChangeEventArgs e)
        {
            // Unit index 0 is ft/in. The model flag is written first because
            // CalculatePickerDisplayValues reads the unit from the model, not from isImperial.
            isImperial = e.NewVal == 0;
            SessionContext.RegisterModel.IsHeightMetric = !isImperial;
            // Both maximums drop to 0 before the new label arrays are set, because a
            // NumberPicker's range must fit its displayed values; for example, when switching to
            // metric, the first picker's old maximum of 9 would exceed the 3 metric labels.
            numberPicker0.MaxValue = 0;
            numberPicker1.MaxValue = 0;
            CalculatePickerDisplayValues();
            numberPicker0.SetDisplayedValues(arrDisplayValues0.ToArray());
            numberPicker1.SetDisplayedValues(arrDisplayValues1.ToArray());
            numberPicker0.MaxValue = maxValPicker0;
            numberPicker1.MaxValue = maxValPicker1;
            // Values restart at 0 in the new unit; nothing is converted.
            numberPicker0.Value = 0;
            numberPicker1.Value = 0;
        }

        void RlBtnSwitch_Click(object sender, EventArgs e)
        {
            // Takes the unit from the tapped button, styles the UI for it, then flips isImperial.
            isImperial = sender == rlBtnSwitchImperial || sender == tvSwitchImperial;
            // A user tap on the unit already shown does nothing. A forced call passes even then,
            // which lets the first PopulateUi styling take effect.
            if (!doNotUpdateMeasurement && isImperial == isCurrentUnitImperial)
                return;
            var isPrevUnitImperial = isImperial;
            // Only a user-driven switch discards the entered height: both parts go to 0, and
            // Continue stays disabled until a new value is confirmed.
            if (!doNotUpdateMeasurement)
            {
                npPrevMeasurement0Value = 0;
                npPrevMeasurement1Value = 0;
                tvMeasurement0.Text = " 0 ";
                tvMeasurement1.Text = " 0 ";
                tvMeasurement0.SetTextColor(Color.White);
                tvMeasurement1.SetTextColor(Color.White);
                btnContinue.Enabled = false;
            }

            // Keeps the dialog's unit picker opening on the unit now shown.
            npPrevMeasurement2Value = isImperial ? 0 : 1;

            rlBtnSwitchImperial.SetBackgroundResource(isImperial ? Resource.Drawable.rounded_rectangle_selected : Resource.Drawable.rounded_rectangle);
            rlBtnSwitchMetric.SetBackgroundResource(isImperial ? Resource.Drawable.rounded_rectangle : Resource.Drawable.rounded_rectangle_selected);
            tvSwitchImperial.SetTextColor(isImperial ? colorActiveWhite : colorPassive);
            tvSwitchMetric.SetTextColor(isImperial ? colorPassive : colorActiveWhite);
            // Each switch button holds a child tagged iv_icon, which is visible only on the
            // selected button.
            rlBtnSwitchImperial.FindViewWithTag("iv_icon").Visibility = isImperial ? ViewStates.Visible : ViewStates.Gone;
            rlBtnSwitchMetric.FindViewWithTag("iv_icon").Visibility = isImperial ? ViewStates.Gone : ViewStates.Visible;

            tvTitleUnit0.Text = isImperial ? " feet " : " meters ";
            tvTitleUnit1.Text = isImperial ? " inches " : " centimeters ";
            // Feet and inches get ' and '' marks after the numbers; metric shows none.
            tvMeasurement0Symbol.Text = isImperial ? "' " : "";
            tvMeasurement1Symbol.Text = isImperial ? "'' " : "";

            // isCurrentUnitImperial is assigned only here and in PopulateUi.
            isCurrentUnitImperial = isImperial;
            isImperial = !isPrevUnitImperial;
        }

        void SetTypefaces()
        {
            // All labels share Session.FontAvenirBlack and differ only in style.
            tvTitle.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Bold);
            tvTitleSmall.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Normal);
            tvMeasurement0.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.BoldItalic);
            tvMeasurement1.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.BoldItalic);
            tvSwitchImperial.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Normal);
            tvSwitchMetric.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Normal);
            tvTitleUnit0.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Italic);
            tvTitleUnit1.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.Italic);
            tvMeasurement0Symbol.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.BoldItalic);
            tvMeasurement1Symbol.SetTypeface(Session.FontAvenirBlack, global::Android.Graphics.TypefaceStyle.BoldItalic);
        }

        void RemoveEventHandlers()
        {
            // The views are found in OnViewCreated; if it never ran, the fields are null and there
            // is nothing to detach.
            if (llMeasurementContainer != null)
            {
                llMeasurementContainer.Click -= LlMeasurementContainer_Click;
                btnContinue.Click -= BtnContinue_Click;
                ivBack.Click -= IvBack_Click;
                rlBtnSwitchImperial.Click -= RlBtnSwitch_Click;
                rlBtnSwitchMetric.Click -= RlBtnSwitch_Click;
                tvSwitchImperial.Click -= RlBtnSwitch_Click;
                tvSwitchMetric.Click -= RlBtnSwitch_Click;
            }
        }

        void SetEventHandlers()
        {
            llMeasurementContainer.Click += LlMeasurementContainer_Click;
            btnContinue.Click += BtnContinue_Click;
            ivBack.Click += IvBack_Click;
            // The container and the label of each switch both call the same handler, which tells
            // the unit apart by sender.
            rlBtnSwitchImperial.Click += RlBtnSwitch_Click;
            rlBtnSwitchMetric.Click += RlBtnSwitch_Click;
            tvSwitchImperial.Click += RlBtnSwitch_Click;
            tvSwitchMetric.Click += RlBtnSwitch_Click;
        }

        void CheckFormValidState()
        {
            // Height is the only field checked on this screen.
            var isFormValid = isHeightValid;
            btnContinue.Enabled = isFormValid;
        }

        void ShowMeasurementPicker()
        {
            var layoutInflater = activity.GetSystemService(Context.LayoutInflaterService) as LayoutInflater;
            var builder = new AlertDialog.Builder(activity);
            builder.SetTitle("ENTER HEIGHT");
            // measurement_dialog supplies the three pickers and its own OK and Cancel buttons.
            builder.SetView(layoutInflater.Inflate(Resource.Layout.measurement_dialog, null));
            // On devices other than TVs, the dialog uses the standard OK and CANCEL buttons and
            // can be closed only through them; the layout's own buttons are hidden below.
            if (Microsoft.Maui.Devices.DeviceInfo.Idiom != Microsoft.Maui.Devices.DeviceIdiom.TV)
            {
                builder.SetCancelable(false);
                builder.SetPositiveButton("OK", Dialog_OkAction);
                builder.SetNegativeButton("CANCEL", Dialog_CancelAction);
            }
            alertDialog = builder.Create();
            // The dialog is shown before its child views are looked up, because its content is
            // created when it is shown.
            alertDialog.Show();

            var btnOk = alertDialog.FindViewById(Resource.Id.btn_ok);
            var btnCancel = alertDialog.FindViewById(Resource.Id.btn_cancel);

            // TV dialogs have no standard buttons, so the layout's buttons run the same actions
            // and then dismiss and dispose the dialog; a new dialog is built on every opening, so
            // these handlers do not pile up.
            if (Microsoft.Maui.Devices.DeviceInfo.Idiom == Microsoft.Maui.Devices.DeviceIdiom.TV)
            {
                btnOk.Click += (object sender, EventArgs e) =>
                {
                    Dialog_OkAction(null, null);
                    alertDialog?.Dismiss();
                    alertDialog?.Dispose();
                };

                btnCancel.Click += (object sender, EventArgs e) =>
                {
                    Dialog_CancelAction(null, null);
                    alertDialog?.Dismiss();
                    alertDialog?.Dispose();
                };
            }
            else
            {
                btnOk.Visibility = ViewStates.Gone;
                btnCancel.Visibility = ViewStates.Gone;
            }

            // Centers the title by finding the platform's own alertTitle view.
            var twTitle = alertDialog.FindViewById<TextView>(Resources.GetIdentifier("alertTitle", "id", "android"));
            twTitle.Gravity = GravityFlags.Center;

            // Reload the saved height only if nothing is confirmed yet and a non-zero first part
            // was stored. If a stored value fails to parse, both parts fall back to 0.
            try
            {
                if (npPrevMeasurement0Value == 0 && int.Parse(SessionContext.RegisterModel.HeightMeterFeetPart) != 0)
                {
                    npPrevMeasurement0Value = int.Parse(SessionContext.RegisterModel.HeightMeterFeetPart);
                    npPrevMeasurement1Value = int.Parse(SessionContext.RegisterModel.HeightCmInchPart);
                }
            }
            catch (Exception)
            {
                npPrevMeasurement0Value = npPrevMeasurement1Value = 0;
            }

            numberPicker0 = (NumberPicker)alertDialog.FindViewById(Resource.Id.numberPicker0);
            // Ranges and labels follow the unit currently shown: imperial gives 0–9 labelled "0 '"
            // to "9 '", and metric gives 0–2 labelled "0 m" to "2 m".
            numberPicker0.MaxValue = isCurrentUnitImperial ? picker0MaxImperial : picker0MaxMetric;
            numberPicker0.MinValue = isCurrentUnitImperial ? picker0MinImperial : picker0MinMetric;
            var arrValues0 = new List<string>();
            for (int i = numberPicker0.MinValue; i <= numberPicker0.MaxValue; i++)
            {
                arrValues0.Add(i + (isCurrentUnitImperial ? " '" : " m"));
            }
            numberPicker0.SetDisplayedValues(arrValues0.ToArray());
            numberPicker0.Value = npPrevMeasurement0Value;

            numberPicker1 = (NumberPicker)alertDialog.FindViewById(Resource.Id.numberPicker1);
            numberPicker1.MaxValue = isCurrentUnitImperial ? picker1MaxImperial : picker1MaxMetric;
            numberPicker1.MinValue = isCurrentUnitImperial ? picker1MinImperial : picker1MinMetric;
            var arrValues1 = new List<string>();
            for (int i = numberPicker1.MinValue; i <= numberPicker1.MaxValue; i++)
            {
                arrValues1.Add(i + (isCurrentUnitImperial ? " ''" : " cm"));
            }
            numberPicker1.SetDisplayedValues(arrValues1.ToArray());
            numberPicker1.Value = npPrevMeasurement1Value;

            numberPicker2 = (NumberPicker)alertDialog.FindViewById(Resource.Id.numberPicker2);
            // Two entries, 0 for ft/in and 1 for m/cm, opening on the last confirmed unit.
            numberPicker2.MaxValue = lengthUnits.Length - 1;
            numberPicker2.MinValue = 0;
            numberPicker2.SetDisplayedValues(lengthUnits);
            numberPicker2.Value = npPrevMeasurement2Value;

            // Keeps the pickers' inner text fields from taking focus, so values are chosen by
            // scrolling rather than typed.
            numberPicker0.DescendantFocusability = DescendantFocusability.BlockDescendants;
            numberPicker1.DescendantFocusability = DescendantFocusability.BlockDescendants;
            numberPicker2.DescendantFocusability = DescendantFocusability.BlockDescendants;

            // Removing before adding keeps exactly one subscription to NumberPicker2_ValueChanged.
            numberPicker2.ValueChanged -= NumberPicker2_ValueChanged;
            numberPicker2.ValueChanged += NumberPicker2_ValueChanged;
        }

        void ValidateHeight()
        {
            // A height is valid when the first part is above 1, or is at least 1 with a non-zero
            // second part: 1 ft 0 in and 0 m 99 cm fail, while 1 ft 1 in and 2 m 0 cm pass. The
            // pickers are read once the dialog has been opened.
            if (numberPicker0 != null)
                isHeightValid = (numberPicker0?.Value > 1) || (numberPicker0?.Value > 0 && numberPicker1?.Value > 0);
            else
            {
                // Without a dialog, the displayed texts are parsed instead. Surrounding spaces, as
                // in " 5 ", still parse, but a text with no number, such as one built from a
                // missing stored part, counts as invalid.
                try
                {
                    isHeightValid = (int.Parse(tvMeasurement0.Text) > 1) || (int.Parse(tvMeasurement0.Text) > 0 && int.Parse(tvMeasurement1.Text) > 0);
                }
                catch
                {
                    isHeightValid = false;
                }
            }
            tvMeasurement0.SetTextColor(Color.White);
            tvMeasurement1.SetTextColor(Color.White);
        }

        void CalculatePickerDisplayValues()
        {
            // Reads the unit from the model, not from isCurrentUnitImperial, so the model flag
            // must be current before this is called.
            isImperial = !SessionContext.RegisterModel.IsHeightMetric;

            maxValPicker0 = isImperial ? picker0MaxImperial : picker0MaxMetric;
            maxValPicker1 = isImperial ? picker1MaxImperial : picker1MaxMetric;
            minValPicker0 = isImperial ? picker0MinImperial : picker0MinMetric;
            minValPicker1 = isImperial ? picker1MinImperial : picker1MinMetric;

            // Builds a label for every value in range: imperial yields 10 entries "0 '"…"9 '" and
            // 12 entries "0 ''"…"11 ''", while metric yields 3 and 100.
            arrDisplayValues0 = new List<string>();
            arrDisplayValues1 = new List<string>();
            for (int i = minValPicker0; i <= maxValPicker0; i++)
            {
                arrDisplayValues0.Add(i + (isImperial ? " '" : " m"));
            }
            for (int i = minValPicker1; i <= maxValPicker1; i++)
            {
                arrDisplayValues1.Add(i + (isImperial ? " ''" : " cm"));
            }
        }

        void UpdateUserData()
        {
            // Height is stored as one number in the smaller unit: 5 ft 10 in becomes 5*12+10 = 70,
            // and 1 m 75 cm becomes 1*100+75 = 175.
            var convertedHeight = isCurrentUnitImperial ? Convert.ToInt32((npPrevMeasurement0Value * 12 + npPrevMeasurement1Value)) : Convert.ToInt32((npPrevMeasurement0Value * 100 + npPrevMeasurement1Value));
            SessionContext.RegisterModel.IsHeightMetric = !isCurrentUnitImperial;
            // A zero first part keeps the stored parts as they are.
            SessionContext.RegisterModel.HeightMeterFeetPart = npPrevMeasurement0Value > 0 ? npPrevMeasurement0Value.ToString() : SessionContext.RegisterModel.HeightMeterFeetPart;
            SessionContext.RegisterModel.HeightCmInchPart = npPrevMeasurement0Value > 0 ? npPrevMeasurement1Value.ToString() : SessionContext.RegisterModel.HeightCmInchPart;
            // With a zero first part and pickers already created, the stored parts are pushed back
            // into the pickers and the npPrev fields, so all of them agree with the saved parts.
            if (npPrevMeasurement0Value == 0 && numberPicker0 != null && numberPicker1 != null)
            {
                numberPicker0.Value = int.Parse(SessionContext.RegisterModel.HeightMeterFeetPart);
                numberPicker1.Value = int.Parse(SessionContext.RegisterModel.HeightCmInchPart);
                npPrevMeasurement0Value = numberPicker0.Value;
                npPrevMeasurement1Value = numberPicker1.Value;
            }
            // A non-positive conversion leaves the stored Height unchanged; the resulting Height
            // is then copied to the view model's profile.
            SessionContext.RegisterModel.Height = convertedHeight > 0 ? convertedHeight : SessionContext.RegisterModel.Height;
            activity.viewModel.UserProfileMissingProperties.Height = SessionContext.RegisterModel.Height;

            ValidateHeight();
        }

        void PopulateUi()
        {
            // The unit comes from the model; the forced click below then applies its styling even
            // though the unit has not changed.
            isCurrentUnitImperial = !SessionContext.RegisterModel.IsHeightMetric;

            doNotUpdateMeasurement = true;
            if (isCurrentUnitImperial) rlBtnSwitchImperial.PerformClick();
            else rlBtnSwitchMetric.PerformClick();
            doNotUpdateMeasurement = false;

            // Texts are built from the stored parts, for example " 5 " from "5", so ValidateHeight
            // can parse them before any dialog is opened.
            tvMeasurement0.Text = " " + SessionContext.RegisterModel.HeightMeterFeetPart + " ";
            tvMeasurement1.Text = " " + SessionContext.RegisterModel.HeightCmInchPart + " ";
            // Records the index of a display label equal to the stored part as the confirmed
            // value; if no label equals it, the earlier value stays.
            for (int i = 0; i < arrDisplayValues0.Count; i++)
            {
                if (arrDisplayValues0[i] == SessionContext.RegisterModel.HeightMeterFeetPart)
                {
                    npPrevMeasurement0Value = i;
                }
            }
            for (int i = 0; i < arrDisplayValues1.Count; i++)
            {
                if (arrDisplayValues1[i] == SessionContext.RegisterModel.HeightCmInchPart)
                {
                    npPrevMeasurement1Value = i;
                }
            }
            for (int i = 0; i < lengthUnits.Length; i++)
            {
                if (lengthUnits[i] == SessionContext.RegisterModel.HeightCmInchPart)
                {
                    npPrevMeasurement2Value = i;
                }
            }
            // The unit index is finally taken from the model flag: 1 for metric, 0 for imperial.
            npPrevMeasurement2Value = SessionContext.RegisterModel.IsHeightMetric ? 1 : 0;

            // With no dialog opened yet, validation parses the texts set above.
            ValidateHeight();
            CheckFormValidState();
        }
    }
}
