namespace DalsaTix.Core.Model.ActiveDirectory
{
    using System.Runtime.Serialization;

    /// <summary>
    /// CrossDomainInfo object to hold if we are dealing with a cross domain item.
    /// </summary>
    [DataContract]
    public class CrossDomainInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CrossDomainInfo"/> class.
        /// </summary>
        public CrossDomainInfo()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CrossDomainInfo" /> class with.
        /// </summary>
        /// <param name="crossDomain">if set to <c>true</c> [cross domain].</param>
        /// <param name="childDomain">if set to <c>true</c> [child domain].</param>
        public CrossDomainInfo(bool crossDomain, bool childDomain)
        {
            // The two flags are stored independently. No rule ties ChildDomain to CrossDomain
            // here.
            this.CrossDomain = crossDomain;
            this.ChildDomain = childDomain;
        }

        /// <summary>
        /// Gets or sets a value indicating whether cross domain.
        /// </summary>
        [DataMember]
        public bool CrossDomain { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether child domain.
        /// </summary>
        [DataMember]
        public bool ChildDomain { get; set; }
    }
}
