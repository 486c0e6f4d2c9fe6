#region Using

using System.Runtime.Serialization;
using System.Collections.Generic;
using System.ServiceModel;

#endregion

namespace DalsaTix.Core.Model.Assets
{
    #region DotNetAssemblyInfo

    /// <summary>
    /// Contains Assembly information.
    /// </summary>
    [DataContract]
    public class DotNetAssemblyInfo
    {

        /// <summary>
        /// Constructor used by framework during deserialization.
        /// </summary>
        public DotNetAssemblyInfo()
        {
            this.Assemblies = new AssetSummaryCollection();
        }

        /// <summary>
        /// List of assemblies.
        /// </summary>
        [DataMember]
        public AssetSummaryCollection Assemblies { get; set; }
    }

    #endregion
}
