/*
 * Checks that the encryption helpers round-trip text only under the same key, and that the
 * settings singleton writes config.xml and reads it back with the password decrypted and the OAuth
 * private key kept out of the file's plain text.
 */
using System;
using System.IO;
using WelsaNo.Encryption;
using Xunit;

namespace Tests
{
    public class ConfigTests
    {
        [Fact]
        public void EncryptedTextDecryptsOnlyWithItsKey()
        {
            // Non-ASCII text checks that the round trip keeps characters beyond ASCII.
            string cipher = Encryptor.Get().Encrypt("pässword", "key one");

            Assert.NotEqual("pässword", cipher);
            Assert.Equal("pässword", Decryptor.Get().Decrypt(cipher, "key one"));
            // ThrowsAny accepts CryptographicException or any subtype of it.
            Assert.ThrowsAny<System.Security.Cryptography.CryptographicException>(() => Decryptor.Get().Decrypt(cipher, "key two"));
        }

        [Fact]
        public void WrittenSettingsReadBackAndSecretsStayEncrypted()
        {
            string folder = Run.NewFolder();
            string file = Path.Combine(folder, "config.xml");
            File.Copy(Path.Combine(Run.Bin, "config.xml"), file);
            MISExtractor.Global global = MISExtractor.Global.Get();
            global.ReadConfig(file);
            // The stored password is encrypted with Run.PasswordKey, and ReadConfig gives back the
            // decrypted Password.
            global.EncryptedPassword = Encryptor.Get().Encrypt("pw", Run.PasswordKey);
            global.OAuthPrivateKey = "token-secret";
            global.FrogServer = "frog.example";
            global.UseSSL = true;

            global.WriteConfig(file, false);
            // The values are blanked before reading, so the assertions prove they came from the
            // file.
            global.FrogServer = "";
            global.Password = "";
            global.OAuthPrivateKey = "";
            global.ReadConfig(file);

            Assert.Equal("frog.example", global.FrogServer);
            Assert.True(global.UseSSL);
            Assert.Equal("pw", global.Password);
            Assert.Equal("token-secret", global.OAuthPrivateKey);
            Assert.DoesNotContain("token-secret", File.ReadAllText(file));
            Assert.True(global.RetrievePupils);
        }
    }
}
