/*
 * Declares the WCF contract for tags. It covers creating, deleting and querying tags, and
 * attaching tags to items and detaching them. Every operation takes the caller's session id first
 * and declares CustomExceptionDetail faults.
 */
#region using

using System.ServiceModel;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Integration.Common.ErrorHandling;

#endregion

namespace DalsaTix.Core.Model.Interfaces.Services
{
    [ServiceContract]
    public interface ITagService
    {
        /// <summary>
        /// The returned TagIdentity is the key DeleteTag takes to remove the tag again.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TagIdentity SaveTag(string sessionId, Tag tag);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TagCollection GetTags(string sessionId, TagFilter tagFilter);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TagIdentityCollection GetTagsForItem(string sessionId, TagItemIdentity itemIdentity);

        /// <summary>
        /// TagItem and UnTagItem take the same TaggedItem type, so one value can describe a link
        /// both when adding and when removing it.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void TagItem(string sessionId, TaggedItem taggedItem);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void UnTagItem(string sessionId, TaggedItem taggedItem);

        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        void DeleteTag(string sessionId, TagIdentity tagIdentity);

        /// <summary>
        /// GetTaggedItems answers which items carry tags, while GetTagsForItem answers which tags
        /// one item carries.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(CustomExceptionDetail))]
        TaggedItemCollection GetTaggedItems(string sessionId, TaggedItemFilter filter);
    }
}
