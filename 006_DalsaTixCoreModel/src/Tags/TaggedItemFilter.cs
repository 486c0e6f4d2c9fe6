/*
 * Serializable filter holding a collection of tag identities, which starts empty.
 */
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Tags
{
    [DataContract]
    public class TaggedItemFilter
    {
        private TagIdentityCollection tagIdentities;

        [DataMember]
        public TagIdentityCollection TagIdentities
        {
            get { return tagIdentities; }
            set { tagIdentities = value; }
        }

        public TaggedItemFilter()
        {
            Initialize();
        }

        /// <summary>
        /// Called from the constructor only; a deserialized filter gets its collection from the
        /// payload instead.
        /// </summary>
        private void Initialize()
        {
            this.TagIdentities = new TagIdentityCollection();
        }
    }
}
