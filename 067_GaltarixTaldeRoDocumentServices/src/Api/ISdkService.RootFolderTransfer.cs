using System;
using System.Collections.Generic;
using Galtarix.CEBPM.DataLayer.Api;

namespace Galtarix.TaldeRo.DocumentServices.Api
{
    public partial interface ISdkService
    {
        #region Root Folder Transfer

        /// <summary>
        /// Exports a whole root folder hierarchy as zipped data, taking the folder with the given
        /// lock id. Item2 lists the ids of the binaries the data refers to; they are not in the zip.
        /// </summary>
        Tuple<byte[], IEnumerable<string>> ExportCompleteRootFolder(string rootFolderId, string lockId);

        /// <summary>
        /// Imports a root folder hierarchy written by ExportCompleteRootFolder. The content of each
        /// referenced binary is asked from binaryRetriever by its exported id and stored anew.
        /// </summary>
        IRootFolder ImportCompleteRootFolder(byte[] zippedData, bool doNotAddNewTypesToProject, Func<string, byte[]> binaryRetriever, string lockId);

        #endregion
    }
}
