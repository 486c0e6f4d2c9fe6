using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security.Principal;
using DalsaTix.Core.Model.Skins;

namespace SPPBusinessProcess
{
    /// <summary>
    ///     Encapsulates the data for a Worker resource.
    /// </summary>
    [Serializable]
    [DataContract]
    public class WorkerResourceEntity
    {
        #region public Properties

        /// <summary>
        ///     WorkerResourceSummary
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public ResourceSummaryEntity WorkerResourceSummary
        {
            get
            {
                return workerResourceSummary;
            }
            set
            {
                workerResourceSummary = value;
            }
        }

        /// <summary>
        ///     Has Password
        /// </summary>
        [DataMember]
        public bool HasPassword
        {
            get
            {
                return hasPassword;
            }
            set
            {
                hasPassword = value;
            }
        }

        /// <summary>
        ///      Wage type: Hourly, Daily, Weekly, Monthly, Quarterly, Annually
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public SPPEnumerations.ePeriodType PeriodType
        {
            get
            {
                return periodType;
            }
            set
            {
                // Changing the period leaves VarRate and FixedRate untouched. No conversion
                // between periods happens in this class.
                periodType = value;
            }
        }

        /// <summary>
        ///     Variable Rate
        /// </summary>
        [DataMember]
        public double VarRate
        {
            get
            {
                return varRate;
            }
            set
            {
                // Any double is stored as given, including negative values and NaN. FixedRate
                // behaves the same way.
                varRate = value;
            }
        }

        /// <summary>
        ///     Fixed Rate
        /// </summary>
        [DataMember]
        public double FixedRate
        {
            get
            {
                return fixedRate;
            }
            set
            {
                fixedRate = value;
            }
        }

        /// <summary>
        ///     Reference to the supervisor of this Worker
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public ResourceRefEntity Supervisor
        {
            get
            {
                return supervisor;
            }
            set
            {
                supervisor = value;
            }
        }

        /// <summary>
        ///     Password field when Add / Update a Worker resource
        /// </summary>
        [DataMember]
        public string Password
        {
            get
            {
                return password;
            }
            set
            {
                // Setting this does not change HasPassword or PasswordChanged. The three members
                // are independent, and callers must set each flag to match.
                password = value;
            }
        }

        /// <summary>
        ///     Reference to the Group this is a member of
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public ResourceRefEntity WorkingGroup
        {
            get
            {
                return workingGroup;
            }
            set
            {
                workingGroup = value;
            }
        }

        /// <summary>
        ///     The most up to date timestamp that this Resource was last modified
        /// </summary>
        [DataMember]
        public DateTime LastModifiedDate
        {
            get
            {
                return lastModifiedDate;
            }
            set
            {
                lastModifiedDate = value;
            }
        }

        /// <summary>
        ///      Reference to the User who last modified this Resource. May be an empty
        /// reference if the Resource has never been modified
        /// </summary>
        [DataMember]
        [CLSCompliant(false)]
        public ResourceRefEntity LastModifiedRef
        {
            get
            {
                return lastModifiedRef;
            }
            set
            {
                lastModifiedRef = value;
            }
        }

        /// <summary>
        ///     Overwrite flag
        /// </summary>
        [DataMember]
        public bool Overwrite
        {
            get
            {
                return overwrite;
            }
            set
            {
                overwrite = value;
            }
        }

        /// <summary>
        ///     Password Changed
        /// </summary>
        [DataMember]
        public bool PasswordChanged
        {
            get
            {
                return passwordChanged;
            }
            set
            {
                // Nothing here resets this flag after a save. It keeps whatever value was last
                // assigned or deserialized.
                passwordChanged = value;
            }
        }
        #endregion public Properties

        #region private fields

        /// <summary>
        /// DataContractSerializer skips the constructor and this class has no OnDeserializing hook.
        /// A reference absent from the message is therefore null after deserialization, even though
        /// new instances never start that way.
        /// </summary>
        private ResourceSummaryEntity workerResourceSummary;
        private bool hasPassword;
        private SPPEnumerations.ePeriodType periodType;
        private double varRate;
        private double fixedRate;
        private ResourceRefEntity supervisor;
        private string password;
        private ResourceRefEntity workingGroup;
        private DateTime lastModifiedDate;
        private ResourceRefEntity lastModifiedRef;
        private bool overwrite;
        private bool passwordChanged;
        #endregion private fields

        #region public methods

        /// <summary>
        ///     Constructor
        /// </summary>
        public WorkerResourceEntity()
        {
            // Only reference members are created here. PeriodType keeps its enum's zero value,
            // both rates start at 0, LastModifiedDate starts at DateTime.MinValue and Password
            // starts as null.
            this.WorkerResourceSummary = new ResourceSummaryEntity();
            this.Supervisor = new ResourceRefEntity();
            this.WorkingGroup = new ResourceRefEntity();
            this.LastModifiedRef = new ResourceRefEntity();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~WorkerResourceEntity()
        {
        }

        /// <summary>
        ///     Dispose hook; holds no resources.
        /// </summary>
        public virtual void Dispose()
        {
        }
        
        #endregion public methods
    }
}
