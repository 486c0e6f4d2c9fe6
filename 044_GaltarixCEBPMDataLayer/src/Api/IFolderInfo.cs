using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// Folder contains documents or subfolders.
    /// </summary>
    public interface IFolderInfo : IRepositoryObjectInfo, IExtendedDataInfo
    {
        /// <summary>
        /// Gets FolderType
        /// </summary>
        IFolderType FolderType { get; }
        /// <summary>
        /// Gets Level. Default field value
        /// </summary>
        int Level { get; }
        /// <summary>
        /// Gets Description. Default field value
        /// </summary>
        string Description { get; }
        /// <summary>
        /// Gets CreatedBy. Default field value
        /// </summary>
        string CreatedBy { get; }
        /// <summary>
        /// Gets Tag. Default field value
        /// </summary>
        int Tag { get; }
        /// <summary>
        /// Gets the custom text of the folder that can be used for naming purposes.
        /// </summary>
        string NamingCustomText { get; }
        /// <summary>
        /// Gets DocumentIds
        /// </summary>
        IReadOnlyCollection<string> DocumentIds { get; }
        /// <summary>
        /// Gets SubfolderIds
        /// </summary>
        IReadOnlyCollection<string> SubfolderIds { get; }

        /// <summary>
        /// Gets current folder activity variant validity states
        /// </summary>
        IDictionary<string, bool> ActivityVariantValidityStates { get; }

        /// <summary>
        /// Gets current folder activity variant verification states
        /// </summary>
        IDictionary<string, bool> ActivityVariantVerificationStates { get; }
    }
}
