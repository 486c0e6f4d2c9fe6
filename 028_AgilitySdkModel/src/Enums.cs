/*
 * Translates SDK enumeration values into core model equivalents, either by an explicit switch over
 * entity types or by passing generic conversion to the core model's Enums class.
 */
using DalsaTix.Core.Model.Enumerations;

namespace Agility.Sdk.Model
{
    public static class Enums
    {
        /// <summary>
        /// Starts from Document, so any SDK value outside the four listed cases, such as an
        /// undefined integer cast to EntityType, also maps to Document.
        /// </summary>
        public static DalsaTix.Core.Model.Enumerations.EntityType ConvertEntityTypeToCoreEntityType(Agility.Sdk.Model.EntityType entityType)
        {
            var coreEntityType = DalsaTix.Core.Model.Enumerations.EntityType.Document;
            switch (entityType)
            {
                case Agility.Sdk.Model.EntityType.Document:
                    coreEntityType = DalsaTix.Core.Model.Enumerations.EntityType.Document;
                    break;
                case Agility.Sdk.Model.EntityType.Folder:
                    coreEntityType = DalsaTix.Core.Model.Enumerations.EntityType.Folder;
                    break;
                case Agility.Sdk.Model.EntityType.Image:
                    coreEntityType = DalsaTix.Core.Model.Enumerations.EntityType.Image;
                    break;
                case Agility.Sdk.Model.EntityType.Page:
                    coreEntityType = DalsaTix.Core.Model.Enumerations.EntityType.Page;
                    break;
            }

            return coreEntityType;
        }

        /// <summary>
        /// Converts the value to the given enum through the core model's rules.
        /// </summary>
        public static TEnum ConvertToEnum<TEnum>(object value) where TEnum : struct
        {
            // No checks here; the result and any failure on an unconvertible value come from the
            // core implementation.
            return DalsaTix.Core.Model.Enumerations.Enums.ConvertToEnum<TEnum>(value);
        }
    }
}
