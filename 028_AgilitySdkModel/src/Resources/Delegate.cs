/*
 * Represents a delegation between resources, along with who created it, who last changed it and
 * its dates, and maps it to and from the core Delegate. The constructor gives all four identity
 * properties an empty ResourceIdentity. ConvertToCoreModel converts each non-null identity and
 * copies the three nullable dates. ConvertFromCoreModel fills the existing identity objects in
 * place and overwrites the dates, so it depends on those identity objects still being present from
 * construction.
 */
using System;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;
using System.Diagnostics.CodeAnalysis;

namespace Agility.Sdk.Model.Resources
{
    using Core = DalsaTix.Core.Model;
    /// <summary>
    /// holds information about a delegation of tasks from one resource to another
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
    [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
    [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
    [SuppressMessage("Microsoft.Naming", "CA1711:Correct Class in return typr name", Justification = "System Delegate class has to be used with SDK delegate")]
    [SuppressMessage("Microsoft.Naming", "CA1716:Correct Class in return typr name", Justification = "System Delegate class has to be used with SDK delegate")]
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "Delegate")]
    public class Delegate : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.Delegate>
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public Delegate()
        {
            // All four identities are created up front because ConvertFromCoreModel calls
            // ConvertFromCoreModel on them directly rather than creating new ones.
            this.Delegator = new ResourceIdentity();
            this.Delegatee = new ResourceIdentity();
            this.CreatedBy = new ResourceIdentity();
            this.LastModifiedBy = new ResourceIdentity();
        }

        /// <summary>
        /// Resource who is delegating his tasks
        /// </summary>
        [DataMember(Name = "Delegator", Order = 1, IsRequired = false)]
        public ResourceIdentity Delegator { get; set; }

        /// <summary>
        /// Resource who is working on delegator's task
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "This should be a method not a property")]
        [SuppressMessage("Microsoft.Naming", "CA1709:Correct spelling in method name", Justification = "For Now no change in method name")]
        [SuppressMessage("Microsoft.Naming", "CA1704:Correct spelling in method name", Justification = "For Now no change in method name")]
        [DataMember(Name = "Delegatee", Order = 2, IsRequired = false)]
        public ResourceIdentity Delegatee { get; set; }

        /// <summary>
        /// CreationDate. 
        /// </summary>
        [DataMember(Name = "CreationDate", Order = 3, IsRequired = false)]
        public DateTime? CreationDate { get; set; }

        /// <summary>
        /// LastModified Date
        /// </summary>
        [DataMember(Name = "LastModifiedDate", Order = 4, IsRequired = false)]
        public DateTime? LastModifiedDate { get; set; }

        /// <summary>
        /// End Date
        /// </summary>
        [DataMember(Name = "EndDate", Order = 5, IsRequired = false)]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// ResourceIdentity class
        /// Resource who has created the delegation
        /// </summary>
        [DataMember(Name = "CreatedBy", Order = 6, IsRequired = false)]
        public ResourceIdentity CreatedBy { get; set; }

        /// <summary>
        /// ResourceIdentity class
        /// Resource who has done the last modified to the delegation
        /// </summary>
        [DataMember(Name = "LastModifiedBy", Order = 7, IsRequired = false)]
        public ResourceIdentity LastModifiedBy { get; set; }

        /// <summary>
        /// extension data
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Core Object Mapping - To Convert SDK object into Core object
        /// </summary>
        /// <returns>DalsaTix.Core.Model.Resources.Delegate</returns>
        public DalsaTix.Core.Model.Resources.Delegate ConvertToCoreModel()
        {
            // Starts from a fresh core object, so any identity left unset below keeps the core
            // type's own default.
            var coreModelObject = new DalsaTix.Core.Model.Resources.Delegate();
            // A null identity, for instance one cleared by a caller or absent after
            // deserialization, is skipped instead of converted.
            if (this.Delegator != null)
            {
                coreModelObject.Delegator = this.Delegator.ConvertToCoreModel();
            }
            // Delegator and Delegatee are checked separately, so a delegation with only one side
            // set still converts that side.
            if (this.Delegatee != null)
            {
                coreModelObject.Delegatee = this.Delegatee.ConvertToCoreModel();
            }
            if (this.CreatedBy != null)
            {
                coreModelObject.CreatedBy = this.CreatedBy.ConvertToCoreModel();
            }
            if (this.LastModifiedBy != null)
            {
                coreModelObject.LastModifiedBy = this.LastModifiedBy.ConvertToCoreModel();
            }
            // The dates are nullable and copied as they are, so a missing EndDate stays null on
            // the core side rather than becoming a default date.
            coreModelObject.CreationDate = this.CreationDate;
            coreModelObject.LastModifiedDate = this.LastModifiedDate;
            coreModelObject.EndDate = this.EndDate;
            return coreModelObject;
        }

        /// <summary>
        /// Core Object Mapping - To Convert Core object into SDK object
        /// </summary>
        /// <param name="coreModelObject">Core Delegate</param>
        /// <returns>void</returns>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Delegate coreModelObject)
        {
            // The validator throws when the core object is null, before any field is touched.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // A null core identity leaves the current SDK value untouched. For example, a core
            // delegate without CreatedBy keeps the empty ResourceIdentity from the constructor.
            if (coreModelObject.Delegator != null)
            {
                // Converts into the existing Delegator instance, so any other reference to that
                // same object sees the new values too.
                this.Delegator.ConvertFromCoreModel(coreModelObject.Delegator);
            }

            if (coreModelObject.Delegatee != null)
            {
                this.Delegatee.ConvertFromCoreModel(coreModelObject.Delegatee);
            }

            // The audit identities follow the same rule as Delegator and Delegatee.
            if (coreModelObject.CreatedBy != null)
            {
                this.CreatedBy.ConvertFromCoreModel(coreModelObject.CreatedBy);
            }

            if (coreModelObject.LastModifiedBy != null)
            {
                this.LastModifiedBy.ConvertFromCoreModel(coreModelObject.LastModifiedBy);
            }
            // Unlike the identities, the dates are always overwritten, so a null core date clears
            // a date already set on this object.
            this.CreationDate = coreModelObject.CreationDate;
            this.LastModifiedDate = coreModelObject.LastModifiedDate;
            this.EndDate = coreModelObject.EndDate;
        }
    }
}
