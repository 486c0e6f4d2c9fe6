/*
 * Maps a job schedule between its serialisable SDK form and the core model form, in both
 * directions. ConvertToCoreModel builds a fresh core object. It splits the Process identity into
 * separate process id and name fields and flattens each source-to-target variable mapping in
 * InitParameters into one core variable. ConvertFromCoreModel reverses this onto the current
 * instance: it rebuilds Process and the mappings but writes Identity in place, so it relies on
 * Identity already existing. Nested identities, the category, the lock holder and the settings are
 * converted through their own ConvertToCoreModel and ConvertFromCoreModel methods.
 */
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Variables;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Variables;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;


namespace Agility.Sdk.Model.JobSchedulers
{
    using VariableMappingCollection = Agility.Sdk.Model.Variables.VariableMappingCollection;
    /// <summary>
    /// Serialised as a data contract under the SDK service namespace, where only properties marked
    /// with DataMember are written as elements.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class JobSchedule: IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.JobSchedulers.JobSchedule>
    {
        /// <summary>
        /// Creates Identity, Process and an empty InitParameters, while Category, LockedBy and
        /// ScheduleSettings start null. DataContractSerializer does not run this constructor, so a
        /// deserialised instance has only the members the wire supplied.
        /// </summary>
        public JobSchedule()
        {
            InitParameters = new VariableMappingCollection();
            Process = new Processes.ProcessIdentity();
            Identity = new JobScheduleIdentity();
        }
        [DataMember]
        public JobScheduleIdentity Identity { get; set; }

        [DataMember]
        public Categories.CategoryIdentity Category { get; set; }

        [DataMember]
        public Processes.ProcessIdentity Process { get; set; }

        /// <summary>
        /// Copied to and from the core TimeSpanInMins property.
        /// </summary>
        [DataMember]
        [SuppressMessage("Microsoft.Naming", "CA1702:CompoundWordsShouldBeCasedCorrectly", Justification = "Need to allow build to succeed")]
        public long TimeSpanInMinutes { get; set; }

        [DataMember]
        public short NoOfOccurs { get; set; }

        /// <summary>
        /// Copied both ways like NoOfOccurs; UpdatedSchedule has no matching member.
        /// </summary>
        [DataMember]
        public short NoOfOccursProcessed { get; set; }

        [DataMember]
        public short NoOfJobsToCreate { get; set; }

        [DataMember]
        public DateTime NextDueDate { get; set; }

        [DataMember]
        public bool UseStartByDate { get; set; }

        [DataMember]
        public DateTime StartByDate { get; set; }

        [DataMember]
        public bool UseEndByDate { get; set; }

        [DataMember]
        public DateTime EndByDate { get; set; }

        [DataMember]
        public DateTime SetTime { get; set; }

        [DataMember]
        public VariableMappingCollection InitParameters { get; set; }

        [DataMember]
        public short Monthly { get; set; }

        [DataMember]
        public bool UseWeekdays { get; set; }

        [DataMember]
        public short DaysOfWeek { get; set; }

        [DataMember]
        public bool OneActiveAtTime { get; set; }

        [DataMember]
        public bool ScheduleActive { get; set; }

        [DataMember]
        public bool UseBusinessCalendar { get; set; }

        [DataMember]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// Null means no lock holder, and both conversions skip it when it is null on their source
        /// side.
        /// </summary>
        [DataMember]
        public ResourceIdentity LockedBy { get; set; }

        [DataMember]
        public ScheduleSettings ScheduleSettings { get; set; }

        /// <summary>
        /// The serializer fills this with elements the contract does not define, so they are
        /// written back out on re-serialisation; neither conversion carries it to or from the core
        /// model.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts a SDK JobSchedule object into a Core Model object
        /// </summary>
        /// <returns>Core Model JobSchedule object</returns>
        public DalsaTix.Core.Model.JobSchedulers.JobSchedule ConvertToCoreModel()
        {
            var coreObject = new DalsaTix.Core.Model.JobSchedulers.JobSchedule();

            // A null Category leaves the core Category unset.
            if (Category != null)
            {
                coreObject.Category = new DalsaTix.Core.Model.Categories.CategoryIdentity();
                coreObject.Category = Category.ConvertToCoreModel();
            }
            // The SDK carries the process as one identity, but the core model stores its id and
            // name in separate fields; a null Process leaves both core fields unset.
            if (Process != null)
            {
                coreObject.BusinessProcessId = Process.ConvertToCoreModel().Id;
                coreObject.BusinessProcessName = Process.ConvertToCoreModel().Name;
            }
            coreObject.DaysOfWeek = DaysOfWeek;
            coreObject.EndByDate = EndByDate;
            // A null Identity converts as the empty identity the constructor would have created.
            coreObject.Identity = (Identity ?? new JobScheduleIdentity()).ConvertToCoreModel();
            // The core list is created even when InitParameters is null, so the result always has
            // a collection, empty in that case.
            var coreInitParams = new DalsaTix.Core.Model.Variables.VariableCollection();
            if (InitParameters != null)
            {
                // Each mapping becomes one core variable. The source side supplies identity,
                // category, dynamic flag, entity, grouping and type, the target side supplies the
                // value, and the target's identity becomes VariableToUse. For example, a mapping
                // from source A to target B holding value 5 yields a core variable with A's
                // identity, value 5 and VariableToUse pointing at B. SourceVariable,
                // TargetVariable and TargetVariable.Identity must all be non-null.
                foreach (var variable in InitParameters)
                {
                    // A temporary SDK Variable is built only to reuse its own core conversion and
                    // is not kept.
                    var q = new Variables.Variable
                    {
                        Identity = variable.SourceVariable.Identity,
                        Category = variable.SourceVariable.Category,
                        Dynamic = variable.SourceVariable.Dynamic,
                        Entity = variable.SourceVariable.Entity,
                        Grouping = variable.SourceVariable.Grouping,
                        Value = variable.TargetVariable.Value,
                        VariableType = variable.SourceVariable.VariableType
                    }.ConvertToCoreModel();
                    // VariableToUse is set on the converted result because the SDK Variable built
                    // above has no field for it; the target's Name becomes DisplayName.
                    q.VariableToUse = new DalsaTix.Core.Model.Variables.VariableIdentity();
                    q.VariableToUse.DisplayName = variable.TargetVariable.Identity.Name;
                    q.VariableToUse.Id = variable.TargetVariable.Identity.Id;
                    coreInitParams.Add(q);

                }
            }
            coreObject.InitParameters = coreInitParams;
            coreObject.LastModifiedDate = LastModifiedDate;
            coreObject.Monthly = Monthly;
            coreObject.NextDueDate = NextDueDate;
            coreObject.NoOfJobsToCreate = NoOfJobsToCreate;
            coreObject.NoOfOccurs = NoOfOccurs;
            coreObject.NoOfOccursProcessed = NoOfOccursProcessed;
            coreObject.OneActiveAtTime = OneActiveAtTime;
            coreObject.ScheduleActive = ScheduleActive;
            coreObject.SetTime = SetTime;
            coreObject.StartByDate = StartByDate;
            coreObject.TimeSpanInMins = TimeSpanInMinutes;
            coreObject.UseBusinessCalendar = UseBusinessCalendar;
            coreObject.UseEndByDate = UseEndByDate;
            coreObject.UseStartByDate = UseStartByDate;
            coreObject.UseWeekdays = UseWeekdays;
            // LockedBy and ScheduleSettings are copied only when present, so a null on the SDK
            // side leaves the core value unset.
            if(LockedBy!=null)
            {
                coreObject.LockedBy = new DalsaTix.Core.Model.Resources.ResourceIdentity();
                coreObject.LockedBy = LockedBy.ConvertToCoreModel();
            }
            if(this.ScheduleSettings!=null)
            {
                coreObject.ScheduleSettings = this.ScheduleSettings.ConvertToCoreModel();
            }
            
            // Each call returns a new core object and leaves this SDK instance unchanged.
            return coreObject;
        }

        /// <summary>
        /// Converts a Core Model JobSchedule object into a SDK representation
        /// </summary>
        /// <param name="coreModelObject">The Core Model representation of the JobSchedule</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.JobSchedulers.JobSchedule coreModelObject)
        {
            // Throws on a null argument before any member of this instance is changed.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Category, LockedBy and ScheduleSettings are replaced only when the core value is
            // non-null. A null leaves whatever this instance already held, so converting into a
            // reused object keeps its earlier values for these three.
            if (coreModelObject.Category != null)
            {
                Category = new Categories.CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }

            // Process is always rebuilt from the two core fields, even when both are null, so
            // after this it is never null.
            Process = new Processes.ProcessIdentity { Id = coreModelObject.BusinessProcessId, Name = coreModelObject.BusinessProcessName };
            DaysOfWeek = coreModelObject.DaysOfWeek;
            EndByDate = coreModelObject.EndByDate;
            // Writes into the existing Identity rather than assigning a new one, so Identity must
            // be non-null here. The constructor provides it unless a caller or deserialisation has
            // left it null.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
 
            // A new collection replaces InitParameters, so earlier mappings are discarded; a null
            // core list yields an empty collection.
            var coreInitParams = new VariableMappingCollection();
            if (coreModelObject.InitParameters != null)
            {
                // Splits each core variable back into a mapping, reversing the loop in
                // ConvertToCoreModel. The variable's own descriptive fields form the source, and
                // VariableToUse plus the value form the target. VariableToUse must be non-null for
                // every entry.
                foreach (DalsaTix.Core.Model.Variables.Variable variable in coreModelObject.InitParameters)
                {
                    var sourceVariable = new DalsaTix.Core.Model.Variables.VariableSummary();
                    sourceVariable.Identity = variable.Identity;
                    sourceVariable .Category=variable.Category;
                    sourceVariable.Dynamic = variable.Dynamic;
                    sourceVariable.Entity = variable.Entity;
                    sourceVariable.Grouping = variable.Grouping;
                    sourceVariable.VariableType = variable.VariableType;

                    var targetVariable = new DalsaTix.Core.Model.Variables.VariableSummary();
                    targetVariable.Identity = new DalsaTix.Core.Model.Variables.VariableIdentity() { Id = variable.VariableToUse.Id, DisplayName = variable.VariableToUse.DisplayName };
                    targetVariable.Value = variable.Value;

                    
                    // Converts into the SourceVariable and TargetVariable instances the new
                    // mapping already holds rather than assigning new ones.
                    var varmap= new Agility.Sdk.Model.Variables.VariableMapping();
                    varmap.SourceVariable.ConvertFromCoreModel(sourceVariable);
                    varmap.TargetVariable.ConvertFromCoreModel(targetVariable);
                    
                    coreInitParams.Add(varmap);                    

                    
                }
            }
            InitParameters = coreInitParams;
            LastModifiedDate = coreModelObject.LastModifiedDate;
            Monthly = coreModelObject.Monthly;
            NextDueDate = coreModelObject.NextDueDate;
            NoOfJobsToCreate = coreModelObject.NoOfJobsToCreate;
            NoOfOccurs = coreModelObject.NoOfOccurs;
            NoOfOccursProcessed = coreModelObject.NoOfOccursProcessed;
            OneActiveAtTime = coreModelObject.OneActiveAtTime;
            ScheduleActive = coreModelObject.ScheduleActive;
            SetTime = coreModelObject.SetTime;
            StartByDate = coreModelObject.StartByDate;
            TimeSpanInMinutes = coreModelObject.TimeSpanInMins;
            UseBusinessCalendar = coreModelObject.UseBusinessCalendar;
            UseEndByDate = coreModelObject.UseEndByDate;
            UseStartByDate = coreModelObject.UseStartByDate;
            UseWeekdays = coreModelObject.UseWeekdays;
            if(coreModelObject.LockedBy!=null)
            {
                LockedBy = new ResourceIdentity();
                LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            if (coreModelObject.ScheduleSettings != null)
            {
                this.ScheduleSettings = new ScheduleSettings();
                this.ScheduleSettings.ConvertFromCoreModel(coreModelObject.ScheduleSettings);
            }
            
        }
    }
}
