using Agility.Common.Validation;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Export;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.RecentItems;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Security;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Skins;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Common.Xml;
using Agility.Sdk.Model.Security;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Xml;
using System.Xml.Serialization;

namespace DalsaTix.Core.Services
{
	using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
	using Exception = System.Exception;
	/// <summary>
	/// PackageService is responsible for exporting / importing the artifacts available in Designer.
	/// </summary>
	public partial class PackageService : DefaultServiceBehavior, IPackageService
	{
		#region Internal methods

		/// <summary>
		/// Returns an empty package when the stream is null or zero length. Throws a corrupted
		/// package error when the archive has no package info entry.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
		internal SpaPackageImportExportData GetPackageImportDataFromStream(Stream streamData, string packageInfoFileName = "PackageInfo.xml")
		{
			var package = new SpaPackageImportExportData();
			if (streamData != null && streamData.Length > 0)
			{
				var packageInfos = new SpaPackageReader().GetDetailsFromPackage(streamData, packageInfoFileName);
				if (packageInfos != null && packageInfos.Count > 0)
				{
					// Only the first package info entry is read.
					XmlDocument xmlDocument = XmlHelper.GetXmlDocument(packageInfos.FirstOrDefault().Value);
					var importExportDataNode = xmlDocument.SelectSingleNode("SpaPackageImportExportData");

					// The DB version check runs only when the root node has a dbversion attribute;
					// a package without one skips it.
					if (importExportDataNode != null && importExportDataNode.Attributes["dbversion"] != null)
					{
						XmlData txtData = new XmlData(xmlDocument.OuterXml);
						System.Xml.XPath.XPathNavigator nav = txtData.XmlDocument.CreateNavigator();
						txtData.XmlNode = nav;
						System.Xml.XmlElement xmlElement = txtData.Document.DocumentElement;

						ProcessReader processReader = new ProcessReader();
						if (!processReader.CheckIfDBVersionIsCorrect(xmlElement))
						{
							throw ExceptionHandler.CreateUserException(ErrorCode.ERR_PACKAGE_INVALID_DB_VERSION_FOR_EXPORT, null);
						}
					}

					// Without the root node the empty package created above is returned unchanged.
					if (importExportDataNode != null)
					{
						package = XmlConverter.ConvertFromXml(importExportDataNode.OuterXml, package.GetType()) as SpaPackageImportExportData;
					}
					if (package.ServerVariables != null && package.ServerVariables.Count > 0)
					{
						AddServerVariablesToCollection(streamData, package);
					}

					if (package.GlobalVariables != null && package.GlobalVariables.Count > 0)
					{
						AddGlobalVariablesToCollection(streamData, package);
					}

					if (package.WebServices != null && package.WebServices.Count > 0)
					{
						foreach (var webservice in package.WebServices)
						{
							// Each web service's settings are deserialized, the password is
							// blanked, and the settings are written back before population, so no
							// stored password is carried into the import.
							webservice.Identity.LastModifiedDate = DateTime.Now;
							var tempWebService = new WebServiceSettingsEntity();
							var tempXmlData = new XmlData(webservice.Identity.WebServiceSettings);
							tempWebService.ConvertFromXml(tempXmlData, null);
							tempWebService.Password = string.Empty;
							webservice.Identity.WebServiceSettings = XmlConverter.ConvertToXml(tempWebService);
							PopulateWebServiceSettings(webservice.Identity, false);
						}
					}

					if (package.ExportConnectorDeploymentProperties != null && package.ExportConnectorDeploymentProperties.Count > 0)
					{
						PopulateConnectorDeploymentProperties(package.ExportConnectorDeploymentProperties);
					}

				}
				else
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ERR_PACKAGE_CORRUPTED_PACKAGE, null);
				}
			}
			return package;
		}

		/// <summary>
		/// Returns the output of the first process whose last test case did not pass, or null when
		/// every process passed or had no output. cachedBusinessRules belongs to the caller and is
		/// filled here as a side effect.
		/// </summary>
		private TestPlanOutputCollection ExecuteTestPlans(string sessionId,
														  SpaPackageCollection allPackages,
														  BusinessRuleCollection cachedBusinessRules)
		{
			var processTestService = new ProcessTestService();
			var processesForUnitTests = new ProcessIdentityCollection();
			foreach (var package in allPackages)
			{
				processesForUnitTests.AddUniqueRange(package.Data.Processes);

				//Process business rule
				if (package.Data.BusinessRules.Count > 0)
				{
					var stringIdentities = new StringCollection();
					stringIdentities.AddUniqueRange(package.Data.BusinessRules.Select(x => x.Id));

					// get businessrule by identities
					var businessRuleIdentities = new ServerReader().GetBusinessRuleByIdentities(stringIdentities);
					foreach (var businessRuleIdentity in businessRuleIdentities)
					{
						cachedBusinessRules.AddUniqueRule(businessRuleIdentity);
						processesForUnitTests.AddUnique(businessRuleIdentity.ProcessIdentity);
					}
				}

				//Process CustomServices
				if (package.Data.CustomServiceIdentities.Count > 0)
				{
					foreach (var customServiceIdentity in package.Data.CustomServiceIdentities)
					{
						//since process identity is being used to call test cases,
						//we need to update the first processIdentity available in CustomService package.
						var processIdentity = new ProcessIdentity()
						{
							Id = customServiceIdentity.Id,
							Name = customServiceIdentity.Name
						};

						processesForUnitTests.AddUnique(processIdentity);
					}
				}
				foreach (ProcessIdentity process in processesForUnitTests)
				{
					TestPlanOutputCollection collection = processTestService.ExecuteTestPlan(sessionId, process, true, false);

					if (collection.Count > 0)
					{
						TestPlanOutput lastExecutedTest = collection[collection.Count - 1];
						// Only the last output in the collection is checked, and it is stamped
						// with the process so the caller can report which one failed.
						if (lastExecutedTest.TestCaseResult.Status != ProcessTestResultStatus.Passed)
						{
							lastExecutedTest.TestProcessIdentity = process;
							return collection;
						}
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Read permission is demanded only for the artifact types this package holds: work types,
		/// resources (or group resource members when that export option is set) and business rules.
		/// The result is the package flattened with all its child packages.
		/// </summary>
		private SpaPackageCollection GetSpaPackages(string sessionId, SpaPackageIdentity packageIdentity)
		{
			var tempPackage = GetPackage(sessionId, packageIdentity, true);
			if (tempPackage.Data.WorkTypes.Count > 0)
			{
				SessionValidator.Validate(ref sessionId, false, AclType.CASE_TYPE, PermissionType.READ);
			}

			if (tempPackage.Data.Resources.Count > 0 || tempPackage.Data.ProcessExportOption.ExportGroupResourceMembers)
			{
				SessionValidator.Validate(ref sessionId, false, AclType.USER, PermissionType.READ);
			}

			if (tempPackage.Data.BusinessRules.Count > 0)
			{
				SessionValidator.Validate(ref sessionId, false, AclType.BUSINESS_RULE, PermissionType.READ);
			}

			var packageList = new SpaPackageCollection();
			GetAllChildPackages(tempPackage, ref packageList);
			return packageList;
		}
		/// <summary>
		/// This function deletes the tagged item records whose corresponding artifact failed to import.
		/// </summary>
		/// <param name="spaPackageImportResult"></param>
		/// <param name="taggedItems"></param>
		private void ExcludeTagAssociationsForFailedArtifacts(SpaPackageImportResult spaPackageImportResult, TaggedItemCollection taggedItems)
		{
			// A null or empty tag list is left as is. Each import result list is walked, and
			// matching tags are dropped from taggedItems in place.
			if (taggedItems != null && taggedItems.Count > 0)
			{
				//Process artifacts
				foreach (var item in spaPackageImportResult.Processes)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}

				//Skin artifacts
				foreach (var item in spaPackageImportResult.Skins)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}

				//Rule artifacts
				foreach (var item in spaPackageImportResult.BusinessRules)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}

				//Form artifacts
				foreach (var item in spaPackageImportResult.Forms)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}

				//Form Template artifacts
				foreach (var item in spaPackageImportResult.FormTemplates)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}

				//Extraction group artifacts
				foreach (var item in spaPackageImportResult.ExtractionGroups)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}

				//DataModel artifacts
				foreach (var item in spaPackageImportResult.DataModels)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}

				//Folder artifacts
				foreach (var item in spaPackageImportResult.Folders)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}

				//Classification group artifacts
				foreach (var item in spaPackageImportResult.ClassificationGroups)
				{
					RemoveTaggedItem(taggedItems, item.Identity.Id);
				}
			}
		}

		private void RemoveTaggedItem(TaggedItemCollection taggedItems, string id)
		{
			// check if current artifact is tagged, if it is, then remove it.
			var taggedItem = taggedItems.FirstOrDefault(item => item.ItemIdentity.Id == id);
			if (taggedItem != null)
			{
				taggedItems.Remove(taggedItem);
			}
		}

		/// <summary>
		/// This function gets the package by passing sessionId for validation and packageIdentity for getting 
		/// </summary>
		/// <param name="sessionId"></param>
		/// <param name="packageIdentity"></param>
		/// <param name="resourceFromSession">If the session is validating, the resource assoicated with the session is returned back</param>
		/// <returns></returns>
		private SpaPackage InternalGetPackage(string sessionId, SpaPackageIdentity packageIdentity, bool isImportExport, bool addToRecentItems, ref ResourceIdentity resourceFromSession)
		{
			ArgumentValidator.ValidateForNotNull("packageIdentity", packageIdentity);
			SpaPackage package = null;
			try
			{
				resourceFromSession = SessionValidator.Validate(ref sessionId, false, AclType.ANY, PermissionType.NONE);

				var accessPermission = PermissionType.None;
				var packageReader = new SpaPackageReader();
				package = packageReader.GetPackage(packageIdentity, !isImportExport);
				if (!isImportExport)
				{
					//Access permission will be none for snapshot of artifacts
					accessPermission = packageReader.GetAccessPermission(packageIdentity, resourceFromSession.Id, AccessType.General);

					if (accessPermission == PermissionType.None || accessPermission == PermissionType.NoAccess)
					{
						throw ExceptionHandler.CreateUserException(ErrorCode.ERR_PACKAGE_ACCESS_DENIED, null);
					}
				}

				if (package != null)
				{
					package.PermissionType = accessPermission;
				}

				//only addToRecentItems when the package is export and addToRecentItems when user requested it.
				if (!isImportExport && addToRecentItems)
				{
					//To Add Item in Recent Item List
					RecentItem recentItem = new RecentItem();
					recentItem.Identity = new RecentItemIdentity();
					recentItem.Identity.Id = package.SpaPackageIdentity.Id;
					recentItem.Identity.Name = package.SpaPackageIdentity.Name;
					recentItem.RecentItemType = RecentItemType.SpaPackage;

					var serverWriter = new ServerWriter();

					serverWriter.SaveRecentItem(resourceFromSession, recentItem);
				}
			}
			catch (UserException ex)
			{
				// Both branches turn the exception into a fault the same way, so callers see a
				// fault whether or not the error was a user exception.
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			catch (Exception ex)
			{
				throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
			}
			return package;
		}

		/// <summary>
		/// Returns "0" when the archive has no package info entry, and only the major/minor part of
		/// the version otherwise. A root node without a dbversion attribute throws a version
		/// mismatch error.
		/// </summary>
		private string GetDBVersionOfKTAPackage(Stream streamData, string packageInfoFileName = "PackageInfo.xml")
		{
			var packageReader = new SpaPackageReader();
			var processReader = new ProcessReader();
			var dbVersion = "0";
			var packageInfos = packageReader.GetDetailsFromPackage(streamData, packageInfoFileName);

			if (packageInfos != null && packageInfos.Count > 0)
			{
				var importExportDataNode = XmlHelper.GetXmlDocument(packageInfos.FirstOrDefault().Value).SelectSingleNode("SpaPackageImportExportData");

				if (importExportDataNode != null && importExportDataNode.Attributes["dbversion"] != null)
				{
					var packageVersion = importExportDataNode.Attributes["dbversion"].InnerXml;
					dbVersion = processReader.GetMajorMinorDBVersion(packageVersion);
				}
				else
				{
					throw ExceptionHandler.CreateUserException(ErrorCode.ERR_DB_PACKAGE_DBVERSION_NOT_MATCH, null);
				}
			}

			return dbVersion;
		}

		/// <summary>
		/// Reads the files of one folder of the package into exported items, each with its path in
		/// the package ("/Folder/File.xml") and its XML; a folder the package lacks gives an empty
		/// collection.
		/// </summary>
		private SpaExportedItemCollection GetInformationFromPackageForSpaImport(Stream streamData, string folderName)
		{
			var exportedItems = new SpaExportedItemCollection();
			foreach (KeyValuePair<string, string> file in new SpaPackageReader().GetDetailsFromPackage(streamData, folderName))
			{
				exportedItems.Add(new SpaExportedItem { FileName = file.Key, Xml = file.Value });
			}

			return exportedItems;
		}

		/// <summary>
		/// Returns false, with an old-version error added to packageErrors, only when the library
		/// holds the main package at a strictly higher version; an equal version passes. Child
		/// packages are filtered by removing entries from childPackagesToBeImported in place, so
		/// the caller's list changes.
		/// </summary>
		private bool ExcludePackagesWithSameOrLowerVersion(SpaPackageImportExportData mainPackage, List<SpaPackageImportExportData> childPackagesToBeImported, SpaPackageItemImportErrorCollection<SpaPackageIdentity> packageErrors)
		{
			//Get existing packages from the system with all id's (i.e. main packge guid and child packages guid)
			var ids = new StringCollection(childPackagesToBeImported.Select(x => x.PackageSummary.SpaPackageIdentity.Id).Concat(new string[] { mainPackage.PackageSummary.SpaPackageIdentity.Id }));
			var libraryPackages = new SpaPackageReader().GetPackagesByIdentities(ids).Select(x => x.SpaPackageIdentity);

			//INTELLIGENTCAPTURE-825 - check if the main package's version is greater than version of artifacts available in the library with same guid
			//When we are checking for the version of package, we are not checking only Major/Minor versions here as we want to know if an older version of the package is already present in the system.
			if (libraryPackages.Any(x => x.Id == mainPackage.PackageSummary.SpaPackageIdentity.Id && x.Version > mainPackage.PackageSummary.SpaPackageIdentity.Version))
			{
				var error = new SpaPackageItemImportError<SpaPackageIdentity>();
				error.Identity = mainPackage.PackageSummary.SpaPackageIdentity;
				error.Error = new ImportErrorsInfo();
				error.Error.Errors.Add(ErrorStrings.GetErrorString(ErrorCode.ERR_PACKAGE_OLD_VERSION));
				packageErrors.Add(error);
				return false;
			}

			//INTELLIGENTCAPTURE-826 - check if id and version of packages in the zip is the same or less than the one in the library
			var childPackagesWithHigherVersion = new SpaPackageIdentityCollection();
			PopulateChildPackagesWithHigherVersionForImport(mainPackage.Packages.Select(x => x.Identity), childPackagesToBeImported, libraryPackages, childPackagesWithHigherVersion, packageErrors);

			//Now remove the child packages that cannot be imported
			childPackagesToBeImported.RemoveAll(x => !childPackagesWithHigherVersion.Any(y => y.Id == x.PackageSummary.SpaPackageIdentity.Id));

			return true;
		}

		#endregion
	}
}
