using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Common;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Processes
{
    /// <summary>
    /// One failure from a delete request: the message and the process it concerns. ErrorMessage is
    /// copied as is, null included.
    /// </summary>
    [DataContract(Name = "DeleteProcessError", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class DeleteProcessError : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.DeleteProcessError>
    {
        public DeleteProcessError()
        {

        }

        /// <summary>
        /// The error that occured while deleting the process
        /// </summary> 
        [DataMember(Name = "ErrorMessage", Order = 1, IsRequired = false)]
        public string ErrorMessage
        {
            get;
            set;
        }

        /// <summary>
        /// The process the error is for
        /// </summary> 
        [DataMember(Name = "Process", Order = 2, IsRequired = false)]
        public ProcessIdentity Process
        {
            get;
            set;
        }

        #region IExtensibleDataObject Members


        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// converts this data contract object to the corresponding core model object
        /// </summary>
        public DalsaTix.Core.Model.Processes.DeleteProcessError ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.DeleteProcessError();
            coreModelObject.ErrorMessage = this.ErrorMessage;
            // Process is converted only when set. A null Process leaves the core Process
            // unassigned instead of creating an empty one.
            if (this.Process != null)
            {
                coreModelObject.Process = new DalsaTix.Core.Model.Processes.ProcessIdentity();
                coreModelObject.Process = this.Process.ConvertToCoreModel();
            }
            return coreModelObject;
        }

        /// <summary>
        /// converts data from the core model object to this data contract object
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.DeleteProcessError coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.ErrorMessage = coreModelObject.ErrorMessage;
            // When the core Process is null, any Process already on this object is kept, not
            // cleared. A non-null one replaces it with a new instance.
            if(coreModelObject.Process != null)
            {
                this.Process = new ProcessIdentity();
                this.Process.ConvertFromCoreModel(coreModelObject.Process);
            }
        }
    }
}
