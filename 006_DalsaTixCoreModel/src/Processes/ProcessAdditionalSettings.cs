/*
 * Data contract carrying additional settings for a process: its business process settings and a
 * category identifier.
 */
namespace DalsaTix.Core.Model.Processes
{
    using System.Runtime.Serialization;

    using DalsaTix.Core.Model;

    [DataContract]
    public class ProcessAdditionalSettings
    {
        #region Constructors

        public ProcessAdditionalSettings()
        {
            this.Initialize();
        }

        #endregion Constructors

        #region Public properties

        [DataMember]
        public BusinessProcessSettings BusinessProcessSettings { get; set; }

        [DataMember]
        public string CategoryId { get; set; }

        #endregion Public properties

        #region Private methods

        /// <summary>
        /// Both the constructor and OnDeserializing call this, so BusinessProcessSettings exists
        /// after construction and remains a fresh instance when a payload omits it; CategoryId is
        /// left null.
        /// </summary>
        private void Initialize()
        {
            this.BusinessProcessSettings = new BusinessProcessSettings();
        }

        #endregion Private methods

        #region item serialization methods

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        #endregion item serialization methods
    }
}
