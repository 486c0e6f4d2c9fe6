/*
 * Exposes a mail source to the integration framework through IIntegrationProxy, and carries
 * per-site connection state in ExchangeServiceInfo. ValidateIntegrationSite checks a site's fields
 * and builds one error summary from the messages in ErrorStrings. GetIntegrationMetadata gives a
 * fixed list of mail fields that a mapping can use. The event-handler overloads that take a mapped
 * event pass the work to the site-based overloads, using the IntegrationSite property, so that
 * property must be set before they are called. Most CRM and repository members return null or
 * throw NotSupportedException, so callers of this proxy must handle both.
 */
using System;
using System.Web;
using System.Text;
using System.Security;
using Microsoft.Exchange.WebServices.Data;

using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Integration.Model.Interfaces;
using ServerError = DalsaTix.Common.ErrorHandling.ErrorCode;

namespace DalsaTix.Core.Integration.Exchange
{
	#region ExchangeProxy
	/// <summary>
	/// Any caller can set the IntegrationSite property. It is read only by the two mapped-event
	/// handler overloads at the end of the class.
	/// </summary>
	public class ExchangeProxy : IIntegrationProxy
	{
		// public deliberately
		public IntegrationSite IntegrationSite { get; set; }

		/// <summary>
		/// Runs every check in turn, so one call reports all the missing fields rather than just
		/// the first. An argument validator rejects a null site before any field is read.
		/// </summary>
		public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
		{
			ArgumentValidator.ValidateForNotNull("integrationSite", integrationSite);

			var results = new IntegrationSiteValidationResults();

			// Each message goes on its own line through AppendLine. If no check fails, the summary
			// stays empty and ErrorSummery becomes an empty string.
			var errorSummery = new StringBuilder();

			// Name must not be null, because only an empty string is turned into a message here.
			if (integrationSite.Name.Length == 0)
			{
				// IsValidSite is only ever set to false in this method. Its value when every check
				// passes comes from the results object as it is constructed.
				results.IsValidSite = false;
				// The generic "argument is empty" heading is written once, before the first
				// specific message. Example: an online site with an empty Name and no Password
				// gives three lines: the heading, SiteNameisRequired, then PasswordisRequired.
				if (errorSummery.Length == 0)
				{
					errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.ArgumentisEmpty));
				}
				errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.SiteNameisRequired));
			}

			string webServiceUrl = integrationSite.WebServiceUrl;
			// Turns a null URL into an empty string, so the Length test below cannot fail on null.
			webServiceUrl = string.IsNullOrEmpty(webServiceUrl) ? string.Empty : webServiceUrl;

			// A web service URL is required only for sites that are not Online. Online sites are
			// checked for credentials instead.
			if (webServiceUrl.Length == 0 && integrationSite.Online == false)
			{
				results.IsValidSite = false;
				if (errorSummery.Length == 0)
				{
					errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.ArgumentisEmpty));
				}
				errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.WebserviceUrlisRequired));
			}

			// Identity and Identity.Location must not be null. Only an empty Location gives the
			// OrganizationNameisRequired message.
			if (integrationSite.Identity.Location.Length == 0)
			{
				results.IsValidSite = false;
				if (errorSummery.Length == 0)
				{
					errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.ArgumentisEmpty));
				}
				errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.OrganizationNameisRequired));
			}
			// User name and password are checked only for Online sites, and null counts the same
			// as empty.
			if (integrationSite.Online)
			{
				// A missing user name and a missing password each add their own message, so both
				// can appear in one summary.
				if (string.IsNullOrEmpty(integrationSite.UserName))
				{
					results.IsValidSite = false;
					// The heading is added only when nothing has been recorded yet. The message is
					// always added.
					if (errorSummery.Length == 0)
					{
						errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.ArgumentisEmpty));
					}
					errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.UserNameisRequired));
				}

				if (string.IsNullOrEmpty(integrationSite.Password))
				{
					results.IsValidSite = false;
					// Uses the same rule as the user-name check: the heading is written only if
					// the summary is still empty.
					if (errorSummery.Length == 0)
					{
						errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.ArgumentisEmpty));
					}
					errorSummery = errorSummery.AppendLine(ErrorStrings.GetErrorString((ErrorCode)ServerError.PasswordisRequired));
				}
			}

			// The summary is copied out only after all checks have run, so it holds the messages
			// in the order the checks appear above.
			results.ErrorSummery = errorSummery.ToString();

			return results;
		}

		/// <summary>
		/// Neither argument is read, so every site and event gets the same 18 fields, in
		/// alphabetical order, in a new collection on each call. Each field is visible, editable
		/// and optional, and its RuntimeName equals its Name. Attachments and the two recipient
		/// lists are DynamicComplex. The three timestamps are Date. HasAttachments is Bool, and all
		/// the rest are String.
		/// </summary>
		public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
		{
			var results = new IntegrationDataCollection();

			var Attachments = new IntegrationData();
			Attachments.Name = "Attachments";
			Attachments.Hidden = false;
			Attachments.ReadOnly = false;
			Attachments.Required = false;
			Attachments.Type = "DynamicComplex";
			Attachments.RuntimeName = "Attachments";
			results.Add(Attachments);

			var Body = new IntegrationData();
			Body.Name = "Body";
			Body.Hidden = false;
			Body.ReadOnly = false;
			Body.Required = false;
			Body.Type = "String";
			Body.RuntimeName = "Body";
			results.Add(Body);

			var CcRecipients = new IntegrationData();
			CcRecipients.Name = "CcRecipients";
			CcRecipients.Hidden = false;
			CcRecipients.ReadOnly = false;
			CcRecipients.Required = false;
			CcRecipients.Type = "DynamicComplex";
			CcRecipients.RuntimeName = "CcRecipients";
			results.Add(CcRecipients);

			var Culture = new IntegrationData();
			Culture.Name = "Culture";
			Culture.Hidden = false;
			Culture.ReadOnly = false;
			Culture.Required = false;
			Culture.Type = "String";
			Culture.RuntimeName = "Culture";
			results.Add(Culture);

			var DateTimeCreated = new IntegrationData();
			DateTimeCreated.Name = "DateTimeCreated";
			DateTimeCreated.Hidden = false;
			DateTimeCreated.ReadOnly = false;
			DateTimeCreated.Required = false;
			DateTimeCreated.Type = "Date";
			DateTimeCreated.RuntimeName = "DateTimeCreated";
			results.Add(DateTimeCreated);

			var DateTimeReceived = new IntegrationData();
			DateTimeReceived.Name = "DateTimeReceived";
			DateTimeReceived.Hidden = false;
			DateTimeReceived.ReadOnly = false;
			DateTimeReceived.Required = false;
			DateTimeReceived.Type = "Date";
			DateTimeReceived.RuntimeName = "DateTimeReceived";
			results.Add(DateTimeReceived);

			var DateTimeSent = new IntegrationData();
			DateTimeSent.Name = "DateTimeSent";
			DateTimeSent.Hidden = false;
			DateTimeSent.ReadOnly = false;
			DateTimeSent.Required = false;
			DateTimeSent.Type = "Date";
			DateTimeSent.RuntimeName = "DateTimeSent";
			results.Add(DateTimeSent);

			var EmailRef = new IntegrationData();
			EmailRef.Name = "EmailRef";
			EmailRef.Hidden = false;
			EmailRef.ReadOnly = false;
			EmailRef.Required = false;
			EmailRef.Type = "String";
			EmailRef.RuntimeName = "EmailRef";
			results.Add(EmailRef);

			var From = new IntegrationData();
			From.Name = "From";
			From.Hidden = false;
			From.ReadOnly = false;
			From.Required = false;
			From.Type = "String";
			From.RuntimeName = "From";
			results.Add(From);

			var HasAttachments = new IntegrationData();
			HasAttachments.Name = "HasAttachments";
			HasAttachments.Hidden = false;
			HasAttachments.ReadOnly = false;
			HasAttachments.Required = false;
			HasAttachments.Type = "Bool";
			HasAttachments.RuntimeName = "HasAttachments";
			results.Add(HasAttachments);

			var Importance = new IntegrationData();
			Importance.Name = "Importance";
			Importance.Hidden = false;
			Importance.ReadOnly = false;
			Importance.Required = false;
			Importance.Type = "String";
			Importance.RuntimeName = "Importance";
			results.Add(Importance);

			var InReplyTo = new IntegrationData();
			InReplyTo.Name = "InReplyTo";
			InReplyTo.Hidden = false;
			InReplyTo.ReadOnly = false;
			InReplyTo.Required = false;
			InReplyTo.Type = "String";
			InReplyTo.RuntimeName = "InReplyTo";
			results.Add(InReplyTo);

			var ItemId = new IntegrationData();
			ItemId.Name = "ItemId";
			ItemId.Hidden = false;
			ItemId.ReadOnly = false;
			ItemId.Required = false;
			ItemId.Type = "String";
			ItemId.RuntimeName = "ItemId";
			results.Add(ItemId);

			var ReplyTo = new IntegrationData();
			ReplyTo.Name = "ReplyTo";
			ReplyTo.Hidden = false;
			ReplyTo.ReadOnly = false;
			ReplyTo.Required = false;
			ReplyTo.Type = "String";
			ReplyTo.RuntimeName = "ReplyTo";
			results.Add(ReplyTo);

			var Sender = new IntegrationData();
			Sender.Name = "Sender";
			Sender.Hidden = false;
			Sender.ReadOnly = false;
			Sender.Required = false;
			Sender.Type = "String";
			Sender.RuntimeName = "Sender";
			results.Add(Sender);

			var Sensitivity = new IntegrationData();
			Sensitivity.Name = "Sensitivity";
			Sensitivity.Hidden = false;
			Sensitivity.ReadOnly = false;
			Sensitivity.Required = false;
			Sensitivity.Type = "String";
			Sensitivity.RuntimeName = "Sensitivity";
			results.Add(Sensitivity);

			var Subject = new IntegrationData();
			Subject.Name = "Subject";
			Subject.Hidden = false;
			Subject.ReadOnly = false;
			Subject.Required = false;
			Subject.Type = "String";
			Subject.RuntimeName = "Subject";
			results.Add(Subject);

			var ToRecipients = new IntegrationData();
			ToRecipients.Name = "ToRecipients";
			ToRecipients.Hidden = false;
			ToRecipients.ReadOnly = false;
			ToRecipients.Required = false;
			ToRecipients.Type = "DynamicComplex";
			ToRecipients.RuntimeName = "ToRecipients";
			results.Add(ToRecipients);

			return results;
		}

		/// <summary>
		/// The mapped-event overload of RegisterEventHandler below forwards to this one.
		/// </summary>
		public void RegisterEventHandler(IntegrationSite integrationSite)
		{
		}

		public void RemoveEventHandler(IntegrationSite integrationSite)
		{
		}

		/// <summary>
		/// Accepts every site without looking at it. The field checks are only in
		/// ValidateIntegrationSite.
		/// </summary>
		public bool IsValidSite(IntegrationSite site)
		{
			return true;
		}

		/// <summary>
		/// Callers get null, not an empty collection, from this and the other lookup members that
		/// return null below.
		/// </summary>
		public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
		{
			return null;
		}

		/// <summary>
		/// Throws NotSupportedException on every call, so a caller must not send CRM actions
		/// through this proxy.
		/// </summary>
		public string ExecuteCrmAction(CrmAction action)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Throws NotSupportedException in the same way as ExecuteCrmAction.
		/// </summary>
		public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
		{
			throw new NotSupportedException();
		}


		public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
		{
			return null;
		}

		public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
		{
			return null;
		}

		public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite,
			IntegrationRepositoryFolder repositoryFolder, bool getChildren)
		{
			return null;
		}

		/// <summary>
		/// Reports that events are supported, so callers may use the handler registration members.
		/// </summary>
		public bool AreEventsSupported()
		{
			return true;
		}

		#region IIntegrationProxy Members

		/// <summary>
		/// Returns a new empty array rather than null, so callers can loop over the result without
		/// a null check.
		/// </summary>
		public IntegrationSiteSetting[] GetSiteSettings()
		{
			return new IntegrationSiteSetting[] { };
		}

		public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory,
			IntegrationSiteSummary integrationSite)
		{
			return null;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationSite", Justification = "iterface implementation")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "getChilds", Justification = "interface implement")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "integrationsite", Justification = "Interface implementation")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "repositoryFolder", Justification = "interface implementation")]
		public IntegrationRepositoryFolder[] GetRepositoryFoldersTree(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChilds)
		{
			return null;
		}

		public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
		{
			return null;
		}

		public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
		{
			return null;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "site", Justification = "iterface implementation")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "businessUnit", Justification = "iterface implementation")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "site", Justification = "iterface implementation")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "entityName", Justification = "iterface implementation")]
		public CrmAttributeCollection GetEntityAttributes(IntegrationSite site, string businessUnit, string entityName)
		{
			return null;
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CRM", Justification = "porting")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "Un", Justification = "porting")]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "intEvent", Justification = "Interface implementation")]
		public string RegUnRegEventsToCRMPlugIn(IntegrationEvent intEvent)
		{
			return null;
		}

		public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
		{
			return null;
		}

		/// <summary>
		/// Ignores both arguments and acts on the site stored in the IntegrationSite property. If
		/// that property is null, it does nothing.
		/// </summary>
		public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
		{
			if (IntegrationSite != null)
			{
				this.RemoveEventHandler(IntegrationSite);
			}
		}

		/// <summary>
		/// Like the removal overload above, it ignores the mapped event, service location and
		/// add-in, and forwards only when IntegrationSite has been set.
		/// </summary>
		public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
		{
			if (IntegrationSite != null)
			{
				this.RegisterEventHandler(IntegrationSite);
			}
		}

		#endregion
	}
	#endregion

	#region ExchangeServiceinfo

	/// <summary>
	/// Groups the state kept for one site's connection: the site id, the ExchangeService used for
	/// it, the id of its main subscription and a liveness flag. Each property is a plain read and
	/// write of its backing field, with no checks.
	/// </summary>
	public class ExchangeServiceInfo
	{
		/// <summary>
		/// Starts as an empty string rather than null, so readers can compare SiteId before it is
		/// assigned.
		/// </summary>
		private string siteId = string.Empty;

		public string SiteId
		{
			get { return siteId; }
			set { siteId = value; }
		}

		/// <summary>
		/// Stays null until a caller assigns an ExchangeService. Nothing in this class creates one.
		/// </summary>
		private ExchangeService mainExchangeService;

		public Microsoft.Exchange.WebServices.Data.ExchangeService MainExchangeService
		{
			get { return mainExchangeService; }
			set { mainExchangeService = value; }
		}

		/// <summary>
		/// Starts empty. It holds the id of the main subscription once one is assigned, and is the
		/// value that incoming notifications can be matched against.
		/// </summary>
		private string mainSubscriptionId = string.Empty;

		public string MainSubscriptionId
		{
			get { return mainSubscriptionId; }
			set { mainSubscriptionId = value; }
		}

		/// <summary>
		/// Set when a notification of the main subscription arrives, so the subscription is known
		/// to be alive.
		/// </summary>
		public bool IsAlive { get; set; }
	}
	#endregion
}
