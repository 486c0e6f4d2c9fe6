using System;
using System.Linq;
using System.Runtime.Serialization;
using DalsaTix.Core.Model;
using Agility.Sdk.Model.Categories;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;

namespace Agility.Sdk.Model.Resources
{
    /// <summary>
    /// Class representing the Agility worker resource contract.
    /// This class is the  representation of a worker resource loaded from the worker resources table in the database.
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "WorkerResource")]
    public class WorkerResource : Resource, ICoreModelConvertible<DalsaTix.Core.Model.Resources.Resource>
    {
        #region Private class attributes
        private string password = null;
        private Int16 managerialLevel = 0;
        private double fixedCostRate = 0.00;
        private double variableCostRate = 0.00;
        private Int16 variableCostPeriod = 0;
        private CategoryIdentity workingCategory;
        private ResourceIdentity workingGroup;
        private DateTime? startDate = null;
        private DateTime? endDate = null;
        #endregion
        #region Constructors

        /// <summary>
        /// Creates every nested identity up front, because the conversion methods fill Identity,
        /// Category, Supervisor, WorkingCategory and WorkingGroup in place without creating them.
        /// DataContractSerializer does not run this constructor, so a received instance has only
        /// what the message carried.
        /// </summary>
        public WorkerResource()
        {
            this.Identity = new ResourceIdentity();
            this.Supervisor = new ResourceIdentity();
            this.LastModifiedUser = new ResourceIdentity();
            this.WorkingGroup = new ResourceIdentity();
            this.WorkingCategory = new CategoryIdentity();
            this.Category = new Categories.CategoryIdentity();
            // Default levels for a worker built in code: skill range 1 and 10, security level 1,
            // managerial level 99. Callers that build a worker and send it without setting these
            // send these numbers.
            this.SkillLevelMax = 1;
            this.SkillLevelMin = 10;
            this.SecurityLevel = 1;
            this.ManagerialLevel = 99;
        }

        #endregion Constructors

        #region Public Properties and Methods

        /// <summary>
        /// Resource's fixed cost property, read from RESOURCES table
        /// </summary>
        [DataMember(Name = "FixedCostRate", Order = 1, IsRequired = false)]
        public double FixedCostRate
        {
            get { return fixedCostRate; }
            set
            {
                // The cost, level, group and date setters call OnPropertyChanged on every
                // assignment, even when the value is equal, so listeners may see repeated
                // notifications.
                fixedCostRate = value;
                OnPropertyChanged("FixedCostRate");
            }
        }

        /// <summary>
        /// Resource's variable cost property, read from RESOURCES table
        /// </summary>
        [DataMember(Name = "VariableCostRate", Order = 2, IsRequired = false)]
        public double VariableCostRate
        {
            get { return variableCostRate; }
            set
            {
                variableCostRate = value;
                OnPropertyChanged("VariableCostRate");
            }
        }

        /// <summary>
        /// Resource's variable cost period property, read from RESOURCES table
        /// </summary>

        [DataMember(Name = "VariableCostPeriod", Order = 3, IsRequired = false)]
        public Int16 VariableCostPeriod
        {
            get { return variableCostPeriod; }
            set
            {
                variableCostPeriod = value;
                OnPropertyChanged("VariableCostPeriod");
            }
        }

        /// <summary>
        /// Resource's working category property, read from RESOURCES table
        /// </summary>
        [DataMember(Name = "WorkingCategory", Order = 4, IsRequired = false)]
        public CategoryIdentity WorkingCategory
        {
            get { return workingCategory; }
            set
            {
                workingCategory = value;
                OnPropertyChanged("WorkingCategory");
            }
        }

        /// <summary>
        /// Resource's password property.
        /// </summary>
        [DataMember(Name = "Password", Order = 5, IsRequired = false)]
        public string Password
        {
            get
            {
                return password;
            }

            set
            {
                // Unlike the other setters, Password notifies only on a real change. Assigning the
                // same string, or null over null, raises no PropertyChanged.
                if (password != value)
                {
                    password = value;
                    OnPropertyChanged("Password");
                }
            }
        }

        /// <summary>
        /// Resource's managerial level property, read from RESOURCES table
        /// </summary>
        [DataMember(Name = "ManagerialLevel", Order = 6, IsRequired = false)]
        public Int16 ManagerialLevel
        {
            get { return managerialLevel; }
            set
            {
                managerialLevel = value;
                OnPropertyChanged("ManagerialLevel");
            }
        }

        /// <summary>
        /// Resource's working group property, read from RESOURCES table
        /// </summary>
        [DataMember(Name = "WorkingGroup", Order = 7, IsRequired = false)]
        public ResourceIdentity WorkingGroup
        {
            get { return workingGroup; }
            set
            {
                workingGroup = value;
                OnPropertyChanged("WorkingGroup");
            }
        }

        /// <summary>
        /// Resource's start date, read from RESOURCES table
        /// </summary>
        [DataMember(Name = "StartDate", Order = 8, IsRequired = false)]
        public DateTime? StartDate
        {
            get { return startDate; }
            set
            {
                startDate = value;
                OnPropertyChanged("StartDate");
            }
        }

        /// <summary>
        /// Resource's end date, read from RESOURCES table
        /// </summary>
        [DataMember(Name = "EndDate", Order = 9, IsRequired = false)]
        public DateTime? EndDate
        {
            get { return endDate; }
            set
            {
                endDate = value;
                OnPropertyChanged("EndDate");
            }
        }

        /// <summary>
        /// Resource's password changed state, read from RESOURCES table
        /// </summary>
        [DataMember(Name = "PasswordChanged", Order = 10, IsRequired = false)]
        public bool PasswordChanged { get; set; }
        #endregion



        /// <summary>
        /// Converts a Worker Resource object to the Core Model object.
        /// </summary>
        /// <returns>The Core Model worker resource object.</returns>
        public override DalsaTix.Core.Model.Resources.Resource ConvertToCoreModel()
        {
            // Builds the core worker subtype but returns it as the base Resource.
            // ConvertFromCoreModel casts back to that subtype, so a round trip keeps the
            // worker-only fields.
            var result = new DalsaTix.Core.Model.Resources.WorkerResource();

            // Identity and Category are converted without a null check. They rely on the
            // constructor's instances, so setting either to null makes this throw
            // NullReferenceException.
            result.Identity = Identity.ConvertToCoreModel();
            result.Category = Category.ConvertToCoreModel();
            result.SecurityLevel = SecurityLevel;
            result.SkillLevelMax = SkillLevelMax;
            result.SkillLevelMin = SkillLevelMin;
            // Optional references are copied only when present. When they are absent, the core
            // object keeps whatever default it starts with.
            if (Supervisor != null)
                result.Supervisor = Supervisor.ConvertToCoreModel();
            result.EmailAddress = EmailAddress;
            result.LastModifiedDate = LastModifiedDate;
            result.NTName = NTName;
            if (LastModifiedUser != null)
                result.LastModifiedUser = LastModifiedUser.ConvertToCoreModel();
            result.FixedCostRate = FixedCostRate;
            result.VariableCostRate = VariableCostRate;
            // A plain numeric cast with no range check. A period number with no named PeriodType
            // member passes through as an unnamed enum value, and the reverse cast below restores
            // the same number.
            result.VariableCostPeriod = (DalsaTix.Core.Model.Enumerations.PeriodType)VariableCostPeriod;
            if (WorkingCategory != null)
                result.WorkingCategory = WorkingCategory.ConvertToCoreModel();
            result.Password = Password;
            result.NTName = NTName;
            result.ManagerialLevel = ManagerialLevel;
            if (WorkingGroup != null)
                result.WorkingGroup = WorkingGroup.ConvertToCoreModel();
            result.StartDate = StartDate;
            result.EndDate = EndDate;
            result.PasswordChanged = PasswordChanged;
            var extentionfields = new DalsaTix.Core.Model.BaseCollection<DalsaTix.Core.Model.Resources.ResourceExtensionField>();
            // Converted fields are appended to result.ExtensionFields, which must already exist on
            // the new core object. A null ExtensionFields here copies no fields.
            if (ExtensionFields != null)
            {
                foreach (var field in ExtensionFields.ConvertToCoreModel())
                {
                    result.ExtensionFields.Add(field);
                }
            }

            return result;
        }

        /// <summary>
        /// Converts a Core Model Worker Resource object to the WCF SDK Worker Resource object
        /// </summary>
        /// <param name="coreModelObject">Core Model object to be converted to the WCF SDK object</param>
        public override void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.Resource coreModelObject)
        {
            // Rejects null before the cast, so a null argument fails validation rather than
            // failing with a cast or dereference error.
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Direct cast: a core Resource that is not a WorkerResource throws
            // InvalidCastException. Base fields are read from coreModelObject and worker-only
            // fields from source.
            var source = (DalsaTix.Core.Model.Resources.WorkerResource)coreModelObject;
            // Converted in place with no null check on either side, so both this.Identity and the
            // source identity must be present.
            Identity.ConvertFromCoreModel(coreModelObject.Identity);
            // A null nested reference in the source leaves the current value untouched instead of
            // clearing it. Reusing an instance can therefore keep an earlier Category, Supervisor,
            // WorkingCategory or WorkingGroup.
            if (coreModelObject.Category != null)
                Category.ConvertFromCoreModel(coreModelObject.Category);
            SecurityLevel = coreModelObject.SecurityLevel;
            SkillLevelMax = coreModelObject.SkillLevelMax;
            SkillLevelMin = coreModelObject.SkillLevelMin;
            EmailAddress = coreModelObject.EmailAddress;
            if (coreModelObject.Supervisor != null)
                Supervisor.ConvertFromCoreModel(coreModelObject.Supervisor);
            LastModifiedDate = coreModelObject.LastModifiedDate;
            NTName = coreModelObject.NTName;
            if (coreModelObject.LastModifiedUser != null)
            {
                // LastModifiedUser is the only nested identity recreated when missing, so it
                // tolerates a null target.
                if (LastModifiedUser == null)
                    LastModifiedUser = new ResourceIdentity();
                LastModifiedUser.ConvertFromCoreModel(coreModelObject.LastModifiedUser);
            }
            FixedCostRate = source.FixedCostRate;
            VariableCostRate = source.VariableCostRate;
            VariableCostPeriod = (Int16)source.VariableCostPeriod;
            if (source.WorkingCategory != null)
                WorkingCategory.ConvertFromCoreModel(source.WorkingCategory);
            Password = source.Password;
            NTName = source.NTName;
            ManagerialLevel = source.ManagerialLevel;
            if (source.WorkingGroup != null)
                WorkingGroup.ConvertFromCoreModel(source.WorkingGroup);
            StartDate = source.StartDate;
            EndDate = source.EndDate;
            PasswordChanged = source.PasswordChanged;
            // Neither side is null-checked. Both this.ExtensionFields and the source collection
            // must exist.
            ExtensionFields.ConvertFromCoreModel(coreModelObject.ExtensionFields);
          
        }

    }


    /// <summary>
    /// Class representing the Agility worker resource document contract.
    /// This class is the  representation of a collection worker resources loaded from the worker resources collection table in the database.
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "WorkerResourceCollection")]
    public class WorkerResourceCollection : BaseCollection<WorkerResource, DalsaTix.Core.Model.Resources.Resource>
    {
    }

    /// <summary>
    /// Class representing the Agility work pattern identity object
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "WorkPattern")]
    public class WorkPatternIdentity : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.WorkPattern>
    {
        #region Public Properties & Methods

        /// <summary>
        /// Unique ID associated with the work pattern
        /// </summary>
        [DataMember(Name = "Id", Order = 1, IsRequired = false)]
        public string Id { get; set; }

        /// <summary>
        /// Name of the work pattern
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name { get; set; }

        /// <summary>
        /// Extension data for serialization support
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the WCF SDK WorkPattern identity object to the Core Model WorkPattern identity object
        /// </summary>
        /// <returns>The Core Model WorkPattern identity object</returns>
        public DalsaTix.Core.Model.Resources.WorkPattern ConvertToCoreModel()
        {
            // Copies only Id and Name. ExtensionData from unknown members is not carried into the
            // core model.
            return new DalsaTix.Core.Model.Resources.WorkPattern
            {
                Id = this.Id,
                Name = this.Name
            };
        }

        /// <summary>
        /// Converts the Core Model WorkPattern identity object to the WCF SDK WorkPattern identity object
        /// </summary>
        /// <param name="coreModelObject">Core Model object to be converted to the WCF SDK object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.WorkPattern coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            this.Id = coreModelObject.Id;
            this.Name = coreModelObject.Name;
        }

        #endregion Public Properties & Methods
    }

    /// <summary>
    /// Class representing the Agility work pattern date audit log entry object
    /// </summary>
    [DataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "WorkPatternAuditLogEntry")]
    public class WorkPatternAuditLogEntry : IExtensibleDataObject, ICoreModelConvertible<DalsaTix.Core.Model.Resources.WorkPatternAuditLogEntry>
    {
        #region Public Properties & Methods

        /// <summary>
        /// The date the log entry was created on
        /// </summary>
        [DataMember(Name = "Date", Order = 1, IsRequired = false)]
        public DateTime Date { get; set; }

        /// <summary>
        /// The name of the resource that made the work pattern change
        /// </summary>
        [DataMember(Name = "ResourceName", Order = 2, IsRequired = false)]
        public string ResourceName { get; set; }

        /// <summary>
        /// The work pattern day affected by the work pattern change
        /// </summary>
        [DataMember(Name = "DayOfWeek", Order = 3, IsRequired = false)]
        public Int16 DayOfWeek { get; set; }

        /// <summary>
        /// The name of day of the week associated with the day of week affected by the work pattern change
        /// </summary>
        [DataMember(Name = "DayOfWeekName", Order = 4, IsRequired = false)]
        public string DayOfWeekName { get; set; }

        /// <summary>
        /// The name of the work pattern that was affected by the work pattern change
        /// </summary>
        /// <remarks>
        /// Used to catch instances when the work pattern has been deleted
        /// </remarks>
        [DataMember(Name = "WorkPatternName", Order = 5, IsRequired = false)]
        public string WorkPatternName { get; set; }

        /// <summary>
        /// Desciptcion of the work pattern change
        /// </summary>
        [DataMember(Name = "Description", Order = 6, IsRequired = false)]
        public string Description { get; set; }

        /// <summary>
        /// Extension data for serialization support
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

        /// <summary>
        /// Converts the WCF SDK WorkPatternAuditLogEntry object to the Core Model WorkPatternAuditLogEntry object
        /// </summary>
        /// <returns>The Core Model WorkPatternAuditLogEntry object</returns>
        public DalsaTix.Core.Model.Resources.WorkPatternAuditLogEntry ConvertToCoreModel()
        {
            return new DalsaTix.Core.Model.Resources.WorkPatternAuditLogEntry
            {
                Date = this.Date,
                ResourceName = this.ResourceName,
                DayOfWeek = this.DayOfWeek,
                DayOfWeekName = this.DayOfWeekName,
                WorkPatternName = this.WorkPatternName,
                Description = this.Description
            };
        }

        /// <summary>
        /// Converts the Core Model WorkPatternAuditLogEntry object to the WCF SDK WorkPatternAuditLogEntry object
        /// </summary>
        /// <param name="coreModelObject">Core Model object to be converted to the WCF SDK object</param>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Resources.WorkPatternAuditLogEntry coreModelObject)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // Date is a non-nullable DateTime, so an entry with no date arrives as
            // DateTime.MinValue. DayOfWeek and DayOfWeekName are copied independently and are not
            // checked against each other.
            this.Date = coreModelObject.Date;
            this.ResourceName = coreModelObject.ResourceName;
            this.DayOfWeek = coreModelObject.DayOfWeek;
            this.DayOfWeekName = coreModelObject.DayOfWeekName;
            this.WorkPatternName = coreModelObject.WorkPatternName;
            this.Description = coreModelObject.Description;
        }
        #endregion Public Properties & Methods
    }

    /// <summary>
    /// Class representing the Agility work pattern date audit log entry collection
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "WorkPatternAuditLogEntryCollection")]
    public class WorkPatternAuditLogEntryCollection : BaseCollection<WorkPatternAuditLogEntry, DalsaTix.Core.Model.Resources.WorkPatternAuditLogEntry>
    {
    }

    /// <summary>
    /// Class representing the Agility work pattern identity collection object
    /// </summary>
    [CollectionDataContract(Namespace = "http://www.galtarix.com/agility/services/sdk", Name = "WorkPatternCollection")]
    public class WorkPatternIdentityCollection : BaseCollection<WorkPatternIdentity, DalsaTix.Core.Model.Resources.WorkPattern>
    {
    }    
}
