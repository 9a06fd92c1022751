/*
 * Provides MIS helpers through one shared instance. One is a factory that maps a MISApplications
 * value to a configured application object. The other maps many words for a person's sex, title or
 * family role onto a single letter.
 */
using System;

namespace WelsaNo.MIS
{
    public class MISGeneric
    {
        private static MISGeneric mis;

        private MISGeneric()
        {
        }

        public static MISGeneric Get()
        {
            if( mis == null )
                mis = new MISGeneric();
            return mis;
        }

        /// <summary>
        /// Returns a new object for the two handled values. Any other value, or an exception during
        /// construction, gives null, so callers must check before use.
        /// </summary>
        public MISApplication GetApplication( MISApplications misApplicationType )
        {
            MISApplication misApplication = null;

            try
            {
                switch( misApplicationType )
                {
                    case MISApplications.SIMS:
                        misApplication = new SIMS();
                        break;

                    case MISApplications.CMIS:
                        misApplication = new CMIS();
                        break;
                }
            }
            catch
            {
                return null;
            }

            return misApplication;
        }

        public string Gender( string gender )
        {
            string sex = string.Empty;

            // Matching uses the lower-cased input, so "Mrs", "MRS" and "mrs" all give "F". Words
            // not listed here, including an empty string, return an empty string. A null input
            // throws, because nothing here catches it.
            switch( gender.ToLower() )
            {
                case "b":
                case "m":
                case "boy":
                case "male":
                case "man":
                case "mr":
                case "master":
                case "sir":
                case "lord":
                case "mister":
                case "dad":
                case "father":
                case "uncle":
                case "son":
                case "brother":
                case "grandad":
                    sex = "M";
                    break;

                case "g":
                case "f":
                case "girl":
                case "woman":
                case "female":
                case "lady":
                case "mrs":
                case "miss":
                case "ms":
                case "mother":
                case "mum":
                case "mom":
                case "daughter":
                case "niece":
                case "sister":
                case "grandma":
                case "auntie":
                case "aunty":
                    sex = "F";
                    break;

                default:
                    break;
            }

            return sex;
        }
    }
}
