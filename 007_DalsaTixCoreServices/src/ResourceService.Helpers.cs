/*
 * Helpers for the resource service: one builds the list of resource extension fields from the
 * entity definition named in the server settings, one validates the session and any category in a
 * filter, and one adjusts a filter in place. UpdateResourcesFilter needs a non-null session
 * resource, such as the one ValidateUserAccess returns, whenever the filter is non-null.
 */
using System;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using System.ServiceModel;
using System.Diagnostics.CodeAnalysis;
using System.Xml.Serialization;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Server;
using DalsaTix.Core.Processes;
using DalsaTix.Core.Categories;
using DalsaTix.Core.Users;
using DalsaTix.Common;

namespace DalsaTix.Core.Services
{
    public partial class ResourceService : DefaultServiceBehavior, IResourceService
    {
        [SuppressMessage("Microsoft.Globalization", "CA1303", Justification = "Needed")]
        private ResourceExtensionFieldCollection AddResourceExtensions()
        {
            var resourceExtensionFields = new ResourceExtensionFieldCollection();

            var serverReader = new ServerReader();
            if (!string.IsNullOrEmpty(GlobalSettings.ServerSettings.ServerEntity.ResourceExtensionId))
            {
                var resourceEntityIdentity = new SPPEntityDefinitionIdentity
                {
                    ID = GlobalSettings.ServerSettings.ServerEntity.ResourceExtensionId,
                    RetrieveEntityData = true
                };
                // The definition is requested with its entity data so that the field values are
                // filled in.
                var entityDefinition = serverReader.GetEntityDefinition(resourceEntityIdentity, DataFormat.None);
                if (entityDefinition != null
                    && entityDefinition.Entity != null
                    && entityDefinition.Entity.DataFieldsEntity != null
                    && entityDefinition.Entity.DataFieldsEntity.Fields != null)
                {
                    foreach (ProcessDataFieldEntity processDataFieldEntity in entityDefinition.Entity.DataFieldsEntity.Fields)
                    {
                        // RESOURCE_ID is left out with an ordinal, case-sensitive match, so a
                        // field named "resource_id" would still be added.
                        if (!string.Equals(processDataFieldEntity.Field.Name, "RESOURCE_ID", StringComparison.Ordinal))
                        {
                            var resourceExtensionField = new ResourceExtensionField
                            {
                                Id = processDataFieldEntity.Field.ID,
                                FieldType = processDataFieldEntity.Field.Type,
                                Name = processDataFieldEntity.Field.Name,
                                Value = processDataFieldEntity.Field.Value
                            };
                            resourceExtensionFields.Add(resourceExtensionField);
                        }
                    }
                }
            }
            return resourceExtensionFields;
        }

        /// <summary>
        /// Validate takes the session id by ref, so any change it makes reaches only this local
        /// copy, not the caller's string.
        /// </summary>
        private ResourceIdentity ValidateUserAccess(string sessionId, ResourceFilter resourceFilter)
        {
            ResourceIdentity sessionResource = SessionValidator.Validate(ref sessionId, false);

            // The category check runs only when the filter names a category with a non-empty id.
            if (resourceFilter != null && resourceFilter.CategoryIdentity != null && !string.IsNullOrEmpty(resourceFilter.CategoryIdentity.Id))
            {
                var categoryAccessor = new CategoryAccessor();
                categoryAccessor.CheckCategoryAccess(resourceFilter.CategoryIdentity, sessionResource);
            }

            return sessionResource;
        }

        /// <summary>
        /// Mutates the filter passed in and does nothing when it is null.
        /// </summary>
        private void UpdateResourcesFilter(ResourceIdentity sessionResource, ResourceFilter resourceFilter)
        {
            // Only for this fixed group id, a filter without a resource id is narrowed to the
            // session's own resource. For example, ResourceIdentity null becomes sessionResource,
            // while an existing Id "X" is kept.
            if (resourceFilter != null && !string.IsNullOrEmpty(resourceFilter.GroupResourceId) && string.Equals(resourceFilter.GroupResourceId, "7DF43CCDF24611D2804B00104B71BD15", StringComparison.Ordinal))
            {
                bool isResourceIdFilterSet = false;
                if (resourceFilter.ResourceIdentity != null && !string.IsNullOrEmpty(resourceFilter.ResourceIdentity.Id))
                {
                    isResourceIdFilterSet = true;
                }

                if (!isResourceIdFilterSet)
                {
                    resourceFilter.ResourceIdentity = sessionResource;
                }
            }

            if (resourceFilter != null)
            {
                // Set on every non-null filter, whatever the group.
                resourceFilter.CallingResourceId = sessionResource.Id;
            }
        }
    }
}
