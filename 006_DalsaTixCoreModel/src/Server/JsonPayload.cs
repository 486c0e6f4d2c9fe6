/*
 * Carries a request and a response, either as strings or as name-to-object dictionaries. Only the
 * two strings are data members. The dictionaries are exposed read-only through IDictionary
 * properties.
 */
namespace DalsaTix.Core.Model.Server
{
  #region Using Directives

  using System.Collections.Generic;
  using System.Runtime.Serialization;
  using DalsaTix.Common;

  #endregion

  [DataContract]
  public class JsonPayload
  {
    #region Members

    private Dictionary<string, object> methodParametersInstance = new Dictionary<string, object>();
    private Dictionary<string, object> methodReturnParameterInstance = new Dictionary<string, object>();

    #endregion

    #region Constructors

    public JsonPayload()
    {
    }

    /// <summary>
    /// The dictionaries keep their initial empty instances here.
    /// </summary>
    public JsonPayload(string request, string response)
    {
      Request = request;
      Response = response;
    }

    public JsonPayload(Dictionary<string, object> requestInstance, Dictionary<string, object> responseInstance)
    {
      // The given dictionaries are stored by reference, so the properties return exactly what was
      // passed in, including null.
      this.methodParametersInstance = requestInstance;
      this.methodReturnParameterInstance = responseInstance;
    }
    #endregion

    #region Public properties

    [DataMember]
    public string Request
    {
      get;
      set;
    }

    [DataMember]
    public string Response
    {
      get;
      set;
    }

    /// <summary>
    /// Only the reference is read-only, and callers can still add or remove entries.
    /// </summary>
    public IDictionary<string, object> MethodParametersInstance
    {
      get
      {
        return this.methodParametersInstance;
      }
    }

    public IDictionary<string, object> MethodReturnParameterInstance
    {
      get
      {
        return this.methodReturnParameterInstance;
      }
    }

    
    #endregion

  }
}
