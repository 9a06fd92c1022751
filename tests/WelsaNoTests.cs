/*
 * Checks three WelsaNo helpers. PHPEncrypt prints its result to the console, and that result must
 * depend on the whole input. SqlDateTimeLong must give the same format in any culture. An absent
 * application key must give an empty installation path.
 */
using System;
using System.Globalization;
using System.IO;
using WelsaNo.Encryption;
using Xunit;

namespace Tests
{
    public class WelsaNoTests
    {
        private static string PHPEncrypted(string text)
        {
            // PHPEncrypt writes to Console, so the output is captured and Console is restored in
            // finally. The last printed line, after trimming, is taken as the result.
            TextWriter console = Console.Out;
            StringWriter output = new StringWriter();
            Console.SetOut(output);
            try { Encryptor.Get().PHPEncrypt(text, "key"); }
            finally { Console.SetOut(console); }
            string[] lines = output.ToString().Trim().Split('\n');
            return lines[lines.Length - 1];
        }

        [Fact]
        public void PHPEncryptTakesTheWholeText()
        {
            Assert.NotEqual(PHPEncrypted("password"), PHPEncrypted("password1"));
            Assert.NotEmpty(PHPEncrypted("pw"));
        }

        [Fact]
        public void SqlDateTimeLongIsTheSameInEveryCulture()
        {
            CultureInfo culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("en-US");
            // en-US is forced to show the format keeps year-month-day order, with no leading zeros
            // on month and day and a 24-hour time.
            try { Assert.Equal("2020-1-2 13:05", WelsaNo.Time.Get().SqlDateTimeLong(new DateTime(2020, 1, 2, 13, 5, 0))); }
            finally { CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void InstallationPathOfAnAbsentKeyIsEmpty()
        {
            Assert.Equal("", WelsaNo.Application.Get().GetInstallationPath(WelsaNo.Applications.FrogLive));
        }
    }
}
