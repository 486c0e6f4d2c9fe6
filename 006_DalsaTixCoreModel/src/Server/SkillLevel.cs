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
    /// Skill levels relate to doc class fields as such there will be a specified number (can be anything really 'less than 128') 
    /// that represents the accuracy of the value as a percentage i.e 90 percent, 95 percent etc. (To support X Any machine learning 
    /// service that requires a low and high trigger)
    /// </summary>
    [DataContract()]
    public class SkillLevel
    {
        /// <summary>
        /// Gets or sets the level.
        /// </summary>
        /// <value>The level.</value>
        [DataMember()]
        public short Level { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [DataMember()]
        public string Name { get; set; }

        /// <summary>
        /// Date which the item was last modified.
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
    }
}
