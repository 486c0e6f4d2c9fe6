/*
 * Stores model objects as JSON text in the DordalixDatabase table, one row per object, keyed by
 * type name and an id string. GenericDAO serializes on Save and deserializes through Read, which
 * passes each loaded object to OnLoaded. Insert assigns a new GlobalID when none is set, and both
 * Insert and Update overwrite any row with the same id. GlobalSettingDAO keys rows by the
 * setting's Key instead of its GlobalID, and DAOClassFactory hands out a new settings DAO on each
 * call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Galtarix.DORDALIX.DataManager.Interfaces;
using Galtarix.DORDALIX.DataModel.Common;
using Galtarix.DORDALIX.DataModel.Common.Setup;
using Galtarix.DORDALIX.DataStorage.Database;
using Newtonsoft.Json;

namespace Galtarix.DORDALIX.DataManager.Interfaces
{
    public interface IGenericDAO<T> where T : class
    {
        T CreateNewModelObject();
        T Get(object id);
        IList<T> GetAll();
        T Insert(T modelObject);
        T Update(T modelObject);
        void Delete(T modelObject);
    }

    public interface IGlobalSettingDAO : IGenericDAO<GlobalSettings>
    {
        IDictionary<GlobalSettingsKey, GlobalSettings> GetDictionary();
    }
}

namespace Galtarix.DORDALIX.DataManager
{
    /// <summary>
    /// Stores one entity type in the DORDALIX database, keyed by GlobalID (a new one on insert).
    /// Queries read the stored entities of the type and filter them.
    /// </summary>
    public class GenericDAO<T> : IGenericDAO<T> where T : ModelObject, new()
    {
        /// <summary>
        /// TypeNameHandling.Auto writes a type name where the runtime type differs from the
        /// declared one, so a subclass held in a base-typed member comes back as that subclass;
        /// reference loops are dropped instead of raising an error.
        /// </summary>
        private static readonly JsonSerializerSettings JsonSettings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.Auto,
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        protected static DordalixDatabase Database
        {
            get { return DordalixDatabase.Instance; }
        }

        /// <summary>
        /// Rows are grouped by the short class name, and overriding this moves a DAO to a different
        /// set of rows.
        /// </summary>
        protected virtual string ObjectType
        {
            get { return typeof(T).Name; }
        }

        /// <summary>
        /// Save and Delete reach this overload because T is more specific than object, and a
        /// subclass overrides it to key rows differently.
        /// </summary>
        protected virtual string IdOf(T modelObject)
        {
            return modelObject.GlobalID.ToString();
        }

        /// <summary>
        /// Normalizes ids so that one Guid maps to one key: a Guid, its braced form and its
        /// upper-case text all become the lower-case hyphenated form. Text that is not a Guid is
        /// used as it is.
        /// </summary>
        protected static string IdOf(object id)
        {
            Guid guid;
            if (id is Guid)
            {
                return id.ToString();
            }

            var text = Convert.ToString(id);
            return Guid.TryParse(text, out guid) ? guid.ToString() : text;
        }

        protected T Read(string body)
        {
            return body == null ? null : OnLoaded(JsonConvert.DeserializeObject<T>(body, JsonSettings));
        }

        /// <summary>
        /// Lets a DAO join a loaded entity to the entities it refers to.
        /// </summary>
        protected virtual T OnLoaded(T modelObject)
        {
            return modelObject;
        }

        public virtual T CreateNewModelObject()
        {
            return new T();
        }

        /// <summary>
        /// A null id returns null without touching the database, and a missing row also gives null
        /// through Read.
        /// </summary>
        public virtual T Get(object id)
        {
            return id == null ? null : Read(Database.Load(ObjectType, IdOf(id)));
        }

        public virtual IList<T> GetAll()
        {
            return Database.LoadAll(ObjectType).Select(Read).ToList();
        }

        /// <summary>
        /// Ids with no stored object are left out, so the result may be shorter than the input; it
        /// keeps the input order.
        /// </summary>
        public IList<T> GetByGlobalIDs(IEnumerable<Guid> ids)
        {
            return ids.Select(id => Get(id)).Where(o => o != null).ToList();
        }

        public IList<T> GetByGlobalIDs(IEnumerable<string> ids)
        {
            return ids.Select(id => Get(id)).Where(o => o != null).ToList();
        }

        public virtual T Insert(T modelObject)
        {
            // An object that already has an id keeps it, so Insert on a stored object replaces its
            // row.
            if (modelObject.GlobalID == Guid.Empty)
            {
                modelObject.GlobalID = Guid.NewGuid();
            }

            Save(modelObject);
            return modelObject;
        }

        public virtual T Update(T modelObject)
        {
            Save(modelObject);
            return modelObject;
        }

        public T SaveOrUpdate(T modelObject)
        {
            return Insert(modelObject);
        }

        public T UpdateWithMerge(T modelObject)
        {
            return Update(modelObject);
        }

        /// <summary>
        /// Returns a fresh copy from the database rather than updating the given object, or null
        /// once the row is gone.
        /// </summary>
        public T Refresh(T modelObject)
        {
            return Get(modelObject.GlobalID);
        }

        public virtual void Delete(T modelObject)
        {
            Database.Delete(ObjectType, IdOf(modelObject));
        }

        public void DeleteByPrimaryKey(object id)
        {
            Database.Delete(ObjectType, IdOf(id));
        }

        protected void Save(T modelObject)
        {
            Database.Save(ObjectType, IdOf(modelObject), JsonConvert.SerializeObject(modelObject, JsonSettings));
        }
    }

    /// <summary>
    /// Settings are keyed by their namespace and name.
    /// </summary>
    public class GlobalSettingDAO : GenericDAO<GlobalSettings>, IGlobalSettingDAO
    {
        /// <summary>
        /// Save and Delete key rows by Key.ToString(). Get must then receive a value whose
        /// Convert.ToString form equals that key, because Get uses the static IdOf.
        /// </summary>
        protected override string IdOf(GlobalSettings modelObject)
        {
            return modelObject.Key.ToString();
        }

        public IDictionary<GlobalSettingsKey, GlobalSettings> GetDictionary()
        {
            var result = new Dictionary<GlobalSettingsKey, GlobalSettings>();
            foreach (var setting in GetAll())
            {
                // The indexer assignment means a later setting with an equal Key replaces an
                // earlier one instead of throwing.
                result[setting.Key] = setting;
            }

            return result;
        }
    }
}

namespace Galtarix.DORDALIX.DataManager.Coordinator
{
    using Galtarix.DORDALIX.DataManager;

    /// <summary>
    /// Hands out the data access objects of the DORDALIX database.
    /// </summary>
    public partial class DAOClassFactory
    {
        private static readonly DAOClassFactory _default = new DAOClassFactory();

        public static DAOClassFactory DefaultClassFactory
        {
            get { return _default; }
        }

        public IGlobalSettingDAO GetSettingsDAO()
        {
            // A new DAO per call works because the DAO holds no state of its own; all storage goes
            // through the shared database instance.
            return new GlobalSettingDAO();
        }
    }
}
