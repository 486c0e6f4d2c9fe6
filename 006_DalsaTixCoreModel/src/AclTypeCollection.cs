#region Using directives

using DalsaTix.Core.Model.Enumerations;

#endregion

namespace DalsaTix.Core.Model
{
    /// <summary>
    /// A List of the element of the given type.
    /// </summary>
    public class AclTypeCollection : BaseCollection<AclType>
    {
        #region Constructors

        /// <summary>
        /// List of AclType values that adds nothing beyond BaseCollection.
        /// </summary>
        public AclTypeCollection() : base() { }

        /// <summary>
        /// List holding the given AclType values, in the given order.
        /// </summary>
        public AclTypeCollection(params AclType[] aclTypes) : base()
        {
            if (aclTypes != null)
            {
                this.AddRange(aclTypes);
            }
        }

        #endregion

    }
}
