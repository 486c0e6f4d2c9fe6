namespace Agility.Sdk.Model.Server
{
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;

    /// <summary>
    /// Class NonSystemTasksFilter.
    /// </summary>
    [DataContract(Namespace = "http://www.services.example/agility/services/sdk", Name = "NonSystemTasksFilter")]
    public class NonSystemTasksFilter : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Server.NonSystemTasksFilter>
    {
        /// <summary>
        /// Gets or sets the type of the work task.
        /// </summary>
        /// <value>
        /// The type of the work task.
        /// </value>
        [DataMember(Name = "WorkerTaskTypes", IsRequired = false, Order = 0)]
        public WorkerTaskTypeCollection WorkerTaskTypes { get; set; }

        /// <summary>
        /// Gets or sets the extension data.
        /// </summary>
        /// <value>
        /// The extension data.
        /// </value>
        /// <returns>A reference to an object that stores any extra data that may be added.</returns>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts to core model.
        /// </summary>
        /// <returns>
        /// The converted core model object.
        /// </returns>
        public DalsaTix.Core.Model.Server.NonSystemTasksFilter ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Server.NonSystemTasksFilter returnValue =
                new DalsaTix.Core.Model.Server.NonSystemTasksFilter();

            // When WorkerTaskTypes is null, the core filter keeps the collection its own
            // constructor created. The loop below adds into that collection, so it must not be
            // null.
            if (this.WorkerTaskTypes != null)
            {
                foreach (var item in WorkerTaskTypes.ConvertToCoreModel())
                {
                    // Items are appended, so any entries the core constructor placed there stay in
                    // front of the converted ones.
                    returnValue.WorkerTaskTypes.Add(item);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreModelObject">The core model object.</param>
        /// <exception cref="T:System.ArgumentNullException">If argument is null.</exception>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Server.NonSystemTasksFilter coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // A null collection in the core model leaves this.WorkerTaskTypes untouched, including
            // any items it already had.
            if (coreModelObject.WorkerTaskTypes != null)
            {
                // An existing collection instance is reused, so references to it held elsewhere
                // see the converted values.
                if (this.WorkerTaskTypes == null)
                {
                    this.WorkerTaskTypes = new WorkerTaskTypeCollection();
                }

                this.WorkerTaskTypes.ConvertFromCoreModel(coreModelObject.WorkerTaskTypes);
            }
        }
    }
}
