using System.Runtime.Serialization;

#pragma warning disable SA1649 // Disable the file name rule because the file has multiple classes

namespace DalsaTix.Core.Model.Capture
{
    #region type: ColumnMapping

    /// <summary>
    /// Defines column mapping.
    /// </summary>
    [DataContract]
    public class ColumnMapping
    {
        #region constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnMapping"/> class.
        /// </summary>
        public ColumnMapping()
        {
            // Initialize sets nothing, so Name and Id start null and Index starts at 0.
            this.Initialize();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ColumnMapping"/> class.
        /// </summary>
        /// <param name="columnMapping">A <see cref="Galtarix.CEBPM.ThinClient.DocumentServices.ColumnMapping"/> value.</param>
        public ColumnMapping(Galtarix.CEBPM.ThinClient.DocumentServices.ColumnMapping columnMapping)
        {
            // A null source is accepted silently and gives an instance with null Name and Id and
            // Index 0. The Patchcode and PageMask copy constructors validate their argument
            // instead.
            if (columnMapping != null)
            {
                // The copy constructor does not call Initialize. Any default added there later
                // would not apply to copied instances.
                this.Name = columnMapping.Name;
                this.Id = columnMapping.Id;
                this.Index = columnMapping.Index;
            }
        }

        #endregion

        #region properties
        /// <summary>
        /// Gets or sets the column name.
        /// </summary>
        [DataMember]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the column identifier.
        /// </summary>
        [DataMember]
        public string Id { get; set; }

        /// <summary>
        /// Gets or sets the column index.
        /// </summary>
        [DataMember]
        public int Index { get; set; }
        #endregion

        #region fields
        /// <summary>
        /// Specifies a number of properties or variables and initializes their values when objects are created.
        /// </summary>
        private void Initialize()
        {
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
            // Runs before members are read. Because Initialize is empty, missing members keep the
            // language defaults.
            this.Initialize();
        }
        #endregion
    }
    #endregion
}
