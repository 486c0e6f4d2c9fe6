/*
 * Sets up a connection to an Xrm server by filling one Configuration with the discovery service
 * address, the user credentials, the device credentials and, in most constructors, the
 * organization service address. Each constructor picks the URI scheme, builds the discovery URI
 * and sets credentials. All but the last then call GetOrganizationAddress, which queries the
 * discovery service, matches the organization by unique name and rewrites the endpoint onto the
 * configured server address. If no organization matches, or the discovery call raises a service
 * fault, it falls back to a fixed path. The finished Configuration is exposed both alone and as
 * the only item of Configurations.
 */
using DalsaTix.Integration.Model;
using Microsoft.Xrm.Sdk;
using Microsoft.Xrm.Sdk.Client;
using Microsoft.Xrm.Sdk.Discovery;
using Microsoft.Xrm.Tooling.Connector;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Description;

namespace DalsaTix.Core.Integration
{
	internal class ServerConnection
	{
		#region Fields

		private Collection<Configuration> _configurations;
		private Configuration _configuration;
		/// <summary>
		/// Created up front and reachable only through the get-only Config property, so every
		/// constructor fills this one instance, which later becomes both Configuration and the
		/// first item of Configurations.
		/// </summary>
		private Configuration _config = new Configuration();
		private RetrieveOrganizationsRequest _orgRequest;
		private RetrieveOrganizationsResponse _orgResponse;
		private OrganizationDetailCollection _orgs;
		private OrganizationDetail _org;
		private DiscoveryServiceProxy _serviceProxy;
		private string _uriScheme;

		#endregion Fields

		#region Contstructors

		/// <summary>
		/// Uses the Windows identity of the current process for both the user and the device
		/// credentials.
		/// </summary>
		internal ServerConnection(string serverAddress, string organizationName, bool isSecure)
		{
			try
			{
				if (isSecure)
				{
					UriScheme = Uri.UriSchemeHttps;
				}
				else
				{
					UriScheme = Uri.UriSchemeHttp;
				}

				// The scheme, server address, organization name and credentials must all be set
				// before GetOrganizationAddress runs, because it reads every one of them from
				// Config.
				Config.ServerAddress = serverAddress;
				Config.OrganizationName = organizationName;
				Config.DiscoveryUri = new Uri(string
					.Format(System
					.Globalization
					.CultureInfo
					.CurrentCulture, "{0}://{1}/XRMServices/2011/Discovery.svc", UriScheme, Config.ServerAddress));
				Config.Credentials = new ClientCredentials();
				Config.Credentials.Windows.ClientCredential = CredentialCache.DefaultNetworkCredentials;
				Config.DeviceCredentials = new ClientCredentials();
				Config.DeviceCredentials.Windows.ClientCredential = System.Net.CredentialCache.DefaultNetworkCredentials;
				Config.OrganizationUri = GetOrganizationAddress(Config.DiscoveryUri);

				// Configurations is still null at this point in a new instance, so this always
				// creates a one-item collection holding Config.
				if (Configurations == null)
				{
					Configurations = new Collection<Configuration>();
					Configurations.Add(Config);
				}

				Configuration = Config;
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				throw;
			}
		}

		/// <summary>
		/// Signs in with an explicit domain, user and password, while device credentials still come
		/// from the current process identity.
		/// </summary>
		internal ServerConnection(string serverAddress, string organizationName, string domain, string userName, string password, bool isSecure)
		{
			try
			{
				if (isSecure)
				{
					UriScheme = Uri.UriSchemeHttps;
				}
				else
				{
					UriScheme = Uri.UriSchemeHttp;
				}

				Config.ServerAddress = serverAddress;
				Config.OrganizationName = organizationName;
				Config.DiscoveryUri = new Uri(string
					.Format(System.Globalization
					.CultureInfo
					.CurrentCulture, "{0}://{1}/XRMServices/2011/Discovery.svc", UriScheme, Config.ServerAddress));
				Config.Credentials = new ClientCredentials();
				Config.Credentials.Windows.ClientCredential = new NetworkCredential();
				Config.Credentials.Windows.ClientCredential.Domain = domain;
				Config.Credentials.Windows.ClientCredential.UserName = userName;
				Config.Credentials.Windows.ClientCredential.Password = password;
				Config.DeviceCredentials = new ClientCredentials();
				Config.DeviceCredentials.Windows.ClientCredential = System.Net.CredentialCache.DefaultNetworkCredentials;
				Config.OrganizationUri = GetOrganizationAddress(Config.DiscoveryUri);

				if (Configurations == null)
				{
					Configurations = new Collection<Configuration>();
					Configurations.Add(Config);
				}

				Configuration = Config;
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				throw;
			}
		}

