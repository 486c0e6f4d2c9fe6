using System.Collections;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Sections;

namespace DalsaTix.Core.Model.Entities
{
    /// <summary>
    /// Helpers for entity definitions.
    /// </summary>
    public static class EntityManagementHelper
    {
        /// <summary>
        /// Builds the string mappings of an entity definition: its name, and the names of its fields
        /// and sections. Each string is keyed by the id of what it names, and its base language
        /// text is put in localisationStrings under that key.
        /// </summary>
        /// <param name="entityDefinition">The entity definition.</param>
        /// <param name="localisationStrings">Receives string id to base language text.</param>
        /// <returns>The string mappings of the entity.</returns>
        public static StringMappingsEntity GetStringMappingsForEntity(SPPEntityDefinition entityDefinition, ref Hashtable localisationStrings)
        {
            Agility.Common.Validation.ArgumentValidator.ValidateForNotNull("entityDefinition", entityDefinition);
            if (localisationStrings == null)
            {
                localisationStrings = new Hashtable();
            }

            StringMappingsEntity stringMappings = new StringMappingsEntity();
            stringMappings.StringMappings = new StringMappingEntityCollection();
            AddString(stringMappings, localisationStrings, entityDefinition.Identity.ID, entityDefinition.Identity.Name);

            SPPEntity entity = entityDefinition.Entity;
            if (entity != null && entity.DataFieldsEntity != null && entity.DataFieldsEntity.Fields != null)
            {
                foreach (ProcessDataFieldEntity fieldEntity in entity.DataFieldsEntity.Fields)
                {
                    if (fieldEntity.Field != null)
                    {
                        AddString(stringMappings, localisationStrings, fieldEntity.Field.ID, fieldEntity.Field.Name);
                    }
                }
            }

            if (entity != null && entity.Sections != null && entity.Sections.Sections != null)
            {
                foreach (SectionEntity section in entity.Sections.Sections)
                {
                    AddString(stringMappings, localisationStrings, section.ID, section.Name);
                }
            }

            return stringMappings;
        }

        private static void AddString(StringMappingsEntity stringMappings, Hashtable localisationStrings, string id, string text)
        {
            if (string.IsNullOrEmpty(id) || string.IsNullOrEmpty(text) || localisationStrings.ContainsKey(id))
            {
                return;
            }

            stringMappings.StringMappings.Add(new StringMappingEntity { ControlID = id, Property = "Name", StringId = id });
            localisationStrings[id] = text;
        }
    }
}
