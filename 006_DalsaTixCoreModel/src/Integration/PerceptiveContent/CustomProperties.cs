using System.Collections.Generic;
using Newtonsoft.Json;

namespace DalsaTix.Core.Model.Integration.PerceptiveContent
{
    /// <summary>
    /// Custom properties that PerceptiveContent returns for the repository, a document type or a
    /// folder type.
    /// </summary>
    public class CustomProperties
    {
        [JsonProperty("properties")]
        public List<CustomProperty> Properties { get; set; }

        /// <summary>
        /// Turns the properties into integration data, one entry per property, marked custom.
        /// </summary>
        public IntegrationDataCollection ConvertPropertiesToIntegrationDataCollection(CustomProperties customProperties)
        {
            var data = new IntegrationDataCollection();
            if (customProperties == null || customProperties.Properties == null)
            {
                return data;
            }

            foreach (CustomProperty property in customProperties.Properties)
            {
                data.Add(new IntegrationData
                {
                    Name = property.Name,
                    RuntimeName = property.Id,
                    Type = property.PropertyType,
                    Required = property.Required,
                    IsCustom = true
                });
            }

            return data;
        }
    }

    /// <summary>
    /// One custom property of PerceptiveContent.
    /// </summary>
    public class CustomProperty
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string PropertyType { get; set; }

        [JsonProperty("isRequired")]
        public bool Required { get; set; }
    }
}
