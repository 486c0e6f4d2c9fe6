using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture.Export
{
    #region ExportConnectorConfigurationCollection

    /// <summary>
    /// This class is a collection of the <see cref="DalsaTix.Core.Model.Capture.Export.ExportConnectorConfiguration"/> object.
    /// </summary>
    [CollectionDataContract]
    public class ExportConnectorConfigurationCollection : BaseCollection<ExportConnectorConfiguration>
    {
        /// <summary>
        /// Constructs a new instance of ExportConnectorConfigurationCollection.
        /// </summary>
        public ExportConnectorConfigurationCollection()
        {
        }
    }

    #endregion ExportConnectorSettingsCollection
}
