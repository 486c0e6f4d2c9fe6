/*
 * Exposes Garrotix signing operations through IIntegrationProxy and turns Garrotix JSON payloads
 * into the application's template and user-settings models. Each implemented proxy method first
 * checks its arguments for null where it does so, then asks GarrotixCommunicatorFactory for a
 * communicator and hands back that communicator's result unchanged. The JsonClasses types mirror
 * the service's JSON field names through Newtonsoft attributes. The internal ConversionExtensions
 * map a deserialized Package, PackageIdentity or UserSettings onto SignDocTemplateSettings,
 * SignDocTemplateIdentity or GarrotixUserSettings.
 */
namespace DalsaTix.Core.Integration.Garrotix
{
    #region Using Directives

    using Agility.Common.Validation;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Integration;
    using DalsaTix.Core.Model.Integration.Garrotix;
    using DalsaTix.Core.Integration.Factories;
    using DalsaTix.Integration.Model.Interfaces;
    using System.Diagnostics.CodeAnalysis;

    #endregion

    /// <summary>
    /// Class GarrotixIntegrationProxy.
    /// </summary>
    public partial class GarrotixIntegrationProxy : IIntegrationProxy
    {
        /// <summary>
        /// Validates the integration site.
        /// </summary>
        /// <param name="integrationSite">The integration site.</param>
        /// <returns>IntegrationSiteValidationResults.</returns>
        public IntegrationSiteValidationResults ValidateIntegrationSite(IntegrationSite integrationSite)
        {
            // The communicator's validation results object is returned as it is. IsValidSite below
            // runs this same call and keeps only its flag.
            return GarrotixCommunicatorFactory.CreateCommunicator().ValidateIntegrationSite(integrationSite);
        }

        /// <summary>
        /// Gets the garrotix templates.
        /// </summary>
        /// <param name="integrationSiteIdentity">The integration site identity.</param>
        /// <returns>A collection of Garrotix templates</returns>
        public SignDocTemplateIdentityCollection GetGarrotixTemplates(IntegrationSiteIdentity integrationSiteIdentity)
        {
            // The check runs before the factory is called, so a rejected identity never reaches a
            // communicator.
            ArgumentValidator.ValidateForNotNull("integrationSiteIdentity", integrationSiteIdentity);

            return GarrotixCommunicatorFactory.CreateCommunicator().GetGarrotixTemplates(integrationSiteIdentity);
        }

		/// <summary>
		/// Gets the garrotix template.
		/// </summary>
		/// <param name="integrationSiteIdentity">The integration site identity.</param>
		/// <param name="templateIdentity">The template identity.</param>
		/// <returns>A Garrotix template definition</returns>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Garrotix", Justification = "ok")]
		public SignDocTemplateSettings GetGarrotixTemplate(IntegrationSiteIdentity integrationSiteIdentity, SignDocTemplateIdentity templateIdentity)
		{
			// Both identities are checked, site first and then template, before any communicator
			// is created.
			ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);
			ArgumentValidator.ValidateForNotNull("templateIdentity", templateIdentity);

			return GarrotixCommunicatorFactory.CreateCommunicator().GetGarrotixTemplate(integrationSiteIdentity, templateIdentity);
		}

        /// <summary>
        /// Gets the garrotix user settings.
        /// </summary>
        /// <param name="integrationSiteIdentity">The integration site.</param>
        /// <returns>Garrotix user settings for current user</returns>
        public GarrotixUserSettings GetGarrotixUserSettings(IntegrationSiteIdentity integrationSiteIdentity)
        {
            // The settings are those the communicator returns for the given site, because nothing
            // about the user is passed in.
            ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);

