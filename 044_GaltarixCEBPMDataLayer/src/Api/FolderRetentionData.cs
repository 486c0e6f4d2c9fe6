using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// The documents of one root folder that retention deletes.
    /// </summary>
    public class FolderRetentionData
    {
        public string RootFolderId { get; set; }

        public IEnumerable<string> DocumentIds { get; set; }
    }
}
