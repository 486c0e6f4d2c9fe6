/*
 * Builds protobuf-net runtime models for one SerializationScenario from the attribute-marked types
 * in the executing assembly, numbering members and subtypes in a fixed order so the numbers stay
 * the same across runs. Serialize and Deserialize check their arguments, require a concrete
 * Repository and wrap any failure of the abstract SerializeObject or DeserializeObject in a
 * RepositoryException. Deserialization runs through the repository's RetryHandler with a session
 * and transaction scope, unless the repository is in memory. The virtual Fix methods walk a
 * folder, document and page graph, attach each binary to a detached RepositoryContext, and reload
 * parent, root and ancestor folders by id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Transactions;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Implementation;
using Galtarix.CEBPM.DataLayer.Retry;
using ProtoBuf.Meta;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    internal abstract class AbstractSerializer<T> where T : class
    {
        /// <summary>
        /// 5*60*1000 = 300000 milliseconds, which is five minutes; CreateModel assigns it to the
        /// model's metadata timeout.
        /// </summary>
        protected const int ModelTimeout = 5*60*1000;

        protected static readonly Logger Logger = Logger.GetAssemblyLogger<AbstractSerializer<T>>();

        /// <summary>
        /// Registers one type, then its members, its serialization callbacks and its matching
        /// subtypes, recursing through AddSubTypes. memberIndex is the number just below the first
        /// member's number: 0 for root types, and the subtype's own number for subtypes, so subtype
        /// 200 gets members 201, 202 and so on.
        /// </summary>
        internal static void AddType(RuntimeTypeModel model, Type type, SerializationScenario scenario,
            bool inherited = false, int memberIndex = 0)
        {
            using (
                var logger = Logger.StartNewActivity(
                    "AbstractSerializer.AddType(type: {0}, scenario: {1}, inherited: {2}, memberIndex: {3})",
                    type.Name, scenario, inherited, memberIndex))
            {
                // Passing false turns off protobuf-net's default member inference, so only the
                // members AddMembers adds explicitly are serialized.
                MetaType objectType = model.Add(type, false);

                AddMembers(objectType, type, scenario, memberIndex, inherited);
                AddCallback(type, objectType);
                AddSubTypes(model, type, scenario, objectType);
            }
        }

        protected static void CreateModel(RuntimeTypeModel model, SerializationScenario scenario)
        {
            using (var logger = Logger.StartNewActivity("AbstractSerializer.CreateModel(scenario, scenario: {0})", scenario))
            {
                model.MetadataTimeoutMilliseconds = ModelTimeout;

                // Types are sorted by full name so that registration order, and with it the
                // numbering, does not depend on the order reflection returns them in.
                // The library also holds types whose framework assemblies Mono lacks: scan those that load.
                List<Type> types;
                try { types = Assembly.GetExecutingAssembly().GetTypes().ToList(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToList(); }
                types.Sort((t1, t2) => String.Compare(t1.FullName, t2.FullName, StringComparison.Ordinal));

                foreach (Type type in types)
                {
                    List<ObjectTypeAttribute> attributes = GetAttributes<ObjectTypeAttribute>(type);

                    // Only the first ObjectTypeAttribute is consulted; a type without one is
                    // skipped.
                    if (IsMatchingModel(attributes, scenario))
                    {
                        AddType(model, type, scenario);
                    }
                }
            }
        }

        protected virtual void FixContext(RepositoryContext context, Repository repository)
        {
            // Marks the context as detached and rebinds it to the given repository. Clearing both
            // binary collections means any later AttachBinary calls start from empty sets.
            context.Detached = true;
            context.Repository = repository;
            context.Clear((c) => c.BinaryOwners);
            context.Clear((c) => c.AttachedBinaries);
        }

        /// <summary>
        /// Does nothing when the entity carries no SerializationContext. Otherwise each stored id
        /// is loaded through the scope's FolderDao; loaded ancestors are appended to the existing
        /// Ancestors collection in the stored id order.
        /// </summary>
        protected virtual void FixAncestors(RepositoryObjectEntity repositoryObject, ITransactionScope scope)
        {
            var repoContext = repositoryObject.SerializationContext;
            if (repoContext != null)
            {
                if (repoContext.ParentId.HasValue)
                {
                    repositoryObject.Parent = scope.FolderDao.LoadById(repoContext.ParentId);
                }

                if (repoContext.RootId.HasValue)
                {
                    repositoryObject.RootFolder = scope.FolderDao.LoadById(repoContext.RootId);
                }

                foreach (var ancestorId in repoContext.AncestorsIds)
                {
                    repositoryObject.Ancestors.Add(scope.FolderDao.LoadById(ancestorId));
                }
            }
        }

        protected virtual void FixRepositoryObject(RepositoryObjectEntity entity, RepositoryContext context)
        {
            foreach (var field in entity.Fields)
            {
                FixField(field, context);
            }

            foreach (var extension in entity.Extensions)
            {
                FixExtension(extension, context);
            }
        }

        /// <summary>
        /// Depth first: the folder's own fields and extensions come first, then each subfolder in
        /// full, then the documents directly in this folder.
        /// </summary>
        protected virtual void FixFolder(FolderEntity folder, RepositoryContext context)
        {
            FixRepositoryObject(folder, context);

            foreach (var subfolder in folder.Subfolders)
            {
                FixFolder(subfolder, context);
            }

            foreach (var document in folder.Documents)
            {
                FixDocument(document, context);
            }
        }

        protected virtual void FixDocument(DocumentEntity document, RepositoryContext context)
        {
            FixRepositoryObject(document, context);
            document.ImageFile = FixBinaryEntity(document.ImageFile, document, context);
            foreach (var page in document.Pages)
            {
                FixPage(page, context);
            }
        }

        /// <summary>
        /// Pages are not passed to FixRepositoryObject, so only their extensions and their two
        /// binaries are processed.
        /// </summary>
        protected virtual void FixPage(PageEntity page, RepositoryContext context)
        {
            foreach (ExtensionEntity extension in page.Extensions)
            {
                FixExtension(extension, context);
            }
            page.ImageFile = FixBinaryEntity(page.ImageFile, page, context);
            page.TextLinesBinaryDataEntity = FixBinaryEntity(page.TextLinesBinaryDataEntity, page, context);
        }

        protected virtual void FixExtension(ExtensionEntity entity, RepositoryContext context)
        {
            // The as-cast yields null when the extension does not implement this owner interface,
            // and null is then passed as the owner.
            entity.BinaryData = FixBinaryEntity(entity.BinaryData, entity as IChildEntity<Entity<Guid?>, FolderEntity>, context);
        }

        /// <summary>
        /// An empty hook that subclasses can override.
        /// </summary>
        protected virtual void FixField(FieldEntity field, RepositoryContext context)
        {
        }

        /// <summary>
        /// Records the binary and its owner on the context and returns the same instance. Callers
        /// assign the result back, so an override may return a replacement.
        /// </summary>
        protected virtual BinaryEntity FixBinaryEntity(BinaryEntity binary, IChildEntity<Entity<Guid?>, FolderEntity> owner, RepositoryContext context)
        {
            context.AttachBinary(binary, owner);
            return binary;
        }

        private static List<TK> GetAttributes<TK>(Type currentsType) where TK : Attribute
        {
            return currentsType.GetCustomAttributes(typeof(TK), true).Cast<TK>().ToList();
        }

        /// <summary>
        /// A flags test: every bit of scenario must be set in Models. For example, with Models =
        /// A|B, scenario A passes because (A|B)&amp;A == A, but scenario A|C fails. An empty list
        /// returns false.
        /// </summary>
        private static bool IsMatchingModel<TK>(IList<TK> attributes, SerializationScenario scenario) where TK : IObjectTypeAttribute
        {
            if (!attributes.Any())
            {
                return false;
            }

            return (attributes.First().Models & scenario) == scenario;
        }

        /// <summary>
        /// Subtypes sorted by full name are numbered 100, 200, 300 and so on. The counter advances
        /// even for subtypes that do not match the scenario, so a subtype keeps its number in every
        /// scenario. With X, Y and Z where Y does not match, X gets 100 and Z gets 300. These
        /// numbers share the parent MetaType's number space with its members, which start at
        /// memberIndex+1, so they must not clash.
        /// </summary>
        private static void AddSubTypes(RuntimeTypeModel model, Type type, SerializationScenario scenario, MetaType objectType)
        {
            List<SubTypeAttribute> attributes = GetAttributes<SubTypeAttribute>(type);

            if (attributes.Any())
            {
                attributes.Sort((a1, a2) => String.Compare(a1.Type.FullName, a2.Type.FullName, StringComparison.Ordinal));

                int numberAttributes = 0;

                foreach(var attribute in attributes)
                {
                    var numberOfCurrentAttribute = ++numberAttributes * 100;

                    if(IsMatchingModel(new[] { attribute }, scenario))
                    {
                        var subType = attribute.Type;

                        objectType.AddSubType(numberOfCurrentAttribute, subType);

                        Logger.LogInfo("Add subtype {0} for type {1} to scenario", subType.Name, type.Name);

                        // inherited = true makes AddMembers use DeclaredOnly, so members already
                        // registered on the base type are not added again on the subtype.
                        AddType(model, subType, scenario, true, numberOfCurrentAttribute);
                    }
                }
            }
        }

        /// <summary>
        /// A missing callback comes back as null. SetCallbacks takes them in the order serializing,
        /// serialized, deserializing, deserialized.
        /// </summary>
        private static void AddCallback(Type type, MetaType objectType)
        {
            var deserialized = GetSerializationCallback<OnDeserializedAttribute>(type);
            var deserializing = GetSerializationCallback<OnDeserializingAttribute>(type);
            var serialized = GetSerializationCallback<OnSerializedAttribute>(type);
            var serializing = GetSerializationCallback<OnSerializingAttribute>(type);

            objectType.SetCallbacks(serializing, serialized, deserializing, deserialized);
        }

        private static MethodInfo GetSerializationCallback<TAttribute>(Type type)
        {
            // Only non-public instance methods are searched, and the first method carrying the
            // attribute wins.
            return type.GetMethods(BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(m => m.GetCustomAttributes(typeof (TAttribute), false).Length > 0);
        }

        private static void AddMembers(MetaType objectType, Type type, SerializationScenario scenario, int memberIndex, bool inherited)
        {
            BindingFlags flags = BindingFlags.Instance;
            // When inherited is false, flags ORs with itself and stays Instance only.
            flags |= inherited ? BindingFlags.DeclaredOnly : flags;

            List<MemberInfo> memberInfoList = new List<MemberInfo>();
            // The concatenation order sets ties for the stable version sort below: non-public
            // fields, then non-public properties, then public properties, each sorted by ordinal
            // name.
            memberInfoList.AddRange(SortMembers(type.GetFields(BindingFlags.NonPublic | flags)));
            memberInfoList.AddRange(SortMembers(type.GetProperties(BindingFlags.NonPublic | flags)));
            memberInfoList.AddRange(SortMembers(type.GetProperties(BindingFlags.Public | flags)));

            var members = memberInfoList
                .Select(m => new MemberWithAttributes<MemberInfo, object[]>(m, m.GetCustomAttributes(typeof(ObjectTypeMemberAttribute), true)))
                .Where(m => m.Attributes.Any());

            // In the FolderStructure scenario a DocumentEntity keeps only members flagged
            // EmptyDoc.
            if (scenario == SerializationScenario.FolderStructure && type == typeof(DocumentEntity))
            {
                members = members.Where(m => ((ObjectTypeMemberAttribute)m.Attributes.GetValue(0)).EmptyDoc);
            }

            // OrderBy is stable, so members with equal Version keep the order built above. ToList
            // materialises the query before numbering begins.
            members = members.OrderBy(m => ((ObjectTypeMemberAttribute)m.Attributes.GetValue(0)).Version).ToList();
    
            foreach (var member in members)
            {
                AddMember(objectType, type, ref memberIndex, member.MemberInfo, member.Attributes.GetValue(0) as ObjectTypeMemberAttribute);
            }
        }

        private static IEnumerable<MemberInfo> SortMembers(IEnumerable<MemberInfo> members)
        {
            var memberInfos = members.ToList();
            memberInfos.Sort((m1, m2) => String.Compare(m1.Name, m2.Name, StringComparison.Ordinal));

            return memberInfos;
        }

        /// <summary>
        /// Pre-increments through ref, so successive calls continue the sequence. Starting from
        /// memberIndex 0, three members get 1, 2 and 3.
        /// </summary>
        private static void AddMember(MetaType objectType, Type type, ref int memberIndex, MemberInfo member, ObjectTypeMemberAttribute attribute)
        {
            objectType.Add(++memberIndex, member.Name);

            Logger.LogInfo("Add member {0}.{1} to scenario with memberIndex {2}", type.Name, member.Name, memberIndex);

            // AsReference makes protobuf-net track object identity for this member.
            if (attribute.AsReferance == true)
            {
                objectType[memberIndex].AsReference = true;
                Logger.LogInfo("Set member {0}.{1} as reference", type.Name, member.Name);
            }
        }

        protected internal abstract T DeserializeObject(Repository repository, T obj, Stream stream, ISessionScope session, ITransactionScope transaction);

        protected abstract void SerializeObject(Repository repository, T obj, Stream stream);

        /// <summary>
        /// Argument checks throw before the try block, so they are not wrapped. Only failures
        /// inside SerializeObject become a RepositoryException.
        /// </summary>
        public void Serialize(IRepository repository, T obj, Stream stream)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            if (obj == null)
            {
                throw new ArgumentNullException("obj");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            // Any IRepository other than the concrete Repository is rejected with an
            // ArgumentException.
            var dataBaseRepo = repository as Repository;
            if (dataBaseRepo == null)
            {
                throw new ArgumentException(Properties.Resources.SerializationOfMockObjectsIsNotSupported, "repository");
            }

            try
            {
                SerializeObject(dataBaseRepo, obj, stream);
            }
            catch (Exception exception)
            {
                throw new RepositoryException(Properties.Resources.SerializationFailed, exception);
            }
        }

        /// <summary>
        /// obj is not checked for null; it is handed to DeserializeObject as given.
        /// </summary>
        public T Deserialize(IRepository repository, T obj, Stream stream)
        {
            if (repository == null)
            {
                throw new ArgumentNullException("repository");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("stream");
            }

            var dataBaseRepo = repository as Repository;
            if (dataBaseRepo == null)
            {
                throw new ArgumentException(Properties.Resources.SerializationOfMockObjectsIsNotSupported, "repository");
            }

            try
            {
                if (dataBaseRepo.InMemory)
                {
                    // An in-memory repository gets no session and no transaction scope, so both
                    // are passed as null.
                    return DeserializeObject(dataBaseRepo, obj, stream, null, null);
                }

                RetryHandler retry = dataBaseRepo.Retry;
                IsolationLevel isolation = dataBaseRepo.IsolationLevel;

                // Hands the RetryHandler the repository's isolation level, the deserialization
                // delegate and the session factory. The delegate receives the session and
                // transaction scope that DeserializeObject needs.
                return retry.Execute(isolation, null,
                    (session, transactionScope) => DeserializeObject(dataBaseRepo, obj, stream, session, transactionScope),
                    dataBaseRepo.SessionManager.OpenSession);
            }
            catch (Exception exception)
            {
                // This also wraps failures raised by the retry handler or session opening, not
                // only by DeserializeObject.
                throw new RepositoryException(Properties.Resources.SerializationFailed, exception);
            }
        }
    }
}
