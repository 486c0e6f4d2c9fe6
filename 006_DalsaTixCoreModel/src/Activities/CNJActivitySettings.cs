using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Activities
{
    /// <summary>
    /// DataContract class for CNJActivitySettings
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "CNJ", Justification = "Having upper case is more readable in this case.")]
    [DataContract]
    public class CNJActivitySettings : ActivitySettings
    {
        /// <summary>
        /// Public property to get/set ShowSpecificOutputVariables
        /// </summary>
        [DataMember]
        public bool ShowSpecificOutputVariables { get; set; }
    }
}
