// Runs the app as a user does: the backend stand-in on loopback, and the app started through the launcher
// (the Android head's MainActivity) in a process of its own, driven by the screen's commands on standard input.
using System.Diagnostics;
using System.Text;
using jalvoVan.Backend;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using SkiaSharp;

namespace jalvoVan.Tests
{
    /// <summary>
    /// Owns the backend and one preferences file. Every Run and RunWithPhoto uses that same file,
    /// so a later run starts with the session and state an earlier run left behind. Phones from
    /// StartPhone get files of their own.
    /// </summary>
    public sealed class AppRun : IAsyncDisposable
    {
        readonly WebApplication backend;
        readonly string preferences = NewPreferencesFile();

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
            // Port 0 lets the OS pick a free port; Launch passes the resulting address to each app
            // through Program.BaseAddress.
            var backend = Program.Create(new[] { "--port", "0" });
            await backend.StartAsync();
            return new AppRun(backend);
        }

        // A phone's own preferences file (its session and stored state), new for each phone.
        static string NewPreferencesFile() => Path.Combine(Path.GetTempPath(), "jalvoVan-test-" + Guid.NewGuid().ToString("N") + ".json");

        Process Launch(string preferences)
        {
            var start = new ProcessStartInfo("dotnet", $"jalvoVan.Launcher.dll --backend {Program.BaseAddress(backend)} --preferences {preferences}")
            {
                WorkingDirectory = AppContext.BaseDirectory,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.Environment["JALVOVAN_LOCATION"] = "32.09,34.86";
            return Process.Start(start);
        }

        // One start of the app: types the commands, then quits; returns what the screen showed.
        public string Run(params string[] commands)
        {
            using var process = Launch(preferences);
            // Both pipes are read asynchronously before any input is written, so the app cannot
            // stall on a full stdout or stderr buffer while commands are still being typed.
            var output = process.StandardOutput.ReadToEndAsync();
            var errors = process.StandardError.ReadToEndAsync();
            foreach (var command in commands)
                process.StandardInput.WriteLine(command);
            process.StandardInput.WriteLine("quit");
            // Closing standard input after "quit" also ends input if the app reads past that
            // command.
            process.StandardInput.Close();
            // After two minutes the whole process tree is killed; that closes the pipe, so the
            // result still holds everything printed up to then.
            if (!process.WaitForExit(120_000))
                process.Kill(true);
            return output.Result;
        }

        // One start of the app whose camera and gallery hand over a photo: a blank PNG in the file named by JALVOVAN_PHOTO, which the app's process inherits.
        public string RunWithPhoto(int width, int height, params string[] commands)
        {
            string photo = Path.Combine(Path.GetTempPath(), "jalvoVan-photo-" + Guid.NewGuid().ToString("N") + ".png");
            using (var bitmap = new SKBitmap(width, height)) File.WriteAllBytes(photo, bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray());
            // The variable is set for the whole test process and cleared in finally, so only a
            // launch made during this call inherits it.
            Environment.SetEnvironmentVariable("JALVOVAN_PHOTO", photo);
            try { return Run(commands); }
            finally
            {
                Environment.SetEnvironmentVariable("JALVOVAN_PHOTO", null);
                File.Delete(photo);
            }
        }

        // Another phone: the app started in a process of its own with its own preferences file, typed into step by step
        // while other phones run beside it against the same backend (e.g. two users chatting).
        public Phone StartPhone()
        {
            var file = NewPreferencesFile();
            return new Phone(Launch(file), file);
        }

        public sealed class Phone : IDisposable
        {
            /// <summary>
            /// Appended after every batch. The app echoes each command it reads as "&gt; command",
            /// so the echoed "&gt; wait 0" line means the batch before it has run.
            /// </summary>
            const string Done = "wait 0";
            readonly Process process;
            readonly string preferences;
            readonly StringBuilder output = new();
            int done;

            internal Phone(Process process, string preferences)
            {
                this.process = process;
                this.preferences = preferences;
                process.OutputDataReceived += (_, e) =>
                {
                    lock (output)
                    {
                        if (e.Data != null) output.Append(e.Data).Append('\n');
                        // Each echo of the marker bumps done. Every line, and the null at end of
                        // stream, pulses so that Type rechecks the count and its deadline.
                        if (e.Data == "> " + Done) done++;
                        Monitor.PulseAll(output);
                    }
                };
                // Standard error is drained and dropped so the app never blocks writing to it.
                process.ErrorDataReceived += (_, _) => { };
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
            }

            // Types the commands and returns once the app has run them: it reads (and echoes) the closing `wait 0` only after the last one's screen.
            public void Type(params string[] commands)
            {
                int before;
                // The count is taken before typing, so a marker echoed very quickly is not missed.
                lock (output) before = done;
                foreach (var command in commands.Append(Done))
                    process.StandardInput.WriteLine(command);
                var until = DateTime.UtcNow.AddSeconds(120);
                lock (output)
                    while (done == before && DateTime.UtcNow < until) Monitor.Wait(output, 1000);
            }

            // Quits the app; returns what the screen showed.
            public string Quit()
            {
                process.StandardInput.WriteLine("quit");
                process.StandardInput.Close();
                if (!process.WaitForExit(120_000))
                    process.Kill(true);
                // The wait without a timeout also lets the asynchronous output handlers finish, so
                // output holds every line before it is read.
                process.WaitForExit();
                lock (output) return output.ToString();
            }

            public void Dispose()
            {
                if (!process.HasExited) process.Kill(true);
                process.Dispose();
                File.Delete(preferences);
            }
        }

        // The screens printed after each use of a command, and after its last use.
        public static List<string> ScreensAfter(string output, string command)
        {
            var screens = new List<string>();
            // A screen starts at the echoed command line and runs up to the next "> " echo. For
            // example, "\n> tap Login\nA\n> wait\n" gives "> tap Login\nA".
            for (int start = output.IndexOf("\n> " + command + "\n", StringComparison.Ordinal); start >= 0; start = output.IndexOf("\n> " + command + "\n", start + 1, StringComparison.Ordinal))
            {
                int end = output.IndexOf("\n> ", start + 1, StringComparison.Ordinal);
                screens.Add(output.Substring(start + 1, end - start - 1));
            }
            return screens;
        }

        /// <summary>
        /// Last throws if the command was never echoed.
        /// </summary>
        public static string ScreenAfter(string output, string command) => ScreensAfter(output, command).Last();

        // The screen printed after the last command.
        public static string LastScreen(string output)
        {
            // Takes the text between the echo before "> quit" and "> quit" itself.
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
