using System;
using System.Linq;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model.Capture;
using Galtarix.CEBPM.Server.Repository.ProjectManager;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Extension;
using Galtarix.CEBPM.Server.Repository.SqlCommon.Validation;

namespace Galtarix.CEBPM.Server.Repository.SqlCommon
{
    /// <summary>
    /// Synchronizes the target state project with the initial document group, when checking out a project.
    /// </summary>
    /// <remarks>
    /// The method <see cref="GetSynchronizedDocumentGroup"/> retrieves the document group structure for a given project.<br/>
    /// All objects are compared by Identity.Id
    /// </remarks>
    internal class GroupSynchronizer : IGroupSynchronizer
    {
        /// <summary>
        /// Holds the document group of the earlier load; null when there is none, and then every
        /// document type is taken over as new.
        /// </summary>
        public DocumentGroup PreviousDocumentGroup { get; set; }
        /// <summary>
        /// Rebuilt on every call to GetSynchronizedDocumentGroup, so a previous result must not be
        /// kept and reused after another call.
        /// </summary>
        public DocumentGroup UpdatedDocumentGroup { get; set; }

        /// <summary>
        /// Since the purpose of this class is to return the synchronized document group of a given project.
        /// This method calls functions wich read from the project and inserts the information in
        /// the new document group. 
        /// </summary>
        /// <param name="originalDocumentGroup">document group from the previously loaded project (may be null)</param>
        /// <param name="targetStateProjectManager"></param>
        /// <returns>synchronized document group</returns>
        public DocumentGroup GetSynchronizedDocumentGroup(DocumentGroup originalDocumentGroup, IProjectManager targetStateProjectManager)
        {
            // Only the target state manager is required; originalDocumentGroup may be null.
            ArgumentValidator.ValidateForNotNull(nameof(targetStateProjectManager), targetStateProjectManager);

            PreviousDocumentGroup = originalDocumentGroup;
            // A fresh group is built each time; nothing of the previous group is carried over
            // unless copied below.
            UpdatedDocumentGroup = new DocumentGroup();

            // A null reference while reading the project is reported as a corrupt project, not as
            // a programming error.
            try
            {
                UpdatedDocumentGroup.Description = targetStateProjectManager.GetProjectDescription();
                var kttDocumentTypes = targetStateProjectManager.GetClasses();

                //root must be first in documenttypes list (see expected by scripting)
                MergeDocumentTypeCollections(null, kttDocumentTypes);
                // First throws if no merged type has a null parent, so a project without a root
                // type fails here.
                UpdatedDocumentGroup.RootDocumentType = UpdatedDocumentGroup.DocumentTypes.First(d => d.ParentDocumentType == null).Identity;
                UpdatedDocumentGroup.FuzzyDatabases = targetStateProjectManager.GetDatabaseSettings().GetFuzzyDatabases();

                var kttOnlineLearningSettings = targetStateProjectManager.GetExtractionOnlineLearningSettings();
                if (kttOnlineLearningSettings != null)
                {
                    UpdatedDocumentGroup.IsOnlineLearningEnabled = kttOnlineLearningSettings.IsOnlineLearningEnabled;

                    // Settings are created only when learning is enabled; when learning is off and
                    // no settings exist, none are made.
                    if (UpdatedDocumentGroup.OnlineLearningSettings == null && UpdatedDocumentGroup.IsOnlineLearningEnabled)
                    {
                        UpdatedDocumentGroup.OnlineLearningSettings = new OnlineLearningSettings();
                    }
                    if (UpdatedDocumentGroup.OnlineLearningSettings != null)
                    {
                        UpdatedDocumentGroup.OnlineLearningSettings.IsAutomaticOnlineLearningEnabled = kttOnlineLearningSettings.IsAutomaticOnlineLearningEnabled;
                        UpdatedDocumentGroup.OnlineLearningSettings.OnlineLearningMaxNewSamples = kttOnlineLearningSettings.MaxNewSampleCount;
                    }
                }

                // Tokens come only from the previous group; with no previous group they stay at
                // the new group's default.
                if (PreviousDocumentGroup != null)
                {
                    //set tokens
                    UpdatedDocumentGroup.ResourceAccessTokens = PreviousDocumentGroup.ResourceAccessTokens;
                }
            }
            catch (NullReferenceException nullReferenceException)
            {
                // Only NullReferenceException is translated; other exceptions from the manager or
                // validator pass through unchanged.
                throw ExceptionHandlerWrapper.CreateUserException(ErrorCode.ProjectCorrupt, nullReferenceException);
            }
            return UpdatedDocumentGroup;
        }


        /// <summary>
        /// Recursive method wich goes down all levels of the project from root in top down search
        /// the synchronized document type for it and adds it to synchronized document group.
        /// </summary>
        /// <param name="parentId"></param>
        /// <param name="kttDocumentTypes"></param>
        internal void MergeDocumentTypeCollections(DocumentTypeIdentity parentId, DocumentTypeCollection kttDocumentTypes)
        {
            // Called recursively with a null parent first, so types are added parent before child
            // and the root lands first in the list.
            var validator = new DocumentGroupValidator();
            foreach (var current in kttDocumentTypes.FindChildren(parentId))
            {
                DocumentType previousDocumentType = null;
                if (PreviousDocumentGroup != null)
                {
                    // Matching is by identity, so a renamed type with the same identity keeps its
                    // earlier settings.
                    previousDocumentType = this.PreviousDocumentGroup.FindDocumentType(current.Identity);
                }
                DocumentType mergedDocumentType = MergeDocumentTypes(current, previousDocumentType);

                // Runs before the type is added, so the check sees only ancestors and earlier
                // siblings already in the updated group.
                validator.CheckDocumentTypeInheritance(this.UpdatedDocumentGroup, mergedDocumentType, true);

                this.UpdatedDocumentGroup.DocumentTypes.Add(mergedDocumentType);

                //repeat operation recursively for each child element of current document type
                MergeDocumentTypeCollections(current.Identity, kttDocumentTypes);

            }
        }

        /// <summary>
        /// Combines new ktt document type with an matching modules document type
        /// - updates only values from ktt side
        /// - newly created entries will be overtaken
        /// - deleted entries will NOT be deleted (plus they are deactivated (and invisible) in ktt)
        /// </summary>
        public DocumentType MergeDocumentTypes(DocumentType newDocumentType, DocumentType previousDocumentType)
        {
            // When a previous type exists, that instance is changed and returned, so the previous
            // group's object is altered too.
            DocumentType result;
            // merge identity and update static attributes from newDocumentType, if previousDocumentType is available
            if (previousDocumentType != null)
            {
                result = previousDocumentType;
                result.Name = newDocumentType.Name;
                result.Description = newDocumentType.Description;
                result.AvailableForManualClassification = newDocumentType.AvailableForManualClassification;
                result.MonitorForClassificationOnlineLearning = newDocumentType.MonitorForClassificationOnlineLearning;
            }
            // new document type
            else
            {
                // A type with no earlier match is taken as it is, without copying.
                result = newDocumentType;
            }

            // merge field groups
            var fieldGroupMerger = new FieldGroupMerger { ParentDocumentType = this.UpdatedDocumentGroup.FindDocumentType(newDocumentType.ParentDocumentType) };
            // The parent is looked up in the updated group, which already holds it because parents
            // are merged before children.
            result.FieldGroups = fieldGroupMerger.MergeFieldGroups(newDocumentType, previousDocumentType);

            return result;
        }

    }
}
