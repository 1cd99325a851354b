/*
 * Shows a date picker dialog seeded from a profile view model's birthdate or from a passed-in
 * date, and reports the chosen date. With a view model, picking a date writes it into the view
 * model and its user profile; otherwise the OK callback receives it. Cancelling runs the cancel
 * callback when one was given.
 */
using Android.App;
using Android.Content;
using Android.OS;
using AndroidX.Fragment.App;
using System;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    public class DatePickerFragment : AndroidX.Fragment.App.DialogFragment
    {
        private readonly ProfileViewModel profileVM;
        private readonly Action<DateTime> callbackOk;
        private readonly DateTime birthdate;
        private readonly Action callbackCancel;
        public int YearValue { get; set; } = 0;
        public int MonthValue { get; set; } = 0;
        public int DayValue { get; set; } = 0;


        /// <summary>
        /// Here birthdate stays default(DateTime), year 1, so the dialog opens at 1980, month 0,
        /// day 1.
        /// </summary>
        public DatePickerFragment()
        {
        }

        public DatePickerFragment(Action<DateTime> callbackOk, Action callbackCancel, DateTime birthdate)
        {
            this.callbackOk = callbackOk;
            this.callbackCancel = callbackCancel;
            this.birthdate = birthdate;
        }

        public DatePickerFragment(ProfileViewModel vm)
        {
            this.profileVM = vm;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var year = this.birthdate.Year;
            // DatePickerDialog months are zero-based, so March (3) becomes 2.
            var month = this.birthdate.Month - 1;
            var day = this.birthdate.Day;
            // A profile's birthdate overrides the date passed to the constructor.
            if (profileVM != null && profileVM.UserProfile != null)
            {
                year = this.profileVM.UserProfile.Birthdate.Year;
                month = this.profileVM.UserProfile.Birthdate.Month - 1;
                day = this.profileVM.UserProfile.Birthdate.Day;
            }
            // Years before 1930 are replaced by 1980, while month and day are kept.
            var dpd = new DatePickerDialog(Activity, Resource.Style.DDPThemeDatePickerStyle, OnDateSet, year < 1930 ? 1980 : year, month, day);
            dpd.SetTitle(this.GetString(Resource.String.SelectDate));
            return dpd;
        }

        private void OnDateSet(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            if (profileVM != null)
            {
                this.profileVM.Birthdate = e.Date;
                this.profileVM.UserProfile.Birthdate = this.profileVM.Birthdate;
                // Builds an unpadded month/day/year string, e.g. 7/4/1990.
                this.profileVM.UserProfile.BirthDateStr = this.profileVM.Birthdate.Month.ToString() + "/" +
                                                           this.profileVM.Birthdate.Day.ToString() + "/" + this.profileVM.Birthdate.Year.ToString();
            }
            else
            {
                callbackOk?.Invoke(e.Date);
            }
        }

        public override void OnCancel(IDialogInterface dialog)
        {
            base.OnCancel(dialog);
            // With the view-model constructor no cancel callback is set, so nothing runs.
            callbackCancel?.Invoke();
        }
    }
}
