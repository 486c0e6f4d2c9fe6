/*
 * Exposes seven tag operations (save, list, list for an item, tag, untag, delete and list tagged
 * items) and forwards each one to the core tag service. Every method checks its model argument for
 * null, opens a core tag channel factory in a using block, converts the argument with
 * ConvertToCoreModel and calls the core method of the same name. The four methods that return data
 * create a new SDK object and fill it with ConvertFromCoreModel only when the core result is
 * non-null, so a null core result reaches the caller as null. Every exception is rethrown as the
 * fault built by ExceptionHandler.ProcessExceptionAsFault. The AspNetCompatibilityRequirements
 * attribute set to Allowed lets the service run with or without ASP.NET compatibility mode.
 */
using System;
using System.ServiceModel.Activation;
using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Tags;
using Tag = Agility.Sdk.Model.Tags.Tag;
using TagIdentityCollection = Agility.Sdk.Model.Tags.TagIdentityCollection;

namespace Agility.Sdk.Services
{
    /// <summary>
    /// Exposes SDK methods for working with tags. 
    /// </summary>
    /// <returns></returns>
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class TagService : DefaultSdkServiceBehavior, ITagService
    {
        /// <summary>
        ///     Save a tag
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public TagIdentity SaveTag(string sessionId, Tag tag)
        {
            // This stays null unless the core service returns an identity for the saved tag.
            TagIdentity tagIdentity = null;

            try
            {
                // The null check sits inside the try, so a missing tag becomes a fault in the same
                // way a failed core call does.
                ArgumentValidator.ValidateForNotNull("tag", tag);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITagService> channelFactory = CoreServicesCommunicator.CreateCoreTagServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITagService channel = channelFactory.CreateChannel();

                    // Conversion happens after the channel is created but inside the using block,
                    // so the factory is still disposed if conversion throws.
                    DalsaTix.Core.Model.Tags.Tag coreTag = tag.ConvertToCoreModel();

                    DalsaTix.Core.Model.Tags.TagIdentity coreTagIdentity = channel.SaveTag(sessionId, coreTag);

                    // The SDK identity is built only from a non-null core identity. A null from
                    // the core is returned to the caller as null.
                    if (coreTagIdentity != null)
                    {
                        tagIdentity = new TagIdentity();
                        tagIdentity.ConvertFromCoreModel(coreTagIdentity);
                    }
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
            return tagIdentity;
        }

        /// <summary>
        ///     Gets a list of tags, optionally filtered.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tagFilter"></param>
        /// <returns></returns>
        public TagCollection GetTags(string sessionId, TagFilter tagFilter)
        {
            // Null is returned when the core service returns no collection. This differs from
            // GetDataObjectListVariableRows, which returns an empty output in that case.
            TagCollection tagCollection = null;

            try
            {
                ArgumentValidator.ValidateForNotNull("tagFilter", tagFilter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITagService> channelFactory = CoreServicesCommunicator.CreateCoreTagServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITagService channel = channelFactory.CreateChannel();                   
                    DalsaTix.Core.Model.Tags.TagFilter coreTagFilter = null;
                    if (tagFilter != null)
                    {
                        coreTagFilter = tagFilter.ConvertToCoreModel();
                    }

                    // The filter is converted before the call and sent as the core tag filter.
                    DalsaTix.Core.Model.Tags.TagCollection coreTagCollection = channel.GetTags(sessionId, coreTagFilter);

                    if (coreTagCollection != null)
                    {
                        tagCollection = new TagCollection();
                        // The new collection is filled from the core collection with
                        // ConvertFromCoreModel before it is returned.
                        tagCollection.ConvertFromCoreModel(coreTagCollection);
                    }
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
            return tagCollection;
        }

        /// <summary>
        ///     Gets a list of tags for a tagged item.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="itemIdentity"></param>
        /// <returns></returns>
        public TagIdentityCollection GetTagsForItem(string sessionId, TagItemIdentity itemIdentity)
        {
            TagIdentityCollection tagCollection = null;

            try
            {
                // The validator is given the label "tagItemIdentity", so a failure message names
                // that rather than the parameter name itemIdentity.
                ArgumentValidator.ValidateForNotNull("tagItemIdentity", itemIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITagService> channelFactory = CoreServicesCommunicator.CreateCoreTagServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITagService channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Tags.TagItemIdentity tagItemIdentity = itemIdentity.ConvertToCoreModel();

                    // The core call returns only tag identities for the item, not full Tag
                    // objects, and they are converted into the SDK identity collection below.
                    DalsaTix.Core.Model.Tags.TagIdentityCollection tagIdentityCollection = channel.GetTagsForItem(sessionId, tagItemIdentity);

                    if (tagIdentityCollection != null)
                    {
                        tagCollection = new TagIdentityCollection();
                        tagCollection.ConvertFromCoreModel(tagIdentityCollection);
                    }
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
            return tagCollection;
        }

        /// <summary>
        ///     Applies a tag to a tagged item, or adds a list of tags (and links) to the current user's news feed (e.g. if the
        ///     item is a portal page).
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="taggedItem"></param>
        public void TagItem(string sessionId, TaggedItem taggedItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("taggedItems", taggedItem);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITagService> channelFactory = CoreServicesCommunicator.CreateCoreTagServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITagService channel = channelFactory.CreateChannel();

                    // Tagging returns nothing to the caller. The only sign of failure is a fault
                    // thrown from the catch block.
                    DalsaTix.Core.Model.Tags.TaggedItem coreTaggedItem = taggedItem.ConvertToCoreModel();                   

                    channel.TagItem(sessionId, coreTaggedItem);
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
        }

        /// <summary>
        ///     Removes a tag from a tagged item.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="taggedItem"></param>
        public void UnTagItem(string sessionId, TaggedItem taggedItem)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("taggedItem", taggedItem);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITagService> channelFactory = CoreServicesCommunicator.CreateCoreTagServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITagService channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Tags.TaggedItem coreTaggedItem = taggedItem.ConvertToCoreModel();

                    // Untagging takes the same TaggedItem shape as TagItem and is converted the
                    // same way before the core call.
                    channel.UnTagItem(sessionId, coreTaggedItem);
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
        }

        /// <summary>
        ///     Deletes a tag.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="tagIdentity"></param>
        public void DeleteTag(string sessionId, TagIdentity tagIdentity)
        {
            try
            {
                ArgumentValidator.ValidateForNotNull("tagIdentity", tagIdentity);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITagService> channelFactory = CoreServicesCommunicator.CreateCoreTagServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITagService channel = channelFactory.CreateChannel();

                    // Only the identity is converted and sent, because the core delete needs
                    // nothing more than which tag to remove.
                    DalsaTix.Core.Model.Tags.TagIdentity coreTagIdentity = tagIdentity.ConvertToCoreModel();

                    channel.DeleteTag(sessionId, coreTagIdentity);
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
        }

        /// <summary>
        ///     Gets tagged items, optionally filtered.
        /// </summary>
        /// <param name="sessionId"></param>
        /// <param name="filter"></param>
        /// <returns></returns>
        public TaggedItemCollection GetTaggedItems(string sessionId, TaggedItemFilter filter)
        {
            TaggedItemCollection tagCollection = null;

            try
            {
                // The filter is required here. A null filter is rejected before any channel is
                // opened.
                ArgumentValidator.ValidateForNotNull("filter", filter);

                using (CoreServiceChannelFactory<DalsaTix.Core.Model.Interfaces.Services.ITagService> channelFactory = CoreServicesCommunicator.CreateCoreTagServiceChannelFactory())
                {
                    DalsaTix.Core.Model.Interfaces.Services.ITagService channel = channelFactory.CreateChannel();

                    DalsaTix.Core.Model.Tags.TaggedItemFilter coreTaggedItemFilter = filter.ConvertToCoreModel();

                    DalsaTix.Core.Model.Tags.TaggedItemCollection coreTagCollection = channel.GetTaggedItems(sessionId, coreTaggedItemFilter);

                    // A null core result leaves tagCollection null, so the caller receives null
                    // rather than an empty collection.
                    if (coreTagCollection != null)
                    {
                        tagCollection = new TaggedItemCollection();
                        tagCollection.ConvertFromCoreModel(coreTagCollection);
                    }
                }
            }
            catch (Exception exception)
            {
                throw (ExceptionHandler.ProcessExceptionAsFault(exception));
            }
            return tagCollection;
        }
    }
}
