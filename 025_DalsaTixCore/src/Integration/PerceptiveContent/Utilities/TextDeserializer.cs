/*
 * Deserializer for non-JSON responses that always returns default(T), so such bodies never produce
 * a typed Response.
 */
using RestSharp;
using RestSharp.Deserializers;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class TextDeserializer : IDeserializer
  {

    #region PROPERTIES
    public string DateFormat { get; set; }

    public string Namespace { get; set; }

    public string RootElement { get; set; }
    #endregion

    public T Deserialize<T>(IRestResponse response)
    {
      return default(T);
    }
  }
}
