#pragma warning disable 1591
using System.Collections.Generic;
using DalsaTix.Core.Model.Enumerations;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent.API
{
    /// <summary>
    /// A folder to create in PerceptiveContent, with its type and custom property values.
    /// </summary>
    public class PerceptiveFolder
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("parentId")]
        public string ParentId { get; set; }

        [JsonProperty("typeId")]
        public string TypeId { get; set; }

        [JsonProperty("properties")]
        public List<FolderPropertyInstance> CustomProperties { get; set; }
    }

    /// <summary>
    /// The value of one custom property of a folder.
    /// </summary>
    public class FolderPropertyInstance
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("type")]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public PerceptivePropertyType Type { get; set; }

        [JsonProperty("value")]
        public object Value { get; set; }

        /// <summary>
        /// Builds a folder property from integration data: its runtime name is the property id and
        /// its type the property type.
        /// </summary>
        public FolderPropertyInstance ConvertIntegrationDataToFolderProperty(IntegrationData integrationData)
        {
            var property = new FolderPropertyInstance();
            if (integrationData != null)
            {
                property.Id = integrationData.RuntimeName;
                PerceptivePropertyType type;
                if (System.Enum.TryParse(integrationData.Type, true, out type))
                {
                    property.Type = type;
                }

                property.Value = integrationData.Value;
            }

            return property;
        }
    }

    public class FolderPathSegments
    {
        [JsonProperty("pathSegments")]
        public List<string> PathSegments { get; set; }
    }
}
