using RestSharp;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  /// <summary>
  /// The HTTP method of an Integration Server call; each member carries the request method it maps to.
  /// </summary>
  public enum MethodType
  {
    [Method(Method.GET)]
    Get,

    [Method(Method.POST)]
    Post,

    [Method(Method.PUT)]
    Put,

    [Method(Method.DELETE)]
    Delete
  }
}
