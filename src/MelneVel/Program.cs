/*
 * Runs an external program named in the application settings, optionally in silent mode, and waits
 * for it to finish. It then turns the program's exit code into this process's return value: 0 for
 * the configured success code, 1602 for the configured cancel code, and 259 for any other code or
 * any exception.
 */
using System;
using System.IO;
using installZENDADOR;
using System.Configuration;

namespace MelneVel
{
    class Program
    {
        static string AppName;
        static string silentArgs;
        static string normalArgs;
        static int cancelCode;
        static int successCode;

        [STAThread]
        static int Main(string[] Args)
        {
            try
            {
                // A missing key makes ToString throw and a non-numeric code makes ToInt32 throw;
                // either way the catch returns 259.
                AppName = System.Configuration.ConfigurationSettings.AppSettings["appName"].ToString();
                silentArgs = System.Configuration.ConfigurationSettings.AppSettings["silentArgs"].ToString();
                normalArgs = System.Configuration.ConfigurationSettings.AppSettings["normalArgs"].ToString();
                cancelCode = Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["cancelCode"].ToString());
                successCode = Convert.ToInt32(System.Configuration.ConfigurationSettings.AppSettings["successCode"].ToString());

                //determine if we are starting in silent mode or not
                bool isSilent = false;
                string args = "";
                if (Args.Length > 0)
                {
                    // Only the first argument is checked, case-insensitively, for /s or -s.
                    if (Args[0].ToLower() == "/s" || Args[0].ToLower() == "-s")
                    {
                        isSilent = true;
                    }
                }

                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                System.Diagnostics.Process proc = new System.Diagnostics.Process();
                proc.StartInfo = info;
                
                info.FileName = AppName;
                info.WorkingDirectory = System.Windows.Forms.Application.StartupPath;
                info.CreateNoWindow = true;

                if (isSilent)
                {
                    args = silentArgs;
                }

                // Normal arguments are appended in both modes; outside silent mode args starts
                // empty, so the result keeps a leading space, e.g. " -x".
                if (normalArgs != null && normalArgs.Length > 0)
                {
                    args = args + " " + normalArgs;
                }


                info.Arguments = args;
                proc.Start();
                proc.WaitForExit();

                int ret = proc.ExitCode;
                // Example: with success set to 0 and cancel set to 5, an exit code of 5 makes Main
                // return 1602.
                if (ret == successCode)
                {
                    return 0;
                }
                else if (ret == cancelCode)
                {
                    return 1602;
                }

                return 259;

            }
            catch (Exception)
            {
                return 259;
            }
        }

        /// <summary>
        /// Any exception from the existence check or the delete is swallowed.
        /// </summary>
        private static void deleteExisting()
        {
            try
            {
                if (File.Exists(Environment.CurrentDirectory + AppName))
                {
                    File.Delete(Environment.CurrentDirectory + AppName);
                }
            }
            catch
            { }

        }


    }
}
