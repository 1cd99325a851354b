using System.Net.Http;
using MvvmCross.Commands;

namespace FenveTro.MVVM.ViewModels
{
    /// <summary>
    /// Changes the signed-in user's password from UserPassword to NewUserPassword. ChangePassword
    /// blocks until the service answers and sets IsSuccess, or WrongPassword when the current
    /// password was not the user's; the service's reason is left in ErrorBaseMessage.
    /// </summary>
    public class ChangePasswordViewModel : BaseViewModel
    {
        public ChangePasswordViewModel()
        {
            ChangePassword = new MvxCommand(SendChangePassword);
        }

        public string UserPassword { get; set; }

        public string NewUserPassword { get; set; }

        public string NewPasswordConfirmation { get; set; }

        public bool IsSuccess { get; private set; }

        public bool WrongPassword { get; private set; }

        public IMvxCommand ChangePassword { get; }

        private void SendChangePassword()
        {
            var (status, text) = CallService(HttpMethod.Post, "api/usermanagement/changepassword", new
            {
                OldPassword = UserPassword,
                NewPassword = NewUserPassword,
                ConfirmPassword = NewPasswordConfirmation
            }).Result;
            IsSuccess = status == 200;
            WrongPassword = status == 403;
            HasException = status == -1 || status >= 500;
            ErrorBaseMessage = IsSuccess ? null : ReasonOf(status, text);
        }
    }
}
