using System;
using AndroidHost;
using FenveTro.MVVM;
using Xunit;
using Xunit.Abstractions;

namespace FenveTro.Tests
{
    [Collection("Host")]
    public sealed class Scratch2
    {
        private readonly HostApp app;
        private readonly ITestOutputHelper output;

        public Scratch2(HostApp app, ITestOutputHelper output)
        {
            this.app = app;
            this.output = output;
        }

        [Fact]
        public async System.Threading.Tasks.Task Maintenance()
        {
            var device = app.Start();
            await app.SignUpAsync("m@example.com", "Secret-123");
            device.Tap("buttonLogin");
            device.Type("etEmail", "m@example.com");
            device.Type("etPassword", "Secret-123");
            app.Server.Data.Server.Maintenance = true;
            device.Tap("btnLogin");
            output.WriteLine(device.Screen());
            device.Tap("btnTryAgain");
            output.WriteLine(device.Screen());
            app.Server.Data.Server.Maintenance = false;
            device.Tap("btnTryAgain");
            output.WriteLine(device.Screen());
            device.Back();
            output.WriteLine(device.Screen());
        }
    }
}
