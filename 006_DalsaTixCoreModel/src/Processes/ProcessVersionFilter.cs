/*
 * Filters process versions by status and access type, and can leave out the latest version.
 */
namespace DalsaTix.Core.Model.Processes
{
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    [DataContract]
    public class ProcessVersionFilter
    {
        /// <summary>
        /// The data contract serializer skips constructors when it deserializes, so logic added
        /// here would not run for received instances.
        /// </summary>
        public ProcessVersionFilter()
        {
        }

        [DataMember]
        public ProcessStatusType Status { get; set; }

        [DataMember]
        public AccessType AccessType { get; set; }

        [DataMember]
        public bool ExcludeLatestVersion { get; set; }
    }
}
