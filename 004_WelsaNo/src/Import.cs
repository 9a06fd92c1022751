/*
 * Holds one import result parsed from a server reply: a numeric id and a success flag. They
 * default to 0 and false when the text does not parse, and each raw piece is echoed to the
 * console.
 */
using System;

namespace WelsaNo
{
    public class Import
    {
        private int extractId;
        private bool isSuccess;

        /// <summary>
        /// Test always returns this fixed text; nothing in the class changes it.
        /// </summary>
        private string test = "Test";

        public string Test
        {
            get { return test; }
        }

        public int ExtractId
        {
            get { return extractId; }
        }

        public bool IsSuccess
        {
            get { return isSuccess; }
        }

        public Import()
        {
        }

        // format is: extractIdentifier#true/false
        public Import( string import )
        {
            string [] importArgument = import.Split( '#' );

            // Only text with exactly one '#' is parsed. TryParse leaves 0 or false on bad input,
            // and bool.TryParse ignores case: "5#True" gives 5 and true, while "5#yes" gives 5 and
            // false.
            if( importArgument.Length == 2 )
            {
                int.TryParse( importArgument[ 0 ], out extractId );
                bool.TryParse( importArgument[ 1 ], out isSuccess );
            }

            Console.WriteLine( import );

            foreach( string item in importArgument )
            {
                Console.WriteLine( item );
            }
        }
    }
}
