using System;
using System.Linq;
using System.Runtime.Serialization;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Tenants
{
    /// <summary>
    /// Used to mape <see cref="DalsaTix.Core.Model.Tenants.WorkerTaskDataValues"/> with the SDK model.
    /// </summary>
    [DataContract(Name = "WorkerTaskDataValues", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class WorkerTaskDataValues : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Tenants.WorkerTaskDataValues>
    {
        /// <summary>
        /// Gets or sets the values.
        /// </summary>
        /// <value>
        /// The values.
        /// </value>
        [DataMember(Name = "Values", Order = 0, IsRequired = false)]
        public DataValueCollection Values { get; set; }


        /// <summary>
        /// Gets or sets the status.
        /// </summary>
        /// <value>
        /// The status.
        /// </value>
        [DataMember(Name = "Status", Order = 1, IsRequired = false)]
        public Int16 Status { get; set; }

        #region Implementation of IExtensibleDataObject

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        public ExtensionDataObject ExtensionData
        {
            // Holds members this contract does not know, so a round trip keeps them unchanged.
            get;
            set;
        }

        #endregion

        #region Implementation of ICoreModelConvertible<WorkerTaskDataValues> Members

        /// <summary>
        /// Should return an instance of a core model object with values extracted from this SDK model object.
        /// </summary>
        /// <returns>A fresh core model object.</returns>
        public DalsaTix.Core.Model.Tenants.WorkerTaskDataValues ConvertToCoreModel()
        {
            // Builds a new core object each call and shares no collection with this instance.
            var taskobj = new DalsaTix.Core.Model.Tenants.WorkerTaskDataValues();

            // Null Values leave the core member unset, while an empty collection yields an empty
            // core collection.
            if (this.Values != null)
            {
                taskobj.Values = new DalsaTix.Core.Model.Tenants.DataValueCollection();
                foreach (DalsaTix.Core.Model.Tenants.DataValue item in this.Values.ConvertToCoreModel())
                {
                    taskobj.Values.Add(item);
                }

            }
            // Any short becomes a WorkerTaskStatus without a range check. An absent Status arrives
            // as 0.
            taskobj.Status = (DalsaTix.Core.Model.Enumerations.WorkerTaskStatus)this.Status;

            return taskobj;
        }

        /// <summary>
        /// Should set the current values from the given core model object.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="ArgumentNullException"><paramref name="coreModelObject"/> is null.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Tenants.WorkerTaskDataValues coreModelObject)
        {
            // Throws ArgumentNullException on null input.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null core Values leaves the current SDK collection unchanged. A non-null one
            // replaces it with a fresh converted copy.
            if (coreModelObject.Values != null)
            {
                this.Values = new DataValueCollection();
                this.Values.ConvertFromCoreModel(coreModelObject.Values);
            }
            // The status enum is narrowed to a short for the wire. The cast does not check the
            // range.
            this.Status = (Int16)coreModelObject.Status;

            
        }
      
        #endregion     
    }
}
