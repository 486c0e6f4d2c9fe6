/*
 * Imports device profiles, devices and overridable device settings from a solution package. It
 * sends the exported device XML and the chosen settings to the device package service over a
 * service channel. A failure that the service reports is turned into per-item entries on the
 * import result. When solution rollback is allowed and a rollback log is present, the current
 * device package and overridable settings are captured before the import, so the log pairs the old
 * data with the new XML. The file also holds helpers that walk child packages recursively, copy
 * options between two option types, and read global and server variables out of a package stream.
 */
using DalsaTix.Common;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Roles;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Upgrade;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Upgrade;
using DalsaTix.Export;
using Galtarix.TaldeRo.Common;
using Galtarix.TaldeRo.Common.Interfaces.Device;
using Galtarix.TaldeRo.Common.Interfaces.Device.Services;
using Galtarix.TaldeRo.Common.Model.DeviceDataModels;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Security.Principal;
using System.Xml;

namespace DalsaTix.Core.Services
{
	using Exception = System.Exception;
	public partial class PackageService : DefaultServiceBehavior, IPackageService
	{
		#region Device Package Import

        /// <summary>
        /// Does nothing unless there is at least one device setting option, import data, and at
        /// least one exported device item. The rollback snapshot is taken first, then the save, and
        /// then any duplicates and errors from the save are added to
        /// spaPackageImportResult.DeviceSettings.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "OK")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "deviceXml", Justification = "OK")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "sessionId", Justification = "OK")]
        private void InternalImportDeviceProfiles(string sessionId, SpaExportedItemCollection exportedDeviceProfileSettings, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData)
        {
            ProcessImportItemValidationData validateData = new ProcessImportItemValidationData();
            if (importOptions != null && importOptions.DeviceSettings != null && importOptions.DeviceSettings.Count > 0 &&
                spaPackageImportExportData != null && exportedDeviceProfileSettings != null && exportedDeviceProfileSettings.Count > 0)
            {
                // Only the first exported item is read, and its XML is treated as the whole device
                // package sent to the service.
                string deviceXml = exportedDeviceProfileSettings[0].Xml;

                // This block must run before SaveDeviceOverridableSettings further down. If it ran
                // after, the snapshot would record the imported data instead of the state to roll
                // back to.
                if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                {
                    DeviceLog rollbackLog = new DeviceLog();

                    GetDevicePackageResponse getDevicePackageResponse = new GetDevicePackageResponse();
                    // All three include flags are true, so the snapshot covers devices, device
                    // profiles and device settings. The response object only serves as a holder
                    // for the returned XML.
                    getDevicePackageResponse.PackageData = GetDevicePackageData(sessionId, true, true, true);

                    DeviceOverridableSettingsCollection originalSettings = new DeviceOverridableSettingsCollection();
                    // The collection is attached to the log before it is filled, so the log keeps
                    // whatever PopulateDeviceOverridableSettings adds to it.
                    rollbackLog.OverridableSettings = originalSettings;
                    this.PopulateDeviceOverridableSettings(sessionId, rollbackLog.OverridableSettings);

                    // Runs before ModifiedItems.DeviceLogs is used at the end of this block.
                    spaPackageImportResult.RollbackLog.InitializeModifiedItems();

                    rollbackLog.OldPackageDataXml = getDevicePackageResponse.PackageData;
                    rollbackLog.NewPackageDataXml = deviceXml;
                    spaPackageImportResult.RollbackLog.ModifiedItems.DeviceLogs.Add(rollbackLog);
                }

                // The result is null when the service reported no error, and then both reporting
                // blocks below are skipped.
                validateData = SaveDeviceOverridableSettings(sessionId, importOptions, spaPackageImportResult, spaPackageImportExportData, deviceXml);

                if (spaPackageImportResult != null)
                {
                    // Duplicates are reported as warnings, not errors. Each entry is marked
                    // Duplicate and carries the VariableNameAlreadyExists message formatted with
                    // the item name.
                    if (validateData != null && validateData.DuplicateData != null && validateData.DuplicateData.Count > 0)
                    {
                        foreach (ProcessImportDuplicateItem duplicateData in validateData.DuplicateData)
                        {
                            SpaPackageItemImportError<DeviceOverridableSettings> sessionVariableImportError = new SpaPackageItemImportError<DeviceOverridableSettings>();

                            sessionVariableImportError.Duplicate = true;
                            sessionVariableImportError.Identity = new DeviceOverridableSettings();
                            sessionVariableImportError.Identity.Name = duplicateData.Name;
                            sessionVariableImportError.Warning = new ImportWarningsInfo();
                            sessionVariableImportError.Warning.ImportWarningType = ImportWarningType.VariableNameAlreadyExists;
                            sessionVariableImportError.Warning.Warnings = new StringCollection();
                            sessionVariableImportError.Warning.Warnings.Add(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.VariableNameAlreadyExists), duplicateData.Name));

                            spaPackageImportResult.DeviceSettings.Add(sessionVariableImportError);
                        }
                    }

                    // Each error detail becomes its own error entry that holds that detail's
                    // message and name.
                    if (validateData != null && validateData.ImportErrorDetailsCollection != null && validateData.ImportErrorDetailsCollection.Count > 0)
                    {
                        foreach (ImportErrorDetails data in validateData.ImportErrorDetailsCollection)
                        {
                            SpaPackageItemImportError<DeviceOverridableSettings> sessionVariableImportError = new SpaPackageItemImportError<DeviceOverridableSettings>();

                            sessionVariableImportError.Identity = new DeviceOverridableSettings();
                            sessionVariableImportError.Identity.Name = data.Name;
                            sessionVariableImportError.Error = new ImportErrorsInfo();
                            sessionVariableImportError.Error.Errors.Add(data.Error);

                            spaPackageImportResult.DeviceSettings.Add(sessionVariableImportError);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one service-side OverridableSetting for each import option, in the order given,
        /// and sends it with the package XML and the three overwrite flags in a single
        /// SetDevicePackage call. Returns null on success, or one error detail holding the
        /// service's message. Exceptions from the call are not caught here, unlike in
        /// GetDevicePackageData. The channel factory is disposed when the using block ends.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "spaPackageImportExportData", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", MessageId = "spaPackageImportResult", Justification = "Required")]
        private ProcessImportItemValidationData SaveDeviceOverridableSettings(string sessionId, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, string packageData)
        {
            ProcessImportItemValidationData validateData = null;
            using (CoreServiceChannelFactory<IDevicePackageService> service = CoreServicesCommunicator.CreateDevicePackageServiceChannelFactory())
            {
                IDevicePackageService channel = service.CreateChannel();
                SetDevicePackageRequest setDevicePackageRequest = new SetDevicePackageRequest();
                var overridableSettingsList = new List<Galtarix.TaldeRo.Common.Model.DeviceDataModels.OverridableSetting>();
                // The caller only gets here when DeviceSettings has at least one entry.
                foreach (SpaPackageItemImportOptions<DeviceOverridableSettings> deviceSettingOptions in importOptions.DeviceSettings)
                {
                    var overridableSetting = new Galtarix.TaldeRo.Common.Model.DeviceDataModels.OverridableSetting();
                    overridableSetting.Name = deviceSettingOptions.Identity.Name;
                    overridableSetting.Namespace = deviceSettingOptions.Identity.Namespace;
                    overridableSetting.IsAllowUpload = deviceSettingOptions.Identity.IsAllowUpload;
                    overridableSetting.IsObscured = deviceSettingOptions.Identity.IsObscured;
                    overridableSetting.IsOverridable = deviceSettingOptions.Identity.IsOverridable;
                    overridableSetting.IsPreviewable = deviceSettingOptions.Identity.IsPreviewable;
                    overridableSetting.UploadFileExtension = deviceSettingOptions.Identity.UploadFileExtension;
                    overridableSetting.Value = deviceSettingOptions.Identity.Value;

                    overridableSettingsList.Add(overridableSetting);
                }

                setDevicePackageRequest.SessionId = sessionId;
                setDevicePackageRequest.PackageData = packageData;
                setDevicePackageRequest.OverridableSettings = overridableSettingsList;
                // The overwrite choices for profiles, devices and settings are passed through
                // unchanged; this method applies no conflict handling of its own.
                setDevicePackageRequest.OverwriteDeviceProfiles = importOptions.OverwriteExistingDeviceProfiles;
                setDevicePackageRequest.OverwriteDevices = importOptions.OverwriteExistingDevices;
                setDevicePackageRequest.OverwriteDeviceSettings = importOptions.OverwriteExistingDeviceSettings;

                SetDevicePackageResponse setDevicePackageResponse = channel.SetDevicePackage(setDevicePackageRequest);
                // An error is recorded only when both message and code are non-blank. For example,
                // a message "failed" with an empty code counts as success and the method returns
                // null.
                if (!string.IsNullOrWhiteSpace(setDevicePackageResponse.ErrorMessage) && !string.IsNullOrWhiteSpace(setDevicePackageResponse.ErrorCode))
                {
                    validateData = new ProcessImportItemValidationData();
                    var importError = new ImportErrorDetails();
                    importError.Error = setDevicePackageResponse.ErrorMessage;
                    validateData.ImportErrorDetailsCollection.Add(importError);
                }
            }

            return validateData;
        }

        /// <summary>
        /// Asks the device package service for the package XML, limited to the parts selected by
        /// the three flags. Any exception, including one from creating the channel, is converted by
        /// ExceptionHandler.ProcessExceptionAsFault and thrown as a fault.
        /// </summary>
        private string GetDevicePackageData(string sessionId, bool includeDevices, bool includeDeviceProfiles, bool includeDeviceSettings)
        {
            try
            {
                using (var service = CoreServicesCommunicator.CreateDevicePackageServiceChannelFactory())
                {
                    IDevicePackageService channel = service.CreateChannel();
                    GetDevicePackageRequest request = new GetDevicePackageRequest();
                    request.SessionId = sessionId;
                    request.IncludeDevices = includeDevices;
                    request.IncludeDeviceProfiles = includeDeviceProfiles;
                    request.IncludeDeviceSettings = includeDeviceSettings;

                    GetDevicePackageResponse response = channel.GetDevicePackage(request);
                    return response.PackageData;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

		#endregion Device Package Import

		/// <summary>
		/// Walks the child package tree recursively and collects into
		/// childPackagesWithHigherVersion each child that is also in the import set. A child is
		/// skipped when the system already holds the same Id with a strictly greater version; in
		/// that case an error is added to packageErrors. Children absent from
		/// childPackagesToBeImported are skipped silently. For example, if the system has A v3,
		/// child A v2 gets an error; if the system has A v2, child A v2 is collected, because equal
		/// versions pass.
		/// </summary>
		private void PopulateChildPackagesWithHigherVersionForImport(IEnumerable<SpaPackageIdentity> currentChildPackages, IEnumerable<SpaPackageImportExportData> childPackagesToBeImported,
			IEnumerable<SpaPackageIdentity> packagesInSystem, SpaPackageIdentityCollection childPackagesWithHigherVersion, SpaPackageItemImportErrorCollection<SpaPackageIdentity> packageErrors)
		{
			foreach (SpaPackageIdentity childPackage in currentChildPackages)
			{
				// Children are matched to import data by Id only, and the first match is used.
				SpaPackageImportExportData importchildPackage = childPackagesToBeImported.FirstOrDefault(x => x.PackageSummary.SpaPackageIdentity.Id == childPackage.Id);
				if (importchildPackage != null)
				{
					if (!packagesInSystem.Any(x => x.Id == childPackage.Id && x.Version > childPackage.Version))
					{
						// A child already collected is neither added again nor walked again. This
						// also stops the recursion when the same package is reached through
						// several parents.
						if (!childPackagesWithHigherVersion.Any(x => x.Id == childPackage.Id))
						{
							childPackagesWithHigherVersion.Add(childPackage);
							// Recurses into the children of the imported copy, not the children of
							// the package already in the system.
							PopulateChildPackagesWithHigherVersionForImport(importchildPackage.Packages.Select(x => x.Identity), childPackagesToBeImported, packagesInSystem, childPackagesWithHigherVersion, packageErrors);
						}
					}
					else
					{
						// The error goes to packageErrors, and the child's own descendants are not
						// walked.
						SpaPackageItemImportError<SpaPackageIdentity> context = new SpaPackageItemImportError<SpaPackageIdentity>();
						context.Identity = childPackage;
						context.Error = new ImportErrorsInfo();
						context.Error.Errors.Add(ErrorStrings.GetErrorString(ErrorCode.Error_higherversionexistsinSystem));
						packageErrors.Add(context);
					}
				}
			}
		}

		/// <summary>
		/// Copies six settings from importOptions2 onto importOptions: process and form options,
		/// system export options, the two overwrite flags and the import type. Other members of
		/// importOptions are left as they were.
		/// </summary>
		private void PopulateSpaPackageImportOptions(SpaPackageImportOptions2 importOptions2, SpaPackageImportOptions importOptions)
		{
			importOptions = importOptions ?? new SpaPackageImportOptions();
			importOptions.ProcessImportOptions = importOptions2.ProcessImportOptions;
			importOptions.FormImportOptions = importOptions2.FormImportOptions;
			importOptions.SystemExportOptions = importOptions2.SystemExportOptions;
			importOptions.OverwriteExistingServerVariables = importOptions2.OverwriteExistingServerVariables;
			importOptions.OverwriteNonVersionedItems = importOptions2.OverwriteNonVersionedItems;
			importOptions.SpaPackageImportType = importOptions2.SpaPackageImportType;
		}

		/// <summary>
		/// Reads the "GlobalVariable" items from the package stream and deserializes only the first
		/// item's XML as a SessionVariableCollection. Each variable is appended, wrapped in its own
		/// summary, to GlobalVariablesCollection. If the stream yields no such item, the index on
		/// the list throws ArgumentOutOfRangeException.
		/// </summary>
		private void AddGlobalVariablesToCollection(Stream streamData, SpaPackageImportExportData spaPackageImportExportData)
		{
			IEnumerable<SpaExportedItem> sessionVariableDocumentElement = GetInformationFromPackageForSpaImport(streamData, "GlobalVariable");
			SessionVariableCollection coreVariables = (SessionVariableCollection)XmlConverter.ConvertFromXml(sessionVariableDocumentElement.ToList()[0].Xml, typeof(SessionVariableCollection));
			foreach (SessionVariable coreVariable in coreVariables)
			{
				var importPackage = new ImportExportPackageSummary<SessionVariable>();
				importPackage.Identity = coreVariable;
				spaPackageImportExportData.GlobalVariablesCollection.Add(importPackage);
			}
		}

		/// <summary>
		/// Works the same way as AddGlobalVariablesToCollection, but for "ServerVariable" items.
		/// The first item's XML is deserialized as a VariableCollection, and each Variable is
		/// appended to ServerVariablesCollection. It throws likewise when no item is found.
		/// </summary>
		private void AddServerVariablesToCollection(Stream streamData, SpaPackageImportExportData spaPackageImportExportData)
		{
			IEnumerable<SpaExportedItem> variable = GetInformationFromPackageForSpaImport(streamData, "ServerVariable");
			VariableCollection coreVariables = (VariableCollection)XmlConverter.ConvertFromXml(variable.ToList()[0].Xml, typeof(VariableCollection));
			foreach (Variable coreVariable in coreVariables)
			{
				var importPackage = new ImportExportPackageSummary<Variable>();
				importPackage.Identity = coreVariable;
				spaPackageImportExportData.ServerVariablesCollection.Add(importPackage);
			}
		}
	}
}
