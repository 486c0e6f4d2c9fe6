/*
 * Records why a retention policy run could not handle a given item, writing one stored record per
 * call. Each public method takes the identity of one kind of item plus a free-text reason. It
 * builds a RetentionPolicyFailure tagged with that item's entry type, gets a description from
 * RetentionPolicyFailureTypes built from the identity's values, and passes the record to a server
 * repository that RepositoryFactory creates at that moment. The class holds no state, so calls can
 * come in any order and any number of times, and no record refers to another.
 */
using System;

using Agility.Common.Validation;
using DalsaTix.Common.RetentionPolicy;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.Capture.Variant;

namespace DalsaTix.Core.RetentionPolicy
{
	/// <summary>
	/// Every method follows the same order: validate the argument, build the record, describe it,
	/// save it. A new item kind is added by copying one method and changing the entry type in both
	/// places it appears, on the record and in the description lookup, along with the description
	/// values.
	/// </summary>
	public class RetentionPolicyFailureWriter
	{

		/// <summary>
		/// Stores a Job entry whose description uses only the job's Id, unlike the versioned items
		/// below that pass Name and Version.
		/// </summary>
		public void AddJobFailure(JobIdentity jobIdentity, string reason)
		{
			// The identity is checked before its Id is read for the description. The reason
			// argument is not checked in this method or any other here and is stored exactly as
			// given, null or empty included.
			ArgumentValidator.ValidateForNotNull("jobIdentity", jobIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Job;
			retentionPolicyFailure.Reason = reason;
			// The entry type passed to the lookup is the same one set on the record above, and the
			// lookup is keyed by it, so the two must always be changed together.
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Job, new object[] { jobIdentity.Id });

			// A fresh server repository is created for each record and nothing is cached or
			// batched. Each call saves on its own, and any exception from the save propagates to
			// the caller after the record has been fully built.
			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Process entry; the description values are the process Name followed by its Version, the
		/// same pair and order used by the other versioned items in this class.
		/// </summary>
		public void AddBusinessProcessFailure(ProcessIdentity processIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Process;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Process, new object[] { processIdentity.Name, processIdentity.Version });
			
			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Business rule entry, described by Name then Version.
		/// </summary>
		public void AddBusinessRuleFailure(BusinessRuleIdentity businessRuleIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("businessRuleIdentity", businessRuleIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.BusinessRule;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.BusinessRule, new object[] { businessRuleIdentity.Name, businessRuleIdentity.Version });
			
			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Form entry, described by Name then Version.
		/// </summary>
		public void AddFormFailure(FormIdentity formIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("formIdentity", formIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Form;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Form, new object[] { formIdentity.Name, formIdentity.Version });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Internal user entry, described by the resource Name only; no version is passed for
		/// resources.
		/// </summary>
		public void AddInternalUserFailure(ResourceIdentity resourceIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.InternalUser;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.InternalUser, new object[] { resourceIdentity.Name });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Takes the same ResourceIdentity type as the internal user method. Only the ExternalUser
		/// entry type, set on the record and in the lookup, tells the two apart, so callers must
		/// pick the method that matches the user.
		/// </summary>
		public void AddExternalUserFailure(ResourceIdentity resourceIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("resourceIdentity", resourceIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.ExternalUser;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.ExternalUser, new object[] { resourceIdentity.Name });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Classification group entry, described by Name then Version.
		/// </summary>
		public void AddClassificationGroupFailure(ClassificationGroupIdentity classificationGroupIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("classificationGroupIdentity", classificationGroupIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.ClassificationGroup;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.ClassificationGroup, new object[] { classificationGroupIdentity.Name, classificationGroupIdentity.Version });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Takes a DocumentGroupIdentity but records it under the ExtractionGroup entry type, with
		/// Name then Version as the description values.
		/// </summary>
		public void AddExtractionGroupFailure(DocumentGroupIdentity documentGroupIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("documentGroupIdentity", documentGroupIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.ExtractionGroup;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.ExtractionGroup, new object[] { documentGroupIdentity.Name, documentGroupIdentity.Version });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Folder type entry, described by Name then Version. Individual folders go through the
		/// string-based folder method at the end of the class instead.
		/// </summary>
		public void AddFolderTypeFailure(FolderTypeIdentity folderTypeIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("folderTypeIdentity", folderTypeIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.FolderType;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.FolderType, new object[] { folderTypeIdentity.Name, folderTypeIdentity.Version });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Document entry keyed by a plain string id rather than an identity object; the id itself
		/// is the single description value.
		/// </summary>
		public void AddDocumentFailure(string documentId, string reason)
		{
			// Uses the string validator rather than the object null check used elsewhere, because
			// the id is a string that goes unchanged into the description.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("documentId", documentId);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Document;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Document, new object[] { documentId });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

        /// <summary>
        /// Activity variant entry, described by the variant's Name then Version.
        /// </summary>
        public void AddActivityVariantFailure(VariantIdentity variantIdentity, string reason)
        {
            ArgumentValidator.ValidateForNotNull("variantIdentity", variantIdentity);

            RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
            retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.ActivityVariant;
            retentionPolicyFailure.Reason = reason;
            retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.ActivityVariant, new object[] { variantIdentity.Name, variantIdentity.Version });

            RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
        }

		/// <summary>
		/// Data model entry, described by Name then Version.
		/// </summary>
		public void AddDataModelFailure(DataModelIdentity dataModelIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("dataModelIdentity", dataModelIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.DataModel;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.DataModel, new object[] { dataModelIdentity.Name, dataModelIdentity.Version });
			
			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Package entry for a SpaPackageIdentity, described by Name then Version.
		/// </summary>
		public void AddPackageFailure(SpaPackageIdentity packageIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Package;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Package, new object[] { packageIdentity.Name, packageIdentity.Version });
			
			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}
	
		/// <summary>
		/// Test suite entry, described by Name then Version.
		/// </summary>
		public void AddTestSuiteFailure(TestSuiteIdentity testSuiteIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("testSuiteIdentity", testSuiteIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.TestSuite;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.TestSuite, new object[] { testSuiteIdentity.Name, testSuiteIdentity.Version });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Quick app entry, described by Name then Version.
		/// </summary>
		public void AddQuickAppFailure(QuickAppIdentity quickAppIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("quickAppIdentity", quickAppIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.QuickApp;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.QuickApp, new object[] { quickAppIdentity.Name, quickAppIdentity.Version });

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Skin entry, described by Name then Version, in the same order as the other versioned
		/// items.
		/// </summary>
		public void AddSkinFailure(SkinIdentity skinIdentity, string reason)
		{
			ArgumentValidator.ValidateForNotNull("skinIdentity", skinIdentity);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Skin;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Skin, new object[] {skinIdentity.Name,skinIdentity.Version});
			
			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Pack entry tied to no particular item, so there is no argument to validate and the
		/// reason is the only detail that varies between calls.
		/// </summary>
		public void AddPackFailure(string reason)
		{
			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Pack;
			retentionPolicyFailure.Reason = reason;
			// Calls the lookup overload without a value array, since a pack failure names no item
			// whose values could fill the description.
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Pack);

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Audit entry which, like the pack one, carries no item identity. Its description comes
		/// from the entry type alone, and the reason is the only detail the caller supplies.
		/// </summary>
		public void AddAuditFailure(string reason)
		{
			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Audit;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Audit);

			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}

		/// <summary>
		/// Folder entry keyed by a plain string id, following the same pattern as the document
		/// method rather than the identity-based methods.
		/// </summary>
		public void AddFolderFailure(string folderId, string reason)
		{
			// As with documents, the id string is validated here and then passed unchanged as the
			// single description value.
			ArgumentValidator.ValidateStringForNotNullOrEmpty("folderId", folderId);

			RetentionPolicyFailure retentionPolicyFailure = new RetentionPolicyFailure();
			retentionPolicyFailure.RetentionPolicyFailureEntryType = RetentionPolicyFailureEntryType.Folder;
			retentionPolicyFailure.Reason = reason;
			retentionPolicyFailure.Description = RetentionPolicyFailureTypes.GetRetentionPolicyFailureTypeDescription(RetentionPolicyFailureEntryType.Folder, new object[] { folderId });

			// Makes the same single save as every other method. Nothing is undone afterwards, so
			// the record has been written once this call returns without an exception.
			RepositoryFactory.CreateServerRepository().AddRetentionPolicyFailure(retentionPolicyFailure);
		}
	}
}
