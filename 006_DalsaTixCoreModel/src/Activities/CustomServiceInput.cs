using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CustomServiceInput
    /// </summary>
    [DataContract]
    public class CustomServiceInput
    {
        /// <summary>
        /// Property to get/set Name
        /// </summary>
        [DataMember]
        public string Name { get; set; }
        
        /// <summary>
        /// Property to get/set Type
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        public SimpleVariableType Type { get; set; }

        /// <summary>
        /// Property to get/set Value
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }
}
