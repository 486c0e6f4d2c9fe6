/*
 * Exposes export connector administration as a service: listing, adding, updating and deleting
 * installed connectors, importing and exporting their configuration, and reading or saving the
 * connector mappings per process and document type. Each public operation validates the session,
 * delegates to ExportConnectorReader or ExportConnectorWriter, and rewraps any exception through
 * ExceptionHandler.ProcessExceptionAsFault. The deployment-property pair is the involved part.
 * GetProcessDeploymentProperties flattens each mapping's serialized release setup (links, custom
 * properties, fixed setup fields) into ConnectorDeploymentProperty rows and decrypts their values.
 * SaveExportConnectorMappings2 takes such rows back, re-encrypts flagged values, writes them into
 * each mapping's settings and saves the mappings. The two sides share the Salt constant, the
 * property names and the MergedLinksAdapter handling of split path links.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.ServiceModel.Activation;
using System.Text;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Capture.Export;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Services;
using DalsaTix.Core.Users;
using DalsaTix.Export.ReleaseSetupAdapter;

namespace DalsaTix.Core.Services
{
  using Exception = System.Exception;
  /// <summary>
  /// Lets the service run in a host that has ASP.NET compatibility mode switched on, without
  /// requiring that mode.
  /// </summary>
  [AspNetCompatibilityRequirements (RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
  public class ExportConnectorService : DalsaTix.Common.CustomAttributes.DefaultServiceBehavior, IExportConnectorService
  {
    /// <summary>
    /// Salt passed to PasswordEncryption both when decrypting values in
    /// GetProcessDeploymentProperties and when re-encrypting them in EncryptProperties. Both sides
    /// must use the same value or saved values can no longer be read back.
    /// </summary>
    private const string Salt = "74657374696e673F74657374696e673F";

    #region Public Methods

    public ExportConnectorSummaryCollection GetExportConnectors(string sessionId)
    {
      // Placeholder that is always replaced by the reader's result. When the call throws, the
      // fault propagates and this value is never returned.
      ExportConnectorSummaryCollection result = new ExportConnectorSummaryCollection();
      try
      {
        // Requires read permission on the SetupSystemSettings ACL; a failure is thrown and
        // converted to a fault below like any other exception.
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        result = new ExportConnectorReader().GetExportConnectors();
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
      return result;
    }

    public ExportConnector GetExportConnector(string sessionId, ExportConnectorIdentity exportConnectorIdentity)
    {
      ExportConnector result = new ExportConnector();
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        // The result may be null when no connector matches; IsConnectorInstalled and
        // AddExportConnector rely on that null to mean "not installed".
        result = new ExportConnectorReader().GetExportConnector(exportConnectorIdentity);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
      return result;
    }

    public void AddExportConnector(string sessionId, ExportConnector exportConnector)
    {
      ArgumentValidator.ValidateForNotNull("exportConnector", exportConnector);
      try
      {
        // Write operations in this class validate against the same ACL and permission pair as the
        // reads.
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);

        //Check if the ReleaseVersion is the same version in the DB
        //This is to detect if release component is updated, the specific export connector is reinstalled
        ExportConnectorIdentity exportConnectorId = new ExportConnectorIdentity();
        // The lookup uses only the name, so any installed connector with this name blocks the add,
        // whatever its id.
        exportConnectorId.Name = exportConnector.Identity.Name;
        ExportConnector installedConnector = new ExportConnectorReader().GetExportConnector(exportConnectorId);
        // Every branch under this check throws, so the writer call below is reached only when no
        // connector with this name is installed.
        if (installedConnector != null)
        {
          // The setup version is compared before the release version. If the incoming setup
          // version is higher, the error reports the setup versions even when the release versions
          // differ too.
          if (IsMajorVersion(installedConnector.SetupVersion, exportConnector.SetupVersion))
          {
            object[] args = new object[] { string.Concat("setupVersion ", installedConnector.SetupVersion), string.Concat("setupVersion ", exportConnector.SetupVersion) };
            throw ExceptionHandler.CreateUserException(ErrorCode.EXPORTCONNECTOR_INCOMPATIBLEVERSION, null, args);
          }
          else if (IsMajorVersion(installedConnector.ReleaseVersion, exportConnector.ReleaseVersion))
          {
            object[] args = new object[] { string.Concat("releaseVersion ", installedConnector.ReleaseVersion), string.Concat("releaseVersion ", exportConnector.ReleaseVersion) };
            throw ExceptionHandler.CreateUserException(ErrorCode.EXPORTCONNECTOR_INCOMPATIBLEVERSION, null, args);
          }
          // Versions equal to or lower than the installed ones, in both fields, are reported as a
          // duplicate entry instead of a version problem.
          throw ExceptionHandler.CreateUserException(ErrorCode.EXPORTCONNECTOR_DUPLICATE_ENTRY);
        }

        new ExportConnectorWriter().AddExportConnector(exportConnector);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    public void UpdateExportConnector(string sessionId, ExportConnector exportConnector)
    {
      ArgumentValidator.ValidateForNotNull("exportConnector", exportConnector);
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        new ExportConnectorWriter().UpdateExportConnector(exportConnector);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    public void DeleteExportConnector(string sessionId, ExportConnectorIdentity exportConnectorIdentity)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        new ExportConnectorWriter().DeleteExportConnector(exportConnectorIdentity);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    public string ExportConnectorConfiguration(string sessionId, ExportConnectorIdentity connector)
    {
      try
      {
        // Unlike the other operations here, this one checks the session only, with no ACL or
        // permission requirement.
        SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);
        return new ExportConnectorReader().ExportConnectorConfiguration(connector);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    public void ImportConnectorConfiguration(string sessionId, string xml, bool? overwrite)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        // The XML must deserialize to an ExportConnectorConfigurationCollection; parse errors
        // surface as faults through the catch below.
        ExportConnectorConfigurationCollection exportConnectorConfigurations = XmlConverter.ConvertFromXml<ExportConnectorConfigurationCollection>(xml);
        // The nullable overwrite flag is passed unchanged; how a null value is treated is up to
        // the writer.
        new ExportConnectorWriter().ImportConnectorConfiguration(exportConnectorConfigurations, overwrite);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    public ConnectorDeploymentPropertyCollection GetProcessDeploymentProperties(string sessionId, ProcessIdentity processIdentity)
    {
      try
      {
        ArgumentValidator.ValidateForNotNull("processIdentity", processIdentity);
        // Only the session is checked here, but the nested calls below go through the public
        // methods. Each of those re-validates with the SetupSystemSettings read requirement.
        SessionValidator.Validate(ref sessionId, false, AclType.None, PermissionType.None);

        ConnectorDeploymentPropertyCollection keywordSubstitutions = new ConnectorDeploymentPropertyCollection();
        // Walks process, then document type, then each connector mapping of that document type. It
        // produces one group of properties per mapping, in that order.
        // GetDeploymentPropertiesForMapping depends on this grouping when the rows come back for
        // saving.
        DocumentTypeIdentityCollection docTypeIdentityCollection = GetExportConnectorDocTypeMappings(sessionId, processIdentity);

        foreach (DocumentTypeIdentity docTypeIdentity in docTypeIdentityCollection)
        {
          ExportConnectorMappingCollection exportConnectorMappings = GetExportConnectorMappings(sessionId, docTypeIdentity, processIdentity);

          foreach (ExportConnectorMapping exportConnectorMapping in exportConnectorMappings)
          {
            ExportConnector exportConnector = GetExportConnector(sessionId, exportConnectorMapping.ConnectorIdentity);

            // Names of links and custom properties the connector allows to be substituted at
            // deployment.
            StringCollection substitutions = GetConnectorSubstitutions(exportConnector);

            ReleaseSetupDataAdapter setupDataAdapter = new ReleaseSetupDataAdapter();
            // Parses the mapping's serialized release setup so its links, custom properties and
            // fixed fields can be read.
            setupDataAdapter.DeserializeSettings(exportConnectorMapping.Settings);

            // Shared identity fields copied into every property produced for this mapping. The
            // connector name comes from the setup data, not from the connector record.
            ConnectorDeploymentProperty template = new ConnectorDeploymentProperty()
            {
              ProcessId = processIdentity.Id,
              ProcessName = processIdentity.Name,
              DocumentTypeId = docTypeIdentity.Id,
              DocumentTypeName = docTypeIdentity.Name,
              ConnectorId = exportConnector.Identity.Id,
              ConnectorType = exportConnector.Identity.DisplayName,
              ConnectorName = setupDataAdapter.Name
            };

            ConnectorDeploymentPropertyCollection mappingSubstitutions = new ConnectorDeploymentPropertyCollection();
            // Within a group, properties are added in this fixed order: links, then custom
            // properties, then fixed setup fields.
            mappingSubstitutions.AddRange(GetDeploymentPropertiesFromLinks(substitutions, setupDataAdapter.Links, template));
            mappingSubstitutions.AddRange(GetDeploymentPropertiesFromCustomProperties(substitutions, setupDataAdapter.CustomProperties, template));
            mappingSubstitutions.AddRange(GetDeploymentPropertiesFromSetupData(setupDataAdapter, template));

            // May be null; the second decryption step below is skipped in that case.
            AscentDataCryptoAdapter dataCryptoAdapter = AscentDataCryptoAdapter.GetDataCryptoAdapter(setupDataAdapter);
            foreach (ConnectorDeploymentProperty keywordSubstitution in mappingSubstitutions)
            {
              try
              {
                // First pass: tries to decrypt with the shared Salt and the global security key.
                // On success, Encrypted2 is set so EncryptProperties re-encrypts the value the
                // same way on save.
                if (!string.IsNullOrEmpty(keywordSubstitution.Value))
                {
                  keywordSubstitution.Value = PasswordEncryption.Decrypt(keywordSubstitution.Value, Salt, GlobalSettings.SecurityKey);
                  keywordSubstitution.Encrypted2 = true;
                }
              }
              catch (FormatException)
              {
              }
              catch (System.Security.Cryptography.CryptographicException)
              {
              }
              catch (Org.BouncyCastle.Crypto.InvalidCipherTextException)
              {
              }
              catch (ArgumentException)
              {
              }
              catch (UserException ex)
              {
                // Only the key-length UserException is swallowed; any other UserException is
                // rethrown and ends the whole call as a fault.
                if (ex.ErrorCode != ErrorCode.EXPORTCONNECTOR_ENCRYPTIONKEYLENGTH_ERROR)
                {
                  throw;
                }
              }

              // Second pass, run on whatever the first pass left, decrypted or not. On success the
              // Encrypted flag is set, and EncryptProperties uses the adapter for the value on
              // save.
              if (dataCryptoAdapter != null)
              {
                try
                {
                  keywordSubstitution.Value = dataCryptoAdapter.Decrypt(keywordSubstitution.Value);
                  keywordSubstitution.Encrypted = true;
                }
                catch (FormatException)
                {
                }
                catch (System.Security.Cryptography.CryptographicException)
                {
                }
              }
            }
            keywordSubstitutions.AddRange(mappingSubstitutions);
          }
        }

        // Drops empty values, except "Default Password" rows, which are kept even when empty.
        // GetDeploymentPropertiesFromSetupData adds that row whenever a user name is set.
        keywordSubstitutions.RemoveAll(x => (string.IsNullOrEmpty(x.Value) && !x.Property.Equals("Default Password", StringComparison.OrdinalIgnoreCase)));

        return keywordSubstitutions;
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    public DocumentTypeIdentityCollection GetExportConnectorDocTypeMappings(string sessionId, ProcessIdentity processIdentity)
    {
      DocumentTypeIdentityCollection result = new DocumentTypeIdentityCollection();
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        // Returns the document types of the process that have connector mappings;
        // GetProcessDeploymentProperties iterates these.
        result = new ExportConnectorReader().GetExportConnectorDocTypeMappings(processIdentity);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
      return result;
    }

    public ExportConnectorMappingCollection GetExportConnectorMappings(string sessionId, DocumentTypeIdentity documentTypeIdentity, ProcessIdentity processIdentity)
    {
      ExportConnectorMappingCollection result = new ExportConnectorMappingCollection();
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        result = new ExportConnectorReader().GetExportConnectorMappings(documentTypeIdentity, processIdentity);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
      return result;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage ("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "OK")]
    public ExportConnectorSettings GetExportConnectorSettings (string sessionId, DocumentTypeIdentity documentTypeIdentity, ProcessIdentity processIdentity)
    {
      ExportConnectorSettings result = new ExportConnectorSettings();
      ExportConnectorMappingCollection connectorMapping = new ExportConnectorMappingCollection();
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        // The mapping list is attached to the result after the try block, whether or not the
        // document id was fetched.
        connectorMapping = new ExportConnectorReader().GetExportConnectorMappings(documentTypeIdentity, processIdentity);
        // The current export document id is looked up only when at least one mapping exists;
        // otherwise that field keeps its default.
        if ((connectorMapping != null) && (connectorMapping.Count > 0))
        {
          //get the current export doc id stored from the KIC Export workerhost
          ServerWriter serverWrite = new ServerWriter();
          result.CurrentExportDocumentId = serverWrite.RetrieveCurrentExportDocumentId();
          Logger.LogMessage("Export Worker Host Instance - Retrieving Document ID: " + result.CurrentExportDocumentId.ToString (), LogCategory.Trace);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
      result.ExportConnectorMappings = connectorMapping;
      return result;
    }

    public void SaveExportConnectorMappings(string sessionId, ExportConnectorDocTypeMappingCollection mappingCollection, ProcessIdentity processIdentity)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        // Passes no rollback mappings, unlike the per-process path used by
        // SaveExportConnectorMappings2.
        new ExportConnectorWriter().SaveExportConnectorMappings(mappingCollection, processIdentity, null);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    /// <summary>
    /// warningMessages is by ref because it may be created inside the loop when it arrives as null.
    /// The optional rollback collection is handed to the writer for every process.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification="ok")]
    public void SaveExportConnectorMappings2(string sessionId, ExportConnectorProcessMappingCollection exportConnectorProcessMappings, ConnectorDeploymentPropertyCollection connectorDeploymentProperties, bool isImport, ref StringCollection warningMessages, ExportConnectorMappingCollection rollbackExportConnectorMappings = null)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        ArgumentValidator.ValidateForNotNull("exportConnectorProcessMappings", exportConnectorProcessMappings);
        ArgumentValidator.ValidateForNotNull("connectorDeploymentProperties", connectorDeploymentProperties);

        // Processes are saved one after another. A failure stops the loop, and processes saved
        // before it are not undone here.
        foreach (ExportConnectorProcessMapping exportConnectorProcessMapping in exportConnectorProcessMappings)
        {
          SaveExportConnectorMappingsForProcess(sessionId, exportConnectorProcessMapping, connectorDeploymentProperties, isImport, ref warningMessages, rollbackExportConnectorMappings);
        }
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    public ExportConnectorMappingCollection GetExportConnectorMappings2(string sessionId, ExportConnectorIdentity exportConnectorIdentity)
    {
      ExportConnectorMappingCollection result = new ExportConnectorMappingCollection();
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        // Looks up mappings by connector rather than by process and document type.
        result = new ExportConnectorReader().GetExportConnectorMappings(exportConnectorIdentity);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
      return result;
    }

    /// <summary>
    /// For one process, checks each connector mapping in each document type and rewrites its
    /// serialized settings from the deployment properties. It then saves all document mappings of
    /// the process in one writer call.
    /// </summary>
    private void SaveExportConnectorMappingsForProcess(string sessionId, ExportConnectorProcessMapping exportConnectorProcessMapping, ConnectorDeploymentPropertyCollection connectorDeploymentProperties, bool isImport, ref StringCollection warningMessages, ExportConnectorMappingCollection rollbackExportConnectorMappings = null)
    {
      try
      {
        SessionValidator.Validate(ref sessionId, false, AclType.SetupSystemSettings, PermissionType.Read);
        ArgumentValidator.ValidateForNotNull("exportConnectorProcessMapping", exportConnectorProcessMapping);
        ArgumentValidator.ValidateForNotNull("connectorDeploymentProperties", connectorDeploymentProperties);

        ExportConnectorDocTypeMappingCollection mappingCollection = exportConnectorProcessMapping.DocumentMappings;
        ProcessIdentity processIdentity = exportConnectorProcessMapping.ProcessIdentity;

        foreach (ExportConnectorDocTypeMapping docTypeMapping in mappingCollection)
        {
          string processId = processIdentity.Id;
          string documentTypeId = docTypeMapping.DocumentTypeIdentity.Id;


          // Collected here and removed after the loop, so the mapping list is not modified while
          // it is being enumerated.
          ExportConnectorMappingCollection invalidConnectors = new ExportConnectorMappingCollection();
          // Counts how often each connector id has been seen in this document type: the first
          // mapping gets 0, the second 1, and so on. The count picks that mapping's group of
          // deployment properties.
          Hashtable connectorCountDictionary = new Hashtable();

          foreach (ExportConnectorMapping connectorMapping in docTypeMapping.ConnectorMappings)
          {
            ExportConnectorIdentity connectorIdentity = connectorMapping.ConnectorIdentity;
            // A connector counts as installed when a lookup by name and last-modified date finds a
            // record.
            if (!IsConnectorInstalled(sessionId, connectorIdentity))
            {              
              string connectorName = connectorIdentity.Name;
              string message = ErrorStrings.GetErrorString(ErrorCode.EXPORTCONNECTOR_NOTINSTALLED, connectorName);
              // In import mode a missing connector becomes a warning and its mapping is dropped.
              // Otherwise the first missing connector aborts the save with a UserException.
              if (isImport)
              {
                // The warning list is created only when the first warning is needed, so callers
                // may pass null.
                if (warningMessages == null)
                {
                  warningMessages = new StringCollection();
                }
                // Duplicate warnings are suppressed, so a connector missing in several mappings is
                // reported once.
                if (!warningMessages.Contains(message))
                {
                  warningMessages.Add(message);
                }
              }
              else
              {
                throw new UserException(message);
              }
              invalidConnectors.Add(connectorMapping);
            }
            else
            {
              // Must run before connectorId is read on the next line: it may replace the mapping's
              // connector id with the installed one and repoint matching deployment properties.
              // The filters below would otherwise match nothing.
              UpdateDeploymentPropertiesConnectorId(sessionId, connectorIdentity, connectorDeploymentProperties);
              string connectorId = connectorMapping.ConnectorIdentity.Id;
              short connectorOrderCount = 0;
              if (connectorCountDictionary.ContainsKey(connectorId))
              {
                // The Hashtable stores a boxed short, so unboxing with a short cast matches the
                // type added below.
                connectorOrderCount = (short)connectorCountDictionary[connectorId];
                connectorOrderCount++;
                connectorCountDictionary[connectorId] = connectorOrderCount;
              }
              else
              {
                connectorCountDictionary.Add(connectorId, connectorOrderCount);
              }

              string xmlString = connectorMapping.Settings;

              ReleaseSetupDataAdapter setupDataAdapter = new ReleaseSetupDataAdapter();
              setupDataAdapter.DeserializeSettings(xmlString);
              
              ConnectorDeploymentPropertyCollection mappingConnectorDeploymentProperties = GetDeploymentPropertiesForMapping(connectorDeploymentProperties, processId, documentTypeId, connectorId, connectorOrderCount);
              // Encryption runs before the setters, so the values written into the setup data are
              // already encrypted where the flags require it.
              EncryptProperties(ref setupDataAdapter, mappingConnectorDeploymentProperties, processId, documentTypeId, connectorId);
              SetDeploymentPropertiesToCustomProperties(ref setupDataAdapter, mappingConnectorDeploymentProperties, processId, documentTypeId, connectorId);
              SetDeploymentPropertiesToLinks(ref setupDataAdapter, mappingConnectorDeploymentProperties, processId, documentTypeId, connectorId);
              SetDeploymentPropertiesToSetupData(ref setupDataAdapter, mappingConnectorDeploymentProperties, processId, documentTypeId, connectorId);

              // Replaces the mapping's settings in place. mappingCollection now carries the
              // updated settings to the writer call after the loop.
              string newSettings = setupDataAdapter.SerializeSettings();
              connectorMapping.Settings = newSettings;
            }
          }

          foreach (ExportConnectorMapping invalidConnector in invalidConnectors)
          {
            docTypeMapping.ConnectorMappings.Remove(invalidConnector);
          }
        }        

        // Saves every document mapping of the process at once, after the missing-connector
        // mappings have been removed.
        new ExportConnectorWriter().SaveExportConnectorMappings(mappingCollection, processIdentity, rollbackExportConnectorMappings);
      }
      catch (Exception e)
      {
        throw ExceptionHandler.ProcessExceptionAsFault(e);
      }
    }

    #endregion // Public Methods

    #region Private Methods

    /// <summary>
    /// Selects the rows for the n-th mapping of one connector in one document type. The first
    /// matching property name marks the start of each group. Example: matching rows A,B,A,B with
    /// connectorOrder 1: A gives count 0, B stays 0, the second A gives 1 and is taken, and B is
    /// taken too.
    /// </summary>
    private ConnectorDeploymentPropertyCollection GetDeploymentPropertiesForMapping(ConnectorDeploymentPropertyCollection connectorDeploymentProperties, string processId, string documentTypeId, string connectorId, short connectorOrder)
    {
      ConnectorDeploymentPropertyCollection deploymentPropertiesForMapping = new ConnectorDeploymentPropertyCollection();
      // Starts at -1 so the first matching row raises the count to 0, which is the order given to
      // a connector's first mapping.
      int orderCount = -1;
      string prevProperty = null;
      foreach (ConnectorDeploymentProperty deploymentProperty in connectorDeploymentProperties)
      {
        if (connectorId.Equals(deploymentProperty.ConnectorId, StringComparison.OrdinalIgnoreCase) && 
          documentTypeId.Equals(deploymentProperty.DocumentTypeId, StringComparison.OrdinalIgnoreCase) && 
          processId.Equals(deploymentProperty.ProcessId, StringComparison.OrdinalIgnoreCase))
        {
          string currProperty = deploymentProperty.Property;
          // The first matching property name becomes the marker that starts each later group.
          if (prevProperty == null)
          {
            prevProperty = currProperty;
          }
          if (currProperty.Equals(prevProperty, StringComparison.OrdinalIgnoreCase))
          {
            orderCount++;
          }
          if (orderCount == connectorOrder)
          {
            deploymentPropertiesForMapping.Add(deploymentProperty);
          }
        }
      }
      return deploymentPropertiesForMapping;
    }

    /// <summary>
    /// Re-applies the encryption recorded by the flags from GetProcessDeploymentProperties.
    /// Encrypted takes precedence and uses the connector's crypto adapter; otherwise Encrypted2
    /// uses PasswordEncryption with the shared Salt. Rows with neither flag stay plain text.
    /// </summary>
    private void EncryptProperties(ref ReleaseSetupDataAdapter setupDataAdapter, ConnectorDeploymentPropertyCollection connectorDeploymentProperties, string processId, string documentTypeId, string connectorId)
    {
      AscentDataCryptoAdapter dataCryptoAdapter = AscentDataCryptoAdapter.GetDataCryptoAdapter(setupDataAdapter);
      foreach (ConnectorDeploymentProperty deploymentProperty in connectorDeploymentProperties)
      {
        if (connectorId.Equals(deploymentProperty.ConnectorId, StringComparison.OrdinalIgnoreCase) &&
          documentTypeId.Equals(deploymentProperty.DocumentTypeId, StringComparison.OrdinalIgnoreCase) &&
          processId.Equals(deploymentProperty.ProcessId, StringComparison.OrdinalIgnoreCase))
        {
          if (deploymentProperty.Encrypted)
          {
            // This branch calls the adapter directly and does not check for null the way the read
            // side does.
            deploymentProperty.Value = dataCryptoAdapter.Encrypt(deploymentProperty.Value);
          }
          else if (deploymentProperty.Encrypted2)
          {
            string secKey = GlobalSettings.SecurityKey;
            deploymentProperty.Value = PasswordEncryption.Encrypt(deploymentProperty.Value, Salt, secKey);
          }
        }
      }
    }

    /// <summary>
    /// Looks the connector up by name and last-modified date only, ignoring the id carried by the
    /// mapping.
    /// </summary>
    private bool IsConnectorInstalled (string sessionId, ExportConnectorIdentity connectorIdentity)
    {
      ExportConnectorIdentity exportConnectorId = new ExportConnectorIdentity();
      exportConnectorId.LastModifiedDate = connectorIdentity.LastModifiedDate;
      exportConnectorId.Name = connectorIdentity.Name;
      if (GetExportConnector(sessionId, exportConnectorId) == null)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Reconciles a mapping's connector id with the installed connector found by name and
    /// last-modified date. Every deployment property that used the old id is rewritten to the new
    /// one, so later filtering by id still finds them.
    /// </summary>
    private void UpdateDeploymentPropertiesConnectorId (string sessionId, ExportConnectorIdentity connectorIdentity, ConnectorDeploymentPropertyCollection connectorDeploymentProperties)
    {
      ExportConnectorIdentity exportConnectorId = new ExportConnectorIdentity();
      exportConnectorId.LastModifiedDate = connectorIdentity.LastModifiedDate;
      exportConnectorId.Name = connectorIdentity.Name;
      ExportConnector exportConnector = GetExportConnector(sessionId, exportConnectorId);
      string oldConnectorId = connectorIdentity.Id;
      string newConnectorId = exportConnector.Identity.Id;
      if (!string.IsNullOrEmpty(newConnectorId))
      {
        connectorIdentity.Id = newConnectorId;
      }
      else
      {
        // If the installed record has no id, a new GUID is generated and used for both the mapping
        // and its properties.
        connectorIdentity.Id = Guid.NewGuid().ToString();
        newConnectorId = connectorIdentity.Id;
      }
      foreach (ConnectorDeploymentProperty deploymentProperty in connectorDeploymentProperties)
      {
        // The match is case-insensitive and applies across all processes and document types in the
        // collection.
        if (oldConnectorId.Equals(deploymentProperty.ConnectorId, StringComparison.OrdinalIgnoreCase))
        {
          deploymentProperty.ConnectorId = newConnectorId;
        }
      }
    }

    private bool IsMajorVersion (string oldVersion, string newVersion)
    {
      AppendZeros(ref oldVersion);
      AppendZeros(ref newVersion);
      string[] oldVersions = oldVersion.Split('.');
      string[] newVersions = newVersion.Split('.');
      // Only as many components as the shorter string has are compared; an extra trailing
      // component in the longer one is ignored.
      for (int i = 0; i < Math.Min(oldVersions.Length, newVersions.Length); i++)
      {
        // Each component must parse as an invariant-culture integer, or int.Parse throws.
        int oldPart = int.Parse(oldVersions[i], CultureInfo.InvariantCulture);
        int newPart = int.Parse(newVersions[i], CultureInfo.InvariantCulture);
        if (oldPart < newPart)
        {
          return true;
        }
        if (oldPart > newPart)
        {
          return false;
        }
      }
      return false;
    }

    private void AppendZeros(ref string source)
    {
      if (source.Length != 7 && source.Length < 7)
      {
        string append = ".0";
        source = source + append;
        AppendZeros(ref source);
      }
    }

    private StringCollection GetConnectorSubstitutions(ExportConnector exportConnector)
    {
      StringCollection properties = new StringCollection();
      // A missing connector or missing substitution data yields only the default entry added
      // below.
      if (exportConnector != null && exportConnector.CustomDataSubstitution != null)
      {
        IList<string>[] propertyCollections = {
          exportConnector.CustomDataSubstitution.DataProperties, exportConnector.CustomDataSubstitution.PathProperties
        };

        foreach (IList<string> propertyCollection in propertyCollections)
        {
          if (propertyCollection != null)
          {
            properties.AddRange(propertyCollection);
          }
        }
      }
      // "Default Storage Folder" is always present, so it is offered for substitution even for
      // connectors with no substitution data.
      properties.AddUniqueString("Default Storage Folder");
      return properties;
    }

    private ConnectorDeploymentPropertyCollection GetDeploymentPropertiesFromLinks(StringCollection substitutions, ILinksAdapter links, ConnectorDeploymentProperty propertyTemplate)
    {
      ArgumentValidator.ValidateForNotNull("substitutions", substitutions);
      ArgumentValidator.ValidateForNotNull("links", links);
      ArgumentValidator.ValidateForNotNull("propertyTemplate", propertyTemplate);

      ConnectorDeploymentPropertyCollection deploymentProperties = new ConnectorDeploymentPropertyCollection();
      // Wraps the links so that split path links appear as one entry with a null source type. The
      // null-source test below therefore always includes them.
      links = new MergedLinksAdapter(links);
      for (int i = 0; i < links.Count; i++)
      {
        object index = i;
        ILinkAdapter link = links.Item(ref index);
        // A link is exposed when its source type is null or its destination is a substitutable
        // name.
        if (link.SourceType == (short)DorvolinLinkSourceType.dorvolinLinkSourceNull ||
          substitutions.Contains(link.Destination))
        {
          deploymentProperties.Add(new ConnectorDeploymentProperty(propertyTemplate)
          {
            Property = link.Destination,
            Value = link.Source
          });
        }
      }

      return deploymentProperties;
    }

    private const string DisplayFormatDocumentField = "{{@{0}}}";
    private const string DisplayFormatBatchField = "{{${0}}}";
    private const string DisplayFormatKCValue = "{{{0}}}";

    /// <summary>
    /// This class merges tsv links into a single entry in the collection.
    /// 
    /// The tsv adapter can't deserialize these links properly because they aren't valid XML.  In addition,
    /// each command type has a different name for the source element.
    /// </summary>
    private class MergedLinksAdapter : LinksAdapter
    {
      /// <summary>
      /// Maps each base destination to its parts in order; Unmerge uses it to restore the original
      /// split links.
      /// </summary>
      private Dictionary<string, ILinkAdapter[]> mergedLinks;
      /// <summary>
      /// Matches destinations of the form "Name#part#count", for example "Folder#2#3" for part 2 of
      /// 3. Both numbers must be 1 or more, with no leading zero.
      /// </summary>
      private static readonly System.Text.RegularExpressions.Regex SeparatedPathLinksRegex = new System.Text.RegularExpressions.Regex("^(.+)#([1-9]\\d*)#([1-9]\\d*)$");

      public MergedLinksAdapter(ILinksAdapter links)
      {
        mergedLinks = new Dictionary<string, ILinkAdapter[]>();
        for (int i = 0; i < links.Count; i++)
        {
          object index = i;
          ILinkAdapter link = links.Item(ref index);
          System.Text.RegularExpressions.Match match = SeparatedPathLinksRegex.Match(link.Destination);
          if (match.Success)
          {
            string destination = match.Groups[1].Value;
            int subordinate = int.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
            int index2 = int.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);
            if (!mergedLinks.ContainsKey(destination))
            {
              // The array size comes from the count in the first part seen for this destination.
              mergedLinks.Add(destination, new ILinkAdapter[index2]);
            }
            // Parts are stored by their 1-based part number, so their order in the source
            // collection does not matter.
            mergedLinks[destination][subordinate - 1] = link;
          }
          else
          {
            Add(link.Source, link.SourceType, link.Destination);
          }
        }

        foreach (KeyValuePair<string, ILinkAdapter[]> mergedLink in mergedLinks)
        {
          // Merged entries are added after all ordinary links, each with the joined display path
          // as its source and the base name as its destination.
          Add(BuildPath(mergedLink.Value), (short)DorvolinLinkSourceType.dorvolinLinkSourceNull, mergedLink.Key);
        }

      }

      /// <summary>
      /// Turns edited merged entries back into the link list format. If a merged entry's source
      /// still equals the path rebuilt from its parts, the original parts are emitted unchanged. If
      /// it was edited, the new source is emitted as a single part with the destination suffix
      /// "#1#1".
      /// </summary>
      public ILinksAdapter Unmerge()
      {
        try
        {
          ILinksAdapter links = new LinksAdapter();
          foreach (ILinkAdapter link in Links)
          {
            if (mergedLinks.ContainsKey(link.Destination))
            {
              ILinkAdapter[] subLinks = mergedLinks[link.Destination];
              // The comparison ignores case, so a substitution that changes only letter case keeps
              // the original parts.
              if (BuildPath(subLinks).Equals(link.Source, StringComparison.OrdinalIgnoreCase))
              {
                foreach (ILinkAdapter subLink in subLinks)
                {
                  links.Add(subLink.Source, subLink.SourceType, subLink.Destination);
                }
              }
              else
              {
                links.Add(link.Source, link.SourceType, link.Destination + "#1#1");
              }
            }
            else
            {
              links.Add(link.Source, link.SourceType, link.Destination);
            }
          }
          return links;
        }
        catch (Exception e)
        {
          throw ExceptionHandler.ProcessExceptionAsFault(e);
        }
      }

      /// <summary>
      /// Joins the parts' display texts with single backslashes and trims the trailing one. For a
      /// batch field "B" followed by "Out\", the result is "{$B}\Out".
      /// </summary>
      private static string BuildPath(ILinkAdapter[] links)
      {
        StringBuilder path = new StringBuilder();
        foreach (ILinkAdapter link in links)
        {
          string source = GetDisplayedText(link);
          path.Append(source);
          // A part that already ends in a backslash gets no second separator.
          if (!source.EndsWith("\\", StringComparison.Ordinal))
          {
            path.Append("\\");
          }
        }
        return path.ToString().TrimEnd('\\');
      }

      private static string GetDisplayedText(ILinkAdapter link)
      {
        switch ((DorvolinLinkSourceType)link.SourceType)
        {
          case DorvolinLinkSourceType.dorvolinLinkSourceBatchField:
            return string.Format(CultureInfo.InvariantCulture, DisplayFormatBatchField, link.Source);

          case DorvolinLinkSourceType.dorvolinLinkSourceDocumentField:
            return string.Format(CultureInfo.InvariantCulture, DisplayFormatDocumentField, link.Source);

          case DorvolinLinkSourceType.dorvolinLinkSourceKCValue:
            return string.Format(CultureInfo.InvariantCulture, DisplayFormatKCValue, link.Source);

          default:
            return link.Source;
        }
      }
    }

    private void SetDeploymentPropertiesToLinks(ref ReleaseSetupDataAdapter setupDataAdapter, ConnectorDeploymentPropertyCollection connectorDeploymentProperties, string processId, string documentTypeId, string connectorId)
    {
      // Works on merged links so a deployment value for a split path replaces the whole joined
      // path; Unmerge then splits it back into stored form.
      MergedLinksAdapter mergedLinks = new MergedLinksAdapter(setupDataAdapter.Links);
      for (int i = 0; i < mergedLinks.Count; i++)
      {
        object index = i;
        ILinkAdapter link = mergedLinks.Item(ref index);
        string linkName = link.Destination;
        // A null lookup result means there is no deployment value for this link, and its current
        // source is kept.
        string linkValue = connectorDeploymentProperties.GetValue(linkName, processId, connectorId, documentTypeId);
        if (linkValue != null)
        {
          link.Source = linkValue;
        }
      }
      // Replaces the adapter's links with the unmerged list, which is serialized later by
      // SaveExportConnectorMappingsForProcess.
      setupDataAdapter.Links = mergedLinks.Unmerge();
    }

    private ConnectorDeploymentPropertyCollection GetDeploymentPropertiesFromCustomProperties(StringCollection substitutions, IPropertiesAdapter properties, ConnectorDeploymentProperty propertyTemplate)
    {
      ArgumentValidator.ValidateForNotNull("substitutions", substitutions);
      ArgumentValidator.ValidateForNotNull("properties", properties);
      ArgumentValidator.ValidateForNotNull("propertyTemplate", propertyTemplate);

      ConnectorDeploymentPropertyCollection deploymentProperties = new ConnectorDeploymentPropertyCollection();
      for (int i = 0; i < properties.Count; i++)
      {
        object index = i;
        IPropertyAdapter property = properties.Item(ref index);
        // Only custom properties named in the substitution list are exposed.
        if (substitutions.Contains(property.Name))
        {
          deploymentProperties.Add(new ConnectorDeploymentProperty(propertyTemplate)
          {
            Property = property.Name,
            Value = property.Value,
            Encrypted2 = property.Encrypted
          });
        }
      }

      return deploymentProperties;
    }

    private void SetDeploymentPropertiesToCustomProperties(ref ReleaseSetupDataAdapter setupDataAdapter, ConnectorDeploymentPropertyCollection connectorDeploymentProperties, string processId, string documentTypeId, string connectorId)
    {
      IPropertiesAdapter customProperties = setupDataAdapter.CustomProperties;
      for (int i = 0; i < customProperties.Count; i++)
      {
        object index = i;
        IPropertyAdapter customProperty = customProperties.Item(ref index);
        string customPropertyName = customProperty.Name;
        // As with links, a null result leaves the property's current value unchanged.
        string customPropertyValue = connectorDeploymentProperties.GetValue(customPropertyName, processId, connectorId, documentTypeId);
        if (customPropertyValue != null)
        {
          customProperty.Value = customPropertyValue;
        }
      }
    }


    private ConnectorDeploymentPropertyCollection GetDeploymentPropertiesFromSetupData(ReleaseSetupDataAdapter releaseSetupDataAdapter, ConnectorDeploymentProperty propertyTemplate)
    {
      ArgumentValidator.ValidateForNotNull("releaseSetupDataAdapter", releaseSetupDataAdapter);
      ArgumentValidator.ValidateForNotNull("propertyTemplate", propertyTemplate);

      ConnectorDeploymentPropertyCollection deploymentProperties = new ConnectorDeploymentPropertyCollection();

      // File path fields are exposed only for the text release script and the connection string
      // only for the database release script, matched by ProgID ignoring case.
      if ("TextRel.kfxreleasesetupscript".Equals(releaseSetupDataAdapter.ProgID, StringComparison.OrdinalIgnoreCase))
      {
        deploymentProperties.Add(new ConnectorDeploymentProperty(propertyTemplate)
        {
          Property = "Image File Path",
          Value = releaseSetupDataAdapter.ImageFilePath
        });
        deploymentProperties.Add(new ConnectorDeploymentProperty(propertyTemplate)
        {
          Property = "Text File Path",
          Value = releaseSetupDataAdapter.TextFilePath
        });
        deploymentProperties.Add(new ConnectorDeploymentProperty(propertyTemplate)
        {
          Property = "Galtarix PDF Path",
          Value = releaseSetupDataAdapter.GaltarixPDFPath
        });
      }
      else if ("DBRel.kfxreleasesetupscript".Equals(releaseSetupDataAdapter.ProgID, StringComparison.OrdinalIgnoreCase))
      {
        deploymentProperties.Add(new ConnectorDeploymentProperty(propertyTemplate)
        {
          Property = "Connection String",
          Value = releaseSetupDataAdapter.ConnectString
        });
      }

      // User name and password are exposed as a pair, and only when a user name is set.
      if (!string.IsNullOrEmpty(releaseSetupDataAdapter.UserName))
      {
        deploymentProperties.Add(new ConnectorDeploymentProperty(propertyTemplate)
        {
          Property = "Default User Name",
          Value = releaseSetupDataAdapter.UserName
        });
        deploymentProperties.Add(new ConnectorDeploymentProperty(propertyTemplate)
        {
          Property = "Default Password",
          Value = releaseSetupDataAdapter.Password
        });
      }

      return deploymentProperties;
    }

    /// <summary>
    /// Writes each of the six fixed fields whenever a value is found for it, whatever the adapter's
    /// ProgID. A field with no value keeps its current setting.
    /// </summary>
    private void SetDeploymentPropertiesToSetupData(ref ReleaseSetupDataAdapter setupDataAdapter, ConnectorDeploymentPropertyCollection connectorDeploymentProperties, string processId, string documentTypeId, string connectorId)
    {
      string value = connectorDeploymentProperties.GetValue("Galtarix PDF Path", processId, connectorId, documentTypeId);
      if (value != null)
      {
        setupDataAdapter.GaltarixPDFPath = value;
      }
      value = connectorDeploymentProperties.GetValue("Text File Path", processId, connectorId, documentTypeId);
      if (value != null)
      {
        setupDataAdapter.TextFilePath = value;
      }
      value = connectorDeploymentProperties.GetValue("Connection String", processId, connectorId, documentTypeId);
      if (value != null)
      {
        setupDataAdapter.ConnectString = value;
      }
      value = connectorDeploymentProperties.GetValue("Image File Path", processId, connectorId, documentTypeId);
      if (value != null)
      {
        setupDataAdapter.ImageFilePath = value;
      }
      value = connectorDeploymentProperties.GetValue("Default User Name", processId, connectorId, documentTypeId);
      if (value != null)
      {
        setupDataAdapter.UserName = value;
      }

      // Any non-null value replaces the password, including an empty one; such empty rows survive
      // the filter in GetProcessDeploymentProperties.
      value = connectorDeploymentProperties.GetValue("Default Password", processId, connectorId, documentTypeId);
      if (value != null)
      {
        setupDataAdapter.Password = value;
      }
    }

    #endregion Private Methods
  }
}
