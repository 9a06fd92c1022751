/*
 * Helpers the tests share. Bin is the folder of the test assembly, where the built programs and
 * their files are looked up. NewFolder gives a new empty temporary folder on each call. Program
 * and ExitCode start a program from Bin under mono in a given working folder with MONO_IOMAP=all
 * and return its standard output. PasswordKey reads a non-public instance property from the
 * extractor's Global singleton by reflection, so tests can encrypt with the same key.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace Tests
{
    /// <summary>Starts the built programs under Mono, each in a folder of its own, as a user would.</summary>
    internal static class Run
    {
        public static readonly string Bin = Path.GetDirectoryName(typeof(Run).Assembly.Location);

        public static string PasswordKey
        {
            get { return (string)typeof(MISExtractor.Global).GetProperty("PasswordKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(MISExtractor.Global.Get()); }
        }

        public static string NewFolder()
        {
            // A GUID in the name keeps the folders of separate tests apart. Nothing here deletes
            // them.
            string folder = Path.Combine(Path.GetTempPath(), "simsx-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string Program(string exe, string arguments, string workingFolder)
        {
            string output;
            ExitCode(exe, arguments, workingFolder, out output);
            return output;
        }

        /// <summary>Like Program, and gives the program's exit code.</summary>
        public static int ExitCode(string exe, string arguments, string workingFolder, out string output)
        {
            // The program path is quoted for spaces, but the arguments are passed as given, so
            // callers must quote their own.
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + arguments);
            psi.WorkingDirectory = workingFolder;
            psi.UseShellExecute = false;
            psi.RedirectStandardOutput = true;
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process process = Process.Start(psi))
            {
                // Output is read to the end before WaitForExit, so the program cannot stall on a
                // full pipe; standard error is not redirected.
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }
    }
}
