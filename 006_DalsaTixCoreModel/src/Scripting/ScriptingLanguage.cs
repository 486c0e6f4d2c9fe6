/*
 * Serializable description of a scripting language: its identity plus two script texts, one for
 * data exchange and one template. No logic runs here. The empty Initialize is invoked by the
 * constructor and before deserialization, so Identity and both strings start null.
 */
#region using

using System.Runtime.Serialization;
using System.Security.Cryptography.X509Certificates;
using System.ServiceModel;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Properties;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.States;
using DalsaTix.Core.Model.Rules;

#endregion

namespace DalsaTix.Core.Model.Scripting
{
    [DataContract]
    public class ScriptingLanguage
    {
        #region public functions

        public ScriptingLanguage()
        {
            Initialize();
        }

        #endregion

        #region properties

        /// <summary>
        /// Initialize does not create it, so it reads as null until one is assigned.
        /// </summary>
        [DataMember]
        public ScriptingLanguageIdentity Identity { get; set; }

        [DataMember]
        public string DataExchangeScript { get; set; }

        [DataMember]
        public string TemplateScript { get; set; }


        #endregion

        #region private functions

        private void Initialize()
        {
        }

        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }
}
