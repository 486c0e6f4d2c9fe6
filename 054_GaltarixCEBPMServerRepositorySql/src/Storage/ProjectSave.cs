/*
 * Writes a project to the database through the shared storage writers. Insert and Update each run
 * three steps in order: the project definition row, then its document types, then its
 * classification group members. The project type and the null checks decide which steps do any
 * work. During update, document types are reconciled against the latest stored identities of the
 * group. Whether a stored type is updated, inserted again or deleted depends on how far the
 * group's version has moved. Online learning mapping is added after the definition is written, but
 * only for released projects that have online learning enabled.
 */
namespace Galtarix.CEBPM.Server.Repository.SqlCommon.Storage
{
	using System;
	using System.IO;
	using System.Linq;

	using DalsaTix.Common;
	using DalsaTix.Common.Utilities;
	using DalsaTix.Core.Model;
	using DalsaTix.Core.Model.Capture;
	using DalsaTix.Core.Model.Capture.Projects;
	using DalsaTix.Core.Model.Enumerations;
	using DalsaTix.Core.Model.Resources;

	using Galtarix.CEBPM.Server.Repository.ProjectManager.Diagnostics;
	using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;

	/// <summary>
	/// Holds one save request. A project normally has either a document group or a classification
	/// group, and the other is null.
	/// </summary>
	internal class ProjectSave
	{
		private readonly ProjectDefinition _projectDefinition;

		private readonly Stream _projectFolderZipStream;

		private readonly ClassificationGroup _classificationGroup;

		private readonly DocumentGroup _documentGroup;

		private static readonly Logger Log = Logger.GetTransConfLogger();

		private readonly bool _createDefaultAccess;

		public ProjectSave(DocumentGroup documentGroup, ClassificationGroup classificationGroup, ProjectDefinition projectDefinition, Stream projectFolderZipStream, bool createDefaultAccess)
		{
			this._documentGroup = documentGroup;
			this._classificationGroup = classificationGroup;
			this._projectDefinition = projectDefinition;
			this._projectFolderZipStream = projectFolderZipStream;
			this._createDefaultAccess = createDefaultAccess;
		}

		/// <summary>
		/// Definition first, then the rows that hang off it. ProjectType decides whether document
		/// types or classification group members are written.
		/// </summary>
		public void Insert()
		{
			this.InsertProjectDefinition();
			this.InsertDocumentTypes();
			this.InsertClassificationGroupMembers();
		}

		public void Update()
		{
			this.UpdateProjectDefinition();
			this.UpdateDocumentTypes();
			this.UpdateClassificationGroupMembers();
		}

		/// <summary>
		/// A document group project skips this step even when a classification group is set.
		/// </summary>
		private void UpdateClassificationGroupMembers()
		{
			if (this._projectDefinition.Info.ProjectType != ProjectType.ClassificationGroup)
			{
				return;
			}
			ClassificationGroupMembersUpdater.Update(this._classificationGroup);
		}

		/// <summary>
		/// Access tokens come from whichever group is present, and the writer receives the
		/// createDefaultAccess flag unchanged.
		/// </summary>
		private void UpdateProjectDefinition()
		{
			ResourceAccessCollection accessTokens = this.GetResourceAccessTokens();
			ProjectDatabaseWriter projectDatabaseWriter = new ProjectDatabaseWriter(this._projectDefinition, this._projectFolderZipStream, this._documentGroup, this._classificationGroup, accessTokens, this._createDefaultAccess);
			projectDatabaseWriter.Update();
			if (this.RequiresMappingForOnlineLearning())
			{
				this.AddOnlineLearningMapping();
			}
		}

		private void UpdateDocumentTypes()
		{
			this.SaveDocumentTypes();
		}

