using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Roles;
using DalsaTix.Core.Model.Resources;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Agility Case Participant
    /// </summary>
    [DataContract(Name = "CaseParticipant", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CaseParticipant : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource>
    {
        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public CaseParticipant()
        {
            // Both conversions use Category without a null check, so it must stay non-null.
            // ConvertFromCoreModel fills it in place.
            this.Category = new CategoryIdentity();
        }

        #region Properties

        /// <summary> 
        /// The Name for this Case Participant. 
        /// </summary> 
        [DataMember(Name = "Name", Order = 1, IsRequired = false)]
        public String Name { get; set; }

        /// <summary> 
        /// The Category that this Case Participant belongs to. 
        /// </summary> 
        [DataMember(Name = "Category", Order = 2, IsRequired = false)]
        public CategoryIdentity Category { get; set; }

        /// <summary> 
        /// The User's email address to be associated to  this Case Participant. 
        /// </summary> 
        [DataMember(Name = "EmailAddress", Order = 3, IsRequired = false)]
        public String EmailAddress { get; set; }

        /// <summary> 
        /// The Password for this Case Participant to be used in authenticating this Case Participant during login. 
        /// </summary> 
        [DataMember(Name = "Password", Order = 4, IsRequired = false)]
        public String Password { get; set; }

        /// <summary> 
        /// The Start Date for this Case Participant. 
        /// </summary> 
        [DataMember(Name = "StartDate", Order = 8, IsRequired = false)]
        public DateTime? StartDate { get; set; }

        /// <summary> 
        /// The End Date for this Case Participant. 
        /// </summary> 
        [DataMember(Name = "EndDate", Order = 9, IsRequired = false)]
        public DateTime? EndDate { get; set; }

        #endregion

        /// <summary>
        /// This method supports the Data Contract extensibility model inside Microsoft's WCF framework.
        /// For more information, see the following topic in MSDN: 
        /// http://msdn.microsoft.com/en-us/library/system.runtime.serialization.iextensibledataobject.aspx
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// This method converts the CaseParticipant model object to core WorkerResource object.
        /// </summary>
        /// <returns>Core model WorkerResource object.</returns>
        public DalsaTix.Core.Model.Resources.Resource ConvertToCoreModel()
        {
            // Identity = { Name = ... } sets Name on the Identity that WorkerResource already
            // holds. It does not create one, so that instance must exist once WorkerResource is
            // constructed.
            return new DalsaTix.Core.Model.Resources.WorkerResource
            {
                Identity = { Name = this.Name },
                Category = this.Category.ConvertToCoreModel(),
                EmailAddress = this.EmailAddress,
                Password = this.Password,
                StartDate = this.StartDate,
                EndDate = this.EndDate
            };
        }

        /// <summary>
        /// This method converts the WorkerResource core model object to CaseParticipant model object. 
        /// </summary>
        /// <param name="coreModelObject">WorkerResource model object instance</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Resource coreModelObject)
        {
            // Null is rejected before any field changes, so a failed call leaves this object as it
            // was.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Throws InvalidCastException unless the Resource is a WorkerResource. Password,
            // StartDate and EndDate are read from that type, and the rest from Resource.
            var coreModelResource = (DalsaTix.Core.Model.Resources.WorkerResource)coreModelObject;

            // Identity must be non-null on the incoming resource.
            this.Name = coreModelObject.Identity.Name;
            // A null core category leaves the existing Category as it was, so a reused instance
            // keeps its earlier category.
            if(coreModelObject.Category != null)
            {
                this.Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            this.EmailAddress = coreModelObject.EmailAddress;
            this.Password = coreModelResource.Password;
            this.StartDate = coreModelResource.StartDate;
            this.EndDate = coreModelResource.EndDate;
        }
    }
}
