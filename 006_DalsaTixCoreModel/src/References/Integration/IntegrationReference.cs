/*
 * Holds an integration reference as an id, a name and an IntegrationReferenceType, serialized as a
 * data contract. The collection merges references from a sequence, using ReferenceId as the only
 * key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.References.Integration
{
    [DataContract]
    public class IntegrationReference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationReference"/> class.
        /// </summary>
        public IntegrationReference()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IntegrationReference"/> class.
        /// </summary>
        /// <param name="refId">Reference Id</param>
        /// <param name="refName">Reference Name</param>
        /// <param name="refType">Reference Type</param>
        public IntegrationReference(string refId, string refName, IntegrationReferenceType refType)
        {
            ReferenceId = refId;
            ReferenceName = refName;
            ReferenceType = refType;
        }
        
        [DataMember]
        public string ReferenceId { get; set; }

        [DataMember]
        public string ReferenceName { get; set; }

        [DataMember]
        public IntegrationReferenceType ReferenceType { get; set; }        
    }
    public class IntegrationReferenceCollection : BaseCollection<IntegrationReference>
    {
        public IntegrationReferenceCollection()
        {

        }
        public void AddUniqueRange(IEnumerable<IntegrationReference> references)
        {
            // The input sequence itself is validated, but its elements are not checked.
            ArgumentValidator.ValidateForNotNull("references", references);

            foreach (var reference in references)
            {
                // The check runs against this collection as it grows, so a repeated ReferenceId
                // later in the same input is skipped too. The comparison is case-sensitive and
                // ordinal, so "abc" and "ABC" are both kept.
                if (!this.Any(x => x.ReferenceId == reference.ReferenceId))
                {
                    this.Add(reference);
                }
            }
        }
    }
}
