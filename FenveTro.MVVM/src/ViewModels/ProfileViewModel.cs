using System;
using System.Net.Http;
using System.Threading.Tasks;
using FenveTro.MVVM.Models;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// The signed-in user's profile being edited (UserProfile, loaded when the screen opens) and the birth date
    /// DatePickerFragment picks for it. SaveProfile sends it back; the answer's userdata refreshes SecurityContext. A
    /// failed or refused call sets HasException, with the reason in ErrorBaseMessage.
    /// </summary>
    public class ProfileViewModel : BaseViewModel
    {
        public ProfileModel UserProfile { get; set; }

        public DateTime Birthdate { get; set; }

        public override Task Initialize() => GetProfile();

        /// <summary>Loads UserProfile, its BirthDateStr written as DatePickerFragment writes it (month/day/year).</summary>
        public async Task GetProfile()
        {
            var (status, text) = await CallService(HttpMethod.Get, "api/usermanagement/profile");
            HasException = status != 200;
            if (HasException)
                return;
            UserProfile = JsonBaseConverter.DeserializeObject<ProfileModel>(text);
            Birthdate = UserProfile.Birthdate;
            UserProfile.BirthDateStr = Birthdate.Month + "/" + Birthdate.Day + "/" + Birthdate.Year;
        }

        /// <summary>Saves UserProfile for the signed-in user.</summary>
        public async Task SaveProfile()
        {
            var (status, text) = await CallService(HttpMethod.Post, "api/usermanagement/profile", UserProfile);
            HasException = status != 200;
            ErrorBaseMessage = HasException ? ReasonOf(status, text) : null;
        }
    }
}
