using System;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;

namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    /// Class to filter Quick Apps
    /// </summary>
    [DataContract()]
    public class QuickAppFilter 
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public QuickAppFilter()
        {
            this.Initialize();
        }
        
        /// <summary>
        /// Category identity
        /// </summary>
        [DataMember()]
        public CategoryIdentity CategoryIdentity {get;set;}
        
        /// <summary>
        /// Search text
        /// </summary>
        [DataMember()]
        public string  SearchText {get;set;}
        
        /// <summary>
        /// Status
        /// </summary>
        [DataMember()]
        public short   Status {get;set;}
        
        /// <summary>
        /// Flag ,identifies to use the status value or not.
        /// </summary>
        [DataMember()]
        public bool    UseStatus {get;set;}

        /// <summary>
        /// Specifies the Quick app Type.
        /// </summary>
        [DataMember()]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Rpa", Justification = "ok")]
        public QuickAppType AppType { get; set; }

        /// <summary>
        /// Flag indicates whether apply maintenance access or not
        /// </summary>
        [DataMember()]
        public bool ApplyMaintenanceAccess { get; set; }

        /// <summary>
        /// Flag indicates whether apply creation access or not
        /// </summary>
        [DataMember()]
        public bool ApplyCreationAccess { get; set; }

        #region Initialization and Serialization

        /// <summary>
        /// Initializes the data with default values.
        /// </summary>
        private void Initialize()
        {
            // CategoryIdentity starts as an empty instance, not null.
            this.CategoryIdentity = new CategoryIdentity();
            // SearchText starts empty, not null, so an unset filter carries an empty string.
            this.SearchText  = string.Empty;

            this.UseStatus   = false;

            // Status is 1 by default but UseStatus is false, so an untouched filter carries a
            // status value flagged as not to be applied.
            this.Status = 1; 

            // AppType is QuickWorkflow when not set or not transmitted.
            this.AppType = QuickAppType.QuickWorkflow;

            this.ApplyMaintenanceAccess = false;

            this.ApplyCreationAccess = false;
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// <param name="context"></param>
        /// </summary>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Re-applies these defaults before members are read, so an omitted Status reads as 1,
            // not 0.
            this.Initialize();
        }
        #endregion
    }
}
