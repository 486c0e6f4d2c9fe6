/*
 * Builds one RestSharp request from a MethodType, a full URL and a text encoding, then sends it.
 * Under UTF_8, header values flagged as encoded are wrapped with HeaderEncodingUtility. The body
 * is attached as raw bytes, multipart sections or JSON, depending on its type. Send either
 * downloads raw bytes, or executes the call and turns a status outside 100–299 into
 * CallFailedException.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Constants;
using RestSharp;
using System;
using System.Linq;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class IntegrationServerRequest
  {
    #region ATTRIBUTES
    private RestRequest request;

    private PerceptiveContentConstants.Encoding encoding;
    #endregion

    #region CONSTRUCTORS
    public IntegrationServerRequest(MethodType methodType, string fullURL, PerceptiveContentConstants.Encoding encoding)
    {
      this.request = new RestRequest(fullURL, methodType.ToMethod());
      this.encoding = encoding;
    }
    #endregion

    #region METHODS
    public void AddHeader(string key, string value)
    {
      //->To handle multilanguage header requirements of CEBPM
      if (PerceptiveContentConstants.IsEncodedHeader(key) && this.encoding == PerceptiveContentConstants.Encoding.UTF_8)
      {
        this.request.AddHeader(key, HeaderEncodingUtility.Encode(value, this.encoding));
      }
      else
      {
        this.request.AddHeader(key, value);
      }
    }

    /// <summary>
    /// A null body adds nothing. A Stream is read to its end into a byte array, which moves its
    /// position; multipart bodies add their own sections.
    /// </summary>
    public void SetBody(object body)
    {
      if (body != null)
      {
        if (typeof(System.IO.Stream).IsAssignableFrom(body.GetType()))
        {
          var stream = body as System.IO.Stream;
          var memory = new System.IO.MemoryStream();
          stream.CopyTo(memory);
          var buffer = memory.ToArray();
          this.request.AddParameter("application/octet-stream", buffer, ParameterType.RequestBody);
        }
        else if (typeof(IntegrationServerMultipartRequest).IsAssignableFrom(body.GetType()))
        {
          (body as IntegrationServerMultipartRequest).AddToRequest(this.request, this.encoding);
        }
        else
        {
          this.request.RequestFormat = DataFormat.Json;
          this.request.JsonSerializer = new JsonSerializer();
          this.request.AddBody(body);
        }
      }
    }

    public IntegrationServerResponse<TResponseBody> Send<TResponseBody>(RestSharp.RestClient client)
      where TResponseBody : new()
    {
      ArgumentValidator.ValidateForNotNull("client", client);

      // binary bodies are downloaded as raw data instead of going through a deserializer
      if (request.Parameters.Count > 2 && request.Parameters[2].Value.Equals("application/octet-stream"))
      {
        // This branch does not check the status code, and the response keeps only the session hash
        // header, taken from the request's own parameters.
        var resp = client.DownloadData(request);
        Parameter phash = null;
        if (request.Parameters != null)
        {
          phash = request.Parameters.SingleOrDefault(x => x.Name == PerceptiveContentConstants.SessionHash);
        }
        return new IntegrationServerResponse<TResponseBody>(resp, phash, encoding);
      }
      else
      {
        IRestResponse response = client.Execute(this.request);
        // Status 0, as when no response arrives, is below 100 and also fails. For example, 204
        // returns normally, while 301 or 404 throw.
        int statusCodeNumber = (int)response.StatusCode;

        if ((statusCodeNumber < 100) || (statusCodeNumber >= 300))
        {
          // The exception carries the error body as an untyped SerializedResponse plus RestSharp's
          // transport exception, so callers can still read headers from it.
          throw new CallFailedException(new IntegrationServerResponse<SerializedResponse>(response, encoding), response.ErrorException);
        }

        return new IntegrationServerResponse<TResponseBody>(response, encoding);

      }
    }
    #endregion
  }
}
