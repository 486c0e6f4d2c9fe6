/*
 * Holds the account a component runs under: the system account, the network service account, or a
 * user id with name and password.
 */
using System;

namespace Galtarix.TaldeRo.Install.Common
{
  public class IdentityEntity
  {
    /// <summary>
    /// Both flags default to false, and the class does not stop both being true or credentials
    /// being set alongside them.
    /// </summary>
    private Boolean runAsSystemAccount;
    private Boolean runAsNetworkServiceAccount;
    private String userId;
    private String userName;
    private String password;

    public String UserId
    {
      get { return userId; }
      set { userId = value; }
    }

    public String UserName
    {
      get { return userName; }
      set { userName = value; }
    }

    public String Password
    {
      get { return password; }
      set { password = value; }
    }

    public Boolean RunAsSystemAccount
    {
      get { return runAsSystemAccount; }
      set { runAsSystemAccount = value; }
    }

    public Boolean RunAsNetworkServiceAccount
    {
      get { return runAsNetworkServiceAccount; }
      set { runAsNetworkServiceAccount = value; }
    }

    public IdentityEntity()
    {
    }
  }
}
