using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Skins
{
    /// <summary>
    /// Used to contain the return data of Skin
    /// </summary>
    [DataContract]
    public class SkinPropertyData
    {
        #region constructor

        /// <summary>
        /// The parameterless constructor leaves both properties null; ProcessName and
        /// SkinPropertyDataEntity must be set before use.
        /// </summary>
        public SkinPropertyData() { }

        /// <summary>
        /// Both arguments are stored as given, with no null check, so a null passed here stays
        /// null.
        /// </summary>
        public SkinPropertyData(string processName, SkinPropertyDataEntity skinPropertyDataEntity)
        {
            ProcessName = processName;
            SkinPropertyDataEntity = skinPropertyDataEntity;
        }
        #endregion


        #region properties

        /// <summary>
        /// Gets or Sets ProcessName
        /// </summary>
        [DataMember]
        public string ProcessName { get; set; }

        /// <summary>
        /// Gets or Sets SkinPropertyDataEntity
        /// </summary>
        [DataMember]
        public SkinPropertyDataEntity SkinPropertyDataEntity { get; set; }

        #endregion
    }
}
