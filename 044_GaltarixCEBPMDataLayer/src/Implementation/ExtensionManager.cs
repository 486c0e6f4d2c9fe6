namespace Galtarix.CEBPM.DataLayer.Implementation 
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    using Galtarix.CEBPM.DataLayer.Api;
    using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
    using Galtarix.CEBPM.DataLayer.Data;
    using Galtarix.CEBPM.DataLayer.Domain;
    using Galtarix.CEBPM.DataLayer.Exceptions;
    using Galtarix.CEBPM.DataLayer.Implementation.Collection;
    using Galtarix.CEBPM.DataLayer.Properties;

    using warnings = DataLayer.Properties.Resources;

    /// <summary>The extension manager.</summary>
    internal class ExtensionManager
    {
        /// <summary>
        /// Логгер класса.
        /// </summary>
        protected static readonly Logger Logger = Logger.GetAssemblyLogger<ExtensionManager>();

        /// <summary>
        /// Every internal extension name starts with this marker, so public listings can filter
        /// internal values out by prefix. For example, category "A" and name "x" are stored as the
        /// marker followed by "Ax".
        /// </summary>
        private const string InternalExtensionPrefix = "{36332D69-42A5-404F-B884-EE0A4ECA7512}";

        /// <summary>The extension names.</summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The <see cref="ReadOnlyCollection"/>.</returns>
        public static ReadOnlyCollection<string> ExtensionNames(IExtendedDataEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            // Names beginning with the internal marker are hidden, so callers see only their own
            // extensions. The filter uses a culture-sensitive StartsWith.
            return new ReadOnlyCollection<string>(
                entity.Extensions.Where(ext => !ext.Name.StartsWith(InternalExtensionPrefix)).Select(ext => ext.Name));
        }

        /// <summary>The extension names.</summary>
        /// <param name="category">The category.</param>
        /// <param name="entity">The entity.</param>
        /// <returns>The <see cref="ReadOnlyCollection"/>.</returns>
        public static ReadOnlyCollection<string> InternalExtensionNames(string category, IExtendedDataEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }

            string categoryName = CreateInternalExtensionCategoryName(category);

            // Only names starting with the category prefix are returned, with that prefix removed.
            // A null category formats as empty, which matches every internal extension.
            return new ReadOnlyCollection<string>(
                entity.Extensions.Where(ext => ext.Name.StartsWith(categoryName)).Select(ext => ext.Name.Remove(0, categoryName.Length)));
        }

        /// <summary>The delete extension.</summary>
        /// <param name="name">The name.</param>
        /// <param name="entity">The entity.</param>
        /// <exception cref="ArgumentException">If name is null or empty</exception>
        /// <exception cref="ArgumentNullException">If entity is null</exception>
        /// <exception cref="RepositoryException">If extension not exist</exception>
        public static void DeleteExtension(string name, IExtendedDataEntity entity)
        {
            using (Logger.StartNewActivity("ExtensionManager.DeleteExtension(name:{0}, entity)", name))
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(warnings.ArgumentShouldNotBeEmpty, "name");
                }

                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                ExtensionEntity extension = entity.GetExtensionByName(name);

                // Deleting an extension that does not exist throws, unlike setting a null text,
                // which silently ignores a missing extension.
                if (extension == null)
                {
                    throw new RepositoryException(string.Format(CultureInfo.CurrentCulture, warnings.ExtensionNotExist, name));
                }

                entity.RemoveExtension(extension);
            }
        }

        /// <summary>The delete internal extension.</summary>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        /// <param name="entity">The entity.</param>
        /// <exception cref="ArgumentException">If name is null or empty</exception>
        /// <exception cref="ArgumentNullException">If entity is null</exception>
        /// <exception cref="RepositoryException">If extension not exist</exception>
        public static void DeleteInternalExtension(string category, string name, IExtendedDataEntity entity)
        {
            // The internal name is always non-empty because of the marker, so an empty name or
            // category is never rejected here. Only a null entity or a missing extension fails.
            string extensionName = CreateInternalExtensionName(category, name);
            DeleteExtension(extensionName, entity);
        }

        /// <summary>The get text extension.</summary>
        /// <param name="name">The name.</param>
        /// <param name="entity">The entity.</param>
        /// <returns>The <see cref="string"/>.</returns>
        /// <exception cref="ArgumentException">If name is null or empty</exception>
        /// <exception cref="ArgumentNullException">If entity is null</exception>
        public static string GetTextExtension(string name, IExtendedDataEntity entity)
        {
            using (Logger.StartNewActivity("ExtensionManager.GetTextExtension(name:{0}, entity)", name))
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(warnings.ArgumentShouldNotBeEmpty, "name");
                }

                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                ExtensionEntity extension = entity.GetExtensionByName(name);

                // A missing extension and an existing extension with no text both give null.
                return extension != null ? extension.Text : null;
            }
        }

        /// <summary>The get internal text extension.</summary>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        /// <param name="entity">The entity.</param>
        /// <returns>The <see cref="string" />.</returns>
        /// <exception cref="ArgumentException">If name is null or empty</exception>
        /// <exception cref="ArgumentNullException">If entity is null</exception>
        public static string GetInternalTextExtension(string category, string name, IExtendedDataEntity entity)
        {
            string extensionName = CreateInternalExtensionName(category, name);

            return GetTextExtension(extensionName, entity);
        }

        /// <summary>The set text extension.</summary>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="ArgumentException">if name is null or empty, or context is null while the extension exists</exception>
        /// <exception cref="ArgumentNullException">If entity is null</exception>
        public static void SetTextExtension(string name, string value, IExtendedDataEntity entity, RepositoryContext context)
        {
            using (Logger.StartNewActivity("ExtensionManager.SetTextExtension(name:{0}, entity)", name))
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(warnings.ArgumentShouldNotBeEmpty, "name");
                }

                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                ExtensionEntity extension = entity.GetExtensionByName(name);

                if (extension != null)
                {
                    // A context is required only when an existing extension is changed or removed.
                    // Adding a new extension, or passing null for a missing one, works with a null
                    // context.
                    if (context == null)
                    {
                        throw new ArgumentException(warnings.ContextShouldntBeNull, "context");
                    }

                    // A null value deletes the extension rather than storing null, so
                    // GetTextExtension never distinguishes between a stored null and an absent
                    // extension.
                    if (value == null)
                    {
                        entity.RemoveExtension(extension);
                    }
                    else
                    {
                        extension.Text = value;
                    }
                }
                else if (value != null)
                {
                    entity.AddExtension(new ExtensionEntity { Name = name, Text = value });
                }
            }
        }

        /// <summary>The set internal text extension.</summary>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        /// <param name="value">The value.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="ArgumentException">if name is null or empty, or context is null while the extension exists</exception>
        /// <exception cref="ArgumentNullException">If entity is null</exception>
        public static void SetInternalTextExtension(string category, string name, string value, IExtendedDataEntity entity, RepositoryContext context)
        {
            string extensionName = CreateInternalExtensionName(category, name);
            SetTextExtension(extensionName, value, entity, context);
        }

        /// <summary>The get binary extension.</summary>
        /// <param name="name">The name.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        /// <returns>The <see cref="Stream"/>.</returns>
        /// <exception cref="ArgumentException">If name is null or empty</exception>
        /// <exception cref="ArgumentNullException">If context is null or entity is null</exception>
        public static Stream GetBinaryExtension(string name, IExtendedDataEntity entity, RepositoryContext context)
        {
            using (Logger.StartNewActivity("ExtensionManager.GetBinaryExtension(name:{0}, entity)", name))
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(warnings.ArgumentShouldNotBeEmpty, "name");
                }

                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                if (context == null)
                {
                    throw new ArgumentNullException("context");
                }

                BinaryData data = GetBinaryDataExtension(name, entity, context);
                // The stream comes from the stored content and is returned to the caller, who is
                // responsible for it.
                return data == null ? null : data.Download();
            }
        }

        /// <summary>The get binary data extension.</summary>
        /// <param name="name">The name.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        /// <returns>The <see cref="BinaryData"/>.</returns>
        /// <exception cref="ArgumentException">If name is null or empty</exception>
        /// <exception cref="ArgumentNullException">If context is null or entity is null</exception>
        public static BinaryData GetBinaryDataExtension(string name, IExtendedDataEntity entity, RepositoryContext context)
        {
            using (Logger.StartNewActivity("ExtensionManager.GetBinaryDataExtension(name:{0}, entity)", name))
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(warnings.ArgumentShouldNotBeEmpty, "name");
                }

                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                if (context == null)
                {
                    throw new ArgumentNullException("context");
                }

                ExtensionEntity extension = entity.GetExtensionByName(name);

                // An extension that holds only text returns null here, the same as a missing
                // extension.
                return extension != null && extension.BinaryData != null ? new BinaryData(extension.BinaryData, context, null) : null;
            }
        }

        /// <summary>The get internal binary data extension.</summary>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        /// <returns>The <see cref="BinaryData" />.</returns>
        /// <exception cref="ArgumentException">If name is null or empty</exception>
        /// <exception cref="ArgumentNullException">If context is null or entity is null</exception>
        public static BinaryData GetInternalBinaryDataExtension(
            string category,
            string name,
            IExtendedDataEntity entity,
            RepositoryContext context)
        {
            string extensionName = CreateInternalExtensionName(category, name);
            return GetBinaryDataExtension(extensionName, entity, context);
        }

        /// <summary>The set binary extension.</summary>
        /// <param name="name">The name.</param>
        /// <param name="stream">The stream.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="ArgumentException">If name is null or empty, or context is null</exception>
        /// <exception cref="ArgumentNullException">If entity or stream is null</exception>
        public static void SetBinaryExtension(string name, Stream stream, IExtendedDataEntity entity, RepositoryContext context)
        {
            using (Logger.StartNewActivity("ExtensionManager.SetBinaryExtension(name:{0}, entity)", name))
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(warnings.ArgumentShouldNotBeEmpty, "name");
                }

                if (stream == null)
                {
                    throw new ArgumentNullException("stream");
                }

                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                if (context == null)
                {
                    throw new ArgumentException(warnings.ContextShouldntBeNull, "context");
                }

                ExtensionEntity extension = entity.GetExtensionByName(name);

                // Content that has been reassigned is updated in place in its existing storage. In
                // every other case, including a new extension or a text-only one, the stream is
                // stored as new content and linked through the BinaryData overload.
                if (extension != null && extension.BinaryData != null && extension.BinaryData.Reassigned)
                {
                    BinaryStorage storage = (BinaryStorage)context.Repository.BinaryStorage;
                    storage.Update(new BinaryData(extension.BinaryData, context, null), stream);
                }
                else
                {
                    // Storing produces orphan content, which the overload below requires. The cast
                    // gives null if storage returns a different IBinaryData type, and the overload
                    // then throws ArgumentNullException for data.
                    BinaryData binaryData = context.Repository.BinaryStorage.Store(stream, string.Empty) as BinaryData;
                    SetBinaryExtension(name, binaryData, entity, context);
                }
            }
        }

        /// <summary>The set binary extension.</summary>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="ArgumentException">if data already associated with some entity, or name is null, or context is null</exception>
        /// <exception cref="ArgumentNullException">Data is null or entity is null</exception>
        public static void SetBinaryExtension(string name, BinaryData data, IExtendedDataEntity entity, RepositoryContext context)
        {
            using (Logger.StartNewActivity("ExtensionManager.SetBinaryExtension(name:{0}, entity)", name))
            {
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(warnings.ArgumentShouldNotBeEmpty, "name");
                }

                if (data == null)
                {
                    throw new ArgumentNullException("data");
                }

                if (entity == null)
                {
                    throw new ArgumentNullException("entity");
                }

                if (context == null)
                {
                    throw new ArgumentException(warnings.ContextShouldntBeNull, "context");
                }

                // Only binary content not yet linked to any record may be attached here; content
                // already owned by another record is rejected rather than shared between two
                // owners.
                if (!data.IsOrphan)
                {
                    throw new ArgumentException(warnings.AssociatingNotOrphanBinary, "data");
                }

                // For an in-memory repository there is no session to move the entity into, so only
                // the context and orphan flag are updated below.
                if (!context.Repository.InMemory)
                {
                    ISessionScope session = context.Session;

                    // Content uploaded through a different session is moved into this context's
                    // session. The other session is disposed first, so the entity belongs to one
                    // session only when it is put into the current one.
                    if (!ReferenceEquals(session, data.Entity.Context.Session))
                    {
                        data.Entity.Context.Session.Dispose();
                    }

                    session.Put(data.Entity);
                }

                // The context and orphan flag are set after the session move, so a failure while
                // moving leaves the data still marked as orphan and it can be attached again.
                data.Entity.Context = context;
                data.Entity.IsOrphan = false;

                context.AttachBinary(data.Entity, entity as IChildEntity<Entity<Guid?>, FolderEntity>);

                ExtensionEntity extension = entity.GetExtensionByName(name);

                if (extension != null)
                {
                    // Replacing content on an existing extension marks the new binary for manual
                    // deletion. A binary attached through AddExtension below keeps whatever
                    // deletion type it already had.
                    data.Entity.DeletionType = DeletionType.Manual;

                    // The previous binary is read before it is overwritten, so it can be detached
                    // from the record once the new one is in place.
                    BinaryEntity extensionBinary = extension.BinaryData;
                    extension.BinaryData = data.Entity;

                    // A text-only extension has no previous binary, so nothing is detached when
                    // binary content is first set on it.
                    if (extensionBinary != null)
                    {
                        context.DetachBinary(extensionBinary, entity.GetIntermediateExtensionEntity(extension));
                    }
                }
                else
                {
                    entity.AddExtension(new ExtensionEntity { Name = name, BinaryData = data.Entity });
                }
            }
        }

        /// <summary>The set binary extension.</summary>
        /// <param name="category">The category.</param>
        /// <param name="name">The name.</param>
        /// <param name="data">The data.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="context">The context.</param>
        /// <exception cref="ArgumentException">if data already associated with some entity, or name is null, or context is null</exception>
        /// <exception cref="ArgumentNullException">Data is null or entity is null</exception>
        public static void SetInternalBinaryExtension(
            string category,
            string name,
            BinaryData data,
            IExtendedDataEntity entity,
            RepositoryContext context)
        {
            string extensionName = CreateInternalExtensionName(category, name);
            SetBinaryExtension(extensionName, data, entity, context);
        }

        /// <summary>
        /// Find objects, contained extension.
        /// </summary>
        /// <param name="entity">
        /// The entity.
        /// </param>
        /// <param name="context">
        /// The context.
        /// </param>
        /// <returns>
        /// List of <see cref="IBinaryData"/>
        /// </returns>
        public static IEnumerable<IBinaryData> FindBinaryObjects(IExtendedDataEntity entity, RepositoryContext context)
        {
            // The set collects binaries for every extension, internal ones included. Whether
            // duplicates are removed depends on BinaryData equality, because a new wrapper is
            // created for each extension.
            var results = new HashSet<IBinaryData>();

            foreach (var extension in entity.Extensions)
            {
                if (extension.BinaryData != null)
                {
                    results.Add(new BinaryData(extension.BinaryData, context, null));
                }
            }

            return results;
        }

        private static string CreateInternalExtensionCategoryName(string category)
        {
            // Category and name are joined with no separator, so category "AB" with name "c" and
            // category "A" with name "Bc" give the same stored name. A category prefix can also
            // match longer categories: listing category "A" also returns names from category "AB",
            // with the "B" left in front.
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", InternalExtensionPrefix, category);
        }

        private static string CreateInternalExtensionName(string category, string name)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}", CreateInternalExtensionCategoryName(category), name);
        }
    }
}
