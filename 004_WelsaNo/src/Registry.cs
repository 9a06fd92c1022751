/*
 * Reads values under HKEY_LOCAL_MACHINE as strings through one shared instance.
 */
using Microsoft.Win32;

namespace WelsaNo
{
    public sealed class Registry
    {
        private static Registry _registry;

        private Registry()
        {
        }

        public static Registry Get()
        {
            if( _registry == null )
                _registry = new Registry();
            return _registry;
        }

        /// <summary>
        /// Opens the subkey read-only and returns the value as a string. A missing key, a missing
        /// value or denied access ends in the catch and returns null.
        /// </summary>
        public object Read( string key, string name )
        {
            try
            {
                // Microsoft.Win32.Registry is written in full because this class is itself named
                // Registry; the using block closes the key after the read.
                using( RegistryKey frogKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey( key, false ) )
                    return ( frogKey.GetValue( name ) ).ToString();
            }
            catch
            {
                return null;
            }
        }
    }
}
