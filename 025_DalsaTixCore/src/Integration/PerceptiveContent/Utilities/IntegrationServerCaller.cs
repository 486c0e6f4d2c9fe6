/*
 * Sends the Integration Server requests for the wrapper managers and keeps the state that links
 * calls together. Each MakeRequest builds the URL and creates an IntegrationServerRequest. It then
 * attaches the authorization, session, licensing, token, encoding and one-shot custom headers,
 * sets the body, and sends the request through a new RestSharp client. After each call, whether it
 * succeeds or throws CallFailedException, the session hash and token are replaced by whatever the
 * response carried, so the next request sends them back.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Constants;
using System.Collections.Generic;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class IntegrationServerCaller
  {

    #region ATTRIBUTES

    // auth in plain ISM
    private string basicAuthorization;

    //IP Server URL from licensing - passed in for reusability
    private string baseURL;


    #endregion


    /// <summary>
    /// Holds headers for the next request only; TransferCustomHeaders empties it after copying
    /// them. Adding the same key twice before a send throws from Dictionary.Add.
    /// </summary>
    private Dictionary<string, string> customHeaders = new Dictionary<string, string>();

    #region CONSTRUCTORS
    public IntegrationServerCaller(string baseURL, UserCredentials credentials, PerceptiveContentConstants.Encoding encoding)
    {
      this.baseURL = baseURL;
      this.Encoding = encoding;

      if (credentials != null)
      {
        // The value is computed once; with null credentials, this instance never sends an
        // Authorization header.
        this.basicAuthorization = credentials.ToBasicAuthorization(encoding);
      }
    }

    public IntegrationServerCaller(string baseURL, PerceptiveContentConstants.Encoding encoding)
      : this(baseURL, null, encoding)
    {
    }
    #endregion

    #region PROPERTIES
    public string LicenseId { get; set; }

    public string SessionHash { get; set; }
    public PerceptiveContentConstants.Encoding Encoding { get; set; }
    public string HardwareFingerprint { get; set; }

    public string Token { get; set; }
    #endregion

    #region METHODS
    public void AddCustomHeader(string key, string value)
    {
      this.customHeaders.Add(key, value);
    }

    /// <summary>
    /// Untyped variant that leaves the body as raw text in SerializedResponse.Content for the
    /// caller to parse later.
    /// </summary>
    public IntegrationServerResponse<SerializedResponse> MakeRequest(MethodType methodType, string resourceURL, Dictionary<string, string> customUrlParams, object data)
    {
      return MakeRequest<SerializedResponse>(methodType, resourceURL, customUrlParams, data);
    }

    public IntegrationServerResponse<TResponseBody> MakeRequest<TResponseBody>(MethodType methodType, string resourceURL, Dictionary<string, string> customUrlParams, object data)
      where TResponseBody : new()
    {

      // build final URL
      string fullURL = URLBuilder.Build(resourceURL, customUrlParams, Encoding);

      // create request
      IntegrationServerRequest request = new IntegrationServerRequest(methodType, fullURL, Encoding);

      // handle authentication
      if (basicAuthorization != null)
      {
        request.AddHeader("Authorization", basicAuthorization);
      }

      // handle stateful session if session hash is provided
      if (this.SessionHash != null)
      {
        request.AddHeader(PerceptiveContentConstants.SessionHash, SessionHash);
      }

      // license id is sent as extender type
      if (this.LicenseId != null)
      {
        request.AddHeader(PerceptiveContentConstants.ExtenderType, LicenseId);
      }


      // enable licensing
      if (this.HardwareFingerprint != null)
      {
        request.AddHeader(PerceptiveContentConstants.HardwareFingerprint, HardwareFingerprint);
      }

      if (this.Token != null)
      {
        request.AddHeader(PerceptiveContentConstants.Token, Token);
      }

      // handle encoding heading
      if (this.Encoding == PerceptiveContentConstants.Encoding.UTF_8)
      {
        // Only the UTF_8 setting announces itself; any other encoding sends no encode-headers
        // header.
        request.AddHeader(PerceptiveContentConstants.EncodeHeaders, PerceptiveContentConstants.ToEncodingString(this.Encoding));
      }

      // custom headers
      TransferCustomHeaders(request);

      // set body
      request.SetBody(data);

      // create RestSharp client to make the call
      RestSharp.RestClient client = new RestSharp.RestClient(baseURL);
      IntegrationServerResponse<TResponseBody> response;
      try
      {
        response = request.Send<TResponseBody>(client);
        // A response without the header yields null here. That clears the stored value, so later
        // requests stop sending it.
        SessionHash = response.GetResponseHeader(PerceptiveContentConstants.SessionHash);

        Token = response.GetResponseHeader(PerceptiveContentConstants.Token);
      }
      catch (CallFailedException ex)
      {
        // Failed calls still refresh the session state before the exception is rethrown unchanged.
        SessionHash = ex.Response.GetResponseHeader(PerceptiveContentConstants.SessionHash);

        Token = ex.Response.GetResponseHeader(PerceptiveContentConstants.Token);

        throw;
      }
      return response;
    }
    #endregion

    #region PRIVATE METHODS
    private void TransferCustomHeaders(IntegrationServerRequest request)
    {
      foreach (KeyValuePair<string, string> header in this.customHeaders)
      {
        request.AddHeader(header.Key, header.Value);
      }
      // Clearing makes custom headers apply to exactly one request.
      this.customHeaders.Clear();
    }
    #endregion
  }
}
