using DalsaTix.Core.Model.Enumerations;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration
{
    /// <summary>
    /// The IntegrationAssociation class.
    /// </summary>
    [DataContract]
    public class IntegrationAssociation
    {
        /// <summary>
        /// The Identity of the TRIM Artifact that is associated with the current Artifact.
        /// </summary>
        [DataMember]
        public IntegrationAssociationIdentity Identity { get; set; }

        /// <summary>
        /// The Association type.
        /// </summary>
        [DataMember]
        public IntegrationAssociationType AssociationType { get; set; }

        #region public constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        public IntegrationAssociation() 
        {
        }    
        #endregion
        
    }

    /// <summary>
    /// The integration association list endpoint.
    /// </summary>
    [CollectionDataContract]
    public class IntegrationAssociationCollection : List<IntegrationAssociation>
    {
        /// <summary>
        /// Add method that checks for existing resource first, based on Id
        /// </summary>
        /// <param name="integrationAssociation"></param>
        public void AddUnique(IntegrationAssociation integrationAssociation)
        {
            // Uniqueness is by Identity.Id only, using ordinal, case-sensitive string equality.
            // The first entry is kept and later duplicates are dropped without notice. Every
            // Identity involved must be non-null, or the lookup throws NullReferenceException.
            IntegrationAssociation temp = this.Find(x => x.Identity.Id == integrationAssociation.Identity.Id);
            if (temp == null)
                this.Add(integrationAssociation);
        }
    }
}
