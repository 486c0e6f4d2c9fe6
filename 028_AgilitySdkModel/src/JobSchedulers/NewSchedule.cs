/*
 * Describes a schedule to be created and converts it field by field to and from the core
 * NewSchedule. The two models store init parameters differently. The SDK keeps VariableMapping
 * pairs of a source and a target variable, while the core keeps a flat VariableCollection. In that
 * collection each Variable holds the source's metadata, the target's Value, and a VariableToUse
 * identity naming the target. ConvertToCoreModel collapses each pair into one core variable, and
 * ConvertFromCoreModel splits each core variable back into two summaries. Category and
 * ScheduleSettings are converted through their own methods, and only when they are present.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using Agility.Common.Validation;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Sdk.Model.Variables;
using CoreCategories = DalsaTix.Core.Model.Categories;
using CoreJobSchedulers = DalsaTix.Core.Model.JobSchedulers;
using CoreVariables = DalsaTix.Core.Model.Variables;
namespace Agility.Sdk.Model.JobSchedulers
{
    [DataContract(Name = "NewSchedule", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class NewSchedule : IExtensibleDataObject, ICoreModelConvertible<CoreJobSchedulers.NewSchedule>
    {

        #region Constructor

        /// <summary>
        /// DataContractSerializer does not run this constructor, so a deserialized instance can
        /// still carry a null InitParameters. This is why ConvertToCoreModel tests it for null.
        /// </summary>
        public NewSchedule()
        {
            this.InitParameters = new VariableMappingCollection();
        }
        #endregion

        #region Public Properties

        [DataMember(Name = "ScheduleName", IsRequired = false)]
        public string ScheduleName { get; set; }
        [DataMember(Name="ScheduleType", IsRequired = false)]
        public DalsaTix.Core.Model.Enumerations.ScheduleType ScheduleType { get; set; }
        [DataMember(Name = "Category", IsRequired = false)]
        public CategoryIdentity Category { get; set; }
        [DataMember(Name = "BusinessProcessId", IsRequired = false)]
        public string BusinessProcessId { get; set; }
        /// <summary>
        /// Maps to the core property TimeSpanInMins in both directions.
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
        /// <summary>
        /// Both conversions copy this date regardless of UseStartByDate; neither conversion reads
        /// the flag. The same holds for EndByDate and UseEndByDate.
        /// </summary>
        [DataMember(Name = "StartByDate", IsRequired = false)]
        public DateTime StartByDate { get; set; }
        [DataMember(Name = "UseEndByDate", IsRequired = false)]
        public bool UseEndByDate { get; set; }
        [DataMember(Name = "EndByDate", IsRequired = false)]
        public DateTime EndByDate { get; set; }
        /// <summary>
        /// Each entry pairs a source variable with a target variable. Only the target's identity
        /// and Value, plus the source's metadata, survive conversion.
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
        [DataMember(Name = "ScheduleSettings", IsRequired = false)]
        public ScheduleSettings ScheduleSettings { get; set; }
        #endregion

        #region IExtensibleDataObject Members

        public ExtensionDataObject ExtensionData { get; set; }

        #endregion

        #region ICoreModelConvertible<JobSchedulers.NewSchedule> Members

        /// <summary>
        /// Builds a new core object on each call and never changes this instance.
        /// </summary>
        public DalsaTix.Core.Model.JobSchedulers.NewSchedule ConvertToCoreModel()
        {
            var coreModel = new CoreJobSchedulers.NewSchedule();
            // A null Category leaves the core Category at whatever the core constructor sets.
            if (Category != null)
            {
                coreModel.Category = new CoreCategories.CategoryIdentity();
                coreModel.Category = Category.ConvertToCoreModel();
            }
            coreModel.BusinessProcessId = BusinessProcessId;
            coreModel.DaysOfWeek = DaysOfWeek;
            coreModel.EndByDate = EndByDate;
            coreModel.ScheduleName = ScheduleName;
            coreModel.ScheduleType = ScheduleType;
            // A new collection is assigned even when InitParameters is null, so the core object
            // receives an empty collection rather than null.
            var variableCollection = new CoreVariables.VariableCollection();
            if (this.InitParameters != null)
            {
                foreach (var initParameter in this.InitParameters)
                {
                    // Builds a temporary SDK Variable from the source's metadata but the target's
                    // Value. For example, a source with identity S mapped to target {Id "t1", Name
                    // "Rate", Value "5"} yields a core variable with Identity S and Value "5".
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
                    // Records which variable receives the value, with the target's Name becoming
                    // DisplayName. Continuing the example, this gives VariableToUse {Id "t1",
                    // DisplayName "Rate"}. Each mapping needs non-null SourceVariable,
                    // TargetVariable and TargetVariable.Identity.
                    newCoremodel.VariableToUse = new CoreVariables.VariableIdentity();
                    newCoremodel.VariableToUse.DisplayName = initParameter.TargetVariable.Identity.Name;
                    newCoremodel.VariableToUse.Id = initParameter.TargetVariable.Identity.Id;
                    variableCollection.Add(newCoremodel);
                }
            }
            coreModel.InitParameters = variableCollection;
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
            // A null ScheduleSettings leaves the core value at its constructor default.
            if (this.ScheduleSettings != null)
            {
                coreModel.ScheduleSettings = ScheduleSettings.ConvertToCoreModel();
            }
            return coreModel;
        }


        /// <summary>
        /// Writes into this instance. Any property the core object does not supply keeps its
        /// current value.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.JobSchedulers.NewSchedule coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);
            // When the core Category is null, the existing Category is left as it is, not cleared.
            if (coreModelObject.Category != null)
            {
                Category = new CategoryIdentity();
                Category.ConvertFromCoreModel(coreModelObject.Category);
            }
            BusinessProcessId = coreModelObject.BusinessProcessId;
            DaysOfWeek = coreModelObject.DaysOfWeek;
            EndByDate = coreModelObject.EndByDate;
            ScheduleName = coreModelObject.ScheduleName;
            ScheduleType = coreModelObject.ScheduleType;
            // The collection is rebuilt from scratch and replaces the previous one, so earlier
            // mappings are discarded rather than merged.
            var initParameters = new VariableMappingCollection();
            if (coreModelObject.InitParameters != null)
            {
                foreach (CoreVariables.Variable message in coreModelObject.InitParameters)
                {
                    // The source summary receives everything from the core variable except Value.
                    CoreVariables.VariableSummary sourceVarSummary = new CoreVariables.VariableSummary();
                    sourceVarSummary.Identity = message.Identity;
                    sourceVarSummary.Category = message.Category;
                    sourceVarSummary.Dynamic = message.Dynamic;
                    sourceVarSummary.Entity = message.Entity;
                    sourceVarSummary.Grouping = message.Grouping;
                    sourceVarSummary.VariableType = message.VariableType;
                    CoreVariables.VariableSummary targetVarSummary = new CoreVariables.VariableSummary();
                    // Reverses the packing done in ConvertToCoreModel. VariableToUse becomes the
                    // target identity and the Value moves to the target, so the example variable
                    // splits back into target {Id "t1", DisplayName "Rate", Value "5"}. Each core
                    // variable must have a non-null VariableToUse.
                    targetVarSummary.Identity = new CoreVariables.VariableIdentity { Id = message.VariableToUse.Id, DisplayName = message.VariableToUse.DisplayName };
                    targetVarSummary.Value = message.Value;
                    VariableMapping mapping = new VariableMapping();
                    // Conversion fills the mapping's existing SourceVariable and TargetVariable
                    // objects in place.
                    mapping.SourceVariable.ConvertFromCoreModel(sourceVarSummary);
                    mapping.TargetVariable.ConvertFromCoreModel(targetVarSummary);
                    initParameters.Add(mapping);
                }
            }
            this.InitParameters = initParameters;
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
            // As with Category, a null core ScheduleSettings keeps the current settings.
            if (coreModelObject.ScheduleSettings != null)
            {
                this.ScheduleSettings = new ScheduleSettings();
                this.ScheduleSettings.ConvertFromCoreModel(coreModelObject.ScheduleSettings);
            }
        }
        #endregion
    }
}
