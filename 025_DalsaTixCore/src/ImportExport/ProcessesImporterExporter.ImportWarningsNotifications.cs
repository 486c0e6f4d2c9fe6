/*
 * Supports the process import path in three ways. Some methods read optional sections of the
 * imported XML (capture profiles, classification groups, document and folder types, data models,
 * field formatters and global validators), convert them with XmlConverter, and pass them to
 * importExportHelper or to a server or data-model writer. Other methods edit process XML or parsed
 * nodes in place before saving: they fill notification text from variable display names, remap
 * custom-service design-time types, rewrite script text and convert rule text to the new rule
 * format. The remaining methods join collected names with ", " and wrap them in an error-string
 * template so the caller can report what was skipped. The instance fields importExportHelper,
 * resource and ruleParser are shared across these methods.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Xml.XPath;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Security;
using DalsaTix.Common.Xml;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.Management;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Events;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Rules;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Upgrade;
using DalsaTix.Core.Server;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.Validation;

namespace DalsaTix.Core.ImportExport
{
	public partial class ProcessesImporterExporter : IXmlConvertible
	{
		#region Private Methods


		/// <summary>
		/// Re-encrypts each web service password under the server security key. It first tries
		/// DecryptPassword with the current key. If that throws, it decrypts the stored value with
		/// PasswordEncryptionConverter instead and re-encrypts the plain text with AES, using a
		/// fixed salt name and the security key. The general catch sends every kind of failure down
		/// the conversion path. A null or empty collection does nothing.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
		private void UpdateEncryptedPasswords(WebServiceCollection webServices)
		{
			if (webServices != null && webServices.Count > 0)
			{
				ServerReader reader = new ServerReader();
				// The key is read once and reused for every service in the loop.
				string securityKey = reader.GetSecurityKey();
				foreach (var webService in webServices)
				{
					try
					{
						webService.DecryptPassword(webService.WebServiceSettingsEntity, securityKey);
					}
					catch
					{
						// This fallback decryption is keyed on the service identity name, not on
						// the security key.
						string oldPassword = PasswordEncryptionConverter.DecryptPassword(webService.WebServiceSettingsEntity.Password, webService.WebServiceIdentity.Name);

						var salt = PasswordEncryption.GetAesSaltValue("AES_SALT_PLACEHOLDER");
						webService.WebServiceSettingsEntity.Password = PasswordEncryption.EncryptPassword(oldPassword, salt, securityKey);
					}
				}
			}
		}

		/// <summary>
		/// Passes each stored password through EncryptionUpgrader.UpdateEncryptedData with the same
		/// fixed salt name and the security key, and assigns the result back. Nothing is caught
		/// here, so a failure for one service ends the loop and propagates to the caller. A null or
		/// empty collection does nothing.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Required")]
		private void UpdateEncryptedPasswordsForAes(WebServiceCollection webServices)
		{
			if (webServices != null && webServices.Count > 0)
			{
				ServerReader reader = new ServerReader();
				string securityKey = reader.GetSecurityKey();
				foreach (var webService in webServices)
				{
					webService.WebServiceSettingsEntity.Password = EncryptionUpgrader.UpdateEncryptedData("AES_SALT_PLACEHOLDER", webService.WebServiceSettingsEntity.Password, securityKey);
				}
			}
		}

		/// <summary>
		/// Reads captureprofileslist/captureprofilesettings, whose text value holds a serialized
		/// CaptureProfiles, and saves it through importExportHelper with the resource field, the
		/// overwrite flag and the version. When either node is absent it returns an empty list
		/// rather than null, so callers can iterate the result directly.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
		private List<CaptureImportResult> ImportAndSaveCaptureProfiles(XPathNavigator processMapsXmlNode, bool overWriteProfiles, ProductVersionInfo version)
		{
			List<CaptureImportResult> importResults = new List<CaptureImportResult>();

			XPathNavigator node = processMapsXmlNode.SelectSingleNode("captureprofileslist");
			if (node != null)
			{
				XPathNavigator nodeProfileData = node.SelectSingleNode("captureprofilesettings");
				if (nodeProfileData != null)
				{
					// Starts as null and is passed by ref, so the helper may assign a log during
					// the save.
					RollbackLog rollbackLog = null;
					CaptureProfiles captureProfiles = (CaptureProfiles)XmlConverter.ConvertFromXml(nodeProfileData.Value, typeof(CaptureProfiles));
					importResults = importExportHelper.SaveCaptureProfiles(captureProfiles, resource, overWriteProfiles, version, ref rollbackLog, false);
				}
			}

			return importResults;
		}

		/// <summary>
		/// Converts classificationgrouplist into a group collection and merges it into
		/// captureDataExport. The node is wrapped in an XmlData built with the parent xmlData.
		/// Nothing is written to storage here; only captureDataExport changes, and only when the
		/// node exists.
		/// </summary>
		private void ImportAndSaveClassificationGroups(XPathNavigator processMapsXmlNode, XmlData xmlData, CaptureDataExport captureDataExport, ProcessImportOptions importOptions)
		{
			XPathNavigator nodeClassificationGroupList = processMapsXmlNode.SelectSingleNode("classificationgrouplist");
			if (nodeClassificationGroupList != null)
			{
				ClassificationGroupCollection groups = new ClassificationGroupCollection();
				XmlConverter.ConvertFromXml(new XmlData(nodeClassificationGroupList, xmlData), groups, importOptions);

				importExportHelper.UpdateCaptureDataExportWithClassificationGroup(groups, captureDataExport, importOptions, false);
			}
		}

		/// <summary>
		/// Handles document groups and folder types independently, so either section may be absent.
		/// Each helper call passes null for the other collection, which lets it update one kind at
		/// a time.
		/// </summary>
		private void ImportAndSaveDocumentAndFolderTypes(XPathNavigator processMapsXmlNode, XmlData xmlData, CaptureDataExport captureDataExport, ProcessImportOptions importOptions)
		{
			XPathNavigator nodeDocumentGroupList = processMapsXmlNode.SelectSingleNode("documentgrouplist");
			if (nodeDocumentGroupList != null)
			{
				DocumentGroupCollection documentGroups = new DocumentGroupCollection();
				XmlConverter.ConvertFromXml(new XmlData(nodeDocumentGroupList, xmlData), documentGroups, importOptions);

				importExportHelper.UpdateCaptureDataExportWithDocumentAndFolderTypes(documentGroups, null, captureDataExport, importOptions, false);
			}

			XPathNavigator nodeFolderTypeGroupList = processMapsXmlNode.SelectSingleNode("foldertypelist");
			if (nodeFolderTypeGroupList != null)
			{
				FolderTypeCollection folderTypes = new FolderTypeCollection();
				XmlConverter.ConvertFromXml(new XmlData(nodeFolderTypeGroupList, xmlData), folderTypes, importOptions);

				importExportHelper.UpdateCaptureDataExportWithDocumentAndFolderTypes(null, folderTypes, captureDataExport, importOptions, false);
			}
		}

		/// <summary>
		/// Saves each imported data model after assigning it to this server (OwnerId) and clearing
		/// LockedBy. A DataModelIdExists error becomes a formatted message in the returned
		/// collection. DuplicateDataModel is ignored, and any other UserException is rethrown. For
		/// example, with three models where the second hits DataModelIdExists, the method returns
		/// one message and records all three identities.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "required")]
		private StringCollection ImportAndSaveDataModels(XPathNavigator processMapsXmlNode, XmlData xmlData, ProcessImportOptions importOptions)
		{
			StringCollection dataModelExistErrorMessages = new StringCollection();

			XPathNavigator nodeDataModels = processMapsXmlNode.SelectSingleNode("datamodels");
			if (nodeDataModels != null)
			{
				DataModelCollection dataModels = new DataModelCollection();
				XmlConverter.ConvertFromXml(new XmlData(nodeDataModels, xmlData), dataModels, importOptions);

				DataModelWriter writer = new DataModelWriter();

				foreach (var model in dataModels)
				{
					// The lock state comes from Status rather than LockedBy, because LockedBy is
					// cleared just below.
					bool isLocked = false;
					if (model.Status == DataModelStatus.Locked)
					{
						isLocked = true;
					}

					model.OwnerId = GlobalSettings.ServerId;
					model.LockedBy = null;
					try
					{
						writer.SaveDataModel(model, isLocked, false);
					}
					catch (UserException aeUserException)
					{
						if (aeUserException.ErrorCode == ErrorCode.DataModelIdExists)
						{
							string errorMessage = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.UnableToImportDataModel), model.Identity.Name);
							dataModelExistErrorMessages.Add(errorMessage);
						}
						else if (aeUserException.ErrorCode != ErrorCode.DuplicateDataModel)
						{
							throw;
						}
					}
					// Runs after a successful save and after either tolerated error, so models
					// that were not saved are still recorded. AddUnique keeps each identity listed
					// once.
					importOptions.ImportedDataModels.AddUnique(model.Identity);
				}
			}

			return dataModelExistErrorMessages;
		}

		/// <summary>
		/// Converts fieldformatterslist and saves it through a new ServerWriter with the second
		/// argument true. A missing node is a no-op.
		/// </summary>
		private void ImportAndSaveFieldFormatters(XPathNavigator processMapsXmlNode, XmlData xmlData, ProcessImportOptions importOptions)
		{
			XPathNavigator nodeFieldFormatterList = processMapsXmlNode.SelectSingleNode("fieldformatterslist");
			if (nodeFieldFormatterList != null)
			{
				FieldFormatterCollection fieldFormatters = new FieldFormatterCollection();
				XmlConverter.ConvertFromXml(new XmlData(nodeFieldFormatterList, xmlData), fieldFormatters, importOptions);

				ServerWriter writer = new ServerWriter();
				writer.SaveFieldFormatters(fieldFormatters, true);
			}
		}

		/// <summary>
		/// Same shape as the formatter import, reading globalfieldvalidatorslist and saving the
		/// result through SaveFieldValidators.
		/// </summary>
		private void ImportAndSaveGlobalValidators(XPathNavigator processMapsXmlNode, XmlData xmlData, ProcessImportOptions importOptions)
		{
			XPathNavigator nodeFieldFormatterList = processMapsXmlNode.SelectSingleNode("globalfieldvalidatorslist");
			if (nodeFieldFormatterList != null)
			{
				GlobalFieldValidatorCollection fieldFormatters = new GlobalFieldValidatorCollection();
				XmlConverter.ConvertFromXml(new XmlData(nodeFieldFormatterList, xmlData), fieldFormatters, importOptions);

				ServerWriter writer = new ServerWriter();
				writer.SaveFieldValidators(fieldFormatters, true);
			}
		}
		/// <summary>
		/// Joins the dropped names with ", " and chooses a template by featureName, using an
		/// ordinal, case-sensitive comparison. "Resource" yields ResourcesNotImported with the
		/// list. "Resource Extension" yields a fixed message with no names. Any other feature
		/// yields ProcessFeatureItemsNotImported, with "s" appended to the feature name when there
		/// is more than one item. Example: ["A","B"] with "Rule" formats with "Rules" and "A, B".
		/// Returns an empty string when the joined text is empty.
		/// </summary>
		private string GetImportFailureWarning(StringCollection droppedItems, string featureName)
		{
			string errorText = string.Empty;
			string warningText = string.Empty;
			foreach (string droppedItem in droppedItems)
			{
				if (!string.IsNullOrEmpty(errorText))
				{
					errorText += ", ";
				}
				errorText += droppedItem;
			}

			if (!string.IsNullOrEmpty(errorText))
			{
				if (string.Compare(featureName, "Resource", StringComparison.Ordinal) == 0)
				{
					warningText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ResourcesNotImported), errorText);
				}
				else if (string.Compare(featureName, "Resource Extension", StringComparison.Ordinal) != 0)
				{
					warningText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessFeatureItemsNotImported), (droppedItems.Count > 1 ? featureName + "s" : featureName), errorText);
				}
				else
				{
					warningText = ErrorStrings.GetErrorString(ErrorCode.AppServerConfigFileForResourceExtensionsNotSaved);
				}
			}

			return warningText;
		}

		/// <summary>
		/// Uses the same join, but only featureName "Resource" produces text, and only for
		/// ResourcesNotImported or ResourcesNotFullyImported. The second code formats the
		/// ResourcesNotFullyImportedMessage template. Every other combination returns an empty
		/// string.
		/// </summary>
		private string GetImportFailureWarning2(ErrorCode errorCode, StringCollection droppedItems, string featureName)
		{
			string errorText = string.Empty;
			string warningText = string.Empty;
			foreach (string droppedItem in droppedItems)
			{
				if (!string.IsNullOrEmpty(errorText))
				{
					errorText += ", ";
				}
				errorText += droppedItem;
			}

			if (!string.IsNullOrEmpty(errorText))
			{
				if (string.Compare(featureName, "Resource", StringComparison.Ordinal) == 0)
				{
					switch (errorCode)
					{
						case ErrorCode.ResourcesNotImported:
							warningText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ResourcesNotImported), errorText);
							break;
						case ErrorCode.ResourcesNotFullyImported:
							warningText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ResourcesNotFullyImportedMessage), errorText);
							break;
					}
				}
			}

			return warningText;
		}

		/// <summary>
		/// Joins the rule names with ", ", using the counter to omit the separator after the last
		/// name. It then picks the plural template when Count is above 1 and the singular one
		/// otherwise. An empty list still returns the singular template, formatted with an empty
		/// list. Example: ["R1","R2"] gives FollowingManyRulesNotImportedDueToError with "R1, R2".
		/// </summary>
		private string GetRuleErrorText(StringCollection businessRulesErrorList)
		{
			string ruleErrorList = string.Empty;
			string errorText = string.Empty;
			int count = 0;

			foreach (string ruleError in businessRulesErrorList)
			{
				ruleErrorList += ruleError;
				if (count != businessRulesErrorList.Count - 1)
				{
					ruleErrorList += ", ";
				}


				count++;
			}

			if (businessRulesErrorList.Count > 1)
			{
				errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.FollowingManyRulesNotImportedDueToError), ruleErrorList);
			}
			else
			{
				errorText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.FollowingFirstRuleNotImportedDueToError), ruleErrorList);
			}

			return errorText;
		}

		/// <summary>
		/// Same join and singular/plural choice as GetRuleErrorText, using the templates for rules
		/// whose referenced process step is missing.
		/// </summary>
		private string GetRuleWarningText(StringCollection businessRulesWarningList)
		{
			string ruleWarningList = string.Empty;
			string warningText = string.Empty;
			int count = 0;

			foreach (string ruleWarning in businessRulesWarningList)
			{
				ruleWarningList += ruleWarning;
				if (count != businessRulesWarningList.Count - 1)
				{
					ruleWarningList += ", ";
				}

				count++;
			}


			if (businessRulesWarningList.Count > 1)
			{
				warningText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.MultipleRulesNotImportedDueToReferencedProcesStepIsMissing), ruleWarningList);
			}
			else
			{
				warningText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.RuleNotImportedDueToReferencedProcesStepIsMissing), ruleWarningList);
			}

			return warningText;
		}

		/// <summary>
		/// Same join and singular/plural choice, using the templates for processes that cannot be
		/// saved because a process with the same identity exists.
		/// </summary>
		private string GetDuplicateProcessWarningText(StringCollection duplicateProcessWarningList)
		{
			string duplicateList = string.Empty;
			string warningText = string.Empty;
			int count = 0;

			foreach (string duplicateProcess in duplicateProcessWarningList)
			{
				duplicateList += duplicateProcess;
				if (count != duplicateProcessWarningList.Count - 1)
				{
					duplicateList += ", ";
				}

				count++;
			}


			if (duplicateProcessWarningList.Count > 1)
			{
				warningText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessesCannotBeSavedAsSameProcessExist), duplicateList);
			}
			else
			{
				warningText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.ProcessCannotBeSavedAsSameProcessExist), duplicateList);
			}

			return warningText;
		}

		/// <summary>
		/// Builds two maps from variable id (varname) to display name (vardisplayname): one from
		/// process variables and one from server variables. Values are trimmed, the first
		/// occurrence wins, and entries missing either part are skipped. For procdata and for each
		/// activitydata, where contentvar or urlvar is set but the matching text node is empty, it
		/// writes the display name into that text node. Process variables take precedence over
		/// server variables. A text node that is absent is never created. The same navigator is
		/// returned after in-place edits, so it must be editable.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now.")]
		private XPathNavigator UpdateActivityNotifications(XPathNavigator processXmlData)
		{
			// The "//" steps match at any depth under processmap.
			XPathNodeIterator variableDataNode = processXmlData.Select("//processmap//variableslist//variable");

			var variablesInProcess = new Dictionary<string, string>();

			while (variableDataNode.MoveNext())
			{
				XPathNavigator variableIdNode = variableDataNode.Current.SelectSingleNode("varname");
				XPathNavigator variableNameNode = variableDataNode.Current.SelectSingleNode("vardisplayname");
				if (variableIdNode != null && !string.IsNullOrEmpty(variableIdNode.Value))
				{
					if (variableNameNode != null && !string.IsNullOrEmpty(variableNameNode.Value))
					{
						if (!variablesInProcess.ContainsKey(variableIdNode.Value.Trim()))
						{
							variablesInProcess.Add(variableIdNode.Value.Trim(), variableNameNode.Value.Trim());
						}
					}
				}
			}

			// Server variables are collected from anywhere in the document, not only under
			// processmap.
			XPathNodeIterator variableServerDataNode = processXmlData.Select("//servervariableslist//servervariable");

			var variablesInServer = new Dictionary<string, string>();

			while (variableServerDataNode.MoveNext())
			{
				XPathNavigator variableIdNode = variableServerDataNode.Current.SelectSingleNode("varname");
				XPathNavigator variableNameNode = variableServerDataNode.Current.SelectSingleNode("vardisplayname");
				if (variableIdNode != null && !string.IsNullOrEmpty(variableIdNode.Value))
				{
					if (variableNameNode != null && !string.IsNullOrEmpty(variableNameNode.Value))
					{
						if (!variablesInServer.ContainsKey(variableIdNode.Value.Trim()))
						{
							variablesInServer.Add(variableIdNode.Value.Trim(), variableNameNode.Value.Trim());
						}
					}
				}
			}

			// Procdata
			XPathNodeIterator procDatas = processXmlData.Select("//processmap//procdata");
			if (procDatas != null)
			{
				// These paths begin with "//", so they select the first match in the whole
				// document, not a node relative to the iterator position.
				XPathNavigator procContentVariableNode = procDatas.Current.SelectSingleNode("//processmap//procdata//contentvar");
				XPathNavigator procContentTextNode = procDatas.Current.SelectSingleNode("//processmap//procdata//contenttext");

				if (procContentVariableNode != null && !string.IsNullOrEmpty(procContentVariableNode.Value))
				{
					if (procContentTextNode == null || string.IsNullOrEmpty(procContentTextNode.Value))
					{
						string contentVarId = procContentVariableNode.Value.Trim();
						var contentVarValue = string.Empty;
						// On a dictionary miss, FirstOrDefault returns a default KeyValuePair
						// whose Value is null, so the IsNullOrEmpty check covers that case.
						var proccontent = variablesInProcess.FirstOrDefault(item => item.Key == contentVarId);

						if (!string.IsNullOrEmpty(proccontent.Value))
						{
							contentVarValue = proccontent.Value;
						}

						if (string.IsNullOrEmpty(contentVarValue))
						{
							var pcontent = variablesInServer.FirstOrDefault(item => item.Key == contentVarId);

							if (!string.IsNullOrEmpty(pcontent.Value))
							{
								contentVarValue = pcontent.Value;
							}
						}

						// Example: contentvar "v1" is missing from the process map, and the server
						// map holds v1 → "Order No", so contenttext becomes "Order No".
						if (procContentTextNode != null && !string.IsNullOrEmpty(contentVarValue))
						{
							procDatas.Current.SelectSingleNode("//processmap//procdata//contenttext").SetValue(contentVarValue);
						}
					}
				}

				XPathNavigator procUrlVariableNode = procDatas.Current.SelectSingleNode("//processmap//procdata//urlvar");
				XPathNavigator procUrlTextNode = procDatas.Current.SelectSingleNode("//processmap//procdata//urltext");

				if (procUrlVariableNode != null && !string.IsNullOrEmpty(procUrlVariableNode.Value))
				{
					if (procUrlTextNode == null || string.IsNullOrEmpty(procUrlTextNode.Value))
					{
						string urlVarId = procUrlVariableNode.Value.Trim();
						var urlVarValue = string.Empty;
						var proccontent = variablesInProcess.FirstOrDefault(item => item.Key == urlVarId);
						if (!string.IsNullOrEmpty(proccontent.Value))
						{
							urlVarValue = proccontent.Value;
						}

						if (string.IsNullOrEmpty(urlVarValue))
						{
							if (!string.IsNullOrEmpty(urlVarId))
							{
								var pcontent = variablesInServer.FirstOrDefault(item => item.Key == urlVarId);
								if (!string.IsNullOrEmpty(pcontent.Value))
								{
									urlVarValue = pcontent.Value;
								}
							}
						}

						if (procUrlTextNode != null && !string.IsNullOrEmpty(urlVarValue))
						{
							procDatas.Current.SelectSingleNode("//processmap//procdata//urltext").SetValue(urlVarValue);
						}
					}
				}
			}

			// Activity Notify
			XPathNodeIterator nodes = processXmlData.Select("//processmap//nodelist//node//activitydata");

			// Unlike the procdata block, these lookups are relative to each activitydata node, so
			// every activity is handled separately.
			while (nodes.MoveNext())
			{
				XPathNavigator contentVariableNode = nodes.Current.SelectSingleNode("contentvar");
				XPathNavigator contentTextNode = nodes.Current.SelectSingleNode("contenttext");

				if (contentVariableNode != null && !string.IsNullOrEmpty(contentVariableNode.Value))
				{
					if (contentTextNode == null || string.IsNullOrEmpty(contentTextNode.Value))
					{
						string contentVarId = contentVariableNode.Value.Trim();
						var contentVarValue = string.Empty;
						var content = variablesInProcess.FirstOrDefault(item => item.Key == contentVarId);

						if (!string.IsNullOrEmpty(content.Value))
						{
							contentVarValue = content.Value;
						}

						if (string.IsNullOrEmpty(contentVarValue))
						{
							if (!string.IsNullOrEmpty(contentVarId))
							{
								var nodeContent = variablesInServer.FirstOrDefault(item => item.Key == contentVarId);

								if (!string.IsNullOrEmpty(nodeContent.Value))
								{
									contentVarValue = nodeContent.Value;
								}
							}
						}

						if (contentTextNode != null && !string.IsNullOrEmpty(contentVarValue))
						{
							contentTextNode.SetValue(contentVarValue);
						}
					}
				}

				XPathNavigator urlVariableNode = nodes.Current.SelectSingleNode("urlvar");
				XPathNavigator urlTextNode = nodes.Current.SelectSingleNode("urltext");

				if (urlVariableNode != null && !string.IsNullOrEmpty(urlVariableNode.Value))
				{
					// The text is filled only when it is empty, so an existing urltext is never
					// overwritten.
					if (urlTextNode == null || string.IsNullOrEmpty(urlTextNode.Value))
					{
						string urlVarId = urlVariableNode.Value.Trim();
						var urlVarValue = string.Empty;

						if (!string.IsNullOrEmpty(urlVarId))
						{
							var url = variablesInProcess.FirstOrDefault(item => item.Key == urlVarId);

							if (!string.IsNullOrEmpty(url.Value))
							{
								urlVarValue = url.Value;
							}
						}

						if (string.IsNullOrEmpty(urlVarValue))
						{
							if (!string.IsNullOrEmpty(urlVarId))
							{
								var nodeUrl = variablesInServer.FirstOrDefault(item => item.Key == urlVarId);
								if (!string.IsNullOrEmpty(nodeUrl.Value))
								{
									urlVarValue = nodeUrl.Value;
								}
							}
						}

						if (urlTextNode != null && !string.IsNullOrEmpty(urlVarValue))
						{
							urlTextNode.SetValue(urlVarValue);
						}
					}
				}
			}

			return processXmlData;
		}

		/// <summary>
		/// Updates the Designtime type value of Custom service node.
		/// </summary>
		/// <param name="processXmlData">The process XML data.</param>
		/// <param name="customServiceGroups">The customServiceGroups.</param>
		/// <returns>XPathNavigator.</returns>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok for now.")]
		private XPathNavigator UpdateDesignTimeTypeOfCustomServiceNode(XPathNavigator processXmlData, Dictionary<CustomServiceGroup, CustomServiceGroup> customServiceGroups)
		{
			XPathNodeIterator nodes = processXmlData.Select("//processmap//nodelist//node//nodedata");
			while (nodes.MoveNext())
			{
				XPathNavigator designTypeNode = nodes.Current.SelectSingleNode("designtimetype");
				// Each nodedata is expected to have a designtimetype child, parsed as a 16-bit
				// integer with the invariant culture.
				int designTimeValue = Convert.ToInt16(designTypeNode.Value, CultureInfo.InvariantCulture);

				// Only values of 10001 and above are remapped; lower values are left untouched.
				if (designTimeValue >= 10001)
				{
					// Finds the key group whose DesignTimeType matches and writes the paired value
					// group's DesignTimeType. For example, a key of 10003 mapped to 10007 turns
					// "10003" into "10007". Where no key matches, the node is rewritten with its
					// own value and so stays the same.
					foreach (var item in customServiceGroups)
					{
						//Update the new value
						if (designTimeValue == item.Key.DesignTimeType)
						{
							designTimeValue = item.Value.DesignTimeType;
							designTypeNode.SetValue(designTimeValue.ToString(CultureInfo.InvariantCulture));
							break;
						}

						designTypeNode.SetValue(designTimeValue.ToString(CultureInfo.InvariantCulture));
					}
				}
			}

			return processXmlData;
		}

		/// <summary>
		/// Appends to the caller's collection the name of each duplicate whose Id is not among
		/// ImportedMaps, or which is flagged as a duplicate name.
		/// </summary>
		private void GetDuplicateBusinessRuleCollection(ProcessImportDuplicateItemCollection duplicateItems, ProcessImportOptions importOptions, StringCollection businessRuleWarningsCollection)
		{
			foreach (ProcessImportDuplicateItem item in duplicateItems)
			{
				if (importOptions.ImportedMaps.Find(x => x.Id == item.Id) == null || item.IsDuplicateName)
				{
					businessRuleWarningsCollection.Add(item.Name);
				}
			}
		}

		/// <summary>
		/// In each activitydata script, replaces every occurrence of one fixed namespace token with
		/// the core namespace string, editing the XML in place. Missing or empty scripts are
		/// skipped.
		/// </summary>
		private void UpdateScriptText(XPathNavigator processXmlData)
		{
			XPathNodeIterator activityNodes = processXmlData.Select("//processmap//nodelist//node//activitydata");
			if (activityNodes != null)
			{
				while (activityNodes.MoveNext())
				{
					XPathNavigator nodeScript = activityNodes.Current.SelectSingleNode("script");
					if (nodeScript != null && !string.IsNullOrEmpty(nodeScript.Value))
					{
						activityNodes.Current.SelectSingleNode("script").SetValue(nodeScript.Value.Replace("AWDotNetController", "DalsaTix.Core"));
					}
				}
			}
		}

		/// <summary>
		/// Converts the condition text with ruleParser, passing an empty variable collection and
		/// the branching-rule editor type. The original text is then overwritten with the returned
		/// RuleScript.
		/// </summary>
		private void UpdateBranchingRule(BranchingRule rule)
		{
			RuleData newRule = ruleParser.ValidateAndConvertRuleToNewFormat(rule.ConditionText, new VariableIdentityCollection(), RuleEditorType.BranchingRuleEditor);
			rule.ConditionText = newRule.RuleScript;
		}

		/// <summary>
		/// Same conversion applied to the exit condition under Resources.AdvanceWorkflowRules,
		/// using the advance-workflow editor type.
		/// </summary>
		private void UpdateExitConditionRules(ActivityNode activityNode)
		{
			RuleData newRule = ruleParser.ValidateAndConvertRuleToNewFormat(activityNode.Resources.AdvanceWorkflowRules.ExitCondition, new VariableIdentityCollection(), RuleEditorType.AdvanceWorkflowRuleEditor);
			activityNode.Resources.AdvanceWorkflowRules.ExitCondition = newRule.RuleScript;
		}

		/// <summary>
		/// Same conversion applied to the decision text, using the decision-point editor type.
		/// </summary>
		private void UpdateDecisionText(DecisionNode decisionNode)
		{
			RuleData newRule = ruleParser.ValidateAndConvertRuleToNewFormat(decisionNode.DecisionText, new VariableIdentityCollection(), RuleEditorType.DecisionPointEditor);
			decisionNode.DecisionText = newRule.RuleScript;
		}

		#endregion
	}
}
