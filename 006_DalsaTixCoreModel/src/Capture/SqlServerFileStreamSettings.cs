using System.Runtime.Serialization;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: SqlServerFileStreamSettings

    /// <summary>
    /// Defines SQL Server settings.
    /// </summary>
    [DataContract]
    public class SqlServerFileStreamSettings
    {
        #region constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="SqlServerFileStreamSettings"/> class.
        /// </summary>
        public SqlServerFileStreamSettings()
        {
            // The constructor and the deserialization hook must agree on defaults, so both go
            // through Initialize.
            this.Initialize();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets or sets a value indicating whether the file stream is enabled.
        /// </summary>
        [DataMember]
        public bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the binary stream threshold, in Kb.
        /// </summary>
        [DataMember]
        public int BinarySizeThresholdKb { get; set; }

        /// <summary>
        /// Gets or sets the file stream file group.
        /// </summary>
        [DataMember]
        public string FileStreamFileGroup { get; set; }

        /// <summary>
        /// Gets or sets the root path.
        /// </summary>
        [DataMember]
        public string RootPath { get; set; }

        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
            // Streaming starts disabled. The threshold stays 0 and the file group and root path
            // stay null until set.
            this.Enabled = false;
        }
        #endregion

        #region event handlers
        /// <summary>
        /// Restores data when the instance is deserialized.
        /// </summary>
        /// <param name="context">The streaming context.</param>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // DataContractSerializer skips constructors. A message without Enabled therefore
            // yields false.
            this.Initialize();
        }
        #endregion
    }

    #endregion
}