		/// <summary>
		/// User credentials come from the current process identity. Device credentials are taken
		/// from the arguments only when useDeviceCredentials is true; otherwise this constructor
		/// does not set them.
		/// </summary>
		internal ServerConnection(string serverAddress, string organizationName, string deviceDomain, string deviceUserName, string devicePassword, bool useDeviceCredentials, bool isSecure)
		{
			try
			{
				if (isSecure)
				{
					UriScheme = Uri.UriSchemeHttps;
				}
				else
				{
					UriScheme = Uri.UriSchemeHttp;
				}

				Config.ServerAddress = serverAddress;
				Config.OrganizationName = organizationName;
				Config.DiscoveryUri = new Uri(string
					.Format(System.Globalization
					.CultureInfo
					.CurrentCulture, "{0}://{1}/XRMServices/2011/Discovery.svc", UriScheme, Config.ServerAddress));
				Config.Credentials = new ClientCredentials();
				Config.Credentials.Windows.ClientCredential = System.Net.CredentialCache.DefaultNetworkCredentials;

				if (useDeviceCredentials)
				{
					Config.DeviceCredentials = new ClientCredentials();
					Config.DeviceCredentials.Windows.ClientCredential = new NetworkCredential();
					Config.DeviceCredentials.Windows.ClientCredential.Domain = deviceDomain;
					Config.DeviceCredentials.Windows.ClientCredential.UserName = deviceUserName;
					Config.DeviceCredentials.Windows.ClientCredential.Password = devicePassword;
				}

				Config.OrganizationUri = GetOrganizationAddress(Config.DiscoveryUri);

				if (Configurations == null)
				{
					Configurations = new Collection<Configuration>();
					Configurations.Add(Config);
				}

				Configuration = Config;
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				throw;
			}
		}

		/// <summary>
		/// Both the user and the device credentials are given explicitly.
		/// </summary>
		internal ServerConnection(string serverAddress, string organizationName, string domain, string userName, string password, string deviceDomain, string deviceUserName, string devicePassword, bool isSecure)
		{
			try
			{
				if (isSecure)
				{
					UriScheme = Uri.UriSchemeHttps;
				}
				else
				{
					UriScheme = Uri.UriSchemeHttp;
				}

				Config.ServerAddress = serverAddress;
				Config.OrganizationName = organizationName;
				Config.DiscoveryUri = new Uri(string
					.Format(System.Globalization
					.CultureInfo
					.CurrentCulture, "{0}://{1}/XRMServices/2011/Discovery.svc", UriScheme, Config.ServerAddress));
				Config.Credentials = new ClientCredentials();
				Config.Credentials.Windows.ClientCredential = new NetworkCredential();
				Config.Credentials.Windows.ClientCredential.Domain = domain;
				Config.Credentials.Windows.ClientCredential.UserName = userName;
				Config.Credentials.Windows.ClientCredential.Password = password;
				Config.DeviceCredentials = new ClientCredentials();
				Config.DeviceCredentials.Windows.ClientCredential = new NetworkCredential();
				Config.DeviceCredentials.Windows.ClientCredential.Domain = deviceDomain;
				Config.DeviceCredentials.Windows.ClientCredential.UserName = deviceUserName;
				Config.DeviceCredentials.Windows.ClientCredential.Password = devicePassword;
				Config.OrganizationUri = GetOrganizationAddress(Config.DiscoveryUri);

				if (Configurations == null)
				{
					Configurations = new Collection<Configuration>();
					Configurations.Add(Config);
				}

				Configuration = Config;
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				throw;
			}
		}

		/// <summary>
		/// Sets neither the organization name nor the organization URI and does not contact the
		/// discovery service. This suits a caller that only needs GetOrganizations to list
		/// organizations.
		/// </summary>
		internal ServerConnection(string serverAddress, string domain, string userName, string password, bool isSecure)
		{
			try
			{
				if (isSecure)
				{
					UriScheme = Uri.UriSchemeHttps;
				}
				else
				{
					UriScheme = Uri.UriSchemeHttp;
				}

				Config.ServerAddress = serverAddress;
				Config.DiscoveryUri = new Uri(string
								.Format(System.Globalization
								.CultureInfo
								.CurrentCulture, "{0}://{1}/XRMServices/2011/Discovery.svc", UriScheme, Config.ServerAddress));
				Config.Credentials = new ClientCredentials();
				Config.Credentials.Windows.ClientCredential = new NetworkCredential();
				Config.Credentials.Windows.ClientCredential.Domain = domain;
				Config.Credentials.Windows.ClientCredential.UserName = userName;
				Config.Credentials.Windows.ClientCredential.Password = password;

				// The Configuration published here has no OrganizationUri. Device credentials are
				// left as the Configuration created them.
				if (Configurations == null)
				{
					Configurations = new Collection<Configuration>();
					Configurations.Add(Config);
				}

				Configuration = Config;
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				throw;
			}
		}

		#endregion Contstructors

		#region Properties

		internal Collection<Configuration> Configurations
		{
			get { return _configurations; }
			set { _configurations = value; }
		}

		internal Configuration Configuration
		{
			get { return _configuration; }
			set { _configuration = value; }
		}

		private Configuration Config
		{
			get { return _config; }
		}

		private RetrieveOrganizationsRequest OrgRequest
		{
			get { return _orgRequest; }
			set { _orgRequest = value; }
		}

