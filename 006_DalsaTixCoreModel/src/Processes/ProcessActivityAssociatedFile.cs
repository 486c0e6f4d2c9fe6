using DalsaTix.Core.Model.Activities;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Processes
{
    /// <summary>
    /// Represents the input parameter for AddProcessActivityAssociatedFile operation.
    /// </summary>
    [DataContract]
    public class ProcessActivityAssociatedFile 
    {
        /// <summary>
        /// Gets or sets the process activity.
        /// </summary>
        /// <value>The process activity.</value>
        [DataMember]
        public ProcessActivityIdentity ProcessActivity { get; set; }

        /// <summary>
        /// File reference kept as a plain string; this type does not check its format.
        /// </summary>
        [DataMember]
        public string AssociatedFile {  get; set; }

        /// <summary>
        /// Gets or sets the old process activity.
        /// </summary>
        /// <value>The old process activity.</value>
        [DataMember]
        public ProcessActivityIdentity OldProcessActivity { get; set; }
    }

    /// <summary>
    /// CollectionDataContract serializes the list as repeated items instead of as an object with
    /// members.
    /// </summary>
    [CollectionDataContract]
    public class ProcessActivityAssociatedFileCollection : BaseCollection<ProcessActivityAssociatedFile> 
    {
    }
   
}
