using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.RegularExpressions;

namespace Galtarix.DORDALIX.BrivotixRegisterLib
{
    /// <summary>
    /// Certificates of the app deployed on Brivotix devices, as the PEM text kept in the
    /// settings: one certificate, or the chain of additional certificates.
    /// </summary>
    public static class Utility
    {
        private static readonly Regex PemBlock = new Regex("-----BEGIN CERTIFICATE-----(.*?)-----END CERTIFICATE-----", RegexOptions.Singleline);

        /// <summary>
        /// The first certificate of a PEM or DER file, as PEM.
        /// </summary>
        public static string FormatCertData(string certificateFile)
        {
            return ReadCertificates(certificateFile).Select(ToPem).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// All certificates of a PEM bundle or a DER / PKCS#7 file, as PEM one after the other.
        /// </summary>
        public static string GetMultipleCertsData(string certificatesFile)
        {
            return string.Concat(ReadCertificates(certificatesFile).Select(ToPem));
        }

        private static IEnumerable<byte[]> ReadCertificates(string file)
        {
            var bytes = File.ReadAllBytes(file);
            var blocks = PemBlock.Matches(Encoding.ASCII.GetString(bytes));
            if (blocks.Count > 0)
            {
                return blocks.Cast<Match>().Select(m => Convert.FromBase64String(Regex.Replace(m.Groups[1].Value, @"\s", string.Empty))).ToList();
            }

            var collection = new X509Certificate2Collection();
            collection.Import(bytes);
            return collection.Cast<X509Certificate2>().Select(c => c.RawData).ToList();
        }

        private static string ToPem(byte[] der)
        {
            return "-----BEGIN CERTIFICATE-----\n" + Convert.ToBase64String(der, Base64FormattingOptions.InsertLineBreaks).Replace("\r\n", "\n") + "\n-----END CERTIFICATE-----\n";
        }
    }
}
