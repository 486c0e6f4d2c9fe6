/*
 * Describes an item that a process refers to, together with the referring process's identity. The
 * collection offers three add methods that skip an item when a matching one is already present.
 * Each uses a different key, so the same item can count as new under one method and as a duplicate
 * under another.
 */
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;

namespace DalsaTix.Core.Model.References.Processes
{
    /// <summary>
    /// Describes an item referenced by a process, identified by id, name and reference type,
    /// together with the identity of the referring process.
    /// </summary>
    [DataContract]
    public class ProcessReference
    {

        /// <summary>
        /// Initializes a new instance of the <see cref="ProcessReference"/> class.
        /// </summary>        
        public ProcessReference()
        {
            // The add methods read ProcessIdentity.Id and Version on both items, so a new
            // reference starts with an identity instead of null.
            ProcessIdentity = new ProcessIdentity();
        }

        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public ProcessReferenceType ReferenceType { get; set; }

        [DataMember]
        public ProcessIdentity ProcessIdentity { get; set; }
    }

    public class ProcessReferenceCollection : BaseCollection<ProcessReference>
    {
        public void AddUniqueItem(ProcessReference processReference)
        {
            ArgumentValidator.ValidateForNotNull("processReference", processReference);

            if (Find(delegate(ProcessReference reference)
            {
                // Names match ignoring case, so "Order" and "ORDER" with the same type and the
                // same process id and version count as one item, and only the first is added.
                return reference.Name.ToUpperInvariant() == processReference.Name.ToUpperInvariant() &&
                       reference.ReferenceType == processReference.ReferenceType &&
                       reference.ProcessIdentity.Id == processReference.ProcessIdentity.Id &&
                       reference.ProcessIdentity.Version == processReference.ProcessIdentity.Version;
            }) == null)
                Add(processReference);
        }

        public void AddUniqueItemUsingId(ProcessReference processReference)
        {
            ArgumentValidator.ValidateForNotNull("processReference", processReference);

            if (Find(delegate(ProcessReference reference)
            {
                // The same key as AddUniqueItem, except that the exact Id replaces the
                // case-insensitive name.
                return reference.Id == processReference.Id &&
                       reference.ReferenceType == processReference.ReferenceType &&
                       reference.ProcessIdentity.Id == processReference.ProcessIdentity.Id &&
                       reference.ProcessIdentity.Version == processReference.ProcessIdentity.Version;
            }) == null)
                Add(processReference);
        }

        public void AddUniqueUsingId(ProcessReference processReference)
        {
            ArgumentValidator.ValidateForNotNull("processReference", processReference);

            if (Find(delegate(ProcessReference reference)
            {
                // The process identity is ignored here. An item with the same Id and ReferenceType
                // is added only once, even when different processes or versions refer to it.
                return reference.Id == processReference.Id &&
                       reference.ReferenceType == processReference.ReferenceType;                       
            }) == null)
                Add(processReference);
        }
    }
}
