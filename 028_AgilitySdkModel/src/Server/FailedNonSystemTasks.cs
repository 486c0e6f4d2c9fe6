/*
 * Pairs a worker task type with a long count and converts the pair to and from the core model. A
 * collection type carries lists of these pairs.
 */
namespace Agility.Sdk.Model.Server
{
    using System.Runtime.Serialization;
    using System.ServiceModel;
    using System.ComponentModel.DataAnnotations;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Common.Validation;
    using Cm = DalsaTix.Core.Model;
    
    [DataContract(Name="FailedNonSystemTasks", Namespace="http://www.galtarix.com/agility/services/sdk")]
    public partial class FailedNonSystemTasks : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.FailedNonSystemTasks>
    {
        public FailedNonSystemTasks()
        {
        }
        
        /// <summary>
        /// Order 0 puts this member first when serialized, ahead of Count.
        /// </summary>
        [DataMember(Name="WorkerTaskType", IsRequired=false, Order=0)]
		public WorkerTaskType WorkerTaskType { get; set; }
        
        [DataMember(Name="Count", IsRequired=false, Order=1)]
		public long Count { get; set; }
        
        public ExtensionDataObject ExtensionData { get; set; }

        #region ICoreModelConvertible<FailedNonSystemTasks> Members

        public Cm.Server.FailedNonSystemTasks ConvertToCoreModel()
        {
            Cm.Server.FailedNonSystemTasks local_cm = new Cm.Server.FailedNonSystemTasks();
            local_cm.Count = this.Count;
            // A null task type is skipped, leaving the core object's WorkerTaskType at whatever
            // its constructor set, while Count is copied regardless.
            if (this.WorkerTaskType != null)
            {
                local_cm.WorkerTaskType = this.WorkerTaskType.ConvertToCoreModel();
            }
            return local_cm;
        }
        
        public void ConvertFromCoreModel(Cm.Server.FailedNonSystemTasks coreModelObject)
        {
			ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.Count = coreModelObject.Count;
            if (coreModelObject.WorkerTaskType != null)
            {
                // A fresh WorkerTaskType is built on every call instead of reusing the current
                // one. When the core value is null, the property keeps whatever value it held
                // before the call.
                this.WorkerTaskType = new WorkerTaskType();
                this.WorkerTaskType.ConvertFromCoreModel(coreModelObject.WorkerTaskType);
            }
        }

        #endregion
    }
    
    [CollectionDataContract(Name="FailedNonSystemTasksCollection", Namespace="http://www.galtarix.com/agility/services/sdk")]
	public partial class FailedNonSystemTasksCollection : BaseCollection<FailedNonSystemTasks, Cm.Server.FailedNonSystemTasks>
    {
	}
}
