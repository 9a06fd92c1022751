/*
 * Exceptions carrying a server status Code with the message; NoUserException sets an empty Code,
 * prefixes "No User: " and writes the bare message to the console.
 */
using System;

namespace FDP
{
    public class FDPException : Exception
    {
        private string code = string.Empty;
        public string Code
        {
            get { return code; }
        }


        public FDPException(string code, string message) : base(message)
        {
            this.code = code;
        }
    }

    public class NoUserException : FDPException
    {
        public NoUserException(string message)
            : base("", "No User: " + message)
        {

            System.Console.WriteLine(message);
        }
    }
}
