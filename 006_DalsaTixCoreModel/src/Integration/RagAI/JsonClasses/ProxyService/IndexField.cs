using Agility.Common.Validation;
using DalsaTix.Core.Model.Integration.RagAI.JsonClasses;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.RagAI.JsonClasses.ProxyService
{
  /// <summary>
  /// Class - used while calling web service to perform parsing.
  /// This represents parse input arguments excluding data
  /// </summary>
  [JsonObject(ItemTypeNameHandling = TypeNameHandling.None)]
  public class IndexField
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IndexField"/> class.
    /// </summary>
    public IndexField()
    {
      // The parameterless constructor applies the defaults; the copying constructor does not, so
      // every value there comes from the source field.
      this.Initialise();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IndexField"/> class.
    /// </summary>
    public IndexField(Field field)
    {
      // Throws on a null source before any property is copied.
      ArgumentValidator.ValidateForNotNull("field", field);

      this.Name = field.Name;
      this.Type = field.Type;
      this.Searchable = field.Searchable;
      this.Retrievable = field.Retrievable;
      this.Filterable = field.Filterable;
      this.VectorSearchProfile = field.VectorSearchProfile;
      this.Analyzer = field.Analyzer;
      this.Dimensions = field.Dimensions;
      this.Key = field.Key;
      this.Sortable = field.Sortable;
      this.Facetable = field.Facetable;
    }

    /// <summary>
    /// Initialises the idex field with some defaults
    /// </summary>
    public void Initialise()
    {
      // Defaults describe a plain searchable, filterable, retrievable text field that is not the
      // key, is not sortable or facetable, and has no vector settings.
      this.Type = "Edm.String";
      this.Searchable = true;
      this.Filterable = true;
      this.Sortable = false;
      this.Facetable = false;
      this.Key = false;
      this.Retrievable = true;
      this.Analyzer = "standard.lucene";
      // Empty rather than null, so a text field serializes without vector dimensions or a profile.
      this.Dimensions = string.Empty;
      this.VectorSearchProfile = string.Empty;
    }

    /// <summary>
    /// Gets or sets Name property
    /// </summary>
    [JsonProperty("Name")]
    public string Name
    {
      // Not set by Initialise, so a default field has a null name until the caller assigns one.
      get;set;
    }

    /// <summary>
    /// Gets or sets Type property
    /// </summary>
    [JsonProperty("Type")]
    public string Type
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Searchable property
    /// </summary>
    [JsonProperty("Searchable")]
    public bool Searchable
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Filterable property
    /// </summary>
    [JsonProperty("Filterable")]
    public bool Filterable
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Sortable property
    /// </summary>
    [JsonProperty("Sortable")]
    public bool Sortable
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Facetable property
    /// </summary>
    [JsonProperty("Facetable")]
    public bool Facetable
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Key property
    /// </summary>
    [JsonProperty("Key")]
    public bool Key
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Retrievable property
    /// </summary>
    [JsonProperty("Retrievable")]
    public bool Retrievable
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Analyzer property
    /// </summary>
    [JsonProperty("Analyzer")]
    public string Analyzer
    {
      get;set;
    }

    /// <summary>
    /// Gets or sets Dimensions property
    /// </summary>
    [JsonProperty("Dimensions")]
    public string Dimensions
    {
      // Held as text, not a number, so it is passed through exactly as configured.
      get;set;
    }

    /// <summary>
    /// Gets or sets VectorSearchProfile property
    /// </summary>
    [JsonProperty("VectorSearchProfile")]
    public string VectorSearchProfile
    {
      get;set;
    }

  }
}