		/// <summary>
		/// Holds the last discovery response stored by DiscoverOrganizations, so callers can read
		/// it after the call returns.
		/// </summary>
		internal RetrieveOrganizationsResponse OrgResponse
		{
			get { return _orgResponse; }
			set { _orgResponse = value; }
		}

		private OrganizationDetailCollection Orgs
		{
			get { return _orgs; }
			set { _orgs = value; }
		}

		private OrganizationDetail Org
		{
			get { return _org; }
			set { _org = value; }
		}

		private DiscoveryServiceProxy ServiceProxy
		{
			get { return _serviceProxy; }
			set { _serviceProxy = value; }
		}

		/// <summary>
		/// Holds "http" or "https" as chosen by the constructor. The fallback organization URIs in
		/// GetOrganizationAddress use it too.
		/// </summary>
		public string UriScheme
		{
			get { return _uriScheme; }
			set { _uriScheme = value; }
		}

		#endregion Properties

		#region Methods

		/// <summary>
		/// Stores both the request and the response in fields before returning the organization
		/// details from the response.
		/// </summary>
		internal OrganizationDetailCollection DiscoverOrganizations(IDiscoveryService service)
		{
			try
			{
				OrgRequest = new RetrieveOrganizationsRequest();
				OrgResponse = (RetrieveOrganizationsResponse)service.Execute(OrgRequest);
				return OrgResponse.Details;
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				throw;
			}
		}

		/// <summary>
		/// Returns the first organization whose UniqueName equals Config.OrganizationName, or null
		/// when none matches or the collection is empty.
		/// </summary>
		internal OrganizationDetail FindOrganization(OrganizationDetailCollection orgDetails)
		{
			try
			{
				OrganizationDetail org = null;

				foreach (OrganizationDetail orgDetail in orgDetails)
				{
					// The comparison uses the current culture and is case-sensitive, so a name
					// that differs only in letter case does not match.
					if (string.Compare(orgDetail.UniqueName, Config.OrganizationName, CultureInfo.CurrentCulture, CompareOptions.None) == 0)
					{
						org = orgDetail;
						break;
					}
				}

				return org;
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				throw;
			}
		}

		/// <summary>
		/// Always returns a URI unless something other than an OrganizationServiceFault is thrown.
		/// A discovered endpoint is preferred; otherwise the conventional
		/// server/organization/XrmServices/2011/Organization.svc path is used.
		/// </summary>
		internal Uri GetOrganizationAddress(Uri discoveryServiceUri)
		{
			try
			{
				// The new proxy is also stored in ServiceProxy, because DiscoverOrganizations is
				// called with that property. The using block disposes the proxy once the address
				// is resolved.
				using (DiscoveryServiceProxy discoveryServiceProxy = ServiceProxy = new DiscoveryServiceProxy(discoveryServiceUri, null, Config.Credentials, Config.DeviceCredentials))
				{
					if (discoveryServiceProxy != null)
					{
						Orgs = DiscoverOrganizations(ServiceProxy);
						Org = FindOrganization(Orgs);

						// A null Org means the configured name was not among the discovered
						// organizations, and the fixed path is used instead.
						if (Orgs.Count > 0 && Org != null)
						{
							Uri uri = new Uri(Org.Endpoints[EndpointType.OrganizationService]);
							return new Uri(uri.Scheme + "://" + Config.ServerAddress + uri.PathAndQuery);
						}
						else
							return new Uri(UriScheme + "://" + Config.ServerAddress + "/" + Config.OrganizationName + "/XrmServices/2011/Organization.svc");
					}
					else
						return new Uri(UriScheme + "://" + Config.ServerAddress + "/" + Config.OrganizationName + "/XrmServices/2011/Organization.svc");
				}
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				// A service fault during discovery does not stop construction; the fixed path
				// built from UriScheme, the server address and the organization name is returned
				// instead.
				try
				{
					return new Uri(UriScheme + "://" + Config.ServerAddress + "/" + Config.OrganizationName + "/XrmServices/2011/Organization.svc");
				}
				catch
				{
					throw;
				}
			}
		}

		/// <summary>
		/// Lists every organization the discovery service reports for Config.Credentials. It opens
		/// its own short-lived proxy and sends a fresh request.
		/// </summary>
		internal OrganizationDetailCollection GetOrganizations()
		{
			try
			{
				// Empty device credentials are passed here in place of Config.DeviceCredentials,
				// so only the user credentials take part in this request.
				ClientCredentials deviceCredentials = new ClientCredentials();
				using (DiscoveryServiceProxy discoveryProxy = new DiscoveryServiceProxy(Config.DiscoveryUri, null, Config.Credentials, deviceCredentials))
				{
					RetrieveOrganizationsRequest request = new RetrieveOrganizationsRequest();
					return ((RetrieveOrganizationsResponse)discoveryProxy.Execute(request)).Details;
				}
			}
			catch (FaultException<OrganizationServiceFault>)
			{
				throw;
			}
		}

		#endregion Methods
	}
}
