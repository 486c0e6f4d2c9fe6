using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceGroupIdentity
    /// </summary>
    [DataContract]
    public class CustomServiceGroupIdentity
    {
        /// <summary>
        /// Property to get/set Id
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Property to get/set Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }
    }
}
