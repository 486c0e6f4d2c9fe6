namespace DalsaTix.Core.Model.Resources
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Options of <see cref="Resource"/> Delegations
    /// </summary>
    [DataContract]
    public class DelegationOptions
    {
        /// <summary>
        /// True to overwrite existing delegations
        /// </summary>
        [DataMember]
        public bool Overwrite { get; set; }

        /// <summary>
        /// The date till the delegations are uptodate
        /// </summary>
        [DataMember]
        public Nullable<DateTime> EndDate { get; set; }
    }
}
