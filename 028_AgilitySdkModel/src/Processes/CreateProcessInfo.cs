/*
 * Carries the details a new process is created with and converts them to and from the core
 * NewMapInfo. The id and name strings and the cost are copied across as they stand, while
 * ExpectedDuration goes through Duration's own conversion methods and only when it is not null.
 * ConvertToCoreModel builds a fresh NewMapInfo, and ConvertFromCoreModel overwrites this object's
 * members in place.
 */
namespace Agility.Sdk.Model.Processes
{
    using System.Runtime.Serialization;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using Agility.Sdk.Model.Targets;

    /// <summary>
    /// What a new process is created with; the SDK form of
    /// <see cref="DalsaTix.Core.Model.Processes.NewMapInfo"/>.
    /// </summary>
    [DataContract(Name = "CreateProcessInfo", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CreateProcessInfo : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Processes.NewMapInfo>
    {
        [DataMember(Name = "MapName", Order = 1, IsRequired = false)]
        public string MapName { get; set; }

        [DataMember(Name = "Description", Order = 2, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// CategoryId and CategoryName, and the WorkQDef and DueOverException pairs below, are
        /// copied independently, and nothing here checks that an id and its name agree.
        /// </summary>
        [DataMember(Name = "CategoryId", Order = 3, IsRequired = false)]
        public string CategoryId { get; set; }

        [DataMember(Name = "CategoryName", Order = 4, IsRequired = false)]
        public string CategoryName { get; set; }

        [DataMember(Name = "WorkQDefId", Order = 5, IsRequired = false)]
        public string WorkQDefId { get; set; }

        [DataMember(Name = "WorkQDefName", Order = 6, IsRequired = false)]
        public string WorkQDefName { get; set; }

        [DataMember(Name = "DueOverExceptionProcessId", Order = 7, IsRequired = false)]
        public string DueOverExceptionProcessId { get; set; }

        [DataMember(Name = "DueOverExceptionProcessName", Order = 8, IsRequired = false)]
        public string DueOverExceptionProcessName { get; set; }

        [DataMember(Name = "ExpectedDuration", Order = 9, IsRequired = false)]
        public Duration ExpectedDuration { get; set; }

        [DataMember(Name = "ExpectedCost", Order = 10, IsRequired = false)]
        public double ExpectedCost { get; set; }

        /// <summary>
        /// ExtensionData is never copied into NewMapInfo, so unknown members survive a serializer
        /// round trip but not a round trip through the core model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        public DalsaTix.Core.Model.Processes.NewMapInfo ConvertToCoreModel()
        {
            var coreModelObject = new DalsaTix.Core.Model.Processes.NewMapInfo();
            coreModelObject.MapName = this.MapName;
            coreModelObject.Description = this.Description;
            coreModelObject.CategoryId = this.CategoryId;
            coreModelObject.CategoryName = this.CategoryName;
            coreModelObject.WorkQDefId = this.WorkQDefId;
            coreModelObject.WorkQDefName = this.WorkQDefName;
            coreModelObject.DueOverExceptionProcessId = this.DueOverExceptionProcessId;
            coreModelObject.DueOverExceptionProcessName = this.DueOverExceptionProcessName;
            // When ExpectedDuration is null, the core member keeps whatever a new NewMapInfo
            // starts with.
            if (this.ExpectedDuration != null)
            {
                coreModelObject.ExpectedDuration = this.ExpectedDuration.ConvertToCoreModel();
            }

            // Unlike the Duration, ExpectedCost is a double, so 0 is sent across and there is no
            // null case to skip.
            coreModelObject.ExpectedCost = this.ExpectedCost;
            return coreModelObject;
        }

        public void ConvertFromCoreModel(DalsaTix.Core.Model.Processes.NewMapInfo coreModelObject)
        {
            // Rejects a null argument before any member is read.
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            this.MapName = coreModelObject.MapName;
            this.Description = coreModelObject.Description;
            this.CategoryId = coreModelObject.CategoryId;
            this.CategoryName = coreModelObject.CategoryName;
            this.WorkQDefId = coreModelObject.WorkQDefId;
            this.WorkQDefName = coreModelObject.WorkQDefName;
            this.DueOverExceptionProcessId = coreModelObject.DueOverExceptionProcessId;
            this.DueOverExceptionProcessName = coreModelObject.DueOverExceptionProcessName;
            // When the core duration is null, this branch is skipped, so a duration this object
            // already held is left in place rather than cleared.
            if (coreModelObject.ExpectedDuration != null)
            {
                // A new Duration is filled each time instead of refilling the existing one, so an
                // earlier Duration instance is not changed.
                this.ExpectedDuration = new Duration();
                this.ExpectedDuration.ConvertFromCoreModel(coreModelObject.ExpectedDuration);
            }

            this.ExpectedCost = coreModelObject.ExpectedCost;
        }
    }
}
