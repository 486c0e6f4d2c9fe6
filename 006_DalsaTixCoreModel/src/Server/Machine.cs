#region Using Directives

using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

using DalsaTix.Common;
using DalsaTix.Core.Model.Resources ;

#endregion

namespace DalsaTix.Core.Model.Server
{
    /// <summary>
    /// Represent Machine database table.
    /// Having the Machine persistable will help bringing durability to the IS Services and the like.
    /// </summary>
    [DataContract()]
    public class Machine
    {
        #region Variables

        /// <summary>
        /// A short, so ids range from -32768 to 32767. Values from a wider database column would
        /// need to fit this range.
        /// </summary>
        private short _id;
        private string _name;

        #endregion

        #region Constructors

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        [DataMember()]
        public short Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember()]
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Gets or sets the date which the item was last modified.
        /// </summary>
        /// <value>The last modified date.</value>
        [DataMember()]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Identifier of the resource which last modified this item.
        /// </summary>
        /// <value>The last modified resource.</value>
        [DataMember()]
        public ResourceIdentity LastModifiedResource { get; set; }

        #endregion
    }
}
