/*
 * Extends CaseParticipant2 with its own Identity and a PasswordChanged flag, and converts to and
 * from a core Resource that must be a WorkerResource. Both conversion methods hide the base
 * versions with new, so which one runs depends on the reference's static type. Each delegates
 * inherited members to the base method, then applies the two extra members.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Xml.Serialization;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// This class represents a UpdatedCaseParticipant.
    /// </summary>
    [KnownType(typeof(CaseParticipant2))]
    [DataContract(Name = "UpdatedCaseParticipant", Namespace = "http://services.example/agility/services/sdk")]
    [XmlInclude(typeof(Agility.Sdk.Model.Resources.CaseParticipant2))]
    public class UpdatedCaseParticipant : CaseParticipant2, Interfaces.CoreModelConversion.ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource>
    {

        #region Data Members

        [DataMember(Name = "Identity", Order = 0, IsRequired = false)]
        public ResourceIdentity Identity { get; set; }

        [DataMember(Name = "PasswordChanged", Order = 1, IsRequired = false)]
        public bool PasswordChanged { get; set; }

        #endregion

        #region "Constructor(s)"

        public UpdatedCaseParticipant()
        {
            this.Identity = new ResourceIdentity();
        }

        #endregion

        public new DalsaTix.Core.Model.Resources.Resource ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Resources.WorkerResource coreModelObject;
            // The cast requires the base conversion to return a WorkerResource; any other Resource
            // type throws InvalidCastException here.
            coreModelObject = (DalsaTix.Core.Model.Resources.WorkerResource) base.ConvertToCoreModel();
            if (this.Identity != null)
            {
                // Only Id comes from this class's Identity; the name written into the core
                // identity is the participant's Name, not Identity.Name.
                coreModelObject.Identity.Id = this.Identity.Id;
                coreModelObject.Identity.Name = this.Name;             
            }
            
            coreModelObject.PasswordChanged = this.PasswordChanged;
            return coreModelObject;
        }

        public new void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Resource coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // The cast runs after the null check and before the base call, so a Resource that is
            // not a WorkerResource throws before anything is assigned.
            DalsaTix.Core.Model.Resources.WorkerResource worker = (DalsaTix.Core.Model.Resources.WorkerResource)coreModelObject;
            base.ConvertFromCoreModel(worker);
            this.PasswordChanged = worker.PasswordChanged;
            if (worker.Identity != null)
                this.Identity.ConvertFromCoreModel(worker.Identity);
        }
    }
}
