/*
 * Lets RestSharp-style callers deserialize a response body with Newtonsoft JSON. The date format,
 * namespace and root element properties can be set, but the shown methods never read them.
 */
using Agility.Common.Validation;
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Deserializers;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class JsonDeserializer : IDeserializer
  {

    #region PROPERTIES
    public string DateFormat { get; set; }

    public string Namespace { get; set; }

    public string RootElement { get; set; }
    #endregion

    [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1101:PrefixLocalCallsWithThis", Justification = "Reviewed.")]
    public T Deserialize<T>(IRestResponse response)
    {
      ArgumentValidator.ValidateForNotNull("response", response);
      // Only the body text is used; the status and headers are ignored.
      return this.Deserialize<T>(response.Content);
    }

    public T Deserialize<T>(string content)
    {
      return JsonConvert.DeserializeObject<T>(content);
    }
  }
}
