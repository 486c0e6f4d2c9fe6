using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel.Activation;
using System.ServiceModel.Web;
using System.Web;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SourceControl;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Users;
using DalsaTix.Core.Processes;
using DalsaTix.Core.SourceControl;
using DalsaTix.Core.Tags;
using DalsaTix.Core.Users;
namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    /// <summary>
    /// Tag service that handles tag management operations like create, update, delete tags.
    /// </summary>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "required")]
    public class TagService : DefaultServiceBehavior, ITagService
    {
        /// <summary>
        /// Create or update a Tag
        /// </summary>
        /// <param name="sessionId">Session Id to validate the user session.</param>
        /// <param name="tag">Tag object to create or update</param>
        public TagIdentity SaveTag(string sessionId, Tag tag)
        {
            ResourceIdentity resourceIdentity;
            TagIdentity tagIdentity = null;
            try
            {
                ArgumentValidator.ValidateForNotNull("tag", tag);
                // The caller needs Set permission on the Tag ACL. The returned resource identity
                // is recorded as the owner of the save.
                resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Tag, PermissionType.Set);

                // The whole write is retried for database command failures, up to the configured
                // retry count. A new writer and rollback log are created on each attempt, so no
                // state is carried over from a failed try.
                RetryHandler.ExecuteAction(() =>
                {
                    TagWriter tagWriter = new TagWriter();
                    RollbackLog rollbackLog = null;
                    tagIdentity = tagWriter.SaveTag(tag, resourceIdentity, false, ref rollbackLog);
                }, RetryType.Database, ApplicationSettings.DatabaseRetryCount);
            }
            catch (Exception ex)
            {
                // Every failure, including validation errors, is turned into a fault for the
                // service caller.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return tagIdentity;
        }

        /// <summary>
        /// Get Tags based on a filter.
        /// </summary>
        /// <param name="sessionId">Session Id to validate the user session.</param>
        /// <param name="tagFilter">Filter that has to be applied to the query.</param>
        public TagCollection GetTags(string sessionId, TagFilter tagFilter)
        {
            TagCollection tags = new TagCollection();
            try
            {
                // Reading tags only needs a valid session with View permission; no tag ACL is
                // checked. The filter is passed through as given.
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);
                TagReader tagReader = new TagReader();
                tags = tagReader.GetTags(tagFilter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return tags;
        }

        /// <summary>
        /// Get Tags that are associated to by an item.
        /// </summary>
        /// <param name="sessionId">Session Id to validate the user session.</param>
        /// <param name="itemIdentity">Identity of the item which has associated tags.</param>
        /// <remarks>An item can have multiple tags associated. Example: Process Object</remarks>
        public TagIdentityCollection GetTagsForItem(string sessionId, TagItemIdentity itemIdentity)
        {
            TagIdentityCollection tagIdentities = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);
                TagReader tagReader = new TagReader();
                tagIdentities = tagReader.GetTagsForItem(itemIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return tagIdentities;
        }

        /// <summary>
        /// Tag an item with specified tag.
        /// </summary>
        /// <param name="sessionId">Session Id to validate the user session.</param>
        /// <param name="taggedItem">Identity of the item that has to be tagged to a tag.</param>
        public void TagItem(string sessionId, TaggedItem taggedItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("taggedItem", taggedItem);
                // Tagging needs the Tag ACL Set permission. The item's own permission is checked
                // below, on top of this.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Tag, PermissionType.Set);

                string resourcePermissionId = taggedItem.ItemIdentity.Id;
                // Permissions for a skin are held on its template, so the check uses the template
                // id rather than the skin id.
                if (taggedItem.ItemIdentity.ItemType == TagItemType.Skin)
                {
                    resourcePermissionId = new ProcessReader().GetSkinTemplateId(new SkinIdentity() { Id = taggedItem.ItemIdentity.Id });
                }

                // A folder gets no artifact check. It only repeats the Tag ACL Set validation
                // already done above.
                if (taggedItem.ItemIdentity.ItemType == TagItemType.Folder)
                {
                    SessionValidator.Validate(ref sessionId, false, AclType.Tag, PermissionType.Set);
                }
                else
                {
                    // Other items need Checkin permission on the artifact itself, so tagging
                    // counts as modifying the item.
                    SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.Read, PermissionType.Checkin, resourcePermissionId);
                }

                // The source control check only runs when source control is on, the item is a
                // process-related type, and the caller has not chosen to ignore the check-out
                // warning.
                if (GlobalSettings.isSourceControlEnabled && IsValidProcessType(taggedItem) && !taggedItem.IgnoreSourceControlItemCheckOutWarning)
                {
                    // Validate if BR is checked out to Si from SI-BR window
                    // Is part of a process checked out.
                    SourceControlItemSummary sourceControlItemSummary = new SourceControlItemSummary();
                    sourceControlItemSummary.SourceControlItemIdentity.Id = taggedItem.ItemIdentity.Id;

                    // Business rule parts are looked up in source control under the business rule
                    // identity resolved from the item id, not under the item's own id.
                    if (IsBusinessRuleType(taggedItem))
                    {
                        // get the appropriate Identity in case of a BR.
                        sourceControlItemSummary.SourceControlItemIdentity.Id = GetBusinessRuleIdentity(taggedItem.ItemIdentity.Id);
                    }

                    SourceControlReader reader = new SourceControlReader();
                    // This throws if the item is in source control or checked out to a different
                    // resource, which stops the tag from being written.
                    reader.CheckIfItemInSourceControlOrCheckedOutToDifferentResource(sourceControlItemSummary, resourceIdentity, true);
                }

                TagWriter tagWriter = new TagWriter();
                tagWriter.TagItem(taggedItem);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Un tag an item with specified tag.
        /// </summary>
        /// <param name="sessionId">Session Id to validate the user session.</param>
        /// <param name="taggedItem">Identity of the item whose tag association has to be removed.</param>
        public void UnTagItem(string sessionId, TaggedItem taggedItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("taggedItem", taggedItem);
                // Untagging uses the same permission checks as tagging, but it does not check
                // source control check-out state.
                ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Tag, PermissionType.Set);

                string resourcePermissionId = taggedItem.ItemIdentity.Id;
                if (taggedItem.ItemIdentity.ItemType == TagItemType.Skin)
                {
                    resourcePermissionId = new ProcessReader().GetSkinTemplateId(new SkinIdentity() { Id = taggedItem.ItemIdentity.Id });
                }

                if (taggedItem.ItemIdentity.ItemType == TagItemType.Folder)
                {
                    SessionValidator.Validate(ref sessionId, false, AclType.Tag, PermissionType.Set);
                }
                else
                {
                    SessionValidator.ValidateArtifactAccess(resourceIdentity, AccessType.Read, PermissionType.Checkin, resourcePermissionId);
                }

                TagWriter tagWriter = new TagWriter();
                tagWriter.UnTagItem(taggedItem);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Delete the tag specified.
        /// </summary>
        /// <param name="sessionId">Session Id to validate the user session</param>
        /// <param name="tagIdentity">Identity of the tag that has to be deleted</param>
        public void DeleteTag(string sessionId, TagIdentity tagIdentity)
        {
            try
            {
                // Deleting a tag needs only the Tag ACL Set permission. No artifact check is made
                // on the items that carry the tag.
                SessionValidator.Validate(ref sessionId, false, AclType.Tag, PermissionType.Set);
                TagWriter tagWriter = new TagWriter();
                tagWriter.DeleteTag(tagIdentity);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Get the taged items based on a filter.
        /// </summary>
        /// <param name="sessionId">Session Id to validate the user session</param>
        /// <param name="filter">Filter that has to be applied to the query.</param>
        public TaggedItemCollection GetTaggedItems(string sessionId, TaggedItemFilter filter)
        {
            TaggedItemCollection taggedItems = null;
            try
            {
                SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.View);
                TagReader reader = new TagReader();
                taggedItems = reader.GetTaggedItems(filter);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return taggedItems;
        }

        /// <summary>
        /// Checks if ProcessType is  valid
        /// </summary>
        /// <param name="taggedItem">TaggedItem</param>
        /// <returns>Returns true if ProcessType is valid</returns>
        private bool IsValidProcessType(TaggedItem taggedItem)
        {
            // These are the types that go through the source control check. Folders, skins and any
            // other types skip it.
            if (IsBusinessRuleType(taggedItem)
                || taggedItem.ItemIdentity.ItemType == TagItemType.Process
                || taggedItem.ItemIdentity.ItemType == TagItemType.ProcessVariable
                || taggedItem.ItemIdentity.ItemType == TagItemType.ProcessRuleTask
                || taggedItem.ItemIdentity.ItemType == TagItemType.ProcessRuleFunction
                || taggedItem.ItemIdentity.ItemType == TagItemType.ProcessRuleService)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Method to check if TaggedItem is a Business Rule Type.
        /// </summary>
        /// <param name="taggedItem">Tagged Item</param>
        /// <returns>True / False</returns>
        private bool IsBusinessRuleType(TaggedItem taggedItem)
        {
            // These four types are business rule parts, and their source control identity is
            // resolved through GetBusinessRuleIdentity.
            if (taggedItem.ItemIdentity.ItemType == TagItemType.ProcessRule
                || taggedItem.ItemIdentity.ItemType == TagItemType.ProcessRuleCollection
                || taggedItem.ItemIdentity.ItemType == TagItemType.ProcessRuleParameter
                || taggedItem.ItemIdentity.ItemType == TagItemType.ProcessRuleVariable)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Method to get the Business Rule Identity of a Business Rule.
        /// </summary>
        /// <param name="identity">Tag Item Identity to tag</param>
        /// <returns>Identity</returns>
        private string GetBusinessRuleIdentity(string identity)
        {
            ProcessIdentity processIdentity = new ProcessIdentity();
            processIdentity.Id = identity;
            // The id is wrapped as a process identity to look up the business rule that owns it.
            // That rule's id is what source control is queried with.
            return new DalsaTix.Core.Server.ServerReader().GetBusinessRuleIdentityForProcess(processIdentity).Id;
        }
    }
}
