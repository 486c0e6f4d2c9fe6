/*
 * Holds a user name and password and renders them as a Basic authorization value, which
 * IntegrationServerCaller computes once per instance.
 */
using DalsaTix.Core.Model.Constants;
using System;

namespace DalsaTix.Core.Integration.PerceptiveContent.Utilities
{
  public class UserCredentials
  {

    #region CONSTRUCTORS
    public UserCredentials(string userName, string password)
    {
      this.UserName = userName;
      this.Password = password;
    }
    #endregion

    #region PROPERTIES
    public string UserName { get; set; }

    public string Password { get; set; }

    #endregion

    #region METHODS
    public string ToBasicAuthorization(PerceptiveContentConstants.Encoding encoding)
    {
      // For example, "a" and "b" give "a:b", bytes 61 3A 62 and Base64 "YTpi", so the header value
      // is "BASIC YTpi".
      string userPasswordPair = this.UserName + ":" + this.Password;
      return "BASIC " + Convert.ToBase64String(PerceptiveContentConstants.ToTextEncoding(encoding).GetBytes(userPasswordPair));
    }
        #endregion

  }
}
