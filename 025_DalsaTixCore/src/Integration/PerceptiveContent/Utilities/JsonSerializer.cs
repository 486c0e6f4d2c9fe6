/*
 * Serializes request bodies to JSON with Newtonsoft, both for RestSharp and for multipart JSON
 * parts, and omits properties whose value is null. The interface properties return fixed values
 * and ignore assignments.
 */
using Newtonsoft.Json;
using RestSharp.Serializers;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class JsonSerializer : ISerializer
  {

    #region IMPLEMENTATION OF ISerializer
    public string RootElement { get { return null; } set { } }

    public string Namespace { get { return null; } set { } }

    public string DateFormat { get { return null; } set { } }

    /// <summary>
    /// Reports application/json regardless of what is assigned.
    /// </summary>
    public string ContentType { get { return "application/json"; } set { } }
    #endregion

    #region METHODS
    public string Serialize(object obj)
    {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
            return JsonConvert.SerializeObject(obj, settings);
    }
    #endregion
  }
}
