/*
 * Holds the settings for an online-learning action: the mode to use and a mapped item for the
 * document id. Initialize sets the mode to On and runs from both the constructor and the
 * data-contract deserialization hook, so the mode stays On when a serialized instance omits it.
 * DocumentId starts as null.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.XPath;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms.Controls;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Logging;

namespace DalsaTix.Core.Model.Forms.Events
{
    [DataContract]
    public class OnlineLearningActionSettings
    {
        public OnlineLearningActionSettings()
        {
            Initialize();
        }
 
        [DataMember]
        public OnlineLearningModeType OnlineLearningModeType { get; set; }

        [DataMember]
        public MappedItem DocumentId { get; set; }

        #region Private Methods

        private void Initialize()
        {
            OnlineLearningModeType = OnlineLearningModeType.On;
        }

        #endregion

        #region Serialization/Deserialization Methods

        /// <summary>
        /// The constructor does not run during data-contract deserialization, so this hook is what
        /// gives a deserialized instance its default mode.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
