/*
 * Encrypts sp with CryptoHelper.Encrypt once AssemblyChecker confirms that the caller carries the
 * expected public key token. Both public methods bring sr to exactly 12 characters through
 * MakeMinLengthOf12 and then hex-encode its UTF-8 bytes for use as the second argument.
 * EncryptData fills a placeholder in sp and uses a fixed key. EncryptDataForProxyService builds
 * the key from cs instead: it hex-encodes cs and repeats or cuts the result to exactly 64
 * characters.
 */
using System;
using System.Text;
using DalsaTix.Common.Security;

namespace DalsaTix.Core.AIProxy
{

    /// <summary>
    /// This class is used to encrypt data for AI Proxy.
    /// </summary>
    public class AIProxyEncryptor
    {

        #region Methods (4) 

        // Public Methods (2) 

        public string EncryptData(string sp, string sr, bool kr)
        {
            //validate calling assembly.
            Activity.Server.Core.AIProxy.AssemblyChecker.ValidateCallingAssembly(System.Reflection.Assembly.GetCallingAssembly());

            // When kr is false, every PRODUCT_INSTALL_TYPE occurrence in sp is removed rather than
            // filled.
            var productInstallType = kr ? "6FB926E8E617478BB4C17D9891F52234" : String.Empty;
            sp = sp.Replace("PRODUCT_INSTALL_TYPE", productInstallType);

            sr = MakeMinLengthOf12(sr);
            // Twelve ASCII characters become 24 hex digits, while non-ASCII characters take more.
            sr = CryptoHelper.ConvertByteArrayToHexString(Encoding.UTF8.GetBytes(sr));
            return CryptoHelper.Encrypt(sp, sr, "<ENCRYPTION_KEY>");
        }

        public string EncryptDataForProxyService(string sp, string sr, string cs)
        {
            //validate calling assembly.
            Activity.Server.Core.AIProxy.AssemblyChecker.ValidateCallingAssembly(System.Reflection.Assembly.GetCallingAssembly());

            sr = MakeMinLengthOf12(sr);
            sr = CryptoHelper.ConvertByteArrayToHexString(Encoding.UTF8.GetBytes(sr));

            // cs is hex-encoded before its length is fixed. For example, "key" gives six hex
            // digits, which are repeated ten times plus the first four to reach 64.
            var csHexStr = CryptoHelper.ConvertByteArrayToHexString(Encoding.UTF8.GetBytes(cs));

            //ensure the cs is atleast 64 char
            cs = EnsureCsMinLength(csHexStr);
            return CryptoHelper.Encrypt(sp, sr, cs);
        }

        string EnsureCsMinLength(string csHexStr)
        {
            var stringBuilder = new StringBuilder();
            // The csHexStr.Length > 0 guard stops an endless loop on empty input, so an empty cs
            // yields an empty key.
            while (stringBuilder.Length < 64 && csHexStr.Length > 0)
            {
                var value = csHexStr;
                for (int i = 0; i < value.Length; i++)
                {
                    var symbolToAppend = value[i];
                    // This check inside the copy loop stops mid-pass, so the result never exceeds
                    // 64 characters.
                    if (stringBuilder.Length >= 64)
                    {
                        break;
                    }
                    stringBuilder.Append(symbolToAppend);
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// For any non-empty input the result is exactly 12 characters: longer strings are cut and
        /// shorter ones repeated, so "abcde" becomes "abcdeabcdeab". An empty string stays empty.
        /// </summary>
        string MakeMinLengthOf12(string sr)
        {
            var returnVal = string.Empty;

            if (sr.Length > 12)
            {
                returnVal = sr.Substring(0, 12);
            }
            else
            {
                var stringBuilder = new StringBuilder();
                while (stringBuilder.Length < 12 && sr.Length > 0)
                {
                    var value = sr;
                    for (int i = 0; i < value.Length; i++)
                    {
                        var symbolToAppend = value[i];
                        if (stringBuilder.Length >= 12)
                        {
                            break;
                        }
                        stringBuilder.Append(symbolToAppend);
                    }
                }
                returnVal = stringBuilder.ToString();
            }
            return returnVal;
        }

        #endregion Methods 
    }
}
