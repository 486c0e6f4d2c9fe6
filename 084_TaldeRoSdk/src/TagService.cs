/*
 * Wraps the tag operations of an ITagService channel. These cover saving and deleting tags,
 * attaching and detaching them on items, and querying tags or tagged items through filter objects.
 * Every method asserts an unrestricted permission set, creates a channel factory from the
 * instance's binding, and calls the service once on a new channel. It then disposes the factory
 * and reverts the assertion in finally. The binding, set only by a constructor, is the single
 * shared state.
 */
using System.Security;
using System.Security.Permissions;
using System.ServiceModel.Channels;
using DalsaTix.Common.Utilities;
using Agility.Sdk.Model;
using Agility.Sdk.Model.Factories;
using Agility.Sdk.Model.Interfaces.Services;
using Agility.Sdk.Model.Tags;

// ReSharper disable CheckNamespace

/* *************************
 * DO NOT RENAME NAMESPACE *
 ***************************/

namespace TaldeRo.Sdk
{
    public class TagService
    {
        /// <summary>
        /// Not readonly, though only the constructors assign it. It stays null after the
        /// parameterless constructor and is passed as is to CreateSdkTagServiceChannelFactory.
        /// </summary>
        private Binding binding;

        /// <summary>
        /// Initializes a new instance of the TagService class
        /// </summary>
        public TagService()
        {
            // Runs before any tag call can be made on this instance.
            WcfUtilities.SetSecurityProtocol();
        }

        public TagService(Binding binding)
        {
            WcfUtilities.SetSecurityProtocol();
            this.binding = binding;
        }

        /// <summary>
        /// Returns the TagIdentity the channel yields for the saved tag; the tag argument is not
        /// modified in this method.
        /// </summary>
        [SecuritySafeCritical]
        public TagIdentity SaveTag(string sessionId, Tag tag)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                // The factory lives for one call: it is built here from binding and disposed when
                // the block ends, whether SaveTag returns or throws.
                using (SdkServiceChannelFactory<ITagService> channelFactory = SdkServicesCommunicator.CreateSdkTagServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().SaveTag(sessionId, tag);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// tagFilter is passed as is, with no null check, so the selection of tags is done by the
        /// service.
        /// </summary>
        [SecuritySafeCritical]
        public TagCollection GetTags(string sessionId, TagFilter tagFilter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ITagService> channelFactory = SdkServicesCommunicator.CreateSdkTagServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetTags(sessionId, tagFilter);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Returns identities only, as a TagIdentityCollection. Full Tag objects come from GetTags.
        /// </summary>
        [SecuritySafeCritical]
        public TagIdentityCollection GetTagsForItem(string sessionId, TagItemIdentity itemIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ITagService> channelFactory = SdkServicesCommunicator.CreateSdkTagServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetTagsForItem(sessionId, itemIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// TagItem and UnTagItem take the same TaggedItem type, so one object can be used to attach
        /// a tag and later to detach it.
        /// </summary>
        [SecuritySafeCritical]
        public void TagItem(string sessionId, TaggedItem taggedItem)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ITagService> channelFactory = SdkServicesCommunicator.CreateSdkTagServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().TagItem(sessionId, taggedItem);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Void like TagItem. An exception from the channel propagates to the caller after
        /// RevertAssert runs in finally.
        /// </summary>
        [SecuritySafeCritical]
        public void UnTagItem(string sessionId, TaggedItem taggedItem)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ITagService> channelFactory = SdkServicesCommunicator.CreateSdkTagServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().UnTagItem(sessionId, taggedItem);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// Keyed by TagIdentity, the type SaveTag returns, so the value from SaveTag can be passed
        /// here directly.
        /// </summary>
        [SecuritySafeCritical]
        public void DeleteTag(string sessionId, TagIdentity tagIdentity)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ITagService> channelFactory = SdkServicesCommunicator.CreateSdkTagServiceChannelFactory(binding))
                {
                    channelFactory.CreateChannel().DeleteTag(sessionId, tagIdentity);
                }
            }
            finally
            {
                CodeAccessPermission.RevertAssert();
            }
        }

        /// <summary>
        /// filter is forwarded untouched; nothing is filtered locally on the returned
        /// TaggedItemCollection.
        /// </summary>
        [SecuritySafeCritical]
        public TaggedItemCollection GetTaggedItems(string sessionId, TaggedItemFilter filter)
        {
            try
            {
                new PermissionSet(PermissionState.Unrestricted).Assert();

                using (SdkServiceChannelFactory<ITagService> channelFactory = SdkServicesCommunicator.CreateSdkTagServiceChannelFactory(binding))
                {
                    return channelFactory.CreateChannel().GetTaggedItems(sessionId, filter);
                }
            }
            finally
            {
                // This is the last step of every method here. Being in finally, it runs whether
                // the method returns or throws, so the assertion does not stay on this frame
                // afterwards.
                CodeAccessPermission.RevertAssert();
            }
        }
    }
}
