/*
 * COM contract for a release setup record, which ties together the collection contracts in this
 * namespace. It combines writable settings with read-only batch class and document class details.
 * It exposes the collections through their interfaces and declares Apply plus string helpers for
 * encrypt, decrypt and external lookups.
 */
using System;
using System.Runtime.InteropServices;
using DalsaTix.Export.VariablesAdapter;


namespace DalsaTix.Export.ReleaseSetupAdapter
{
  [
  Guid("00040001-BEF2-11CF-9EB0-00AA0017B76B"),
  ComVisible(true)
  ]
  public interface IReleaseSetupDataAdapter
  {
    string ProgID { get; }
    string Name { get; set; }
    DateTime StartTime { get; set; }
    DateTime EndTime { get; set; }
    Int16 Priority { get; set; }
    Int32 ServicePackVersion { get; }
    string ImageFilePath { get; set; }
    Int32 ImageType { get; set; }
    Int32 StorageType { get; set; }
    string ConnectString { get; set; }
    string UserName { get; set; }
    string Password { get; set; }
    string TableName { get; set; }

    /// <summary>
    /// These members have only getters, so a COM client can read the batch class and document class
    /// details here but cannot change them through this interface.
    /// </summary>
    Int32 BatchClassID { get; }
    string BatchClassName { get; }
    string BatchClassDescription { get; }
    bool BatchClassSupportsNonImageFiles { get; }
    Int32 ExternalBatchClassID { get; }
    bool SkipFirstPage { get; set; }
    string RowSeparator { get; }
    bool ReleaseOriginalFileNames { get; }
    bool SupportOriginalFileNames { get; }
    Int32 DocClassID { get; }
    string DocClassName { get; }

    bool TextFileEnabled { get; }
    string TextFilePath { get; set; }



    bool GaltarixPDFDocClassEnabled { get; }
    string GaltarixPDFPath { get; set; }

    /// <summary>
    /// The collection references are read-only; clients change their contents through each
    /// collection's own Add and Remove methods instead of replacing the collection.
    /// </summary>
    IPropertiesAdapter CustomProperties { get; }
    ILinksAdapter Links { get; }
    IIndexFieldsAdapter IndexFields { get; }
    IBatchFieldsAdapter BatchFields { get; }
    IVariableInterfaceAdapter VariableInterface { get; }

    Boolean New { get; set; }

    void Apply();
    string encrypt(string inputString);
    string decrypt(string inputString);
    string[] getCredentialsExternal(string usernameSecret, string passwordSecret);
    string getConnectionStringExternal(string connectionStringSecretName);
  }
}
