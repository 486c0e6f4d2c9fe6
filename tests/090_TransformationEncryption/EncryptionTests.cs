using System;
using System.IO;
using System.Text;
using Transformation.Encryption;
using Xunit;

namespace Tests.TransformationEncryption
{
    public class EncryptionTests
    {
        private static readonly byte[] Key = CryptoHelper.ConvertHexStringToByteArray("000102030405060708090A0B0C0D0E0F101112131415161718191A1B1C1D1E1F");
        private static readonly byte[] Iv = CryptoHelper.ConvertHexStringToByteArray("A0A1A2A3A4A5A6A7A8A9AAAB");

        [Fact]
        public void AesGcmRoundTripsAndRejectsATamperedMessage()
        {
            string cipherText = AesEncryptor.EncryptUsingAesGcm("Invoice 4711", Key, Iv);

            Assert.Equal("Invoice 4711", AesEncryptor.DecryptUsingAesGcm(cipherText, Key, Iv));

            var tampered = Convert.FromBase64String(cipherText);
            tampered[0] ^= 1;
            Assert.ThrowsAny<Exception>(() => AesEncryptor.DecryptUsingAesGcm(Convert.ToBase64String(tampered), Key, Iv));
        }

        [Fact]
        public void OneEncryptorGivesTheSameMessageTwoCipherTextsAndDecryptsBothAndEarlierOnes()
        {
            var encryptor = new AesEncryptor("invoice key", "A0A1A2A3A4A5");

            string first = encryptor.EncryptUsingAesGcm("Invoice 4711");
            string second = encryptor.EncryptUsingAesGcm("Invoice 4711");

            Assert.NotEqual(first, second);
            Assert.Equal("Invoice 4711", encryptor.DecryptUsingAesGcm(first));
            Assert.Equal("Invoice 4711", encryptor.DecryptUsingAesGcm(second));
            Assert.Equal("Invoice 4711", encryptor.DecryptUsingAesGcm(AesEncryptor.EncryptUsingAesGcm("Invoice 4711", "invoice key", "A0A1A2A3A4A5")));
        }

        [Fact]
        public void ScryptHashIsStandardScryptWithItsParametersEncryptedBehindIt()
        {
            const string salt = "0123456789abcdef0123456789abcdef";
            string securityKey = CryptoHelper.ConvertByteArrayToHexString(Key);

            var parts = ScryptHashGenerator.GenerateHash("secret", salt, securityKey).Split(':');

            // scrypt(N=2048, r=8, p=1, 128 bytes) of the UTF-16 password with the salt's bytes.
            Assert.Equal("9698DFF9B335FDE3ED813D135713FCD9C131DB8BC071D300D0969B68DC4729E82E16620BDC1BC83894DAAAED579D93EE67E947921872AA7FB9E0C8C0DE776F6EC99FB0EE3BBD5A900C9720595FA71F113A9D0E31CBE33655DD29BCA910F3EAA76560D8922BDB9B99933FC9ED271495C34185D2E61E79630379E93702B03CBBC5", parts[0]);
            Assert.Equal("2048", AesEncryptor.DecryptWithKey(CryptoHelper.ConvertHexStringToByteArray(parts[1]), Key, CryptoHelper.ConvertHexStringToByteArray(salt)));
            Assert.Equal(string.Empty, parts[4]);
        }

        [Fact]
        public void ScryptHashTakesAGuidSaltInItsHyphenatedForm()
        {
            string securityKey = CryptoHelper.ConvertByteArrayToHexString(Key);

            Assert.Equal(ScryptHashGenerator.GenerateHash("secret", "0123456789abcdef0123456789abcdef", securityKey),
                ScryptHashGenerator.GenerateHash("secret", "01234567-89ab-cdef-0123-456789abcdef", securityKey));
        }

        [Fact]
        public void SaltedValueDecryptsWithTheSaltAsVector()
        {
            string salt = CryptoHelper.ConvertToHexString("api-key", 12);

            string encrypted = CryptoHelper.Encrypt("payload", salt, CryptoHelper.ConvertByteArrayToHexString(Key));

            Assert.Equal("payload", AesEncryptor.DecryptWithKey(CryptoHelper.ConvertHexStringToByteArray(encrypted), Key, CryptoHelper.ConvertHexStringToByteArray(salt)));
        }

        [Fact]
        public void FileEncryptionRoundTrips()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string plain = Path.Combine(dir, "plain.txt"), encrypted = Path.Combine(dir, "plain.enc"), decrypted = Path.Combine(dir, "plain.dec");
            File.WriteAllText(plain, "line one\nline two with more than one block of text\n", Encoding.UTF8);
            string key = SymmetricKeyGenerator.GenerateRandomSymmetricKey();

            FileCryptoAPI.EncryptFileToFile(plain, encrypted, key, "0123456789ABCDEF");
            FileCryptoAPI.DecryptFileToFile(encrypted, decrypted, key, "0123456789ABCDEF");

            Assert.NotEqual(File.ReadAllBytes(plain), File.ReadAllBytes(encrypted));
            Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(decrypted));
            Directory.Delete(dir, true);
        }

        [Fact]
        public void TextFileInUtf8WithoutByteOrderMarkKeepsItsLettersThroughEncryption()
        {
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string plain = Path.Combine(dir, "plain.txt"), encrypted = Path.Combine(dir, "plain.enc"), decrypted = Path.Combine(dir, "plain.dec");
            File.WriteAllText(plain, "Grüße aus Köln\n", new UTF8Encoding(false));
            string key = SymmetricKeyGenerator.GenerateRandomSymmetricKey();

            FileCryptoAPI.EncryptTextFile(plain, encrypted, key, "0123456789ABCDEF");
            FileCryptoAPI.DecryptTextFile(encrypted, decrypted, key, "0123456789ABCDEF");

            Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(decrypted));
            Directory.Delete(dir, true);
        }
    }
}
