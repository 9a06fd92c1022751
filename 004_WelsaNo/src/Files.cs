/*
 * Builds output file paths and readable size labels through one shared instance; neither method
 * touches the file system.
 */
using System;
using System.Security.Cryptography;

namespace WelsaNo
{
    public class Files
    {
        private static Files files;

        private Files()
        {
        }

        public static Files Get()
        {
            if( files == null )
                files = new Files();
            return files;
        }

        public string FullFilePath( string fileName )
        {
            return FullFilePath( fileName, string.Empty );
        }

        /// <summary>
        /// Joins a folder and a file name with '/' unless the folder already ends in one; an empty
        /// folder returns the name alone. Example: "out" and "a.csv" give "out/a.csv", and "out/"
        /// gives the same result without a doubled separator.
        /// </summary>
        public string FullFilePath( string fileName, string fileLocation )
        {
            string extractFile = string.Empty;

            // there is a file path in the FrogConnect configuration file? append to the file name.
            if( fileLocation.Length > 0 )
            {
                // check the end of the file location, add a path operator where needed.
                if( fileLocation[ fileLocation.Length - 1 ] == '/' )
                    extractFile = fileLocation + fileName;
                else
                    extractFile = fileLocation + "/" + fileName;
            }
            else
                // default operation to extract to the FrogConnect folder.
                extractFile = fileName;

            return extractFile;
        }

        /// <summary>
        /// Picks the largest unit the count reaches and divides with integers, so the remainder is
        /// dropped before formatting. For example, 1536 gives "1 KB" and 1048575 gives "1023 KB".
        /// Zero and negative counts stay at "0 Bytes".
        /// </summary>
        public string GetFileSize( int byteCount )
        {
            string fileSize = "0 Bytes";

            if( byteCount >= 1073741824 )
                fileSize = String.Format("{0:##.##}", byteCount / 1073741824 ) + " GB";
            else if( byteCount >= 1048576 )
                fileSize = String.Format("{0:##.##}", byteCount / 1048576 ) + " MB";
            else if( byteCount >= 1024 )
                fileSize = String.Format("{0:##.##}", byteCount / 1024 ) + " KB";
            else if( byteCount > 0 && byteCount < 1024 )
                fileSize = byteCount.ToString() + " Bytes";

            return fileSize;
        }
    }
}
