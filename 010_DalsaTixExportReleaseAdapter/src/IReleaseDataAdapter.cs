/*
 * COM-visible contract for the data handed to a release step: batch and document identity, setup
 * data, the image, PDF and field value collections, name-keyed custom strings, and helpers that
 * work from secret names.
 */
using DalsaTix.Export.ReleaseSetupAdapter;

using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;

namespace DalsaTix.Export.ReleaseAdapter
{
    [Guid("00050001-BEF2-11CF-9EB0-00AA0017B76B")]
    [ComVisible(true)]
    public interface IReleaseDataAdapter
    {
        string ProgID { get; set; }

        bool Released { get; }

        // Processing setup
        IReleaseSetupDataAdapter SetupData { get; }

        // Count- and index-related
        int CurrentDocumentIndex { get; set; }

        int UniqueDocumentID { get; }

        // Batch-related properties
        string BatchName { get; set; }

        string BatchDescription { get; }

        // Images-related
        IImageFilesAdapter ImageFiles { get; }

        // Convert to PDFOriginals-related
        IPDFFilesAdapter GaltarixPDFFiles { get; }

        // Field values
        IValuesAdapter Values { get; }
        /// <summary>
        /// Read half of a name-keyed string pair; set_DocumentCustomStorageString writes the value
        /// under the same Name.
        /// </summary>
        string get_DocumentCustomStorageString(string Name);

        void set_DocumentCustomStorageString(string Name, string pVal);

        string decrypt(string inputString);
        /// <summary>
        /// Takes two secret names and returns a string array.
        /// </summary>
        string[] getCredentialsExternal(string usernameSecret, string passwordSecret);

        string getConnectionStringExternal(string connectionStringSecretName);
    }
}
