/*
 * Represents an existing job schedule in the SDK data contract and converts it to and from the
 * core Schedule. It carries the same recurrence and init-parameter fields as NewSchedule, plus an
 * Identity, BusinessProcessName, LastModifiedDate and LockedBy resource. Init parameters go
 * through the same packing of source/target mappings into core variables, with VariableToUse
 * naming the target. Identity, Category, LockedBy and ScheduleSettings delegate to their own
 * conversion methods. ConvertFromCoreModel fills the existing Identity object in place, which is
 * why the constructor creates one.
 */
using System;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using Agility.Sdk.Model.Resources;
using Agility.Sdk.Model.Variables;
using CoreResources = DalsaTix.Core.Model.Resources;
using System.Diagnostics.CodeAnalysis;
using Agility.Sdk.Model.Annotations;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Categories;
using CoreCategories = DalsaTix.Core.Model.Categories;
using CoreJobSchedulers = DalsaTix.Core.Model.JobSchedulers;
using CoreVariables = DalsaTix.Core.Model.Variables;
using CoreProcesses = DalsaTix.Core.Model.Processes;

namespace Agility.Sdk.Model.JobSchedulers
{
    [DataContract(Name = "Schedule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Schedule : IExtensibleDataObject, ICoreModelConvertible<CoreJobSchedulers.Schedule>
    {
        #region Constructor

        /// <summary>
        /// Instances produced by DataContractSerializer skip this constructor. Identity and
        /// InitParameters are only guaranteed non-null for objects built with new.
        /// </summary>
        public Schedule()
        {
            // Identity is created up front because ConvertFromCoreModel dereferences it without a
            // null check.
            this.InitParameters = new VariableMappingCollection();
            Identity = new ScheduleIdentity();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Converted through ScheduleIdentity, which skips a null or empty Id in either direction.
        /// </summary>
        [DataMember(Name = "Identity", IsRequired = false)]
        public ScheduleIdentity Identity { get; set; }
        [DataMember(Name = "Category", IsRequired = false)]
        public CategoryIdentity Category { get; set; }
        [DataMember(Name = "BusinessProcessId", IsRequired = false)]
        public string BusinessProcessId { get; set; }
        [DataMember(Name = "BusinessProcessName", IsRequired = false)]
        public string BusinessProcessName { get; set; }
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
        /// Copied verbatim in both directions; neither conversion sets or updates it.
        /// </summary>
        [DataMember(Name = "LastModifiedDate", IsRequired = false)]
        public DateTime LastModifiedDate { get; set; }
        /// <summary>
        /// Optional resource identity; it is converted only when present.
        /// </summary>
        [DataMember(Name = "LockedBy", IsRequired = false)]
        public ResourceIdentity LockedBy { get; set; }
        [DataMember(Name = "ScheduleSettings", IsRequired = false)]
        public ScheduleSettings ScheduleSettings { get; set; }

        /// <summary>
        /// Not a DataMember; it preserves unknown elements for IExtensibleDataObject round trips.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<CoreJobSchedulers.Schedule> Members

        /// <summary>
        /// Produces a new core Schedule and leaves this instance unchanged.
        /// </summary>
        public CoreJobSchedulers.Schedule ConvertToCoreModel()
        {
            var coreModel = new CoreJobSchedulers.Schedule();
            if (Category != null)
            {
                coreModel.Category = new CoreCategories.CategoryIdentity();
                coreModel.Category = Category.ConvertToCoreModel();
            }
            coreModel.BusinessProcessId = BusinessProcessId;
            coreModel.BusinessProcessName = BusinessProcessName;
            coreModel.DaysOfWeek = DaysOfWeek;
            coreModel.EndByDate = EndByDate;
            // A null Identity converts as the empty identity the constructor would have created.
            coreModel.Identity = (Identity ?? new ScheduleIdentity()).ConvertToCoreModel();
            // Always assigns a collection, empty when InitParameters is null, so the core object
            // never receives a null list from here.
            var variableCollection = new CoreVariables.VariableCollection();
            if (InitParameters != null)
            {
                foreach (VariableMapping initParameter in InitParameters)
                {
                    // A mapping of source S to target {Id "t1", Name "Rate", Value "5"} becomes a
                    // core variable with Identity S, Value "5" and VariableToUse {Id "t1",
                    // DisplayName "Rate"}. A mapping with a null SourceVariable, TargetVariable or
                    // TargetVariable.Identity throws here.
                    var newCoremodel = (new Variables.Variable()
                        {
                            Identity = initParameter.SourceVariable.Identity,
                            Category = initParameter.SourceVariable.Category,
                            Dynamic = initParameter.SourceVariable.Dynamic,
                            Entity = initParameter.SourceVariable.Entity,
                            Grouping = initParameter.SourceVariable.Grouping,
                            Value = initParameter.TargetVariable.Value,
                            VariableType = initParameter.SourceVariable.VariableType
                        }).ConvertToCoreModel();
                    newCoremodel.VariableToUse = new CoreVariables.VariableIdentity();
                    newCoremodel.VariableToUse.DisplayName = initParameter.TargetVariable.Identity.Name;
                    newCoremodel.VariableToUse.Id = initParameter.TargetVariable.Identity.Id;
                    variableCollection.Add(newCoremodel);
                }
            }
            coreModel.InitParameters = variableCollection;
            coreModel.LastModifiedDate = LastModifiedDate;
            coreModel.Monthly = Monthly;
            coreModel.NoOfJobsToCreate = NoOfJobsToCreate;
            coreModel.NoOfOccurs = NoOfOccurs;
            coreModel.OneActiveAtTime = OneActiveAtTime;
            coreModel.ScheduleActive = ScheduleActive;
            coreModel.StartByDate = StartByDate;
            coreModel.TimeSpanInMins = TimeSpanInMinutes;
            coreModel.UseBusinessCalendar = UseBusinessCalendar;
            coreModel.UseEndByDate = UseEndByDate;
            coreModel.UseStartByDate = UseStartByDate;
            coreModel.UseWeekdays = UseWeekdays;
            // A null LockedBy leaves the core LockedBy at its constructor default.
            if (LockedBy != null)
            {
                coreModel.LockedBy = new CoreResources.ResourceIdentity();
                coreModel.LockedBy = LockedBy.ConvertToCoreModel();
            }
            if (this.ScheduleSettings != null)
            {
                coreModel.ScheduleSettings = ScheduleSettings.ConvertToCoreModel();
            }
            return coreModel;
        }

        /// <summary>
        /// Updates this instance in place. Properties the core object leaves null keep their
        /// current values.
        /// </summary>
        public void ConvertFromCoreModel(CoreJobSchedulers.Schedule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // Only a non-null core Category replaces the current one.
            if (coreModelObject.Category != null)
            {
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            BusinessProcessId = coreModelObject.BusinessProcessId;
            BusinessProcessName = coreModelObject.BusinessProcessName;
            DaysOfWeek = coreModelObject.DaysOfWeek;
            EndByDate = coreModelObject.EndByDate;
            // ScheduleIdentity.ConvertFromCoreModel validates that the core Identity is not null.
            // It keeps the current Id when the core Id is null or empty.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            // Rebuilt from scratch, so the previous mappings are dropped.
            var initParameters = new VariableMappingCollection();
            if (coreModelObject.InitParameters != null)
            {
                foreach (CoreVariables.Variable message in coreModelObject.InitParameters)
                {
                    CoreVariables.VariableSummary sourceVarSummary = new CoreVariables.VariableSummary();
                    sourceVarSummary.Identity = message.Identity;
                    sourceVarSummary.Category = message.Category;
                    sourceVarSummary.Dynamic = message.Dynamic;
                    sourceVarSummary.Entity = message.Entity;
                    sourceVarSummary.Grouping = message.Grouping;
                    sourceVarSummary.VariableType = message.VariableType;
                    CoreVariables.VariableSummary targetVarSummary = new CoreVariables.VariableSummary();
                    // VariableToUse supplies the target identity, and the core Value moves to the
                    // target side. The example above splits back into source S and target {Id
                    // "t1", DisplayName "Rate", Value "5"}. A core variable with a null
                    // VariableToUse throws here.
                    targetVarSummary.Identity = new CoreVariables.VariableIdentity { Id = message.VariableToUse.Id, DisplayName = message.VariableToUse.DisplayName };
                    targetVarSummary.Value = message.Value;
                    VariableMapping mapping = new VariableMapping();
                    mapping.SourceVariable.ConvertFromCoreModel(sourceVarSummary);
                    mapping.TargetVariable.ConvertFromCoreModel(targetVarSummary);
                    initParameters.Add(mapping);
                }
            }
            InitParameters = initParameters;
            LastModifiedDate = coreModelObject.LastModifiedDate;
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
            // A null core LockedBy does not clear an existing LockedBy.
            if (coreModelObject.LockedBy != null)
            {
                LockedBy = new ResourceIdentity();
                LockedBy.ConvertFromCoreModel(coreModelObject.LockedBy);
            }
            // A null core ScheduleSettings keeps the current settings rather than resetting them.
            if (coreModelObject.ScheduleSettings != null)
            {
                this.ScheduleSettings = new ScheduleSettings();
                this.ScheduleSettings.ConvertFromCoreModel(coreModelObject.ScheduleSettings);
            }
        }

        #endregion
    }
}
