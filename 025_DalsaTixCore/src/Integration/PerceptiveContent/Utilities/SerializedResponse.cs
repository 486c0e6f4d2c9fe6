/*
 * Holds a response body as raw text, so one call can later be parsed into any type through
 * JsonDeserializer.
 */
using RestSharp;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class SerializedResponse
  {
        #region PROPERTIES
        public string Content { get; set; }

    #endregion

    #region METHODS
    public TResponseBody ToDeserializedBody<TResponseBody>()
    {
        return (new JsonDeserializer()).Deserialize<TResponseBody>(Content);
    }
        #endregion

  }
}
