/*
 * Gathers the identities of items that capture definitions and process maps refer to, so that an
 * export can carry them along. These items are field formatters, lookups, business rules, document
 * types, dataset assets and categories. The inputs are walked in two ways: the field groups of
 * folder types and document types are traversed, and the parameter-mapping XML of process nodes,
 * picked by their DesignTimeType, is parsed. Most methods add into collections that the caller
 * supplies and avoid duplicates through AddUnique-style calls or Id lookups.
 * GetBusinessRulesInFieldFormatters takes the kind of FormatterIdentityCollection that
 * GetFormatterIdentityCollection fills and resolves it through ServerReader and ProcessReader.
 */
#region

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml;
using DalsaTix.Common;
using DalsaTix.Common.Xml;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DocumentType = DalsaTix.Core.Model.Capture.DocumentType;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Factories;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Repository;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Nodes;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Server;
using DalsaTix.Core.Variables;
using DalsaTix.Integration.Common.Xml;
using Newtonsoft.Json;

#endregion

namespace DalsaTix.Core.ImportExport
{
	public partial class ProcessesImporterExporter : IXmlConvertible
	{
		/// <summary>
		/// Fills allFormatterIdentityCollection with the formatter identities of folder-type fields
		/// and document-type fields, and does nothing when either argument is null. Folder-type
		/// fields contribute only their own formatter. Document-type table fields contribute the
		/// formatters of their columns instead of their own.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "OK")]
		public void GetFormatterIdentityCollection(CaptureDataExport captureDataExport, FormatterIdentityCollection allFormatterIdentityCollection)
		{
			if (captureDataExport != null && allFormatterIdentityCollection != null)
			{
				FolderTypeCollection tempFolderTypeCollections = captureDataExport.FolderTypes;
				DocumentGroupCollection tempDocGroup = captureDataExport.DocumentGroups;

				// Flattens the folder types one level, so that a top-level folder F with child
				// folder types G and H yields F, G, H in that order.
				FolderTypeCollection allFolderType = new FolderTypeCollection();
				foreach (FolderType folderType in tempFolderTypeCollections)
				{
					allFolderType.Add(folderType);
					if (folderType.ChildFolderTypes != null && folderType.ChildFolderTypes.Count > 0)
					{
						allFolderType.AddRange(folderType.ChildFolderTypes);
					}
				}

				foreach (FolderType foldertype in allFolderType)
				{
					// SelectMany turns every field group of the folder type into one stream of
					// fields. A formatter is kept only when it exists and its Id is not blank.
					foreach (CaptureField field in foldertype.FieldGroups.SelectMany(fg => fg.Fields, (fg, f) => f))
					{
						if (field.Formatter != null && !string.IsNullOrWhiteSpace(field.Formatter.Id))
						{
							allFormatterIdentityCollection.AddUniqueFormatter(field.Formatter);
						}
					}
				}

				foreach (DocumentGroup documentGroup in tempDocGroup)
				{
					// Walks group, then document type, then field group, then field. The anonymous
					// pair only carries the field group into the second SelectMany.
					foreach (CaptureField field in documentGroup.DocumentTypes.SelectMany(docType => docType.FieldGroups, (docType, fg) => new { docType, fg }).SelectMany(a => a.fg.Fields, (a, f) => f))
					{
						// A table field is not inspected for its own formatter; only its columns
						// are checked, each under the same non-blank Id rule.
						if (field.FieldType == CaptureFieldType.Table)
						{
							foreach (CaptureField columnField in ((TableField)field).FieldColumns)
							{
								if (columnField.Formatter != null && !string.IsNullOrWhiteSpace(columnField.Formatter.Id))
								{
									allFormatterIdentityCollection.AddUniqueFormatter(columnField.Formatter);
								}
							}
						}
						else
						{
							if (field.Formatter != null && !string.IsNullOrWhiteSpace(field.Formatter.Id))
							{
								allFormatterIdentityCollection.AddUniqueFormatter(field.Formatter);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds a new collection of the lookups referenced by fields of folder types and of
		/// document types, and skips either argument when it is null. The result is empty if both
		/// are null or no lookup field has an Id.
		/// </summary>
		public LookupIdentityCollection GetLookupIdsUsedInDocumentTypeAndFolderTypes(DocumentGroupCollection documentGroups, FolderTypeCollection folderTypes)
		{
			LookupIdentityCollection lookupIdentityCollection = new LookupIdentityCollection();

			if (folderTypes != null)
			{
				foreach (FolderType folderType in folderTypes)
				{
					foreach (FieldGroup fieldGroup in folderType.FieldGroups)
					{
						foreach (CaptureField field in fieldGroup.Fields)
						{
							// Only fields whose type is Lookup are cast to SimpleField to read
							// their Lookup. In a table field these are its columns, and an empty
							// Id leaves the lookup out.
							if (field.FieldType == CaptureFieldType.Table)
							{
								foreach (CaptureField columnField in ((TableField)field).FieldColumns)
								{
									if ((CaptureFieldType)columnField.FieldType == CaptureFieldType.Lookup)
									{
										LookupIdentity tempLookup = ((SimpleField)columnField).Lookup;
										if (!string.IsNullOrEmpty(tempLookup.Id))
										{
											lookupIdentityCollection.AddUniqueLookup(tempLookup);
										}
									}
								}
							}
							else
							{
								if ((CaptureFieldType)field.FieldType == CaptureFieldType.Lookup)
								{
									LookupIdentity lookup = ((SimpleField)field).Lookup;
									if (!string.IsNullOrEmpty(lookup.Id))
									{
										lookupIdentityCollection.AddUniqueLookup(lookup);
									}
								}
							}
						}
					}
				}
			}

			// Same traversal as the folder-type pass above, with one more level for the document
			// types inside each group.
			if (documentGroups != null)
			{
				foreach (DocumentGroup documentGroup in documentGroups)
				{
					foreach (DocumentType documentType in documentGroup.DocumentTypes)
					{
						foreach (FieldGroup fieldGroup in documentType.FieldGroups)
						{
							foreach (CaptureField field in fieldGroup.Fields)
							{
								if (field.FieldType == CaptureFieldType.Table)
								{
									foreach (CaptureField columnField in ((TableField)field).FieldColumns)
									{
										if ((CaptureFieldType)columnField.FieldType == CaptureFieldType.Lookup)
										{
											LookupIdentity tempLookup = ((SimpleField)columnField).Lookup;
											if (!string.IsNullOrEmpty(tempLookup.Id))
											{
												lookupIdentityCollection.AddUniqueLookup(tempLookup);
											}
										}
									}
								}
								else
								{
									if ((CaptureFieldType)field.FieldType == CaptureFieldType.Lookup)
									{
										LookupIdentity lookup = ((SimpleField)field).Lookup;
										if (!string.IsNullOrEmpty(lookup.Id))
										{
											lookupIdentityCollection.AddUniqueLookup(lookup);
										}
									}
								}
							}
						}
					}
				}
			}

			return lookupIdentityCollection;
		}

		/// <summary>
		/// Loads the full formatters for the given identities from the server. Each new one goes
		/// into the caller's formatterCollection. For business-rule formatters the rule is loaded,
		/// together with the rules linked to that rule's process map, and all of them are returned.
		/// </summary>
		public BusinessRuleCollection GetBusinessRulesInFieldFormatters(FormatterIdentityCollection formatterIdentityCollection, FieldFormatterCollection formatterCollection, SpaPackageData spaPackageData)
		{
			ServerReader serverReader = new ServerReader();
			FieldFormatterCollection fieldFormatterCollection = serverReader.GetFieldFormatters(formatterIdentityCollection);
			BusinessRuleCollection businessRuleCollection = new BusinessRuleCollection();
			BusinessRule businessRule = null;

			if (fieldFormatterCollection != null && fieldFormatterCollection.Count > 0)
			{
				foreach (FieldFormatter formatter in fieldFormatterCollection)
				{
					// Matching is by Identity.Id only. A formatter already in formatterCollection
					// is skipped entirely, so its business rule is not fetched again. If
					// formatterCollection is null, nothing is added and an empty collection comes
					// back.
					if (formatterCollection != null && formatterCollection.FirstOrDefault(item => item.Identity.Id == formatter.Identity.Id) == null)
					{
						formatterCollection.Add(formatter);
						if (formatter.FormatterType == FieldFormatterType.BusinessRule)
						{
							BusinessRuleIdentity tempBusinessRuleIdentity = ((BusinessRuleFormatter)formatter.Formatter).BusinessRule;
							// The formatter is already in formatterCollection when this lookup
							// runs. On the matched error code it stays there, a package warning is
							// recorded for the rule, and the loop moves to the next formatter. Any
							// other system error leaves the method.
							try
							{
								businessRule = serverReader.GetBusinessRule(tempBusinessRuleIdentity);
							}
							catch (DalsaTix.Common.ErrorHandling.SystemException sysEx)
							{
								//catching only corresponding error which comes when process for business does not exists
								//while serverReader.GetBusinessRule(tempBusinessRuleIdentity)
								if ((int)sysEx.ErrorCode == -2147199677)
								{
									this.AddToPackageAssociationsWarning(spaPackageData, tempBusinessRuleIdentity);
									continue;
								}
								else
								{
									throw;
								}
							}

							if (businessRule != null)
							{
								ProcessReader processReader = new ProcessReader();
								businessRuleCollection.Add(businessRule);
								// Besides the rule itself, every rule that ProcessReader reports
								// for the rule's process identity is appended.
								businessRuleCollection.AddRange(processReader.GetBusinessRulesAssociatedWithMap(businessRule.ProcessIdentity));
							}
						}
					}
				}
			}
			return businessRuleCollection;
		}

		/// <summary>
		/// For each node with DesignTimeType 130, parses its parameter XML and reads the rule ids
		/// from the "documentProcessBusinessRule" parameter. It adds each id to
		/// bruleIdentityCollection and the process identity owning that rule to
		/// documentNodeProcessIdentityCollection. It does nothing unless all three arguments are
		/// non-null.
		/// </summary>
		public void GetBusinessRuleIdsFromAddDocumentNode(Process processDetails,
		    ProcessIdentityCollection documentNodeProcessIdentityCollection, BusinessRuleIdentityCollection bruleIdentityCollection)
		{
			if (processDetails != null && bruleIdentityCollection != null && documentNodeProcessIdentityCollection != null)
			{
				IEnumerable<Node> nodes = processDetails.Nodes.Where(node => node.DesignTimeType == 130);
				// A single repository instance serves every rule lookup made by this call.
				IServerRepository serverRepository = RepositoryFactory.CreateServerRepository();

				if (nodes != null)
				{
					foreach (DotNetActivity addDocumentNode in nodes)
					{

						XmlDocument xmlDocument = XmlHelper.GetXmlDocument(addDocumentNode.ParamsMappingXML);
						XmlNodeList paramNodeList = xmlDocument.SelectNodes("/parameters/param");
						foreach (XmlNode childNode in paramNodeList)
						{
							// Expects param elements whose children hold member elements. For
							// example, a member named "Id" with value "X" yields rule X, and
							// members with other names are ignored.
							if (childNode.Attributes["name"].InnerText == "documentProcessBusinessRule")
							{
								foreach (XmlNode subChildNode in childNode.ChildNodes)
								{
									foreach (XmlNode memberNode in subChildNode.ChildNodes)
									{
										if (memberNode.Attributes["name"].InnerText == "Id")
										{
											BusinessRuleIdentity businessRuleIdentity = new BusinessRuleIdentity();
											// An Id member that has no value attribute is skipped,
											// and the members and nodes that follow are still
											// examined.
											if (memberNode.Attributes["value"] == null)
											{
												continue;
											}
											businessRuleIdentity.Id = memberNode.Attributes["value"].InnerText;
											bruleIdentityCollection.AddUnique(businessRuleIdentity);
											// One repository call is made for each Id member
											// found, even when the rule was already in the
											// collection. The process identity is added through
											// AddUnique.
											ProcessIdentity pid = serverRepository.GetProcessIdentityForBusinessRule(businessRuleIdentity);
											documentNodeProcessIdentityCollection.AddUnique(pid);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the identities of dataset assets whose Id equals the Identity Id of one of the
		/// classification groups. With no groups it returns an empty list without reading assets.
		/// </summary>
		public IEnumerable<AssetIdentity> GetBenchmarkSets(ClassificationGroupCollection classificationGroups)
		{
			List<AssetIdentity> assetIdentities = new List<AssetIdentity>();

			if (classificationGroups.Count == 0)
			{
				return assetIdentities;
			}

			AssetReader reader = new AssetReader();

			// The filter uses an empty category identity, this instance's resource field and the
			// Dataset asset type. The resulting summaries are then narrowed in memory.
			AssetFilter filter = new AssetFilter { Category = new CategoryIdentity(), Resource = this.resource, AssetType = AssetType.Dataset };
			AssetSummaryCollection assetSummaryCollection = reader.GetAssetSummaries(filter);
			// Groups with Ids A and B against dataset summaries A and C give [A]. The order
			// follows the summaries, not the groups.
			assetIdentities.AddRange(assetSummaryCollection.Where(a => classificationGroups.Any(c => c.Identity.Id == a.Identity.Id)).Select(s => s.Identity));

			return assetIdentities;
		}

		/// <summary>
		/// Accumulates into one collection the categories of every associated process and then
		/// those of the parent process, passing categoryIdCollection on each call. Parent category
		/// levels and the categories of the given .NET references can optionally be merged in.
		/// </summary>
		public CategoryCollection GetCategoriesOfProcessAndAssociated(ProcessIdentity parentProcessIdentity, ProcessIdentityCollection associatedProcesses,
		    StringCollection categoryIdCollection, bool withCategoryParentage, bool isGeneralizedExport, StringCollection dotNetReferenceIds)
		{
			ProcessReader processReader = new ProcessReader();
			CategoryCollection categoriesAssociatedWithProcessMap = new CategoryCollection();
			CategoryCollection parentCategories = new CategoryCollection();

			if (associatedProcesses != null)
			{
				foreach (ProcessIdentity processIdentity in associatedProcesses)
				{
					processReader.GetCategoriesAssociatedWithMap(processIdentity, categoryIdCollection, categoriesAssociatedWithProcessMap);
				}
			}
			processReader.GetCategoriesAssociatedWithMap(parentProcessIdentity, categoryIdCollection, categoriesAssociatedWithProcessMap);

			// Parent levels are computed from everything gathered so far and merged through
			// AddUniqueCategories, so categories already present are not relied on to appear
			// twice.
			if (withCategoryParentage)
			{
				parentCategories = processReader.GetLevelsForCategory(categoriesAssociatedWithProcessMap);
				this.AddUniqueCategories(categoriesAssociatedWithProcessMap, parentCategories);
			}

			// Reference categories are read only for a generalized export, using
			// dotNetReferenceIds, and are merged the same way.
			if (isGeneralizedExport)
			{
				ServerReader serverReader = new ServerReader();
				CategoryCollection referenceCategories = serverReader.GetCategoriesAssociatedWithReferences(dotNetReferenceIds);
				this.AddUniqueCategories(categoriesAssociatedWithProcessMap, referenceCategories);
			}

			return categoriesAssociatedWithProcessMap;
		}

		/// <summary>
		/// For each node with DesignTimeType 129, reads every Id member under the
		/// "documentTypeIdentityCollection" parameter. Each one becomes a document type identity in
		/// the caller's collection. Nothing happens if processDetails or the collection is null.
		/// </summary>
		public void PopulateDocumentTypesFromAcceptDocumentNode(Process processDetails,
		    DocumentTypeIdentityCollection documentTypeIdentityCollection)
		{
			if (processDetails != null)
			{
				IEnumerable<Node> nodes = processDetails.Nodes.Where(node => node.DesignTimeType == 129);
				if (nodes != null && documentTypeIdentityCollection != null)
				{
					foreach (DotNetActivity acceptDocumentNode in nodes)
					{

						XmlDocument xmlDocument = XmlHelper.GetXmlDocument(acceptDocumentNode.ParamsMappingXML);
						XmlNodeList paramNodeList = xmlDocument.SelectNodes("/parameters/param");


						foreach (XmlNode childNode in paramNodeList)
						{
							if (childNode.Attributes["name"].InnerText == "documentTypeIdentityCollection")
							{
								foreach (XmlNode subChildNode in childNode.ChildNodes)
								{
									foreach (XmlNode memberNode in subChildNode.ChildNodes)
									{
										if (memberNode.Attributes["name"].InnerText == "Id")
										{
											DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
											// The new identity has only its Id set, so the
											// duplicate check below compares against whatever
											// Version a fresh DocumentTypeIdentity holds.
											documentTypeIdentity.Id = memberNode.Attributes["value"].InnerText;
											//using LINQ query to skip processing if already exists 
											if (documentTypeIdentityCollection.FirstOrDefault(x => x.Id == documentTypeIdentity.Id && x.Version == documentTypeIdentity.Version) == null)
											{
												documentTypeIdentityCollection.AddUnique(documentTypeIdentity);
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the document types named by Document-type variables, each carrying its Id and
		/// name. Other variable types are ignored, and a null input gives an empty collection.
		/// </summary>
		public DocumentTypeIdentityCollection GetDocumentTypesFromDocumentVariables(VariableCollection variableCollection)
		{
			DocumentTypeIdentityCollection documentTypeIdentityCollection = new DocumentTypeIdentityCollection();
			if (variableCollection != null)
			{

				// VariableCollection is used as a List of Variable here, so FindAll is the list
				// search and yields only Document variables.
				List<Variable> documentVariableCollection = new VariableCollection();
				documentVariableCollection.AddRange(variableCollection.FindAll(docVariable => docVariable.VariableType == VariableType.Document));
				foreach (Variable docVariable in documentVariableCollection)
				{
					// The variable's Value is turned to a string and deserialized as XML into a
					// DocumentVariableValue, which supplies the type Id and name.
					DocumentVariableValue docVariableValue = (DocumentVariableValue)XmlConverter.ConvertFromXml(docVariable.Value.ToString(), typeof(DocumentVariableValue));
					if (docVariableValue.DocumentType != "298D0A0CFE2342A4BB66E240E9E2967D")
					{ //298D0A0CFE2342A4BB66E240E9E2967D is hard coded for folder document type
						DocumentTypeIdentity documentType = new DocumentTypeIdentity();
						documentType.Id = docVariableValue.DocumentType;
						documentType.Name = docVariableValue.DocumentName;
						documentTypeIdentityCollection.AddUnique(documentType);
					}
				}
			}

			return documentTypeIdentityCollection;
		}

		/// <summary>
		/// For each node with DesignTimeType 127, reads the single "documentTypeIdentity" parameter
		/// and adds its member's value as a document type Id. Both arguments must be non-null.
		/// </summary>
		public void PopulateDocumentTypeIdsFromDocumentStateNode(Process processDetails, DocumentTypeIdentityCollection documentTypeIdentityCollection)
		{
			if (processDetails != null && documentTypeIdentityCollection != null)
			{
				IEnumerable<Node> nodes = processDetails.Nodes.Where(node => node.DesignTimeType == 127);

				if (nodes != null)
				{

					foreach (DotNetActivity setStateDocumentNode in nodes)
					{
						XmlDocument xmlDocument = XmlHelper.GetXmlDocument(setStateDocumentNode.ParamsMappingXML);
						XmlNodeList paramNodeList = xmlDocument.SelectNodes("/parameters/param");

						foreach (XmlNode childNode in paramNodeList)
						{
							if (childNode.Attributes["name"].InnerText == "documentTypeIdentity")
							{
								// SelectSingleNode takes only the first member child. A parameter
								// without one is skipped instead of failing.
								XmlNode memberNode = childNode.SelectSingleNode("member");
								if (memberNode != null)
								{
									DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
									documentTypeIdentity.Id = memberNode.Attributes["value"].InnerText;
									//using LINQ query to skip processing if already exists 
									if (documentTypeIdentityCollection.FirstOrDefault(x => x.Id == documentTypeIdentity.Id && x.Version == documentTypeIdentity.Version) == null)
									{
										documentTypeIdentityCollection.AddUnique(documentTypeIdentity);
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Uses the same parsing as the DesignTimeType 127 method but over nodes with
		/// DesignTimeType 130, the same nodes GetBusinessRuleIdsFromAddDocumentNode reads for its
		/// rule ids. Here only the "documentTypeIdentity" parameter is used.
		/// </summary>
		public void PopulateDocumentTypeIdsFromAddDocumentNode(Process processDetails, DocumentTypeIdentityCollection documentTypeIdentityCollection)
		{
			if (processDetails != null && documentTypeIdentityCollection != null)
			{
				IEnumerable<Node> nodes = processDetails.Nodes.Where(node => node.DesignTimeType == 130);

				if (nodes != null)
				{

					foreach (DotNetActivity setStateDocumentNode in nodes)
					{
						XmlDocument xmlDocument = XmlHelper.GetXmlDocument(setStateDocumentNode.ParamsMappingXML);
						XmlNodeList paramNodeList = xmlDocument.SelectNodes("/parameters/param");

						foreach (XmlNode childNode in paramNodeList)
						{
							if (childNode.Attributes["name"].InnerText == "documentTypeIdentity")
							{
								XmlNode memberNode = childNode.SelectSingleNode("member");
								if (memberNode != null)
								{
									DocumentTypeIdentity documentTypeIdentity = new DocumentTypeIdentity();
									documentTypeIdentity.Id = memberNode.Attributes["value"].InnerText;
									//using LINQ query to skip processing if already exists 
									if (documentTypeIdentityCollection.FirstOrDefault(x => x.Id == documentTypeIdentity.Id && x.Version == documentTypeIdentity.Version) == null)
									{
										documentTypeIdentityCollection.AddUnique(documentTypeIdentity);
									}
								}
							}
						}
					}
				}
			}
		}
	}
}
