using System;
using System.Threading.Tasks;
using AndroidHost;
using Plugin.InAppBilling;
using Xunit;
using Xunit.Abstractions;

namespace FenveTro.Tests
{
    [Collection("Host")]
    public sealed class SignUpScreenTests
    {
        private readonly HostApp app;
        private readonly ITestOutputHelper output;

        public SignUpScreenTests(HostApp app, ITestOutputHelper output)
        {
            this.app = app;
            this.output = output;
        }

        private Device SignUp(string email)
        {
            var device = app.Start();
            device.Tap("buttonStartFreeTrial");
            device.Type("etFirstName", "Ann");
            device.Type("etLastName", "Example");
            device.Type("etEmail", email);
            device.Type("etPassword", "Secret-123");
            device.Type("etConfirmPassword", "Secret-123");
            device.Tap("btnCreateAccount");
            return device;
        }

        [Fact]
        public void Scratch()
        {
            var device = SignUp("paid@example.com");
            output.WriteLine(device.Screen());
            CrossInAppBilling.SetPaidForTests(true);
            device.Tap("btn_startfreetrial");
            output.WriteLine(device.Screen());
            device.Tap("img_calendar");
            output.WriteLine(device.Screen());
            device.Type("date", "1990-05-17");
            output.WriteLine(device.Screen());
            device.Tap("OK");
            output.WriteLine(device.Screen());
            device.Tap("btn_next");
            output.WriteLine(device.Screen());
            device.Type("et_heightfirst", "5");
            device.Type("et_heightsecond", "7");
            device.Type("et_weight", "150");
            output.WriteLine(device.Screen());
            device.Tap("btn_next");
            output.WriteLine(device.Screen());
            device.Tap("Male");
            device.Tap("btn_next");
            output.WriteLine(device.Screen());
            device.Tap("tvReferralSources");
            output.WriteLine(device.Screen());
            device.Type("numberPicker", "2");
            device.Tap("OK");
            output.WriteLine(device.Screen());
            device.Type("et_phone", "555-0100");
            device.Tap("btn_save");
            output.WriteLine(device.Screen());
            foreach (var e in device.Errors) output.WriteLine(e.ToString());
        }
    }
}
