/*
 * Builds the JSON form of a search index from a RagSearchIndex for the proxy service. It copies
 * the name, wraps each source field in an IndexField, and converts the vector search settings
 * through VectorSearchConfiguration. When semantic settings are present, it turns each semantic
 * configuration's prioritized fields into plain lists of field names.
 */
using Agility.Common.Validation;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class Index
  {
    /// <summary>
    /// Expects ragSearchIndex.Fields to be enumerable, along with each semantic configuration's
    /// PrioritizedFields and its two field lists; only the index itself is checked for null.
    /// </summary>
    public Index(RagSearchIndex ragSearchIndex)
    {
      ArgumentValidator.ValidateForNotNull("ragSearchIndex", ragSearchIndex);
      this.Name = ragSearchIndex.Name;

      this.Fields = new List<IndexField>();

      foreach (Field field in ragSearchIndex.Fields)
      {
        this.Fields.Add(new IndexField(field));
      }

      // The VectorSearchConfiguration constructor rejects a null argument, so the source index
      // must carry vector search settings.
      this.VectorSearchConfiguration = new VectorSearchConfiguration(ragSearchIndex.VectorSearch);

      // Without semantic settings, SemanticConfigurations stays null rather than becoming an empty
      // list.
      if (ragSearchIndex.Semantic != null)
      {
        this.SemanticConfigurations = new List<SemanticConfiguration>();

        foreach (SemanticConfig semanticConfig in ragSearchIndex.Semantic.Configurations)
        {
            SemanticConfiguration semanticConfiguration = new SemanticConfiguration(semanticConfig);
            semanticConfiguration.Name = semanticConfig.Name;
            // A fresh PrioritizedFields starts with empty name collections, which the two loops
            // below append to.
            semanticConfiguration.PrioritizedFields = new PrioritizedFields();
            // A missing title field yields null, replacing the empty-string default set by
            // PrioritizedFields.
            semanticConfiguration.PrioritizedFields.TitleField = semanticConfig.PrioritizedFields.TitleField != null ? semanticConfig.PrioritizedFields.TitleField.FieldName : null;

            // Only the field names are kept, in source order.
            foreach (PrioritizedContentField field in semanticConfig.PrioritizedFields.PrioritizedContentFields)
            {
                semanticConfiguration.PrioritizedFields.PrioritizedContentFields.Add(field.FieldName);
            }

            foreach (PrioritizedKeywordsField field in semanticConfig.PrioritizedFields.PrioritizedKeywordsFields)
            {
                semanticConfiguration.PrioritizedFields.PrioritizedKeywordsFields.Add(field.FieldName);
            }

            this.SemanticConfigurations.Add(semanticConfiguration);
        }
      }
    }

    /// <summary>
    /// Gets or sets Name property
    /// </summary>
    [JsonProperty("Name")]
    public string Name
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets Fields property
    /// </summary>
    [JsonProperty("Fields")]
    public List<IndexField> Fields
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets SemanticConfigurations property
    /// </summary>
    [JsonProperty("SemanticConfigurations")]
    public List<SemanticConfiguration> SemanticConfigurations
    {
      get; set;
    }

    /// <summary>
    /// Gets or sets VectorSearchConfiguration property
    /// </summary>
    [JsonProperty("VectorSearchConfiguration")]
    public VectorSearchConfiguration VectorSearchConfiguration
    {
      get; set;
    }

  }
}
