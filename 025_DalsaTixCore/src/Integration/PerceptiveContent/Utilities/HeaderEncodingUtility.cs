/*
 * Wraps and unwraps header values in the MIME encoded-word form "=?charset?B?base64?=". The
 * charset name and the text encoding both come from PerceptiveContentConstants for the chosen
 * encoding. IntegrationServerRequest encodes outgoing headers with it, and
 * IntegrationServerResponse decodes incoming ones.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Constants;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public static class HeaderEncodingUtility
  {

    #region ATTRIBUTES
    private const string Prefix = "=?";
    private const string Postfix = "?=";
    private const string Separator = "?";
    private const string Base64Encoding = "B";
    #endregion

    #region METHODS
    public static string Encode(string original, PerceptiveContentConstants.Encoding encoding)
    {
      // Text becomes bytes in the chosen encoding, then Base64. For example, "ab" gives bytes 61
      // 62 and Base64 "YWI=", so the result is "=?<charset>?B?YWI=?=".
      string enc64 = Convert.ToBase64String(PerceptiveContentConstants.ToTextEncoding(encoding).GetBytes(original));

      return Prefix + PerceptiveContentConstants.ToEncodingString(encoding) + Separator + Base64Encoding + Separator + enc64 + Postfix;
    }

    [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Ok")]
    public static string Decode(string encoded, PerceptiveContentConstants.Encoding encoding)
    {
      ArgumentValidator.ValidateStringForNotNullOrEmpty("encoded", encoded);

      // The expected prefix is built from the same encoding, so a value encoded under another
      // charset name fails the check below.
      string prefix = Prefix + PerceptiveContentConstants.ToEncodingString(encoding) + Separator + Base64Encoding + Separator;

      // check if string follows the header encoding pattern
      if (!encoded.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase))
      {
        throw new System.Exception("Invalid header format");
      }
      if (!encoded.EndsWith(Postfix, StringComparison.OrdinalIgnoreCase))
      {
        throw new System.Exception("Invalid header format");
      }

      // remove prefix and postfix
      string coded = encoded.Substring(prefix.Length);
      // After stripping, the middle must be valid Base64, or Convert.FromBase64String throws
      // FormatException.
      coded = coded.Substring(0, coded.Length - Postfix.Length);

      // decode based on given encoding
      byte[] data = Convert.FromBase64String(coded);
      return PerceptiveContentConstants.ToTextEncoding(encoding).GetString(data);
    }
    #endregion
  }
}
