/*
 * Runs UpgradeConfig.exe on an install folder whose TmpData holds the new config template and,
 * optionally, the user's old settings in config_tmp.xml. With old settings, the user's values are
 * merged into the template and the result is installed as config.xml. The encrypted password keeps
 * the value it had in the old file, and template-only parts such as the Pupils data group stay.
 * Without old settings, the template is installed unchanged.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Xml;
using WelsaNo.Encryption;
using Xunit;

namespace Tests
{
    public class UpgradeConfigTests
    {
        [Fact]
        public void MergesTheUsersOldSettingsIntoTheNewTemplateAndInstallsIt()
        {
            string inst = Run.NewFolder();
            Directory.CreateDirectory(Path.Combine(inst, "TmpData"));
            File.Copy(Path.Combine(Run.Bin, "config.xml"), Path.Combine(inst, "TmpData", "config.xml"));
            // The password is encrypted with the extractor's own key, read by reflection, so it
            // matches what a real config holds. The installed value must be that same ciphertext.
            string secret = Encryptor.Get().Encrypt("s3cret", Run.PasswordKey);
            File.WriteAllText(Path.Combine(inst, "TmpData", "config_tmp.xml"),
                "<Config><Username>admin</Username><Password>" + secret + "</Password><FrogServer>frog.school</FrogServer><Merge>True</Merge></Config>");

            // The install folder serves both as the argument and as the program's working folder.
            Run.Program("UpgradeConfig.exe", "\"" + inst + "\"", inst);

            XmlDocument installed = new XmlDocument();
            installed.Load(Path.Combine(inst, "config.xml"));
            Assert.Equal("admin", installed.SelectSingleNode("/Config/Username").InnerText);
            Assert.Equal(secret, installed.SelectSingleNode("/Config/Password").InnerText);
            Assert.Equal("frog.school", installed.SelectSingleNode("/Config/FrogServer").InnerText);
            Assert.Equal("True", installed.SelectSingleNode("/Config/Merge").InnerText);
            Assert.Equal("true", installed.SelectSingleNode("/Config/Data[@Group='Pupils']/Retrieve").InnerText);
        }

        [Fact]
        public void WithoutOldSettingsTheTemplateIsInstalledAsItIs()
        {
            string inst = Run.NewFolder();
            Directory.CreateDirectory(Path.Combine(inst, "TmpData"));
            File.WriteAllText(Path.Combine(inst, "TmpData", "config.xml"), "<Config><Username>template</Username></Config>");

            Run.Program("UpgradeConfig.exe", inst, inst);

            // The file is compared as text, so the template must be installed exactly as written
            // and not reformatted.
            Assert.Equal("<Config><Username>template</Username></Config>", File.ReadAllText(Path.Combine(inst, "config.xml")));
        }
    }
}
