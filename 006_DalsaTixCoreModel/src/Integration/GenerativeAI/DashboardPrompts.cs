using System.Runtime.Serialization;
namespace DalsaTix.Core.Model.Integration.GenerativeAI
{
    /// <summary>
    /// represents the dashboard prompts.
    /// </summary>
    [DataContract]
    public class DashboardPrompts
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DashboardPrompts"/> class.
        /// </summary>
        public DashboardPrompts()
        {
            // inialize variables
            Initialize();
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Initialize variables
        /// </summary>
        private void Initialize()
        {
            // Both collections start empty, never null, so callers can add to or enumerate them
            // without a null check.
            DashboardSystemPrompts = new AIGuidancePromptMessageCollection();
            DashboardControlData = new StringCollection();
            WebsiteUrl = string.Empty;
        }

        #endregion        

        #region Public Properties

        /// <summary>
        /// AI Guidance Dashboard System Prompts
        /// </summary>
        [DataMember]
        public AIGuidancePromptMessageCollection DashboardSystemPrompts { get; set; }


        /// <summary>
        /// Gets/sets the DashboardControlData
        /// </summary>
        [DataMember]
        public StringCollection DashboardControlData { get; set; }

        /// <summary>
        /// Gets / sets the website url.
        /// </summary> 
        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1056:UriPropertiesShouldNotBeStrings", Justification = "This is by design")]
        public string WebsiteUrl { get; set; }

        /// <summary>
        /// OnDeserializing
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Called before members are read because DataContractSerializer skips the constructor.
            // A payload lacking a collection leaves the empty one from Initialize instead of null.
            Initialize();
        }
        #endregion
    }
}
