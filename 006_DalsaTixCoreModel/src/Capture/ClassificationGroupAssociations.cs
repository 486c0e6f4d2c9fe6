/*
 * Data contract pairing two lists of process identities: associated processes and associated skin
 * templates.
 */
using System.Runtime.Serialization;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class ClassificationGroupAssociations
    {
        /// <summary>
        /// Neither list is created here, so both stay null until set or deserialized.
        /// </summary>
        [DataMember]
        public ProcessIdentityCollection AssociatedProcesses { get; set; }

        [DataMember]
        public ProcessIdentityCollection AssociatedSkinTemplates { get; set; }
    }
}
