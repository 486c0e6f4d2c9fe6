/*
 * Generic data access contract over entity type T keyed by TId, with find, load, save, delete and
 * read-only marking; Merge takes a session scope and optionally a previous one.
 */
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Data
{
    /// <summary>
    /// TId is contravariant, so a dao keyed by a base key type can be used where a derived key type
    /// is expected.
    /// </summary>
    internal interface IGenericDao<T, in TId>
    {
        T FindById(TId id);
        T FindById(TId id, bool allowNotFoundException);
        T LoadById(TId id);
        IList<T> FindAll();
        void Save(T entity);
        T Merge(T entity, ISessionScope scope);
        T Merge(T entity, ISessionScope scope, ISessionScope previousSession);
        void Delete(T entity);
        bool IsLoaded(T entity);
        void Load(T entity);
        void SetReadOnly(T entity);
        void SetReadOnly(T entity, bool value);
    }
}
