/*
 * Fills the profile form from ProfileViewModel.UserProfile once in OnCreate. On Save it writes the
 * form back into that same object, and SaveProfile then sends it from a worker thread, ending with
 * a toast of the result. Fields that do not parse or have no selection keep the profile's earlier
 * values. The birth date is not copied on Save; its label follows the profile instead.
 */
using System.Linq;
using System.Threading.Tasks;
using Android.Graphics;
using Android.OS;
using FenveTro.Android.Support;
using FenveTro.MVVM.Enums;
using FenveTro.MVVM.ViewModels;

namespace FenveTro.Android.Views
{
    /// <summary>
    /// The settings' profile tab: the signed-in user's profile (ProfileViewModel loaded it when navigating here) to edit,
    /// the birth date picked through DatePickerFragment; Save sends it, "Change password" opens that screen.
    /// </summary>
    [Activity(Label = "DORVEFEN YOGA", ScreenOrientation = global::Android.Content.PM.ScreenOrientation.SensorLandscape)]
    public class ProfileView : BaseOActivity
    {
        private ProfileViewModel viewModel;
        private EditText etFirstName, etLastName, etEmail, etPhone, etNickname, etHeight, etWeight;
        private TextView tvBirthDate;
        private RadioButton rbMale, rbFemale;
        private CheckBox cbMetric;
        private Spinner spFitnessLevel;
        private Button btnChangePassword;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (!((FenveTroApplication)Application).isAppInitialized && !IsFinishing)
            {
                AppRestartHelper.RestartApp(this);
                return;
            }
            SetContentView(Resource.Layout.ProfileView);
            viewModel = (ProfileViewModel)ViewModel;
            btnChangePassword = FindViewById<Button>(Resource.Id.btnChangePassword);
            btnChangePassword.Click += (sender, e) => StartActivity(typeof(ChangePasswordView));
            var profile = viewModel.UserProfile;
            // Change password is wired above this check and Save only at the end, so without a
            // profile Change password still works, while Save stays unwired and its handler never
            // meets the unfound fields.
            if (profile == null)
            {
                ErrorHandling.ShowErrorMessage("Profile", this, false);
                return;
            }

            etFirstName = FindViewById<EditText>(Resource.Id.etFirstName);
            etLastName = FindViewById<EditText>(Resource.Id.etLastName);
            etEmail = FindViewById<EditText>(Resource.Id.etEmail);
            etPhone = FindViewById<EditText>(Resource.Id.etPhone);
            etNickname = FindViewById<EditText>(Resource.Id.etNickname);
            etHeight = FindViewById<EditText>(Resource.Id.etHeight);
            etWeight = FindViewById<EditText>(Resource.Id.etWeight);
            rbMale = FindViewById<RadioButton>(Resource.Id.rbMale);
            rbFemale = FindViewById<RadioButton>(Resource.Id.rbFemale);
            cbMetric = FindViewById<CheckBox>(Resource.Id.cbMetric);
            spFitnessLevel = FindViewById<Spinner>(Resource.Id.spFitnessLevel);
            tvBirthDate = FindViewById<TextView>(Resource.Id.tvBirthDate);

            etFirstName.Text = profile.FirstName;
            etLastName.Text = profile.LastName;
            etEmail.Text = profile.Email;
            etPhone.Text = profile.PhoneNumber;
            etNickname.Text = profile.Nickname;
            etHeight.Text = profile.Height.ToString();
            etWeight.Text = profile.Weight.ToString();
            rbMale.Checked = profile.Gender == GenderType.Male;
            rbFemale.Checked = profile.Gender == GenderType.Female;
            cbMetric.Checked = profile.IsMeasurementMetric;
            spFitnessLevel.Adapter = new ArrayAdapter<string>(this, Resource.Layout.support_simple_spinner_dropdown_item, Resource.Id.text1,
                profile.FitnessLevels.Select(l => l.Name).ToList());
            // FindIndex gives -1 when FitnessLevelId is not in the list, and Math.Max turns that
            // into the first row: with ids 3, 5 and 7, an id of 5 selects row 1 and an id of 9
            // selects row 0.
            spFitnessLevel.SetSelection(Math.Max(0, profile.FitnessLevels.FindIndex(l => l.Id == profile.FitnessLevelId)));
            if (profile.ProfilePic != null)
                FindViewById<ImageView>(Resource.Id.ivProfilePic).SetImageBitmap(BitmapFactory.DecodeByteArray(profile.ProfilePic, 0, profile.ProfilePic.Length));

            // DatePickerFragment writes the picked date into the profile, whose BirthDateStr tells of the change.
            tvBirthDate.Text = profile.BirthDateStr;
            // Any property change on the profile rewrites the label from BirthDateStr, not only a
            // change of the birth date.
            profile.PropertyChanged += (sender, e) => tvBirthDate.Text = profile.BirthDateStr;
            tvBirthDate.Click += (sender, e) => new DatePickerFragment(viewModel).Show(SupportFragmentManager, "datePicker");
            FindViewById<Button>(Resource.Id.btnSave).Click += BtnSave_Click;
        }

        private async void BtnSave_Click(object sender, EventArgs e)
        {
            var profile = viewModel.UserProfile;
            profile.FirstName = etFirstName.Text;
            profile.LastName = etLastName.Text;
            profile.Email = etEmail.Text;
            profile.PhoneNumber = etPhone.Text;
            profile.Nickname = etNickname.Text;
            // A height that is not a whole number, such as "172.5" or an empty field, fails
            // int.TryParse and the earlier height stays; weight goes through double.TryParse the
            // same way.
            profile.Height = int.TryParse(etHeight.Text, out var height) ? height : profile.Height;
            profile.Weight = double.TryParse(etWeight.Text, out var weight) ? weight : profile.Weight;
            // Female is checked first; with neither button checked the earlier gender is kept.
            profile.Gender = rbFemale.Checked ? GenderType.Female : rbMale.Checked ? GenderType.Male : profile.Gender;
            profile.IsMeasurementMetric = cbMetric.Checked;
            // With no row selected SelectedItemPosition is -1, and ElementAtOrDefault gives null
            // for that or any index past the list, so the earlier level id is kept.
            profile.FitnessLevelId = profile.FitnessLevels.ElementAtOrDefault(spFitnessLevel.SelectedItemPosition)?.Id ?? profile.FitnessLevelId;

            PopupHelper.ShowLoadingDialog(this, "Loading");
            await Task.Run(() => viewModel.SaveProfile());
            PopupHelper.DismissLoadingDialog(this);
            // The toast shows the view model's ErrorBaseMessage when SaveProfile flagged
            // HasException, else a fixed success text; the form itself is not reloaded.
            Toast.MakeText(this, viewModel.HasException ? viewModel.ErrorBaseMessage : "Your profile has been saved.", ToastLength.Short).Show();
        }
    }
}
