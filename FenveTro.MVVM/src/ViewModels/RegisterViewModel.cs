using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The sign-up wizard (RegisterView and its steps): the reCAPTCHA settings, creating the account,
    /// and the profile properties asked for once it exists (UserProfileMissingProperties). Tiers,
    /// receipts and the legal texts come from BaseViewModel. HasRegisterException with
    /// ErrorBaseMessage reports a refused or failed registration.
    /// </summary>
    public class RegisterViewModel : BaseViewModel
    {
        private bool hasRegisterException;

        public bool HasRegisterException
        {
            get => hasRegisterException;
            set => SetProperty(ref hasRegisterException, value);
        }

        public RecaptchaInfoModel RecaptchaInfoModel { get; set; } = new RecaptchaInfoModel();

        public UserProfileMissingPropertiesModel UserProfileMissingProperties { get; set; } = new UserProfileMissingPropertiesModel();

        /// <summary>
        /// For a signed-in user, loads the profile properties the service already has into
        /// UserProfileMissingProperties and into the SessionContext.RegisterModel values not chosen
        /// yet (its first name and e-mail, when unset, from SecurityContext), so the steps show them.
        /// Does nothing while no one is signed in.
        /// </summary>
        public async Task CheckDefaultValues()
        {
            if (SecurityContext.AuthCookie == null)
                return;
            var (status, text) = await CallService(HttpMethod.Get, "api/usermanagement/profilemissingproperties");
            HasException = status != 200;
            if (HasException)
                return;
            var known = JsonBaseConverter.DeserializeObject<UserProfileMissingPropertiesModel>(text);
            known.UserId = SecurityContext.UserId;
            UserProfileMissingProperties = known;

            var model = SessionContext.RegisterModel;
            if (model == null)
                return;
            model.FirstName ??= SecurityContext.Name?.Split(' ')[0];
            model.Email ??= SecurityContext.Email;
            if (model.Birthdate == default)
                model.Birthdate = known.BirthDate;
            if (model.Weight == 0)
                model.Weight = known.Weight;
            if (model.Height == 0)
                model.Height = known.Height;
            if (model.Gender < 0)
                model.Gender = known.Gender;
            if (model.ReferralId == 0)
                model.ReferralId = known.ReferralId;
        }

        /// <summary>Loads RecaptchaInfoModel; a failed call sets HasRegisterException and ErrorBaseMessage.</summary>
        public async Task GetRecaptchaSettings()
        {
            var (status, text) = await CallService(HttpMethod.Get, "api/signup/recaptchasettings");
            HasRegisterException = status != 200;
            if (HasRegisterException)
                ErrorBaseMessage = ReasonOf(status, text);
            else
                RecaptchaInfoModel = JsonBaseConverter.DeserializeObject<RecaptchaInfoModel>(text);
        }

        /// <summary>
        /// Creates the account from the model's name, e-mail and password, with the reCAPTCHA token
        /// (recaptchaType "android" or "amazon"). The new user is a Trial who must still purchase a
        /// subscription and complete the profile, and is not signed in yet. A refusal (an e-mail
        /// already taken, a failed reCAPTCHA) sets HasRegisterException with the reason in ErrorBaseMessage.
        /// </summary>
        public async Task SendRegistrationInfo(string recaptchaToken, string recaptchaType, RegisterModel model)
        {
            var (status, text) = await CallService(HttpMethod.Post, "api/signup/register", new
            {
                model.FirstName,
                model.LastName,
                Email = model.Email?.Trim(),
                model.Password,
                model.ConfirmPassword,
                model.ProgramStartDayOffset,
                RecaptchaToken = recaptchaToken,
                RecaptchaType = recaptchaType
            });
            HasRegisterException = status != 200;
            ErrorBaseMessage = HasRegisterException ? ReasonOf(status, text) : null;
        }

        /// <summary>
        /// Saves UserProfileMissingProperties for the signed-in user, in the unit of the weight step
        /// (SessionContext.RegisterModel.IsWeightMetric) while sign-up runs; the answer's userdata then
        /// clears SecurityContext.ShouldCompleteProfile. A refused or failed call sets HasException, with the
        /// reason in ErrorBaseMessage.
        /// </summary>
        public async Task UpdateMissingProfilePropertiesAsync()
        {
            UserProfileMissingProperties.UserId = SecurityContext.UserId;
            if (SessionContext.RegisterModel != null)
                UserProfileMissingProperties.IsMeasurementMetric = SessionContext.RegisterModel.IsWeightMetric;
            var (status, text) = await CallService(HttpMethod.Post, "api/usermanagement/profilemissingproperties", UserProfileMissingProperties);
            HasException = status != 200;
            ErrorBaseMessage = HasException ? ReasonOf(status, text) : null;
        }
    }
}