            return GarrotixCommunicatorFactory.CreateCommunicator().GetGarrotixUserSettings(integrationSiteIdentity);
        }

		/// <summary>
		/// Creates the signing package.
		/// </summary>
		/// <param name="integrationSiteIdentity">The integration site.</param>
		/// <param name="activitySettings">The activity settings.</param>
		/// <param name="jobActivity">The job activity.</param>
		/// <returns>The id of the created signing package</returns>
		public string CreateSigningPackage(IntegrationSiteIdentity integrationSiteIdentity, SignDocumentsActivitySettings activitySettings, JobActivityIdentity jobActivity)
		{
			// All three arguments are checked before the communicator builds the package. The
			// string returned is whatever id the communicator reports for the new package.
			ArgumentValidator.ValidateForNotNull("integrationSite", integrationSiteIdentity);
			ArgumentValidator.ValidateForNotNull("activitySettings", activitySettings);
			ArgumentValidator.ValidateForNotNull("jobActivity", jobActivity);

			return GarrotixCommunicatorFactory.CreateCommunicator().CreateSigningPackage(integrationSiteIdentity, activitySettings, jobActivity);
		}

		/// <summary>
		/// Deletes the signing package.
		/// </summary>
		/// <param name="garrotixSite">The garrotix site.</param>
		/// <param name="packageId">The package id.</param>
		public void DeleteSigningPackage(IntegrationSiteIdentity garrotixSite, string packageId)
		{
			// The site and package id are passed to the communicator without any argument checks
			// in this method.
			GarrotixCommunicatorFactory.CreateCommunicator().DeleteSigningPackage(garrotixSite, packageId);
		}

		#region IIntegrationProxy Members

		/// <summary>
		/// Determines whether [is valid site] [the specified site].
		/// </summary>
		/// <param name="site">The site.</param>
		/// <returns></returns>
		public bool IsValidSite(IntegrationSite site)
		{
			// This runs the full site validation and throws away everything except the IsValidSite
			// flag, so callers that need the failure details should call ValidateIntegrationSite.
			var validationresult = GarrotixCommunicatorFactory.CreateCommunicator().ValidateIntegrationSite(site);

			return validationresult.IsValidSite;
		}

		#endregion

        public void RegisterEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation, string addIn)
        {
            throw new System.NotImplementedException();
        }

        public void RemoveEventHandler(MappedIntegrationEvent mappedIntegrationEvent, string serviceLocation)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationEventCategoryCollection GetIntegrationEventCategories(IntegrationEventCategory eventCategory, IntegrationSiteSummary integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationEventCollection GetIntegrationEvents(IntegrationEventCategory category)
        {
            throw new System.NotImplementedException();
        }

        public CrmBusinessUnitCollection GetBusinessUnits(IntegrationSite integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public CrmEntityCollection GetCrmEntities(IntegrationSite integrationSite, CrmBusinessUnit businessUnit)
        {
            throw new System.NotImplementedException();
        }

        public CrmAttributeCollection GetCrmEntityAttributes(IntegrationSite integrationSite, CrmBusinessUnit businessUnit, string entityName1)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationRepositoryFolderCollection GetIntegrationRepositoryFolders(IntegrationSite integrationSite, IntegrationRepositoryFolder repositoryFolder, bool getChildren)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationDataCollection GetIntegrationMetadata(IntegrationSiteSummary integrationSite, IntegrationEventIdentity2 integrationEvent)
        {
            throw new System.NotImplementedException();
        }

        public CrmOrganisationCollection GetOrganisations(IntegrationSite integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationTemplateDataCollection GetSharePointTemplates(IntegrationSiteSummary integrationSite)
        {
            throw new System.NotImplementedException();
        }

        public string ExecuteCrmAction(CrmAction action)
        {
            throw new System.NotImplementedException();
        }

        public IntegrationVariableCollection GetCrmRecord(CrmAction crmAction)
        {
            throw new System.NotImplementedException();
        }
	}
}

namespace DalsaTix.Core.Integration.Garrotix.JsonClasses
{
	using System.Collections.Generic;
	using System.Linq;

	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Integration.Garrotix;
	using DalsaTix.Core.Model.Rules;

	using Newtonsoft.Json;

	/// <summary>
	/// These extension methods map the deserialized JSON classes onto model types by copying
	/// fields. The service is not called again.
	/// </summary>
	internal static class ConversionExtensions
	{
		/// <summary>
		/// Builds template settings from a package. Signers become recipients and document entries
		/// become documents, which keep only their text and checkbox fields. The mail subject and
		/// message become email rules. For example, signers s1 (SIGNER) and s2 (REVIEWER) and one
		/// document with a CheckBox field whose signerId is s2 give two recipients and one document
		/// with a single checkbox field assigned to s2.
		/// </summary>
		public static SignDocTemplateSettings ConvertToGarrotixTemplateSettings(this Package package)
		{
			var retval = new SignDocTemplateSettings();
			// The template identity reuses the package's id and name, so the package id is what
			// later identifies the template.
			retval.Template = new SignDocTemplateIdentity { Id = package.Id, Name = package.Name };

			// A package with no signerEntries yields settings with no recipients.
			if(package.Signers!=null)
			{
				foreach(var s in package.Signers)
				{
					var recipient = new DocumentRecipient { Name = s.Name, Id = s.Id };

					// Matching is exact and case-sensitive. Any other role, or "signer" in lower
					// case, leaves RoleType with the value it had after construction.
					switch(s.Role)
					{
						case "SIGNER":
							recipient.RoleType = (short)SignDocRecipientRoleType.Signer;
							break;
						case "REVIEWER":
							recipient.RoleType = (short)SignDocRecipientRoleType.Reviewer;
							break;
					}

					// Recipients must already be a non-null collection once
					// SignDocTemplateSettings is constructed, since nothing here creates it.
					retval.Recipients.Add(recipient);
				}
			}

			// Without documentEntries the settings carry no documents, but the email rules below
			// are still set.
			if(package.DocumentEntries!=null)
			{
				foreach(var d in package.DocumentEntries)
				{
					// The full name is needed because JsonClasses also declares a SigningDocument,
					// and the bare name would pick the JSON class.
					var document = new Model.Integration.Garrotix.SigningDocument();
					document.Name = d.Name;
					document.Id = d.Id;

					if(d.Fields!=null)
					{
						foreach(var field in d.Fields)
						{
							// A missing Signers list leaves every field without a signer. A field whose SignerId
							// matches no signer keeps a null SignerId rather than failing.
							var signer = package.Signers!=null ? package.Signers.FirstOrDefault(x => x.Id == field.SignerId) : null;
							// The model field's Name comes from the JSON "alternateName"
							// (FieldName), not from "name". When a signer matches, SignerId ends
							// up equal to field.SignerId, so the lookup only confirms that the
							// signer exists in the package.
							var signingField = new Model.Integration.Garrotix.SigningDocumentField { Id = field.Id, Name = field.FieldName, SignerId = signer!=null ? signer.Id : null };

							// The type strings must match exactly. Fields of any other type, such
							// as signature fields, are built but then dropped.
							if(field.FieldType == "TextField")
								document.TextFields.Add(signingField);
							else if(field.FieldType == "CheckBox")
								document.CheckboxFields.Add(signingField);
						}
					}

					// A document is added even when it has no fields or none of the kept types.
					retval.Documents.Add(document);
				}
			}

			// Both rules are always created. A missing mailMessage or mailSubject gives a rule
			// whose Script is null, not no rule.
			retval.EmailBodyRule = new Rule { Script = package.MailMessage, RuleType = RuleEditorType.Email };
			retval.EmailSubjectRule = new Rule { Script = package.MailSubject, RuleType = RuleEditorType.Email };

			return retval;
		}

		/// <summary>
		/// Only the id and name are carried over. Description, owner and type are dropped.
		/// </summary>
		public static SignDocTemplateIdentity ConvertToGarrotixTemplateIdentity(this PackageIdentity packageIdentity)
		{
			return new SignDocTemplateIdentity { Id = packageIdentity.Id, Name = packageIdentity.Name };
		}

		public static GarrotixUserSettings ConvertToGarrotixUserSettings(this UserSettings userSettings)
		{
			// defaultMailMessage becomes EmailMessage and defaultMailSubject becomes EmailSubject,
			// and nothing else is copied.
			return new GarrotixUserSettings { EmailMessage = userSettings.DefaultEmailBody, EmailSubject = userSettings.DefaultEmailSubject };
		}
	}

	/// <summary>
	/// JSON shape of a document entry in a package. If "fields" is absent, Newtonsoft leaves Fields
	/// null, which the conversion above allows for.
	/// </summary>
	public class SigningDocument
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("url")]
		public string Url { get; set; }

		[JsonProperty("fields")]
		public List<SigningDocumentField> Fields { get; set; }
	}

	/// <summary>
	/// JSON shape of a document with its fields already split into checkbox, text and signature
	/// lists. The "id" and "name" keys map to DocumentId and DocumentName.
	/// </summary>
	public class GarroTixDocumentData
	{
		[JsonProperty("id")]
		public string DocumentId { get; set; }

		[JsonProperty("name")]
		public string DocumentName { get; set; }

		[JsonProperty("checkboxFields")]
		public List<SigningDocumentField> CheckBoxFields { get; set; }

		[JsonProperty("textFields")]
		public List<SigningDocumentField> TextFields { get; set; }

		[JsonProperty("signatureFields")]
		public List<Model.Integration.Garrotix.Package.RestSignatureField> SignatureFields { get; set; }
	}

	public class SigningDocumentField
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		/// <summary>
		/// ConvertToGarrotixTemplateSettings reads this alternate name, not Name, as the model
		/// field's name.
		/// </summary>
		[JsonProperty("alternateName")]
		public string FieldName { get; set; }

		/// <summary>
		/// Compared against "TextField" and "CheckBox" when converting, and any other value is
		/// skipped.
		/// </summary>
		[JsonProperty("type")]
		public string FieldType { get; set; }

		/// <summary>
		/// Checked against the package's signer ids. An unmatched value becomes a null signer on
		/// the model field.
		/// </summary>
		[JsonProperty("signerId")]
		public string SignerId { get; set; }

		[JsonProperty("widgets")]
		public List<Model.Integration.Garrotix.Package.RestWidget> Widgets { get; set; }
	}

	/// <summary>
	/// JSON shape of a full package as deserialized from the service. Lists absent from the payload
	/// stay null.
	/// </summary>
	public class Package
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("type")]
		public string PackageType { get; set; }

		[JsonProperty("state")]
		public string State { get; set; }

		[JsonProperty("processingType")]
		public string ProcessingType { get; set; }

		[JsonProperty("mailSubject")]
		public string MailSubject { get; set; }

		[JsonProperty("mailMessage")]
		public string MailMessage { get; set; }

		[JsonProperty("documentEntries")]
		public List<SigningDocument> DocumentEntries { get; set; }

		/// <summary>
		/// The JSON key is "signerEntries", although the property is named Signers.
		/// </summary>
		[JsonProperty("signerEntries")]
		public List<Signer> Signers { get; set; }
	}

	public class PackageIdentity
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("description")]
		public string Description { get; set; }

		[JsonProperty("owner")]
		public string Owner { get; set; }

		[JsonProperty("type")]
		public string PackageType { get; set; }
	}

	/// <summary>
	/// JSON shape of a package signer. Order and Stage are ints, so they read as 0 when the payload
	/// omits them.
	/// </summary>
	public class Signer
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("email")]
		public string Email { get; set; }

		[JsonProperty("order")]
		public int Order { get; set; }

		/// <summary>
		/// Only "SIGNER" and "REVIEWER" are turned into a recipient role type.
		/// </summary>
		[JsonProperty("role")]
		public string Role { get; set; }

		[JsonProperty("state")]
		public string State { get; set; }

		[JsonProperty("authentication")]
		public string Authentication { get; set; }

		[JsonProperty("stage")]
		public int Stage { get; set; }
	}

	public class User
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		/// <summary>
		/// The JSON key is "userName", mapped onto Name.
		/// </summary>
		[JsonProperty("userName")]
		public string Name { get; set; }

		[JsonProperty("userSettings")]
		public UserSettings UserSettings { get; set; }
	}

	public class UserIdentity
	{
		[JsonProperty("id")]
		public string Id { get; set; }

		[JsonProperty("name")]
		public string Name { get; set; }

		[JsonProperty("url")]
		public string Url { get; set; }
	}

	/// <summary>
	/// Read by ConvertToGarrotixUserSettings to supply the default email text.
	/// </summary>
	public class UserSettings
	{
		[JsonProperty("defaultMailMessage")]
		public string DefaultEmailBody { get; set; }

		[JsonProperty("defaultMailSubject")]
		public string DefaultEmailSubject { get; set; }
	}

	/// <summary>
	/// Key and value pairs serialized under the short JSON keys "k" and "v".
	/// </summary>
	public class UserConfigurationSettings
	{
		[JsonProperty("k")]
		public string Key { get; set; }

		[JsonProperty("v")]
		public string Value { get; set; }
	}
}
