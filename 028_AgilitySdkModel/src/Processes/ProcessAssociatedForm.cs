using Agility.Common.Validation;
using Agility.Sdk.Model.Forms;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// Holds Settings for Process Associated Form Information.
    /// </summary>
    [DataContract(Name = "ProcessAssociatedForm", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class ProcessAssociatedForm : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.ProcessAssociatedForm>
    {

        #region DataMembers
        /// <summary>
        /// These properties carry no DataMember attribute, so the DataContractSerializer neither
        /// writes nor reads them. A serialized instance arrives with all three unset.
        /// </summary>
        public ProcessIdentity ProcessIdentity { get; set; }
        public FormIdentity FormIdentity { get; set; }
        public string AssociatedFormName { get; set; }

        #endregion DataMembers

        #region IExtensibleDataObject
        /// <summary>
        /// Placeholder for custom data. SOAP and WCF can transfer additional metadata externally
        /// without breaking changes in the contract.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }
        #endregion IExtensibleDataObject

        #region Conversion Methods

        /// <summary>
        /// Converts the transport object into a Core Model Version
        /// </summary>
        public DalsaTix.Core.Model.Processes.ProcessAssociatedForm ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.ProcessAssociatedForm();
            coreModelObject.AssociatedFormName = AssociatedFormName;
            // A null identity is left unset on the core object rather than converted.
            if (FormIdentity != null)
            {
                coreModelObject.FormIdentity = FormIdentity.ConvertToCoreModel();
            }

            if (ProcessIdentity != null)
            {
                coreModelObject.ProcessIdentity = ProcessIdentity.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// Converts the Core Model Version into a transport object 
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.ProcessAssociatedForm coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            AssociatedFormName = coreModelObject.AssociatedFormName;
            if (coreModelObject.FormIdentity != null)
            {
                // This is converted in place, so FormIdentity and ProcessIdentity are created
                // here when they are not yet assigned.
                FormIdentity = FormIdentity ?? new FormIdentity();
                FormIdentity.ConvertFromCoreModel(coreModelObject.FormIdentity);
            }

            if (coreModelObject.ProcessIdentity != null)
            {
                ProcessIdentity = ProcessIdentity ?? new ProcessIdentity();
                ProcessIdentity.ConvertFromCoreModel(coreModelObject.ProcessIdentity);
            }
        }
        #endregion ConversionMethods
    }
}
