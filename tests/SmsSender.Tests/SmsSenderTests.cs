/*
 * Runs the built SmsSender.exe as its own process against a local gateway script, and checks exit
 * codes, console output and the gateway's request log. It also calls Settings.ParseSettings
 * directly. GatewayFixture starts one gateway process with the account, access key and proxy
 * credentials the tests use, and collects each output line it prints. xUnit hands that single
 * fixture to SmsSenderTests through IClassFixture, so all its tests share the gateway, which is
 * killed in Dispose.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Communicator;
using Xunit;

namespace SmsSender.Tests
{
    /// <summary>
    /// Starts the SMS gateway stand-in on the port the program's App.config names.
    /// </summary>
    public sealed class GatewayFixture : IDisposable
    {
        /// <summary>
        /// Root is two folders above the test assembly's folder; the gateway script and the built
        /// exe are both found from it.
        /// </summary>
        public static readonly string Root = Path.GetFullPath(Path.Combine(
            Path.GetDirectoryName(typeof(GatewayFixture).Assembly.Location), "..", ".."));
        private readonly Process gateway;
        private readonly StringBuilder log = new StringBuilder();

        public GatewayFixture()
        {
            // The port matches Url below. The user:secret account, key-123 and pu:pp proxy login
            // are the values the tests pass in.
            gateway = Process.Start(new ProcessStartInfo("python3",
                $"\"{Root}/stubs/sms-gateway/sms_gateway.py\" --port 8085 --account user:secret --key key-123 --proxy-user pu:pp")
                { UseShellExecute = false, RedirectStandardOutput = true });
            // Output lines arrive on thread-pool threads, so appends and the Log getter share one
            // lock.
            gateway.OutputDataReceived += (s, e) => { lock (log) log.AppendLine(e.Data); };
            gateway.BeginOutputReadLine();
            // Gives the script a second to start listening before the first test runs.
            Thread.Sleep(1000);
        }

        /// <summary>
        /// A line for each request the gateway answered ("sent ..." or "refused ...").
        /// </summary>
        public string Log { get { lock (log) return log.ToString(); } }

        public void Dispose() => gateway.Kill();
    }

    public class SmsSenderTests : IClassFixture<GatewayFixture>
    {
        private readonly GatewayFixture gateway;

        public SmsSenderTests(GatewayFixture gateway) => this.gateway = gateway;

        private const string Url = "http://127.0.0.1:8085/m2m/m2m_api.asmx";
        /// <summary>
        /// Lower-case hex MD5 of "secret". The first test passes it as the password for the default
        /// endpoint, while the -d tests pass "secret" in plain text and expect the program to hash
        /// it.
        /// </summary>
        private static readonly string Md5Secret = string.Concat(Array.ConvertAll(
            MD5.Create().ComputeHash(Encoding.UTF8.GetBytes("secret")), b => b.ToString("x2")));

        /// <summary>Runs SmsSender.exe as a user would and returns its exit code and output.</summary>
        private static (int code, string output) Run(params string[] args)
        {
            // Each argument is quoted so texts with spaces, such as "Door open", arrive as one
            // argument.
            var info = new ProcessStartInfo("mono", $"\"{GatewayFixture.Root}/out/SmsSender/SmsSender.exe\" " +
                string.Join(" ", Array.ConvertAll(args, a => "\"" + a + "\"")))
                { UseShellExecute = false, RedirectStandardOutput = true };
            using (var p = Process.Start(info))
            {
                // Output is read to the end before WaitForExit so a full pipe cannot block the
                // child process.
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return (p.ExitCode, output);
            }
        }

        [Fact]
        public void SendsWithLoginAndHashedPasswordToConfiguredGateway()
        {
            // Without -d, the request goes to the URL from the program's configuration; the login
            // and hashed password follow the -n option.
            var (code, output) = Run("-n", "Alarm", "user", Md5Secret, "79001234567", "Door open");
            Assert.Equal(0, code);
            Assert.Matches(@"Message sent, id \d+", output);
        }

        [Fact]
        public void DebugEndpointHashesPasswordAndProxyCarriesCredentials()
        {
            // The target host is never resolved: the proxy stand-in answers the request itself.
            var (code, output) = Run("-x", "127.0.0.1:8085", "-u", "pu", "-p", "pp",
                "-d", "http://gateway.invalid/m2m", "user", "secret", "79001234567", "via proxy");
            Assert.Equal(0, code);
            Assert.Contains("Message sent", output);

            (code, output) = Run("-x", "127.0.0.1:8085", "-d", "http://gateway.invalid/m2m",
                "user", "secret", "79001234567", "no proxy credentials");
            // Without -u and -p, the proxy refuses the request, and a send that never gets an
            // answer exits with 1.
            Assert.Equal(1, code);
            Assert.Contains("Message not sent", output);
        }

        [Fact]
        public void SendsWithAccessKey()
        {
            // The -k key takes the place of login and password, leaving only the phone number and
            // text as positional arguments.
            var (code, output) = Run("-k", "key-123", "79001234567", "Door open");
            Assert.Equal(0, code);
            Assert.Contains("Message sent", output);
        }

        [Theory]
        [InlineData(new string[0], "Usage:")]
        [InlineData(new[] { "user", "pw", "79001234567" }, "Not all required parameters")]
        [InlineData(new[] { "user", "pw", "79001234567", "text", "extra" }, "Unsupported parameter: extra")]
        [InlineData(new[] { "user", "pw", "79001234567", "text", "-x" }, "-x (proxy)")]
        public void ArgumentErrorsAreReportedAndNothingIsSent(string[] args, string expected)
        {
            // A snapshot of the gateway log is taken first. After a short wait it must be
            // unchanged, which shows no request reached the gateway. The cases are: no arguments,
            // too few positionals, one too many, and -x without its value.
            var before = gateway.Log;
            var (code, output) = Run(args);
            Assert.Equal(1, code);
            Assert.Contains(expected, output);
            Thread.Sleep(300);
            Assert.Equal(before, gateway.Log);
        }

        [Fact]
        public void ServerFaultAndUnreachableServerAreReported()
        {
            var (code, output) = Run("-d", Url, "user", "wrong", "79001234567", "text");
            // A fault returned by the server is printed but still exits 0; only the unreachable
            // port 1 below yields exit 1.
            Assert.Equal(0, code);
            Assert.Contains("server response: Authentication failed", output);

            (code, output) = Run("-d", "http://127.0.0.1:1/m2m", "user", "secret", "79001234567", "text");
            Assert.Equal(1, code);
            Assert.Contains("Message not sent", output);
        }

        [Theory]
        [InlineData(new[] { "-k", "key", "phone", "text", "more" }, false)]
        [InlineData(new[] { "phone", "-k", "key", "text" }, true)]
        public void KeySwitchesRequiredListAndCountsMustMatch(string[] args, bool parsed)
        {
            // With -k, the required positionals are just phone and text, and the switch may sit
            // between them. A third positional, "more", makes parsing fail.
            var settings = new Settings();
            var error = string.Empty;
            Assert.Equal(parsed, settings.ParseSettings(args, ref error));
            // error is filled exactly when ParseSettings returns false.
            Assert.Equal(parsed, error.Length == 0);
            if (parsed)
            {
                Assert.Equal("phone", settings.SettingsCollection["PhoneNumber"]);
                Assert.Equal("text", settings.SettingsCollection["MessageText"]);
            }
        }

        [Fact]
        public void PositionalsFillFieldsInOrder()
        {
            var settings = new Settings();
            var error = string.Empty;
            // Positionals fill M2MLogin, M2MMD5Password, PhoneNumber and MessageText in that
            // order. Options may follow them, and the -d value is stored under "Debug".
            Assert.True(settings.ParseSettings(new[] { "login", "pw", "phone", "text", "-d", "url" }, ref error));
            Assert.Equal("login", settings.SettingsCollection["M2MLogin"]);
            Assert.Equal("pw", settings.SettingsCollection["M2MMD5Password"]);
            Assert.Equal("phone", settings.SettingsCollection["PhoneNumber"]);
            Assert.Equal("text", settings.SettingsCollection["MessageText"]);
            Assert.Equal("url", settings.SettingsCollection["Debug"]);
        }
    }
}