		/// <summary>
		/// With no document group nothing is written. Each stored type is split into insert, update
		/// or delete by matching its Guid against the group's current types.
		/// </summary>
		private void SaveDocumentTypes()
		{
			if (this._documentGroup == null)
			{
				return;
			}
			// The result is taken from the stored data before any writes, so the three splits work
			// from the same snapshot.
			DocumentTypeIdentityCollection documentTypeIdentityCollection = (new DocumentTypeAccessor()).GetLatestDocumentTypeIdentities(BinaryConverter.ConvertStringToByte(this._documentGroup.Identity.Id));
			DocumentTypeCollection documentTypesForInsert = this.GetDocumentTypesForInsert(documentTypeIdentityCollection);
			DocumentTypeCollection documentTypesForUpdate = this.GetDocumentTypesForUpdate(documentTypeIdentityCollection);
			DocumentTypeIdentityCollection deletePairs = this.GetDocumentTypesForDeletion(documentTypeIdentityCollection);
			DocumentTypeDatabaseWriter documentTypeDatabaseWriter = new DocumentTypeDatabaseWriter(this._documentGroup.Identity);
			documentTypeDatabaseWriter.InsertDocumentTypes(documentTypesForInsert);
			documentTypeDatabaseWriter.UpdateDocumentTypes(documentTypesForUpdate);
			DocumentTypeDelete documentTypeDelete = new DocumentTypeDelete(deletePairs, false);
			documentTypeDelete.DeleteDocumentTypes();
		}

		/// <summary>
		/// When the version gap is too large or nothing is stored, nothing is updated, and every
		/// type goes to insert instead.
		/// </summary>
		private DocumentTypeCollection GetDocumentTypesForUpdate(DocumentTypeIdentityCollection latestDocumentTypeIdentities)
		{
			DocumentTypeCollection documentTypeCollections = new DocumentTypeCollection();
			if (!this.ShouldLatestDocumentTypesBeUpdated(latestDocumentTypeIdentities.FirstOrDefault<DocumentTypeIdentity>()))
			{
				return documentTypeCollections;
			}
			foreach (DocumentType documentType in this._documentGroup.DocumentTypes)
			{
				if (!latestDocumentTypeIdentities.Any<DocumentTypeIdentity>((DocumentTypeIdentity d) => Compare.GuidsAreEqual(d.Id, documentType.Identity.Id)))
				{
					continue;
				}
				documentTypeCollections.Add(documentType);
			}
			return documentTypeCollections;
		}

		/// <summary>
		/// When no update is due, this returns the group's own DocumentTypes collection and inserts
		/// all of it, even types whose Guid is already stored.
		/// </summary>
		private DocumentTypeCollection GetDocumentTypesForInsert(DocumentTypeIdentityCollection latestDocumentTypeIdentities)
		{
			if (!this.ShouldLatestDocumentTypesBeUpdated(latestDocumentTypeIdentities.FirstOrDefault<DocumentTypeIdentity>()))
			{
				return this._documentGroup.DocumentTypes;
			}
			DocumentTypeCollection documentTypeCollections = new DocumentTypeCollection();
			foreach (DocumentType documentType in this._documentGroup.DocumentTypes)
			{
				if (latestDocumentTypeIdentities.Any<DocumentTypeIdentity>((DocumentTypeIdentity d) => Compare.GuidsAreEqual(d.Id, documentType.Identity.Id)))
				{
					continue;
				}
				documentTypeCollections.Add(documentType);
			}
			return documentTypeCollections;
		}

		/// <summary>
		/// Only stored types whose Guid is no longer in the group are deleted, and only when an
		/// update is due.
		/// </summary>
		private DocumentTypeIdentityCollection GetDocumentTypesForDeletion(DocumentTypeIdentityCollection latestDocumentTypeIdentities)
		{
			DocumentTypeIdentityCollection documentTypeIdentityCollections = new DocumentTypeIdentityCollection();
			if (!this.ShouldLatestDocumentTypesBeUpdated(latestDocumentTypeIdentities.FirstOrDefault<DocumentTypeIdentity>()))
			{
				return documentTypeIdentityCollections;
			}
			foreach (DocumentTypeIdentity latestDocumentTypeIdentity in latestDocumentTypeIdentities)
			{
				if (this._documentGroup.DocumentTypes.Any<DocumentType>((DocumentType d) => Compare.GuidsAreEqual(d.Identity.Id, latestDocumentTypeIdentity.Id)))
				{
					continue;
				}
				documentTypeIdentityCollections.Add(latestDocumentTypeIdentity);
			}
			return documentTypeIdentityCollections;
		}

