using System;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Package;

namespace DalsaTix.Core.Model.Interfaces.Repository
{
    /// <summary>
    /// Repository Interface for Tags
    /// </summary>
    public interface ITagRepository
    {
        /// <summary>
        /// SaveTag
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="resource"></param>
        /// <param name="isImport"></param>
        /// <param name="rollbackLog"></param>
        /// <returns></returns>
        TagIdentity SaveTag(Tag tag, ResourceIdentity resource, bool isImport, ref RollbackLog rollbackLog);

        /// <summary>
        /// Method to Get Tags Collection.
        /// </summary>
        /// <param name="tagFilter"></param>
        /// <returns></returns>
        TagCollection GetTags(TagFilter tagFilter);

        /// <summary>
        /// Method to tag an item.
        /// </summary>
        /// <param name="taggedItem"></param>
        void TagItem(TaggedItem taggedItem);

        /// <summary>
        /// Method to UnTag an item.
        /// </summary>
        /// <param name="taggedItem"></param>
        void UnTagItem(TaggedItem taggedItem);

        /// <summary>
        /// Method to Get Tags for an Item
        /// </summary>
        /// <param name="itemIdentity"></param>
        TagIdentityCollection GetTagsForItem(TagItemIdentity itemIdentity);

        /// <summary>
        /// Method to Delete Item Association
        /// </summary>
        /// <param name="itemId"></param>
        void DeleteItemAssociation(String itemId);

        /// <summary>
        /// Method to Delete a Tag.
        /// </summary>
        /// <param name="tagIdentity"></param>
        void DeleteTag(TagIdentity tagIdentity);

        /// <summary>
        /// Method to get Tag associated Items
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        TaggedItemCollection GetTaggedItems(TaggedItemFilter filter);

        /// <summary>
        /// Method to Delete Tags associated with to an item for the specified tag ienties
        /// </summary>
        /// <param name="tags"></param>
        /// <param name="itemId"></param>
        void DeleteTagItemAssociations(TagIdentityCollection tags, String itemId);
    }
}
