/*
 * Holds two process-wide helpers, reached through one instance that is created on first use. One
 * helper turns command-line flag and value pairs into a Hashtable. The other looks up an install
 * folder in the Windows registry for a chosen Applications value. Both swallow errors and report
 * failure through their result: null for the arguments and an empty string for the path, so
 * callers must check it.
 */
using System;
using System.Collections;
using Microsoft.Win32;

namespace WelsaNo
{
    public sealed class Application
    {
        private static Application application;

        private Application()
        {
        }

        public static Application Get()
        {
            if (application == null)
                application = new Application();
            return application;
        }
        
        /// <summary>
        /// Reads the array two entries at a time, as a flag and then its value, and removes every
        /// '/' from the flag. It stops early at a flag of "end". Example: {"/mode","full","/end"}
        /// gives one entry, mode=full.
        /// </summary>
        public Hashtable ParseInputArguments( string[] arguments )
        {
            Hashtable results = new Hashtable();

            try
            {
                // step through the array of arguments grabbing the expected values.
                // increment the count by 2 as we are grabbing 2 values from the array each time...flag and value
                for( int i = 0; i < arguments.Length; i += 2 )
                {
                    string flag = arguments[i].Replace("/", "");

                    // exit loop if we reach the end of the arguments
                    if( flag != "end" )
                    {
                        // With an odd count and no "end" marker, the last flag has no value and
                        // this index runs past the array and throws. A repeated flag makes
                        // Hashtable.Add throw. Either way the catch prints the message and the
                        // whole result becomes null.
                        string value = arguments[i + 1];
                        results.Add( flag, value );
                    }
                    else
                        break;
                }
            }
            catch( Exception ex )
            {
                System.Console.WriteLine( ex.Message );
                results = null;
            }

            return results;
        }

        /// <summary>
        /// Each case opens its key read-only and reads the InstPath value. Two cases look in
        /// HKEY_LOCAL_MACHINE and two in HKEY_CURRENT_USER, so a value written under the other hive
        /// is not found.
        /// </summary>
        public string GetInstallationPath( Applications application )
        {
            RegistryKey key = null;
            string path = string.Empty;

            try
            {
                switch( application )
                {
                    case Applications.SIMSExtractor:
                    {
                        // Registry is written with its full namespace because this namespace
                        // defines its own Registry class, which would otherwise be picked. A
                        // missing key or value leads to a null dereference, which the catch turns
                        // into an empty string.
                        key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( @"Software\Frog\SIMS Extractor", false );
                        path = key.GetValue("InstPath").ToString();
                        break;
                    }

                    case Applications.CMISExtractor:
                    {
                        key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( @"Software\Frog\MIS Importer", false );
                        path = key.GetValue("InstPath").ToString();
                        break;
                    }

                    case Applications.FrogLive:
                    {
                        key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey( @"Software\Frog\FrogLIVE", false );
                        path = key.GetValue( "InstPath" ).ToString();
                        break;
                    }

                    case Applications.SIMSLive:
                    {
                        key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( @"Software\Frog\SIMS Live", false );
                        path = key.GetValue( "InstPath" ).ToString();
                        break;
                    }
                }
            }
            catch
            {
                path = string.Empty;
            }

            return path;
        }
    }
}
