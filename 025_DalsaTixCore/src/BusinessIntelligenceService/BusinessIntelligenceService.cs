/*
 * Finds the Insight integration site among the configured integration sites, builds Insight
 * endpoint URLs from its location, and uses it to sign in to the Insight data service and list the
 * views or charts it offers. BusinessIntelligenceHelper holds no state: each call reads the
 * integration sites again and picks the site whose add-in id equals a fixed id.
 * BusinessIntelligenceServiceCommunicator.GetViews and GetCharts each read the configuration with
 * credentials, log in to get a session id, fetch a projects tree as XML and flatten that tree into
 * an InsightIdentityCollection of name, query string and item type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Integration.Insight;
using DalsaTix.Core.WcfDataService;
using DalsaTix.Integration.Common.Xml;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Common.Security;
using DalsaTix.Core.Model;

namespace DalsaTix.Core.BusinessIntelligenceService
{
	/// <summary>
	/// All members are static and share nothing between calls, so a change to the integration site
	/// settings is picked up on the next call.
	/// </summary>
	public static class BusinessIntelligenceHelper
	{
		#region Public Variables

		/// <summary>
		/// Holds the same path segment that GetInsightViewUrl appends, but without the trailing
		/// slash.
		/// </summary>
		public const string InsightViewToBeUsed = "Insight/View";

		#endregion

		#region Public Methods

		/// <summary>
		/// Gets the insight view url.
		/// </summary>
		/// <param name="insightServerUrl">The insight server URL.</param>
		/// <returns>A string containing the Insight View URL</returns>
		[SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "needed")]
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a Method")]
		[SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "OK")]
		public static string GetInsightViewUrl(string insightServerUrl)
		{
			// A slash is added only when missing, so "host" and "host/" both give
			// "host/Insight/View/". A null input skips the check, and because string concatenation
			// treats null as empty, the result is then just "Insight/View/".
			if (insightServerUrl != null && !insightServerUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase)) { insightServerUrl += "/"; }
			insightServerUrl += "Insight/View/";
			return insightServerUrl;
		}

		/// <summary>
		/// Gets the insight server URL.
		/// </summary>
		/// <returns>A string containing the Insight Server URL</returns>
		[SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "This service returns a URL")]
		public static string GetInsightServerUrl()
		{
			// Stays empty when no matching site is found, so callers get an empty string rather
			// than null.
			string insightServerUrl = String.Empty;
			// The reader is asked for sites of the Insight add-in. The result may be null, which
			// is checked below.
			IntegrationSiteCollection integrationSites = new Integration.IntegrationReader().GetIntegrationSites(new IntegrationAddInIdentity { Id = "76A206AE801F44BE89EF7C58BFE42276" }, string.Empty);

			if (integrationSites != null)
			{
				// If several sites match the add-in id, only the first one is used.
				IntegrationSite integrationSite = integrationSites.FirstOrDefault(x => x.Identity.AddInId.Id == "76A206AE801F44BE89EF7C58BFE42276");
				if (integrationSite != null)
				{
					insightServerUrl = integrationSite.Identity.Location;
					if (!insightServerUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase)) { insightServerUrl += "/"; }
					// Example: a Location of "host" becomes "host/insight/studio". This path is
					// lowercase, unlike the view and data service paths built by the other
					// methods.
					insightServerUrl += "insight/studio";
				}
			}

			return insightServerUrl;
		}

		/// <summary>
		/// Gets the insight WCF data service extension URL.
		/// </summary>
		/// <param name="insightServerUrl">The insight server URL.</param>
		/// <returns>A string containing the Insight extended URL</returns>
		[SuppressMessage("Microsoft.Design", "CA1054:UriParametersShouldNotBeStrings", MessageId = "0#", Justification = "needed")]
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be a Method")]
		[SuppressMessage("Microsoft.Design", "CA1055:UriReturnValuesShouldNotBeStrings", Justification = "OK")]
		public static string GetInsightWcfDataServiceExtUrl(string insightServerUrl)
		{
			// Same slash rule as GetInsightViewUrl: "host" and "host/" both give
			// "host/WcfDataService/DataServiceExt.svc".
			if (insightServerUrl != null && !insightServerUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase)) { insightServerUrl += "/"; }
			insightServerUrl += "WcfDataService/DataServiceExt.svc";
			return insightServerUrl;
		}

		/// <summary>
		/// Gets the insight server configuration.
		/// </summary>
		/// <returns>The insight server configuration</returns>
		/// <param name="getCredentials">Whether to get the credentials also</param>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "needed")]
		public static InsightConfiguration GetInsightServerConfiguration(bool getCredentials)
		{
			// Returned with its default members when no Insight site is found, rather than as
			// null.
			InsightConfiguration insightConfiguration = new InsightConfiguration();
			IntegrationSiteCollection integrationSites = new Integration.IntegrationReader().GetIntegrationSites(new IntegrationAddInIdentity { Id = "76A206AE801F44BE89EF7C58BFE42276" }, string.Empty);

			if (integrationSites != null)
			{
				IntegrationSite integrationSite = integrationSites.FirstOrDefault(x => x.Identity.AddInId.Id == "76A206AE801F44BE89EF7C58BFE42276");
				if (integrationSite != null)
				{
					insightConfiguration.InsightServerUrl = integrationSite.Identity.Location;
					// The settings values are filled in first: the plain user name, and the
					// password decrypted by GetDecryptedPasswordForIntegrationSite.
					insightConfiguration.UserName = GetUserNameForIntegrationSite(integrationSite);
					insightConfiguration.Password = GetDecryptedPasswordForIntegrationSite(integrationSite);

					string userNameSecret = GetUserNameSecretForIntegrationSite(integrationSite);
					string passwordSecret = GetPasswordSecretForIntegrationSite(integrationSite);
					// Secret-store values replace the settings values only when credentials are
					// requested and both secret names are non-empty. Otherwise the settings values
					// stay, and this includes the case where getCredentials is false.
					if (getCredentials && !string.IsNullOrEmpty(userNameSecret) && !string.IsNullOrEmpty(passwordSecret))
					{
						// Both secrets are read in one call. The first returned value is used as
						// the user name and the second as the password.
						StringCollection secretValues = new Model.SecureStorage.RetrieveSecureStorageHelper().GetTwoValuesFromExternalStorage(userNameSecret, passwordSecret);
						insightConfiguration.UserName = secretValues[0];
						insightConfiguration.Password = secretValues[1];
					}
				}
			}

			return insightConfiguration;
		}

		/// <summary>
		/// Gets the integration site user name property value
		/// </summary>
		/// <param name="integrationSite">The integration site</param>
		/// <returns>The user name</returns>
		public static string GetUserNameForIntegrationSite(IntegrationSite integrationSite)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

			// Settings are matched by exact, case-sensitive name. A missing setting gives null.
			IntegrationSiteSetting userName = integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "Username");
			return (userName != null) ? userName.Value : null;
		}

		/// <summary>
		/// Gets the integration site password property value decrypted
		/// </summary>
		/// <param name="integrationSite">The integration site</param>
		/// <returns>The decrypted password</returns>
		public static string GetDecryptedPasswordForIntegrationSite(IntegrationSite integrationSite)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

			IntegrationSiteSetting encryptedPassword = integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "EncryptedPassword");
			// Decryption uses a salt derived from this site's identity id together with the global
			// security key. A missing or empty stored value gives null without calling Decrypt.
			string aesSaltValue = PasswordEncryption.GetAesSaltValue(integrationSite.Identity.Id);
			return (encryptedPassword != null && !string.IsNullOrEmpty(encryptedPassword.Value)) ?	PasswordEncryption.Decrypt(encryptedPassword.Value, aesSaltValue, GlobalSettings.SecurityKey) : null;
		}

		/// <summary>
		/// Gets the integration site user name secret
		/// </summary>
		/// <param name="integrationSite">The integration site</param>
		/// <returns>The user name secret</returns>
		public static string GetUserNameSecretForIntegrationSite(IntegrationSite integrationSite)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

			IntegrationSiteSetting userNameSecret = integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "UserNameSecret");
			// A null here makes GetInsightServerConfiguration keep the user name read from the
			// settings.
			return (userNameSecret != null) ? userNameSecret.Value : null;
		}

		/// <summary>
		/// Gets the integration site password secret
		/// </summary>
		/// <param name="integrationSite">The integration site</param>
		/// <returns>The integration site password secret</returns>
		public static string GetPasswordSecretForIntegrationSite(IntegrationSite integrationSite)
		{
			Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

			IntegrationSiteSetting passwordSecret = integrationSite.IntegrationSiteSettings.FirstOrDefault(x => x.Name == "PasswordSecret");
			// A null here makes GetInsightServerConfiguration keep the password read from the
			// settings.
			return (passwordSecret != null) ? passwordSecret.Value : null;
		}

		#endregion
	}

	/// <summary>
	/// Has no fields. Each public call builds its own client and logs in for a new session.
	/// </summary>
	public class BusinessIntelligenceServiceCommunicator
	{
		#region Public Methods

		/// <summary>
		/// Gets Insight views
		/// </summary>
		/// <returns>Collection of Insight views in the form of InsightIdentityCollection</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
		public InsightIdentityCollection GetViews()
		{
			InsightIdentityCollection insightViewsOrCharts = new InsightIdentityCollection();
			// An empty or whitespace-only reply leaves the returned collection empty.
			string projectsTreeXml = GetInsightProjectsXml(InsightItemType.View);

			if (!String.IsNullOrWhiteSpace(projectsTreeXml))
			{
				PopulateInsightViewsOrCharts(projectsTreeXml, insightViewsOrCharts, InsightItemType.View);
			}

			return insightViewsOrCharts;
		}

		/// <summary>
		/// Gets Insight charts
		/// </summary>
		/// <returns>Collection of Insight charts in the form of InsightIdentityCollection</returns>
		[SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Should be method")]
		public InsightIdentityCollection GetCharts()
		{
			InsightIdentityCollection insightViewsOrCharts = new InsightIdentityCollection();
			// Same flow as GetViews. Only the item type differs, and it changes both the server
			// request and how the tree is walked.
			string projectsTreeXml = GetInsightProjectsXml(InsightItemType.Chart);

			if (!String.IsNullOrWhiteSpace(projectsTreeXml))
			{
				PopulateInsightViewsOrCharts(projectsTreeXml, insightViewsOrCharts, InsightItemType.Chart);
			}

			return insightViewsOrCharts;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Gets Insight projects xml
		/// </summary>
		/// <param name="insightItemType">The insight item type.</param>
		/// <returns>string of Insight projects in XML format</returns>
		private string GetInsightProjectsXml(InsightItemType insightItemType)
		{
			string projectsTreeXml = string.Empty;
			// Credentials are requested, so the secret store is used when the site names both
			// secrets.
			InsightConfiguration insightConfiguration = BusinessIntelligenceHelper.GetInsightServerConfiguration(true);
			string insightWcfDataServiceExtUrl = BusinessIntelligenceHelper.GetInsightWcfDataServiceExtUrl(insightConfiguration.InsightServerUrl);

			// The first argument names the endpoint configuration, and the second is the data
			// service address built from the site location. The using block disposes the client
			// once the tree has been fetched.
			using (DataServiceExtClient insightWcfDataServiceExtClient = new DataServiceExtClient("InsightDataServiceExtEndpoint", insightWcfDataServiceExtUrl))
			{
				ParametersDictionary parametersDictionary = new ParametersDictionary
				{
					ApplicationType = EApplicationType.Studio,
					ApplicationTypeSpecified = true,
					Dictionary =
						new[]
						{
							new ArrayOfKeyValueOfstringArrayOfstringty7Ep6D1KeyValueOfstringArrayOfstringty7Ep6D1(),
							new ArrayOfKeyValueOfstringArrayOfstringty7Ep6D1KeyValueOfstringArrayOfstringty7Ep6D1()
						}
				};

				// The credentials are sent as a two-entry dictionary of string arrays. "Login"
				// holds the user name and "Password" the password, each in a one-element array.
				parametersDictionary.Dictionary[0].Key = "Login";
				parametersDictionary.Dictionary[0].Value = new[] { insightConfiguration.UserName };
				parametersDictionary.Dictionary[1].Key = "Password";
				parametersDictionary.Dictionary[1].Value = new[] { insightConfiguration.Password };

				// The returned session id is the only value carried into the next call, wrapped in
				// a ComponentToken.
				string sessionId = insightWcfDataServiceExtClient.Login(parametersDictionary);

				ComponentToken componentToken = new ComponentToken
				{
					SessionId = sessionId
				};


				// The view URL is built from the same server location. The last argument is true
				// only when charts are requested.
				projectsTreeXml = insightWcfDataServiceExtClient.GetProjectsTreeXML(componentToken, BusinessIntelligenceHelper.GetInsightViewUrl(insightConfiguration.InsightServerUrl), insightItemType == InsightItemType.Chart);
			}

			return projectsTreeXml;
		}

		/// <summary>
		/// Populate the Insight views/charts collection
		/// </summary>
		/// <param name="projectsTreeXml">The projects tree XML.</param>
		/// <param name="insightViewsOrCharts">The insight views or charts.</param>
		/// <param name="insightItemType">Insight item type</param>
		private void PopulateInsightViewsOrCharts(string projectsTreeXml, InsightIdentityCollection insightViewsOrCharts, InsightItemType insightItemType)
		{
			System.Xml.XmlDocument tempDoc = XmlHelper.GetXmlDocument(projectsTreeXml);
			System.Xml.XmlElement insightProjectsXml = tempDoc.DocumentElement;

			if (insightProjectsXml != null && insightProjectsXml.HasChildNodes)
			{
				foreach (System.Xml.XmlNode xmlNode in insightProjectsXml.ChildNodes)
				{
					// Project nodes without children have nothing to list and are skipped.
					if (!xmlNode.HasChildNodes) continue;

					// Views sit directly under each project node (root, project, view), so the
					// project's children are read at once.
					if (insightItemType == InsightItemType.View)
					{
						GetViewsOrChartsFromXml(xmlNode.ChildNodes, insightViewsOrCharts, insightItemType);
						continue;
					}

					// Charts sit one level deeper, under a cube node (root, project, cube, chart).
					// Cubes without children are skipped.
					foreach (System.Xml.XmlNode cube in xmlNode.ChildNodes)
					{
						if (!cube.HasChildNodes) continue;

						GetViewsOrChartsFromXml(cube.ChildNodes, insightViewsOrCharts, insightItemType);
					}
				}
			}
		}

		/// <summary>
		/// Gets the views or charts from XML.
		/// </summary>
		/// <param name="xmlNodeList">The XML node list.</param>
		/// <param name="insightViewsOrCharts">The insight views or charts.</param>
		/// <param name="insightItemType">Insight item type</param>
		private void GetViewsOrChartsFromXml(System.Xml.XmlNodeList xmlNodeList, InsightIdentityCollection insightViewsOrCharts, InsightItemType insightItemType)
		{
			foreach (System.Xml.XmlNode insightXmlNode in xmlNodeList)
			{
				InsightIdentity insightIdentity = new InsightIdentity();
				// Every node in the list is read as one item, and each must carry Name and
				// NavigateUrl attributes.
				insightIdentity.Name = insightXmlNode.Attributes["Name"].Value;

				string urlToBeProcessed = insightXmlNode.Attributes["NavigateUrl"].Value;
				// Only the query string is kept, from the "?" onward. Example: "page.aspx?id=5"
				// gives index 9, and Substring(9, 5) gives Url "?id=5".
				int index = urlToBeProcessed.IndexOf("?", StringComparison.OrdinalIgnoreCase);
				insightIdentity.Url = urlToBeProcessed.Substring(index, urlToBeProcessed.Length - index);

				insightIdentity.ItemType = insightItemType;

				insightViewsOrCharts.Add(insightIdentity);
			}
		}

		#endregion
	}
}
