using System;
using System.Globalization;
using System.Runtime.Serialization;
using DalsaTix.Common;

namespace DalsaTix.Core.Model.Milestones
{
    /// <summary>
    /// The identification data for a <see cref="Milestone"/>.
    /// </summary>
    [DataContract]
    public class MilestoneIdentity
    {
        /// <summary>
        /// Gets or sets the name of the Milestone.
        /// </summary>
        /// <value>
        /// The name of the Milestone.
        /// </value>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Produces, for example, "Name:Start" for a milestone named Start; a null name gives
            // "Name:".
            return string.Format(CultureInfo.InvariantCulture, "Name:{0}", Name);
        }
    }
}
