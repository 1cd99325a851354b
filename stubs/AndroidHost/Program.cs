// The start: runs the app on the stand-in device and reads commands from standard input.
//   dotnet run --project stubs/AndroidHost [server-url] [link]
// Without a server URL the back end stand-in (stubs/Server) runs in-process on a free 127.0.0.1 port. A link (any other
// URI, e.g. fenvetro://fenvetronow/priveren) starts the launcher with it as the intent's data, as a deep link does.
// The device folder (files, database) is ~/.fenvetro-device unless FENVETRO_DEVICE names another.
using System;
using System.IO;
using System.Linq;
using FenveTro.MVVM.Services;
using StubServer;

namespace AndroidHost
{
    public static class Program
    {
        /// <summary>Points the app's service URLs at the back end with this root URL.</summary>
        public static void UseServer(string url)
        {
            var root = url.TrimEnd('/');
            ServicesConfiguration.RootUrl = root + "/";
            ServicesConfiguration.ServiceUrlBase = root + "/svc/";
            ServicesConfiguration.VideoImagesBaseUrl = root + "/admin";
            ServicesConfiguration.SignupBaseUrl = root + "/account";
            ServicesConfiguration.CDNBaseUrl = root + "/cdn/";
        }

        public static int Main(string[] args)
        {
            var url = args.FirstOrDefault(a => a.StartsWith("http://") || a.StartsWith("https://"));
            var link = args.FirstOrDefault(a => a != url);
            using var server = url != null ? null : BackEnd.Start();
            UseServer(server?.Url ?? url);
            if (server != null)
                Console.WriteLine("back end: " + server.Url);
            var folder = Environment.GetEnvironmentVariable("FENVETRO_DEVICE")
                ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".fenvetro-device");
            Device device;
            try
            {
                device = Device.Start(folder, link);
            }
            catch (InvalidOperationException e)
            {
                Console.Error.WriteLine("! " + e.Message);
                return 1;
            }
            Console.Write(device.Screen());
            Console.WriteLine("commands: tap ID | tap ID N | tap TEXT | type ID TEXT | enter ID | drag ID FROM TO | key ID KEYCODE | pick FILE | back | quit");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                var parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length == 0)
                    continue;
                try
                {
                    switch (parts[0])
                    {
                        case "quit":
                            return 0;
                        case "back":
                            device.Back();
                            break;
                        case "tap" when parts.Length > 1:
                            device.Tap(line.Trim().Substring(4));
                            break;
                        case "enter" when parts.Length > 1:
                            device.Enter(parts[1]);
                            break;
                        case "drag" when parts.Length > 2 && parts[2].Split(' ') is [var from, var to] && int.TryParse(from, out var f) && int.TryParse(to, out var t):
                            device.Drag(parts[1], f, t);
                            break;
                        case "type" when parts.Length > 1:
                            device.Type(parts[1], parts.Length > 2 ? parts[2] : "");
                            break;
                        case "key" when parts.Length > 2 && Enum.TryParse<Android.Views.Keycode>(parts[2], true, out var key):
                            device.Key(parts[1], key);
                            break;
                        case "pick" when parts.Length > 1:
                            device.DeliverPickedFile(line.Trim().Substring(5));
                            break;
                        default:
                            Console.WriteLine("? " + line);
                            continue;
                    }
                }
                catch (InvalidOperationException e)
                {
                    Console.WriteLine("! " + e.Message);
                }
                Console.Write(device.Screen());
            }
            return 0;
        }
    }
}
