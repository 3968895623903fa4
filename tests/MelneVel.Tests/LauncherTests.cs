/*
 * Tests MelneVel.exe end to end through the Run helper. Run builds a throwaway directory holding a
 * shell-script installer and a config file, runs the program in a separate AppDomain bound to that
 * config, and reads back the arguments the script recorded. The shared Settings array supplies the
 * appSettings, and tests drop or rewrite entries to cover failure cases.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace MelneVel.Tests
{
    public class LauncherTests
    {
        // Writes an installer script that records its arguments and exits with exitCode, and a
        // config with the given appSettings, then runs MelneVel.exe's Main in a domain that uses it.
        static int Run(int exitCode, string[] args, out string recorded, params string[] settings)
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string script = Path.Combine(dir, "setup.exe"), record = Path.Combine(dir, "args");
            // The script saves its arguments to the record file. It needs /bin/sh, so these tests
            // expect a Unix-like runtime.
            File.WriteAllText(script, "#!/bin/sh\necho \"$@\" > " + record + "\nexit " + exitCode + "\n");
            // Without the execute bit the launcher could not start the script.
            System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
            string config = Path.Combine(dir, "MelneVel.exe.config");
            // Each setting is split on '=' into key and value. The appName value is joined onto
            // dir so the launcher gets an absolute path to the script.
            File.WriteAllText(config, "<configuration><appSettings>"
                + string.Concat(settings.Select(s => s.Split('=')).Select(kv => "<add key=\"" + kv[0] + "\" value=\""
                    + (kv[0] == "appName" ? Path.Combine(dir, kv[1]) : kv[1]) + "\" />"))
                + "</appSettings></configuration>");
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MelneVel.exe");
            AppDomain domain = AppDomain.CreateDomain("launcher", null, new AppDomainSetup
            {
                ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
                ConfigurationFile = config
            });
            try
            {
                int result = domain.ExecuteAssembly(exe, args);
                // A null result means the script never ran, which the missing-key test checks for.
                recorded = File.Exists(record) ? File.ReadAllText(record).Trim() : null;
                return result;
            }
            finally
            {
                // This cleanup runs even when ExecuteAssembly throws, so no temp directory is left
                // behind.
                AppDomain.Unload(domain);
                Directory.Delete(dir, true);
            }
        }

        static readonly string[] Settings = { "appName=setup.exe", "silentArgs=/S", "normalArgs=/n", "successCode=5", "cancelCode=1" };

        [Fact]
        public void NormalStartPassesNormalArgsAloneAndMapsSuccessToZero()
        {
            string recorded;
            Assert.Equal(0, Run(5, new string[0], out recorded, Settings));
            Assert.Equal("/n", recorded);
        }

        [Fact]
        public void SilentStartPutsSilentArgsFirstAndMapsCancelAndOtherCodes()
        {
            string recorded;
            // Exit code 1 matches cancelCode and becomes 1602. Code 7 matches neither configured
            // code and becomes 259.
            Assert.Equal(1602, Run(1, new[] { "-S" }, out recorded, Settings));
            Assert.Equal("/S /n", recorded);
            Assert.Equal(259, Run(7, new[] { "-S" }, out recorded, Settings));
        }

        [Fact]
        public void MissingKeyOrMissingInstallerGives259AndRunsNothing()
        {
            string recorded;
            // Removing only cancelCode is enough to make the launcher return 259 without starting
            // the script.
            Assert.Equal(259, Run(5, new string[0], out recorded, Settings.Where(s => !s.StartsWith("cancelCode")).ToArray()));
            Assert.Null(recorded);
            Assert.Equal(259, Run(5, new string[0], out recorded, Settings.Select(s => s.Replace("setup.exe", "absent.exe")).ToArray()));
            Assert.Null(recorded);
        }
    }
}
