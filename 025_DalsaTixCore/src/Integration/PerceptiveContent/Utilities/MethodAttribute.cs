/*
 * Marks MethodType enum members with the RestSharp HTTP method they stand for;
 * MethodTypeExtension.ToMethod reads it back by reflection.
 */
using RestSharp;
using System;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  [AttributeUsage(AttributeTargets.Field)]
  public sealed class MethodAttribute : Attribute
  {

    private Method method;

    #region CONSTRUCTORS
    public MethodAttribute(Method method)
    {
      this.method = method;
    }
    #endregion

    #region PROPERTIES
    public Method Method
    {
      get
      {
        return this.method;
      }
    }
    #endregion
  }
}
