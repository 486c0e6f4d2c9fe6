/*
 * Maps a MethodType value to a RestSharp Method by finding the enum field of the same name and
 * reading its MethodAttribute.
 */
using RestSharp;
using System;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public static class MethodTypeExtension
  {
    #region METHODS
    [SuppressMessage("Microsoft.Usage", "CA2201:DoNotRaiseReservedExceptionTypes", Justification = "Ok")]
    public static Method ToMethod(this MethodType methodType)
    {
      var fi = methodType.GetType().GetField(methodType.ToString());
      var attrs = fi.GetCustomAttributes(typeof(MethodAttribute), false);
      // A member without the attribute throws here, so every member passed to ToMethod needs one.
      if (attrs == null || attrs.Length == 0)
      {
        throw new System.Exception("Unknown method type");
      }
      return (attrs[0] as MethodAttribute).Method;
    }
    #endregion
  }
}
