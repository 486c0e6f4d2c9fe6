/*
 * Identifies a scripting language by its ProgId string, which is its only data member. ToString
 * formats that id with the invariant culture. The empty Initialize runs on construction and before
 * deserialization, so ProgId starts null.
 */
#region using

using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Milestones;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Server;
using Agility.Common.Validation;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model.Compare;
using DalsaTix.Core.Model.Reports;
using System.Globalization;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Enumerations;
using Galtarix.CEBPM.DataLayer;

#endregion

namespace DalsaTix.Core.Model.Scripting
{
    [DataContract]
    public class ScriptingLanguageIdentity
    {
        #region constructors and destructors

        public ScriptingLanguageIdentity()
        {
            Initialize();
        }

        #endregion

        #region properties

        [DataMember]
        public string ProgId { get; set; }

        #endregion

        #region public overrides

        /// <summary>
        /// Example: ProgId ScriptA.Engine gives ProgId:ScriptA.Engine, and a null ProgId gives just
        /// ProgId: because string.Format writes a null argument as empty.
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "ProgId:{0}", ProgId);
        }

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
