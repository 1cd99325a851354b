/*
 * Drives RegisterViewModel and ChangePasswordViewModel against the back end that TestApp starts,
 * reading outcomes from the view models, SecurityContext, SessionContext and the server's own
 * data. Most tests first sign a user up through TestApp.SignUpAsync, which also logs in, so later
 * view models act as that user. Each test gets its own TestApp, so server data and the static
 * contexts start fresh.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using FenveTro.MVVM;
using FenveTro.MVVM.Model;
using FenveTro.MVVM.Models;
using FenveTro.MVVM.ViewModels;
using Xunit;

namespace FenveTro.Tests
{
    /// <summary>Sign-up, the profile steps after it and the password change against the stand-in back end.</summary>
    public sealed class SignUpTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets a new back end and database
        /// folder, which Dispose removes.
        /// </summary>
        private readonly TestApp app = new TestApp();

        public void Dispose() => app.Dispose();

        /// <summary>
        /// Sends the same unset birth date and gender as TestApp.SignUpAsync; only the name and
        /// email differ.
        /// </summary>
        private static RegisterModel NewRegistration(string email) => new RegisterModel
        {
            FirstName = "Bob", LastName = "Example", Email = email, Password = "secret-1", ConfirmPassword = "secret-1",
            Birthdate = DateTime.MinValue, Gender = -1
        };

        [Fact]
        public async Task SignUp_creates_a_Trial_who_starts_at_the_subscription_step()
        {
            var user = await app.SignUpAsync("ann@example.com", "secret-1");

            // SignUpAsync always registers the name Ann Example, whatever the email.
            Assert.Equal("Ann Example", user.Name);
            Assert.Equal(user.Id, SecurityContext.UserId);
            Assert.Equal("Trial", SecurityContext.UserRoleType);
            Assert.True(SecurityContext.ShouldPurchaseSubscription);
            Assert.True(SecurityContext.ShouldCompleteProfile);
            var step = new RegisterViewModel();
            // A fresh view model loads the subscription step's data as the signed-up Trial would
            // see it.
            await step.GetRegisterBasicData();
            await step.GetProductList((int)SubscriptionPlatform.Android);
            // Exactly one tier must be marked best value, because TestApp.SubscribeAsync buys the
            // first such tier.
            Assert.Single(step.RetrievedSignupTiers, t => t.IsBestValue);
            Assert.NotEmpty(step.RegisterBasicInfoModel.ReferralList);
            Assert.False(string.IsNullOrEmpty(step.PrivacyPolicy));
        }

        [Fact]
        public async Task SignUp_with_a_taken_email_is_refused_with_the_reason()
        {
            await app.SignUpAsync("ann@example.com", "secret-1");
            var register = new RegisterViewModel();

            await register.SendRegistrationInfo(app.Server.Data.SignUp.RecaptchaToken, "android", NewRegistration(" ANN@example.com"));

            Assert.True(register.HasRegisterException);
            Assert.Equal("An account with this e-mail address already exists.", register.ErrorBaseMessage);
        }

        [Fact]
        public async Task SignUp_without_the_reCAPTCHA_token_creates_no_account()
        {
            var register = new RegisterViewModel();
            await register.GetRecaptchaSettings();
            Assert.True(register.RecaptchaInfoModel.IsEnabled);
            Assert.Equal(app.Server.Data.SignUp.RecaptchaSiteKey, register.RecaptchaInfoModel.SiteKey);

            // With an empty reCAPTCHA token the server must refuse before storing any account,
            // which the FindUser check confirms.
            await register.SendRegistrationInfo("", "android", NewRegistration("bob@example.com"));

            Assert.True(register.HasRegisterException);
            Assert.Equal("The reCAPTCHA check failed. Please try again.", register.ErrorBaseMessage);
            Assert.Null(app.Server.Data.Account.FindUser("bob@example.com"));
        }

        [Fact]
        public async Task Completing_the_missing_profile_clears_ShouldCompleteProfile()
        {
            await app.SignUpAsync();
            var register = new RegisterViewModel();
            // The missing-properties model is edited in place on the same view model that then
            // sends it.
            var profile = register.UserProfileMissingProperties;
            profile.BirthDate = new DateTime(1990, 5, 17);
            profile.Weight = 150;
            profile.Height = 67;
            profile.Gender = 1;
            profile.ReferralId = 2;

            await register.UpdateMissingProfilePropertiesAsync();

            Assert.False(register.HasException, register.ErrorBaseMessage);
            Assert.False(SecurityContext.ShouldCompleteProfile);
            // CheckDefaultValues fills SessionContext.RegisterModel, so a fresh registration with
            // unset birth date and gender is put there first. The asserts then expect the saved
            // profile values to be read back into both places.
            SessionContext.RegisterModel = NewRegistration("ann@example.com");
            var again = new RegisterViewModel();
            await again.CheckDefaultValues();
            Assert.Equal(67, again.UserProfileMissingProperties.Height);
            Assert.Equal(new DateTime(1990, 5, 17), SessionContext.RegisterModel.Birthdate);
            Assert.Equal(1, SessionContext.RegisterModel.Gender);
        }

        [Fact]
        public async Task An_incomplete_profile_is_refused_and_still_asked_for()
        {
            await app.SignUpAsync();
            var register = new RegisterViewModel();
            // Only weight and height are given. With the birth date missing, the refusal names it
            // and ShouldCompleteProfile stays set.
            register.UserProfileMissingProperties.Weight = 150;
            register.UserProfileMissingProperties.Height = 67;

            await register.UpdateMissingProfilePropertiesAsync();

            Assert.True(register.HasException);
            Assert.Equal("Please enter your birth date.", register.ErrorBaseMessage);
            Assert.True(SecurityContext.ShouldCompleteProfile);
        }

        [Fact]
        public async Task ChangePassword_with_a_wrong_current_password_is_refused()
        {
            var user = await app.SignUpAsync("ann@example.com", "secret-1");
            var vm = new ChangePasswordViewModel { UserPassword = "wrong-1", NewUserPassword = "better-2", NewPasswordConfirmation = "better-2" };

            // The asserts follow Execute directly, so they rely on the command finishing its call
            // before Execute returns.
            vm.ChangePassword.Execute();

            Assert.False(vm.IsSuccess);
            Assert.True(vm.WrongPassword);
            Assert.Equal("The current password is incorrect.", vm.ErrorBaseMessage);
            // The refused change leaves the stored password as it was.
            Assert.True(user.HasPassword("secret-1"));
        }

        [Fact]
        public async Task ChangePassword_replaces_the_password()
        {
            var user = await app.SignUpAsync("ann@example.com", "secret-1");
            var vm = new ChangePasswordViewModel { UserPassword = "secret-1", NewUserPassword = "better-2", NewPasswordConfirmation = "better-2" };

            vm.ChangePassword.Execute();

            Assert.True(vm.IsSuccess);
            Assert.True(user.HasPassword("better-2"));
            Assert.False(user.HasPassword("secret-1"));
        }
    }
}
