/*
 * Appends query parameters to a resource path, URL-encoding each value but leaving keys as given,
 * in dictionary enumeration order.
 */
using DalsaTix.Core.Model.Constants;
using System.Collections.Generic;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public static class URLBuilder
  {

    #region METHODS
    public static string Build(string resourceURL, Dictionary<string, string> queryParameters, PerceptiveContentConstants.Encoding encoding)
    {
      string url = resourceURL;

      if (queryParameters != null && queryParameters.Count > 0)
      {
        url = url + "?";

        foreach (KeyValuePair<string, string> parameter in queryParameters)
        {
          // UTF_8 uses UrlEncodeUnicode, which writes non-ASCII characters as %uXXXX; other
          // encodings use UrlEncode.
          string value = encoding == PerceptiveContentConstants.Encoding.UTF_8
            ? System.Web.HttpUtility.UrlEncodeUnicode(parameter.Value)
            : System.Web.HttpUtility.UrlEncode(parameter.Value);
          url = url + parameter.Key + "=" + value + "&";
        }

        // For example, {sourceType: A, categoryType: B} builds "path?sourceType=A&categoryType=B&"
        // before the final & is cut.
        url = url.Substring(0, url.Length - 1); // remove last & sign
      }
      return url;
    }
    #endregion
  }
}
