/*
 * Reports the committed CLR memory of the process through one shared instance. The shorter
 * overloads default to writing to the console and to an empty message.
 */
using System;
using System.Diagnostics;

namespace WelsaNo
{
    public class Debugging
    {
        private static Debugging debugging;

        private Debugging()
        {
        }

        public static Debugging Get()
        {
            if( debugging == null )
                debugging = new Debugging();
            return debugging;
        }

        public long MonitorMemory()
        {
            return MonitorMemory( true );
        }

        public long MonitorMemory( string message )
        {
            return MonitorMemory( true, message );
        }

        public long MonitorMemory( bool writeToConsole )
        {
            return MonitorMemory( writeToConsole, string.Empty );
        }

        /// <summary>
        /// Reads the ".NET CLR Memory" "# Total committed Bytes" counter and returns the raw
        /// sample. The counter instance is named by the first 14 characters of the app domain's
        /// friendly name. The printed line is the message, then " Memory: ", then the number. A new
        /// counter object is created on every call.
        /// </summary>
        public long MonitorMemory( bool writeToConsole, string message )
        {
            string name = AppDomain.CurrentDomain.FriendlyName;
            if( name.Length > 14 )
                name = name.Substring( 0, 14 );
            PerformanceCounter perfCounter = new PerformanceCounter( ".NET CLR Memory", "# Total committed Bytes", name ); 
            long memorySize = perfCounter.NextSample().RawValue;
            if( writeToConsole )
                System.Console.WriteLine( message + " Memory: " + memorySize);
            return memorySize;
        }
    }
}
