/*
 * Defines a base storage accessor for indexing and searching document chunks. Its virtual
 * operations do nothing or return fixed defaults, and its concrete helpers serve the accessors
 * built on it: they compare stored and new index lists, build paged search queries and delete
 * filters, turn a chunk and its embedding into an upload document, Base64-encode a source stream,
 * and map an index definition to a creatable schema. A static factory picks the accessor from the
 * storage type and falls back to this base class.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Agility.Common.Validation;
using DalsaTix.Common;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.AIProxyServices;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using Newtonsoft.Json;
using System.Dynamic;
using System.IO;
using System.Linq.Expressions;
using System.Globalization;
using DalsaTix.Common.Xml;

namespace DalsaTix.Core.Integration.RagAI
{
	public class RagStorageAccessor
	{
		public RagStorageAccessor() { }

		/// <summary>
		/// Default behaviours for storage types without their own accessor: validation reports no
		/// indexes, create, update, delete and analysis do nothing or return empty results,
		/// GetIndex returns null and ValidateDocument accepts every document.
		/// </summary>
		public virtual List<AzureAISearchIndex> ValidateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings) { return new List<AzureAISearchIndex>(); }
		public virtual void CreateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, List<AzureAISearchIndex> indexesToCreate) { }
		public virtual void UpdateIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, List<AzureAISearchIndex> indexesToUpdate) { }
		public virtual void DeleteIndexes(AIRagIntegrationSettings aiRagIntegrationSettings, bool isUpdateConfiguration) { }
		public virtual void ExecuteDeleteDocumentChunks(AIRagIntegrationSettings aiRagIntegrationSettings, DeleteDocsRagActivitySettings deleteDocSettings) { }
		public virtual RagOutput AnalyseDocument(AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings, RagSourceDocumentData documentSourceFile)
		{ return new RagOutput(); }
		public virtual RagOutput GetIndex(AIRagIntegrationSettings aiRagIntegrationSettings, string indexName) { return null; }
		public virtual bool ValidateDocument(RagSourceDocumentData documentSourceFile, AIRagIntegrationSettings aiRagIntegrationSettings, AddUpdateDocsRagActivitySettings settings, string captureDocumentId) { return true; }
		public virtual void UpdateDocumentIndex(AIRagIntegrationSettings aiRagIntegrationSettings, RagOutput ragOutput, Task<(RagDocumentChunk, string)> task, AddUpdateDocsRagActivitySettings settings, string NonDocumentDataReferenceId, AIProxyServiceInfo aiProxyServiceInfo) { }

		/// <summary>
		/// Returns indexes found in the stored configuration but absent by name from the incoming
		/// settings. For example, stored {A, B} and incoming {B, C} yields {A}.
		/// </summary>
		public AzureAISearchIndexCollection GetIndexesToDelete(AIRagIntegrationSettings aiRagIntegrationSettings, AzureRagDocumentStorageSearchSettings azureRagDocumentStorageSearchSettings)
		{
			ArgumentValidator.ValidateForNotNull(nameof(aiRagIntegrationSettings), aiRagIntegrationSettings);
			ArgumentValidator.ValidateForNotNull(nameof(azureRagDocumentStorageSearchSettings), azureRagDocumentStorageSearchSettings);

			IntegrationReader integrationReader = new IntegrationReader();

			// Reads the integration site saved for this identity and deserializes its XML setting
			// named RagConfigurationSettings; the name match ignores case.
			RagConfigurationSettings ragConfigurationSettings =
				(RagConfigurationSettings)XmlConverter.ConvertFromXml(integrationReader.GetIntegrationSite(aiRagIntegrationSettings.Identity).IntegrationSiteSettings.Find(item =>
					item.Name.Equals("RagConfigurationSettings", StringComparison.OrdinalIgnoreCase)
				).Value, typeof(RagConfigurationSettings));

			AzureAISearchIndexCollection indexes = new AzureAISearchIndexCollection();
			foreach (AzureAISearchIndex index in ragConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes)
			{
				// Name comparison is ordinal and case-sensitive, so "Docs" and "docs" count as
				// different indexes.
				if (azureRagDocumentStorageSearchSettings.Indexes.FirstOrDefault(x => x.Name == index.Name) == null)
				{
					indexes.Add(index);
				}
			}

			return indexes;
		}

		[SuppressMessage("Microsoft.Usage", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Suppression for demonstration purposes")]
		public AzureRagSearchQuery GetSearchQuery(AIRagIntegrationSettings aiRagIntegrationSettings, int resultsPerPage, int skip,
			RagSearchSettings ragSearchSettings)
		{
			// Full query syntax with "*" matches every document, so only the filter built below
			// narrows the result set.
			AzureRagSearchQuery searchQuery = new AzureRagSearchQuery
			{
				QueryType = "full",
				Search = "*"
			};

			// An index named "docs" gives the semantic configuration name "docs_semanticConf".
			string semanticConfiguration = string.Format(CultureInfo.InvariantCulture, "{0}_semanticConf", ragSearchSettings.AzureAISearchIndex);
			searchQuery.SemanticConfiguration = semanticConfiguration;

			// Only the unique id is returned, and the total hit count is requested for paging.
			// With resultsPerPage 50 and skip 100, results 101 to 150 come back.
			searchQuery.Select = "TA_SYSTEM_UNIQUE_ID";
			searchQuery.Count = true;
			searchQuery.Top = resultsPerPage;
			searchQuery.Skip = skip;
			AzureAISearchIndex currentIndex = aiRagIntegrationSettings.RagConfigurationSettings.RagDocumentStorageSearchSettings.AzureRagDocumentStorageSearchSettings.Indexes
					.Find(item => item.Name == ragSearchSettings.AzureAISearchIndex);

			// This overwrites the caller's FilterOperator, so every filter in the passed settings
			// is combined with And, and the caller's object keeps that change.
			ragSearchSettings.FilterOperator = LogicalOperatorType.And;
			searchQuery.Filter = AzureRagCommon.GetFilterExpression(currentIndex, ragSearchSettings, false);

			return searchQuery;
		}

		[SuppressMessage("Microsoft.Usage", "CA1062:ValidateArgumentsOfPublicMethods", Justification = "Suppression for demonstration purposes")]
		public RagSearchSettings GetRagSearchSettingsFromActivitySettings(DeleteDocsRagActivitySettings deleteDocSettings, AzureAISearchIndex currentIndex)
		{
			// Builds search settings with one filter taken from the delete activity, which can
			// feed GetSearchQuery to find the chunks to delete.
			RagSearchSettings ragSearchSettings = new RagSearchSettings
			{
				AzureAISearchIndex = deleteDocSettings.AzureAISearchIndex,
				AIRagConfigurationId = deleteDocSettings.AIRagConfigurationId,
				RagFilters = new RagFilterCollection()
			};

			// For now the filter will be only based on One Index Field
			RagFilter filter = new RagFilter();
			filter.IndexFieldId = deleteDocSettings.IndexFieldId;
			filter.IndexFieldValue = deleteDocSettings.IndexFieldValue;
			filter.IndexFieldOperator = IndexFieldOperatorType.Equals;

			// Field ids match without regard to case. For a StringCollection field the filter
			// becomes Contains, since the value is tested against each item in the collection.
			// Unknown or other field types keep Equals.
			IndexField indexField = currentIndex.IndexFields.FirstOrDefault(field => field.Id.ToUpperInvariant() == deleteDocSettings.IndexFieldId.ToUpperInvariant());
			if (indexField != null && indexField.Type == IndexFieldType.StringCollection)
			{
				filter.IndexFieldOperator = IndexFieldOperatorType.Contains;
			}
			ragSearchSettings.RagFilters.Add(filter);
			return ragSearchSettings;
		}

		/// <summary>
		/// Builds a dynamic upload document from a chunk and its embedding. Reading task.Result
		/// blocks until the task completes; Item1 is the chunk and Item2 is the embedding as JSON
		/// text.
		/// </summary>
		public ExpandoObject GetInputForUpdateDocumentIndex(RagOutput ragOutput, Task<(RagDocumentChunk, string)> task, AddUpdateDocsRagActivitySettings settings, string NonDocumentDataReferenceId)
		{
			ArgumentValidator.ValidateForNotNull(nameof(ragOutput), ragOutput);
			ArgumentValidator.ValidateForNotNull(nameof(task), task);
			ArgumentValidator.ValidateForNotNull(nameof(settings), settings);

			string content = task.Result.Item1.Content;
			string vectors = task.Result.Item2;

			// Convert Coordinates property into string
			string serializedCoordinates = string.Empty;
			if (task.Result.Item1.Coordinates != null)
			{
				serializedCoordinates = JsonConvert.SerializeObject(task.Result.Item1.Coordinates);
			}

			dynamic doc = new ExpandoObject();

			IDictionary<string, object> docProp = doc;
			// Upload adds or replaces by key, but a new GUID is used as the key on every call, so
			// each chunk is stored as a new document.
			docProp["@search.action"] = "upload"; // Add or Update document if same Unique ID is added in index
			docProp["TA_SYSTEM_UNIQUE_ID"] = Guid.NewGuid().ToString();

			docProp["TA_SYSTEM_CHUNK_TITLE"] = ragOutput.CaptureDocumentName;
			// The reference id is written only when non-document data is present.
			if (!string.IsNullOrEmpty(settings.NonDocumentData))
			{
				docProp["TA_SYSTEM_REFERENCE_ID"] = NonDocumentDataReferenceId;
			}

			// An explicit reference wins. Otherwise the chunk is tied back to its capture document
			// by name and id.
			if (!string.IsNullOrEmpty(settings.NonDocumentDataReference))
			{
				docProp["TA_SYSTEM_REFERENCE"] = settings.NonDocumentDataReference;
			}
			else
			{
				// For Documents
				docProp["TA_SYSTEM_REFERENCE"] = ragOutput.CaptureDocumentName;
				docProp["TA_SYSTEM_CAPTURE_DOC_ID"] = ragOutput.CaptureDocumentId;
			}

			docProp["TA_SYSTEM_CHUNK_TEXT"] = content;
			// The embedding text must be a JSON array of numbers, such as "[0.12,0.5]", which
			// becomes a float list.
			docProp["TA_SYSTEM_CHUNK_VECTORS"] = JsonConvert.DeserializeObject<List<float>>(vectors);
			docProp["TA_SYSTEM_CHUNK_COORDINATES"] = serializedCoordinates;
			if (settings.RagFilters != null && settings.RagFilters.Count > 0)
			{
				foreach (RagFilter filter in settings.RagFilters)
				{
					// Filter ids are upper-cased to match field names created by
					// GetRagSearchIndex. A _VECTORS field gets its JSON array value parsed into
					// floats. A later filter whose upper-cased id repeats an earlier key replaces
					// that value.
					if (filter.IndexFieldId.EndsWith("_VECTORS", StringComparison.OrdinalIgnoreCase))
					{
						docProp[filter.IndexFieldId.ToUpperInvariant()] = JsonConvert.DeserializeObject<List<float>>(filter.IndexFieldValue.ToString());
						continue;
					}

					docProp[filter.IndexFieldId.ToUpperInvariant()] = filter.IndexFieldValue;
				}
			}

			return doc;
		}

		public string GetBase64String(AIRagIntegrationSettings aiRagIntegrationSettings, string indexName, RagSourceDocumentData documentSourceFile)
		{
			ArgumentValidator.ValidateForNotNull(nameof(documentSourceFile), documentSourceFile);

			// Checks the index against the integration settings before the stream is read.
			AzureRagCommon.ValidateAIRagIndex(aiRagIntegrationSettings, indexName, true);
			byte[] content = null;
			using (MemoryStream ms = new MemoryStream())
			{
				// Rewinding makes the whole stream get encoded even after earlier reads; this
				// needs a seekable stream.
				documentSourceFile.DocumentStream.Position = 0;
				documentSourceFile.DocumentStream.CopyTo(ms);
				content = ms.ToArray();
			}
			return Convert.ToBase64String(content);
		}

		/// <summary>
		/// This method parses AzureAISearchIndex to RagSearchIndex.
		/// RagSearchIndex object is then sent to create new index in Azure AI Search service.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public RagSearchIndex GetRagSearchIndex(AzureAISearchIndex index)
		{
			// Field names are upper-cased so they match the keys written by
			// GetInputForUpdateDocumentIndex.
			ArgumentValidator.ValidateForNotNull(nameof(index), index);
			RagSearchIndex indexRagSearchIndex = new RagSearchIndex(index.Name, index.Dimensions);

			foreach (IndexField field in index.IndexFields)
			{
				string fieldName = field.Id.ToUpperInvariant();
				Field ragSearchIndexField = new Field(fieldName)
				{
					Searchable = field.Searchable,
					Filterable = field.Filterable,
					Retrievable = field.Retrievable,
					Type = RagSearchIndexConstants.GetAzureIndexFieldType(field.Type),
				};

				// Non-searchable fields carry no analyzer.
				if (!field.Searchable)
				{
					ragSearchIndexField.Analyzer = null;
				}

				indexRagSearchIndex.Fields.Add(ragSearchIndexField);

				// If the field is Vectorized, a new property is created and added to index object.
				// This way we don't need to add a new property for Vector values when we are creating settings through AI Rag.
				if (field.Vectorized)
				{
					// A vectorized field gets a companion field. For index "docs" with dimensions
					// 3, field "TITLE" adds "TITLE_VECTORS" with dimensions "3" and profile
					// "docs_vectorProfile". The _VECTORS suffix is what
					// GetInputForUpdateDocumentIndex detects to parse float values.
					Field ragSearchIndexFieldVector = new Field(string.Concat(ragSearchIndexField.Name, "_VECTORS"));
					ragSearchIndexFieldVector.Type = "Collection(Edm.Single)";
					ragSearchIndexFieldVector.Dimensions = Convert.ToString(index.Dimensions, CultureInfo.InvariantCulture);
					ragSearchIndexFieldVector.VectorSearchProfile = string.Format(CultureInfo.InvariantCulture, "{0}_vectorProfile", index.Name);
					ragSearchIndexFieldVector.Filterable = false;
					ragSearchIndexFieldVector.Retrievable = field.Retrievable;
					ragSearchIndexFieldVector.Analyzer = null;
					indexRagSearchIndex.Fields.Add(ragSearchIndexFieldVector);
				}

				// In All fields setting only String or Collectoin index type will be marked as SemanticSetting
				if (field.Searchable &&
					(field.Type == IndexFieldType.String || field.Type == IndexFieldType.StringCollection))
				{
					// Searchable string and string-collection fields are added as prioritized
					// content to the first semantic configuration on the index object.
					indexRagSearchIndex.Semantic.Configurations[0]
						.PrioritizedFields.PrioritizedContentFields.Add(new PrioritizedContentField { FieldName = fieldName });
				}
			}

			return indexRagSearchIndex;
		}


	}

	public static class RagStorageAccessorFactory
	{
		/// <summary>
		/// Unlisted storage types get the base accessor, whose operations are the defaults above.
		/// </summary>
		public static RagStorageAccessor CreateRagStorageAccessor(AIRagStorageType aiRagStorageType)
		{
			switch (aiRagStorageType)
			{
				case AIRagStorageType.AzureAISearch:
					return new AzureRagStorageAccessor();
				case AIRagStorageType.AIProxyService:
					return new AIProxyServiceRagStorageAccessor();
				default:
					return new RagStorageAccessor();
			}
		}
	}
}