		/// <summary>
		/// Example: group 2.0 and stored 1.5 gives 0.5 + 0.0001 &lt; 1, so true. Group 2.0 and
		/// stored 1.0 gives 1.0001, so false. Group 1.999 and stored 1.0 gives 0.9991, so true.
		/// Rounding to 3 places, plus the small offset, makes a gap of exactly 1 count as a new
		/// major version.
		/// </summary>
		private bool ShouldLatestDocumentTypesBeUpdated(DocumentTypeIdentity latestDocumentTypeIdentity)
		{
			if (latestDocumentTypeIdentity == null)
			{
				return false;
			}
			return (Math.Round(this._documentGroup.Identity.Version, 3) - Math.Round(latestDocumentTypeIdentity.Version, 3)) + 0.0001 < 1;
		}

		private void InsertProjectDefinition()
		{
			ResourceAccessCollection accessTokens = this.GetResourceAccessTokens();
			ProjectDatabaseWriter projectDatabaseWriter = new ProjectDatabaseWriter(this._projectDefinition, this._projectFolderZipStream, this._documentGroup, this._classificationGroup, accessTokens, this._createDefaultAccess);
			// With no new folder zip, an existing capture object for this id, checked with version
			// -1, makes the writer copy the previous folder zip forward.
			if (this._projectFolderZipStream == null && (new CaptureObjectStatus()).Exists(this._projectDefinition.Identity.Id, -1d))
			{
				projectDatabaseWriter.InsertAndCopyPreviousFolderZip();
			}
			else
			{
				projectDatabaseWriter.Insert();
			}
			if (this.RequiresMappingForOnlineLearning())
			{
				this.AddOnlineLearningMapping();
			}
		}

		/// <summary>
		/// The document group takes precedence over the classification group. With neither, an
		/// empty collection is used instead of null.
		/// </summary>
		private ResourceAccessCollection GetResourceAccessTokens()
		{
			if (this._documentGroup != null)
			{
				return this._documentGroup.ResourceAccessTokens;
			}
			if (this._classificationGroup != null)
			{
				return this._classificationGroup.ResourceAccessTokens;
			}
			return new ResourceAccessCollection();
		}

		/// <summary>
		/// Both conditions are required: a draft project with online learning enabled gets no
		/// mapping.
		/// </summary>
		private bool RequiresMappingForOnlineLearning()
		{
			if (this._projectDefinition.Info.Status != CaptureItemStatus.Released)
			{
				return false;
			}
			return this._projectDefinition.Info.IsOnlineLearningEnabled;
		}

		private void AddOnlineLearningMapping()
		{
			OnlineLearningStore onlineLearningStore = new OnlineLearningStore();
			onlineLearningStore.AddOnlineLearningMapping(this._projectDefinition.Identity, null);
		}

		/// <summary>
		/// Any other project type must have a non-null document group, because its Identity and
		/// DocumentTypes are read without a null check.
		/// </summary>
		private void InsertDocumentTypes()
		{
			if (this._projectDefinition.Info.ProjectType == ProjectType.ClassificationGroup)
			{
				return;
			}
			DocumentTypeDatabaseWriter documentTypeDatabaseWriter = new DocumentTypeDatabaseWriter(this._documentGroup.Identity);
			// The log activity scope covers only the document type insert.
			using (ProjectSave.Log.StartNewActivity("Inserting document group {0} into the database.", new object[] { Converter.PrettyPrintInfo(this._documentGroup) }))
			{
				documentTypeDatabaseWriter.InsertDocumentTypes(this._documentGroup.DocumentTypes);
			}
		}

		/// <summary>
		/// Document group projects return here, so _classificationGroup is read only for
		/// classification group projects.
		/// </summary>
		private void InsertClassificationGroupMembers()
		{
			if (this._projectDefinition.Info.ProjectType != ProjectType.ClassificationGroup)
			{
				return;
			}
			(new ClassificationGroupMembersDatabaseWriter()).Insert(this._classificationGroup.Identity, this._classificationGroup.DocumentGroups);
		}
	}
}
