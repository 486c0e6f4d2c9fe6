/*
 * Holds how the installer authenticates to a database. It carries a Windows-authentication flag, a
 * user name and password, an Azure Active Directory authentication setting from AgilityConstants,
 * and a managed-identity name and client id. No member checks or links these values.
 */
using System;


namespace Galtarix.TaldeRo.Install.Common
{
  /// <summary>
  /// This class wraps the Database Security details
  /// </summary>
  public class DatabaseSecurityEntity
  {
    private Boolean windowsAuthentication;
    private String userName;
    private String password;
	/// <summary>
	/// Holds the default of its type until set.
	/// </summary>
	private AgilityConstants.AzureActiveDirectoryAuthentication azureActiveDirectoryAuthentication;
	private String managedIdentityClientId;

	public DatabaseSecurityEntity()
    {
    }

    public Boolean WindowsAuthentication
    {
      get { return windowsAuthentication; }
      set { windowsAuthentication = value; }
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

    public AgilityConstants.AzureActiveDirectoryAuthentication AzureActiveDirectoryAuthentication
    {
      get { return azureActiveDirectoryAuthentication; }
      set  { azureActiveDirectoryAuthentication = value; }
    }

    /// <summary>
    /// Auto-property, unlike ManagedIdentityClientId, which uses an explicit field; both are null
    /// until set.
    /// </summary>
    public String ManagedIdentityName { get; set; }

    public String ManagedIdentityClientId 
    {
		get { return managedIdentityClientId; }
		set { managedIdentityClientId = value;} 
    }
  }
}
