using System.Runtime.Serialization;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Processes;
    
namespace DalsaTix.Core.Model.QuickApps
{
    /// <summary>
    ///  This class holds the Quick app settings.
    /// </summary>
    [DataContract]
    public class QuickAppSettings
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public QuickAppSettings()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets the list of Allowed Process collection 
        /// </summary>
        [DataMember]
        public AllowedProcessCollection AllowedProcesses { get; set; }

        /// <summary>
        /// Gets or sets quick app access default settings
        /// </summary>
        [DataMember]
        public QuickAppAccessDefaultSettings QuickAppAccessDefaultSettings { get; set; }



        /// <summary>
        /// Initializes element members with default values
        /// </summary>
        private void Initialize()
        {
            this.AllowedProcesses = new AllowedProcessCollection();
            // The nested settings start with empty lists and AllowAccessPermissionsToBeModified
            // set to true. No Everyone entry is added here, because SetDefaultAccessSettings is
            // not called.
            this.QuickAppAccessDefaultSettings = new QuickAppAccessDefaultSettings();
        }

        /// <summary>
        /// Initializes object after deserializing, because members are only assigned if a 
        /// value has been transmitted.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            // Keeps both members non-null when the payload omits them, since the constructor is
            // skipped on deserialization.
            this.Initialize();
        }
    }
}
