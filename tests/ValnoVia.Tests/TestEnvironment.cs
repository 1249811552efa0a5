using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using TWS_Context;
using TWS_Database;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValnoVia.Tests
{
    /// <summary>
    /// Starts what the services need once for all tests, as the program does: CFactory.Init on a
    /// new data folder (test-data, App.config), the SMS gateway on the ecoSms port of App.config
    /// the chat-room server on the code's port 2500.
    /// </summary>
    public static class TestEnvironment
    {
        public static readonly string Root = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));

        static TestEnvironment()
        {
            if (Directory.Exists("test-data"))
            {
                Directory.Delete("test-data", true);
            }
            // Under Mono, System.Web replaces the configuration system when it is first used, and in
            // the test runner's AppDomain (no entry assembly) the new one holds no appSettings:
            // set the first one back, so the code reads App.config as it does in the program.
            FieldInfo configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object appConfig = configSystem.GetValue(null);
            new ecoSms();
            configSystem.SetValue(null, appConfig);
            TWS_Factory.CFactory.Init();
            SmsGateway.Program.Start(18090);
            ChatRoomServer.Program.Start(2500);
            CDirectory directory = new CDirectory();
            directory.ServerType = TWS_Constants.EDirectoryServerType.GOOGLE_TALK;
            CContext.Database.Save(directory);
        }

        public static ValnoVia Service()
        {
            return new ValnoVia();
        }

        public static string NewGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// A user of a new domain with a token; answers the token.
        /// </summary>
        public static string SeedUser(out CContact user)
        {
            user = new CContact();
            user.Firstname = "Eva";
            user.Lastname = "Martin";
            user.DomainGuid = NewGuid();
            CContext.Database.Save(user);
            CToken token = new CToken();
            token.UserGuid = user.Guid;
            CContext.Database.Save(token);
            return token.Guid;
        }

        /// <summary>
        /// The stored form of a password, made as the README says.
        /// </summary>
        public static string Encrypt(string text, string key)
        {
            return Run("openssl", "enc -aes-256-cbc -pbkdf2 -a -A -pass \"pass:" + key + "\"", text).Trim();
        }

        public static string Run(string file, string arguments, string input = "", string folder = null)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = info.RedirectStandardOutput = true;
            info.WorkingDirectory = folder ?? ".";
            using (Process process = Process.Start(info))
            {
                process.StandardInput.Write(input);
                process.StandardInput.Close();
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return output;
            }
        }

        public static bool WaitFor(Func<bool> condition, int milliseconds = 10000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
