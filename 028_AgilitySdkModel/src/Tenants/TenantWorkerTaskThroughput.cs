using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Holds aggregate count of tasks grouped by time intervals.
    /// </summary>
    [DataContract]
    public class TenantWorkerTaskThroughput : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TenantWorkerTaskThroughput"/> class.
        /// </summary>
        public TenantWorkerTaskThroughput()
        {
            // Starts with an empty Values collection, so a new instance converts to an empty core
            // collection. DataContractSerializer does not run constructors, which is why both
            // converters still check Values for null.
            Initialize();
        }


        /// <summary>
        /// Gets or sets the aggregate count of tasks.
        /// </summary>
        /// <value>
        /// The aggregate count of tasks.
        /// </value>
        [DataMember]
        public WorkerTaskDataValuesCollection Values { get; set; }

        #region Implementation of IExtensibleDataObject

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion
        #region Implementation of ICoreModelConvertible<TenantWorkerTaskThroughput>

        /// <summary>
        /// Convert from <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput"/> representation.
        /// </summary>
        /// <param name="coreModelObject">The concrete object of <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput "/>.</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput coreModelObject)
        {
            // Throws ArgumentNullException on null input.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Null core Values leaves the current collection in place, which is the empty one from
            // the constructor on a fresh object.
            if (coreModelObject.Values != null)
            {
                // A fresh collection, so earlier items are not merged with the new ones.
                this.Values = new WorkerTaskDataValuesCollection();
                this.Values.ConvertFromCoreModel(coreModelObject.Values);
            }


        }

        /// <summary>
        /// Convert to <see cref="DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput"/> representation.
        /// </summary>
        /// <returns>
        /// The converted object.
        /// </returns>
        public DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput ConvertToCoreModel()
        {
            // The core object is built fresh each call and shares no collection with this
            // instance.
            var coreObject = new DalsaTix.Core.Model.Tenants.TenantWorkerTaskThroughput();

            // Empty Values produce an empty core collection. Null Values leave the core member
            // unset.
            if (this.Values != null)
            {
                coreObject.Values = new DalsaTix.Core.Model.Tenants.WorkerTaskDataValuesCollection();
                // The converted items are added one by one into the core collection type.
                foreach (DalsaTix.Core.Model.Tenants.WorkerTaskDataValues item in this.Values.ConvertToCoreModel())
                {
                    coreObject.Values.Add(item);
                }

            }


            return coreObject;
        }

        #endregion

        /// <summary>
        /// The only place Values gets its default. The constructor depends on it.
        /// </summary>
        private void Initialize()
        {
            this.Values = new WorkerTaskDataValuesCollection();
        }
    }


}
