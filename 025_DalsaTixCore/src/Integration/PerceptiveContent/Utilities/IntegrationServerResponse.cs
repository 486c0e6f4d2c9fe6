/*
 * Wraps the result of one call in one of two forms. The binary form holds raw bytes with a single
 * session hash header; the full form holds a RestSharp response's headers, status code and typed
 * body. Under UTF_8, header values flagged as encoded are decoded. GetResponseHeader is how
 * IntegrationServerCaller reads the session hash and token back.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Constants;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class IntegrationServerResponse<TResponseBody>
  {

    #region ATTRIBUTES
    private Dictionary<string, string> responseHeaders = new Dictionary<string, string>();

    #endregion

    #region CONSTRUCTORS

    /// <summary>
    /// Binary results keep only the given header, StatusCode stays 0 and Response stays default; a
    /// null header parameter is rejected.
    /// </summary>
    public IntegrationServerResponse(byte[] binaryData, RestSharp.Parameter sessionHashHeader, PerceptiveContentConstants.Encoding encoding)
    {
      ArgumentValidator.ValidateForNotNull("sessionHashHeader", sessionHashHeader);
      this.BinaryData = binaryData;
      string headervalue = (string)sessionHashHeader.Value;
      if (encoding == PerceptiveContentConstants.Encoding.UTF_8 && PerceptiveContentConstants.IsEncodedHeader(sessionHashHeader.Name))
      {
        headervalue = HeaderEncodingUtility.Decode(headervalue, encoding);
      }
      this.responseHeaders.Add(sessionHashHeader.Name, headervalue);
    }
    public IntegrationServerResponse(RestSharp.IRestResponse response, PerceptiveContentConstants.Encoding encoding)
    {
      ArgumentValidator.ValidateForNotNull("response", response);

      this.StatusCode = (int)response.StatusCode;

      foreach (RestSharp.Parameter header in response.Headers)
      {
        string headerValue = (string)header.Value;

        //does header need to be decoded
        if (encoding == PerceptiveContentConstants.Encoding.UTF_8 && PerceptiveContentConstants.IsEncodedHeader(header.Name))
        {
          headerValue = HeaderEncodingUtility.Decode(headerValue, encoding);
        }
        this.responseHeaders.Add(header.Name, headerValue);
      }

      // Without content, no body is deserialized and Response keeps its default.
      if (response.Content != null)
      {
        // The media type must equal application/json; parameters such as a charset suffix are
        // ignored.
        if ("application/json".Equals((response.ContentType ?? string.Empty).Split(';')[0].Trim(), System.StringComparison.OrdinalIgnoreCase))
        {
          this.Response = (new JsonDeserializer()).Deserialize<TResponseBody>(response);
        }
        else if (!"application/octet-stream".Equals(response.ContentType, System.StringComparison.OrdinalIgnoreCase))
        {
          // Any other type except an exact "application/octet-stream" goes to TextDeserializer,
          // which returns default, so only JSON content ever fills Response.
          this.Response = (new TextDeserializer()).Deserialize<TResponseBody>(response);
        }

        // if the user asks for untyped response (SerializedResponse) set content and return
        if (this.Response != null)
        {
          // The raw text is kept alongside the parsed object, so
          // SerializedResponse.ToDeserializedBody can parse it again into another type.
          if (this.Response.GetType() == typeof(SerializedResponse))
          {
            (this.Response as SerializedResponse).Content = response.Content;
          }
        }
      }
    }
    #endregion

    #region PROPERTIES
    public TResponseBody Response { get; private set; }

    public int StatusCode { get; private set; }

    [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "This is required for FS to create file")]
    public byte[] BinaryData { get; set; }
    #endregion


    #region METHODS
    /// <summary>
    /// Lookup uses the exact, case-sensitive name; a missing header returns null instead of
    /// throwing.
    /// </summary>
    public string GetResponseHeader(string name)
    {
      if (this.responseHeaders.ContainsKey(name))
      {
        return this.responseHeaders[name];
      }
      return null;
    }
    #endregion
  }
}
