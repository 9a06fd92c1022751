// Stand-in for the SIMS folder's pulsar.exe (the SIMS .NET program). The extractor only reads its file
// version as the SIMS version; run, it prints that version.
using System;
using System.Diagnostics;
using System.Reflection;

[assembly: AssemblyVersion("7.200.0.0")]
[assembly: AssemblyFileVersion("7.200.0.0")]

namespace SIMS
{
    internal static class Program
    {
        private static void Main()
        {
            Console.WriteLine("SIMS .NET " + FileVersionInfo.GetVersionInfo(Assembly.GetEntryAssembly().Location).FileVersion);
        }
    }
}
