// Runs the app as a user does: the backend stand-in on loopback, and the app started through the launcher
// (the Android head's MainActivity) in a process of its own, driven by the screen's commands on standard input.
using System.Diagnostics;
using jalvoVan.Backend;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace jalvoVan.Tests
{
    public sealed class AppRun : IAsyncDisposable
    {
        readonly WebApplication backend;
        readonly string preferences = Path.Combine(Path.GetTempPath(), "jalvoVan-test-" + Guid.NewGuid().ToString("N") + ".json");

        AppRun(WebApplication backend) { this.backend = backend; }

        // A login (user id, then password, then the notification permission), waiting for the replies.
        public static string[] LogInAs(string user, string password) =>
            new[] { $"type user {user}", "tap Login", "wait", $"type Password {password}", "tap Login", "wait", "answer Allow", "wait" };

        // The test user's login, and a first login's onboarding to IR4's Home.
        public static readonly string[] LogInTestUser = LogInAs("test.user@jalvovan.example", "Test@123");

        public static readonly string[] Onboard =
        {
            "tap row Israel", "tap Check_Icon.png", "tap row IR4", "tap Check_Icon.png", "tap Proceed", "tap button", "tap button #2", "tap I agree", "wait",
        };

        public static readonly string[] LogInAndOnboardTestUser = LogInTestUser.Concat(Onboard).ToArray();

        public Store Store => backend.Services.GetRequiredService<Store>();

        public static async Task<AppRun> StartAsync()
        {
            var backend = Program.Create(new[] { "--port", "0" });
            await backend.StartAsync();
            return new AppRun(backend);
        }

        // One start of the app: types the commands, then quits; returns what the screen showed.
        public string Run(params string[] commands)
        {
            var start = new ProcessStartInfo("dotnet", $"jalvoVan.Launcher.dll --backend {Program.BaseAddress(backend)} --preferences {preferences}")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["JALVOVAN_LOCATION"] = "32.09,34.86";
            using var process = Process.Start(start);
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            foreach (var command in commands)
                process.StandardInput.WriteLine(command);
            process.StandardInput.WriteLine("quit");
            process.StandardInput.Close();
            if (!process.WaitForExit(120_000))
                process.Kill(true);
            return output.Result;
        }

        // The screen printed after the last command.
        public static string LastScreen(string output)
        {
            int end = output.LastIndexOf("\n> quit", StringComparison.Ordinal);
            int start = output.LastIndexOf("\n> ", end - 1, StringComparison.Ordinal);
            return output.Substring(start + 1, end - start - 1);
        }

        public async ValueTask DisposeAsync()
        {
            File.Delete(preferences);
            await backend.DisposeAsync();
        }
    }
}
