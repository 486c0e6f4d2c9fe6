/*
 * Collects named parts and, when a request is built, adds each one to the RestSharp request as a
 * file section, in the order the parts were added.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Constants;
using RestSharp;
using System.Collections.Generic;
using System.IO;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class IntegrationServerMultipartRequest
  {
    #region ATTRIBUTES
    private List<IntegrationServerMultipartPart> parts = new List<IntegrationServerMultipartPart>();
    #endregion

    #region METHODS
    public void AddPart(string partName, object body, string fileName = null)
    {
      this.parts.Add(new IntegrationServerMultipartPart(partName, body, fileName));
    }

    public void AddToRequest(RestSharp.RestRequest request, PerceptiveContentConstants.Encoding encoding)
    {
      ArgumentValidator.ValidateForNotNull("request", request);

      foreach (IntegrationServerMultipartPart part in this.parts)
      {
        Stream stream;
        string contentType;
        // Each part's Body must be non-null, because its runtime type picks the content type.
        if (typeof(Stream).IsAssignableFrom(part.Body.GetType()))
        {
          contentType = "application/octet-stream";
          stream = part.Body as Stream;
        }
        else
        {
          contentType = "application/json";
          string jsonBody = (new JsonSerializer()).Serialize(part.Body);
          // Non-stream bodies are serialized with this project's JsonSerializer, so null
          // properties are left out, and the text is encoded in the caller's encoding.
          stream = new MemoryStream(PerceptiveContentConstants.ToTextEncoding(encoding).GetBytes(jsonBody));
        }

        // The copy runs only when RestSharp writes the body. A stream part must therefore still be
        // open at that point and must report a Length; it is copied from its current position.
        request.AddFile(part.PartName, (x) => stream.CopyTo(x), part.FileName, stream.Length, contentType);
      }
    }
    #endregion
  }
}
