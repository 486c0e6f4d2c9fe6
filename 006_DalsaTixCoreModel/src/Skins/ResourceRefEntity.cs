/*
 * Carries a light reference to a resource (its ID, Name, Type, Scope and ManagerialLevel) as both
 * a [Serializable] and a data-contract type. It can be built empty, from a ResourceSummary, or as
 * a member-by-member copy of another instance. ToString shows only the name.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Resources;

namespace DalsaTix.Core.Model.Skins
{
    [Serializable]
    [DataContract]
    public class ResourceRefEntity
    {
        private String id;
        private String name;
        private Int16 type;
        private Int16 scope;
        private Int16 managerialLevel;
        public ResourceRefEntity()
        {
            Initialize();
        }

        /// <summary>
        /// Takes ID and Name from the summary's Identity and Type from ResourceType. Scope and
        /// ManagerialLevel keep their default of 0.
        /// </summary>
        public ResourceRefEntity(ResourceSummary resourceSummary)
        {
            ArgumentValidator.ValidateForNotNull("ResourceSummary", (Object)resourceSummary);
            ID = resourceSummary.Identity.Id;
            Name = resourceSummary.Identity.Name;
            Type = resourceSummary.ResourceType;
        }

        public ResourceRefEntity(ResourceRefEntity resourceRefEntity)
        {
            // Checks the source with ArgumentValidator, then copies all five members through the
            // properties.
            ArgumentValidator.ValidateForNotNull("ResourceRefEntity", (Object)resourceRefEntity);
            ID = resourceRefEntity.ID;
            Name = resourceRefEntity.Name;
            Type = resourceRefEntity.Type;
            Scope = resourceRefEntity.Scope;
            ManagerialLevel = resourceRefEntity.ManagerialLevel;
        }

        [DataMember]
        public String ID
        {
            get { return id;}
            set { id = value;}
        }

        [DataMember]
        public String Name
        {
            get { return name; }
            set { name = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [DataMember]
        public Int16 Type
        {
            get { return type; }
            set { type = value;}
        }


        [DataMember]
        public Int16 Scope
        {
            get { return scope; }
            set { scope = value; }
        }


        [DataMember]
        public Int16 ManagerialLevel
        {
            get { return managerialLevel; }
            set { managerialLevel = value; }
        }


        public override String ToString()
        {
            // Returns Name as it is, which is null when no name was set.
            return Name;
        }

        public virtual void Dispose()
        {

        }

        private void Initialize()
        {

        }

        /// <summary>
        /// Runs Initialize (empty here) before the data-contract serializer fills the members,
        /// since no constructor runs during deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }
    }
}
