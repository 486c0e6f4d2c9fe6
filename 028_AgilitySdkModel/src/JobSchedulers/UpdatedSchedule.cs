/*
 * Maps a schedule update between its serialisable SDK form and the core model, in both directions,
 * following the same pattern as JobSchedule with a narrower set of fields. It carries the business
 * process as a plain id string and has no next-due date, set time, processed count, last-modified
 * date or lock holder. ConvertToCoreModel builds a fresh core object and flattens each variable
 * mapping in InitParameters into one core variable. ConvertFromCoreModel splits those variables
 * back into mappings and writes Identity in place on the current instance.
 */
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Agility.Sdk.Model.JobSchedulers
{
    using VariableMappingCollection = Agility.Sdk.Model.Variables.VariableMappingCollection;
    /// <summary>
    /// Every member is marked IsRequired = false, so a missing element deserialises as the type's
    /// default, which is null for reference members.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class UpdatedSchedule : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.JobSchedulers.UpdatedSchedule>
    {
        /// <summary>
        /// Identity and InitParameters are created here because ConvertFromCoreModel writes into
        /// Identity in place.
        /// </summary>
        public UpdatedSchedule()
        {
            // DataContractSerializer does not run this constructor, so a received instance has
            // Identity only if the element was sent. ConvertToCoreModel falls back to an empty
            // identity in that case, while ConvertFromCoreModel needs Identity non-null.
            InitParameters = new VariableMappingCollection();
            Identity = new ScheduleIdentity();
        }

        [DataMember(Name = "Identity", IsRequired = false)]
        public ScheduleIdentity Identity { get; set; }

        [DataMember(Name = "Category", IsRequired = false)]
        public Categories.CategoryIdentity Category { get; set; }

        /// <summary>
        /// Passed through unchanged in both directions; no process name travels with it.
        /// </summary>
        [DataMember(Name = "BusinessProcessId", IsRequired = false)]
        public string BusinessProcessId { get; set; }

        /// <summary>
        /// Mapped to and from the core TimeSpanInMins property.
        /// </summary>
        [DataMember(Name = "TimeSpanInMinutes", IsRequired = false)]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]
        public long TimeSpanInMinutes { get; set; }

        [DataMember(Name = "NoOfOccurs", IsRequired = false)]
        public short NoOfOccurs { get; set; }

        [DataMember(Name = "NoOfJobsToCreate", IsRequired = false)]
        public short NoOfJobsToCreate { get; set; }

        [DataMember(Name = "UseStartByDate", IsRequired = false)]
        public bool UseStartByDate { get; set; }

        [DataMember(Name = "StartByDate", IsRequired = false)]
        public DateTime StartByDate { get; set; }

        [DataMember(Name = "UseEndByDate", IsRequired = false)]
        public bool UseEndByDate { get; set; }

        [DataMember(Name = "EndByDate", IsRequired = false)]
        public DateTime EndByDate { get; set; }

        /// <summary>
        /// Each mapping pairs a source variable with a target variable, and the conversions turn
        /// each pair into one core variable and back.
        /// </summary>
        [DataMember(Name = "InitParameters", IsRequired = false)]
        public VariableMappingCollection InitParameters { get; set; }

        [DataMember(Name = "Monthly", IsRequired = false)]
        public short Monthly { get; set; }

        [DataMember(Name = "UseWeekdays", IsRequired = false)]
        public bool UseWeekdays { get; set; }

        [DataMember(Name = "DaysOfWeek", IsRequired = false)]
        public short DaysOfWeek { get; set; }

        [DataMember(Name = "OneActiveAtTime", IsRequired = false)]
        public bool OneActiveAtTime { get; set; }

        [DataMember(Name = "ScheduleActive", IsRequired = false)]
        public bool ScheduleActive { get; set; }

        [DataMember(Name = "UseBusinessCalendar", IsRequired = false)]
        public bool UseBusinessCalendar { get; set; }

        /// <summary>
        /// A null on either side is skipped by both conversions rather than copied.
        /// </summary>
        [DataMember(Name = "ScheduleSettings", IsRequired = false)]
        public ScheduleSettings ScheduleSettings { get; set; }      
      
        /// <summary>
        /// The serializer fills this with elements the contract does not define, so they survive a
        /// read-then-write round trip; the conversions ignore it.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts a SDK UpdatedSchedule object into a Core Model object
        /// </summary>
        /// <returns>The Core Model representation of  UpdatedSchedule</returns>
        public DalsaTix.Core.Model.JobSchedulers.UpdatedSchedule ConvertToCoreModel()
        {
            var coreObject = new DalsaTix.Core.Model.JobSchedulers.UpdatedSchedule();

            // A null Category leaves the core Category unset.
            if (Category != null)
            {
                coreObject.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                coreObject.Category = Category.ConvertToCoreModel();
            }            
            
            coreObject.BusinessProcessId = BusinessProcessId;
            coreObject.DaysOfWeek = DaysOfWeek;
            coreObject.EndByDate = EndByDate;
            // A null Identity (for example when the element was omitted on the wire) converts as
            // the same empty identity the constructor would have created.
            coreObject.Identity = (Identity ?? new ScheduleIdentity()).ConvertToCoreModel();
            // Created even when InitParameters is null, so the core object always gets a
            // collection, empty in that case.
            var coreInitParams = new DalsaTix.Core.Model.Variables.VariableCollection();
            if (InitParameters != null)
            {
                // For each mapping, the source supplies identity, category, dynamic flag, entity,
                // grouping and type, the target supplies the value, and the target's identity
                // becomes VariableToUse. A mapping from A to B with value 5 gives a core variable
                // with A's identity, value 5 and VariableToUse pointing at B. SourceVariable,
                // TargetVariable and TargetVariable.Identity must all be non-null.
                foreach (var variable in InitParameters)
                {
                   var q= new Variables.Variable
                    {
                       Identity = variable.SourceVariable.Identity,
                       Category = variable.SourceVariable.Category,
                       Dynamic = variable.SourceVariable.Dynamic,
                       Entity = variable.SourceVariable.Entity,
                       Grouping = variable.SourceVariable.Grouping,
                       Value = variable.TargetVariable.Value,
                       VariableType = variable.SourceVariable.VariableType
                    }.ConvertToCoreModel();
                   // Set after conversion because the intermediate SDK Variable has no place for
                   // it; the target's Name becomes DisplayName.
                   q.VariableToUse = new DalsaTix.Core.Model.Variables.VariableIdentity();
                   q.VariableToUse.DisplayName = variable.TargetVariable.Identity.Name;
                   q.VariableToUse.Id = variable.TargetVariable.Identity.Id;
                   coreInitParams.Add(q);

                }
            }
            coreObject.InitParameters = coreInitParams;
            coreObject.Monthly = Monthly;
            coreObject.NoOfJobsToCreate = NoOfJobsToCreate;
            coreObject.NoOfOccurs = NoOfOccurs;
            coreObject.OneActiveAtTime = OneActiveAtTime;
            coreObject.ScheduleActive = ScheduleActive;
            coreObject.StartByDate = StartByDate;
            coreObject.TimeSpanInMins = TimeSpanInMinutes;
            coreObject.UseBusinessCalendar = UseBusinessCalendar;
            coreObject.UseEndByDate = UseEndByDate;
            coreObject.UseStartByDate = UseStartByDate;
            coreObject.UseWeekdays = UseWeekdays;
            if(this.ScheduleSettings!= null)
            {
                coreObject.ScheduleSettings =  this.ScheduleSettings.ConvertToCoreModel();
            }

            // Each call returns a new core object and leaves this SDK instance unchanged.
            return coreObject;
        }

        /// <summary>
        /// Converts a Core Model UpdatedSchedule object into a SDK representation
        /// </summary>
        /// <param name="coreModelObject"> The Core Model representation of  UpdatedSchedule</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.JobSchedulers.UpdatedSchedule coreModelObject)
        {
            // Fails on a null argument before this instance is touched.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Category and ScheduleSettings are replaced only when the core value is non-null;
            // otherwise this instance keeps whatever it already held.
            if (coreModelObject.Category != null)
            {
                Category = new Categories.CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            // Copied as is, so a null core id clears the SDK value.
            BusinessProcessId = coreModelObject.BusinessProcessId;
            DaysOfWeek = coreModelObject.DaysOfWeek;
            EndByDate = coreModelObject.EndByDate;
            // Writes into the existing Identity instead of replacing it, so Identity must be
            // non-null when this runs.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            // Always a new collection, so earlier mappings are dropped; a null core list gives an
            // empty collection.
            var coreInitParams = new VariableMappingCollection();
            if (coreModelObject.InitParameters != null)
            {
                // Reverses the flattening in ConvertToCoreModel: the variable's descriptive fields
                // become the source, and VariableToUse plus the value become the target.
                // VariableToUse must therefore be non-null for each entry.
                foreach (DalsaTix.Core.Model.Variables.Variable variable in coreModelObject.InitParameters)
                {
                    var sourceVariable = new DalsaTix.Core.Model.Variables.VariableSummary();
                    sourceVariable.Identity = variable.Identity;
                    sourceVariable.Category = variable.Category;
                    sourceVariable.Dynamic = variable.Dynamic;
                    sourceVariable.Entity = variable.Entity;
                    sourceVariable.Grouping = variable.Grouping;
                    sourceVariable.VariableType = variable.VariableType;

                    var targetVariable = new DalsaTix.Core.Model.Variables.VariableSummary();
                    targetVariable.Identity = new DalsaTix.Core.Model.Variables.VariableIdentity() { Id = variable.VariableToUse.Id, DisplayName = variable.VariableToUse.DisplayName };
                    targetVariable.Value = variable.Value;


                    // Fills the SourceVariable and TargetVariable instances the new mapping
                    // already holds instead of assigning new ones.
                    var varmap = new Agility.Sdk.Model.Variables.VariableMapping();
                    varmap.SourceVariable.ConvertFromCoreModel(sourceVariable);
                    varmap.TargetVariable.ConvertFromCoreModel(targetVariable);
                    coreInitParams.Add(varmap);

                }
            }
            InitParameters = coreInitParams;
            Monthly = coreModelObject.Monthly;
            NoOfJobsToCreate = coreModelObject.NoOfJobsToCreate;
            NoOfOccurs = coreModelObject.NoOfOccurs;
            OneActiveAtTime = coreModelObject.OneActiveAtTime;
            ScheduleActive = coreModelObject.ScheduleActive;
            StartByDate = coreModelObject.StartByDate;
            TimeSpanInMinutes = coreModelObject.TimeSpanInMins;
            UseBusinessCalendar = coreModelObject.UseBusinessCalendar;
            UseEndByDate = coreModelObject.UseEndByDate;
            UseStartByDate = coreModelObject.UseStartByDate;
            UseWeekdays = coreModelObject.UseWeekdays;
            
            if (coreModelObject.ScheduleSettings != null)
            {
                this.ScheduleSettings = new ScheduleSettings();
                this.ScheduleSettings.ConvertFromCoreModel(coreModelObject.ScheduleSettings);
            }
            
        }
    }
}
