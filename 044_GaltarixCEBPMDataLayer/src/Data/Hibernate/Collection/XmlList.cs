/*
 * Base NHibernate user type for a list persisted as one serialized text column. Subclasses handle
 * reads and return a ListProxy that holds the raw text. Writes, equality and copying here use that
 * text while the proxy has not been deserialized, and use the full list otherwise. Replace,
 * Assemble and Disassemble all go through the virtual DeepCopy, so subclass overrides decide their
 * copies.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    internal abstract class XmlList<T> : IUserType
    {
        public abstract object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner);

        public SqlType[] SqlTypes
        {
            get { return new SqlType[] { NHibernate.NHibernateUtil.StringClob.SqlType }; }
        }

        public Type ReturnedType
        {
            get { return typeof (List<T>); }
        }

        /// <summary>
        /// Mutable, so NHibernate keeps DeepCopy snapshots and compares them with Equals to detect
        /// changes.
        /// </summary>
        public bool IsMutable
        {
            get { return true; }
        }

        bool IUserType.Equals(object x, object y)
        {
            var lp1 = x as IListProxy;
            var lp2 = y as IListProxy;
            // Two untouched proxies compare by their raw text, ordinally. Any other pair is
            // compared element by element through ObjectsComparer, with the property names Page,
            // Field and TextLine passed along.
            if (lp1 != null && !lp1.IsDeserialized && lp2 != null && !lp2.IsDeserialized)
            {
                return String.Equals(lp1.Data, lp2.Data, StringComparison.Ordinal);
            }
            return ObjectsComparer.AreCollectionsEqual(x as IEnumerable<object>, y as IEnumerable<object>,
                "Page", "Field", "TextLine");
        }

        public int GetHashCode(object x)
        {
            return x.GetHashCode();
        }

        public virtual void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            var lp = value as ListProxy<T>;
            var list = value as IList<T>;
            // A proxy not yet deserialized writes its original text unchanged; a deserialized
            // proxy or a plain list is serialized again; null writes NULL.
            var objects = lp != null
                ? lp.IsDeserialized
                    ? Domain.ListSerializer.Serialize(lp.List)
                    : lp.Data
                : value != null
                    ? Domain.ListSerializer.Serialize(list)
                    : null;
            NHibernate.NHibernateUtil.String.NullSafeSet(cmd, objects, index, session);
        }

        public virtual object DeepCopy(object value)
        {
            var lp = value as ListProxy<T>;
            if (lp != null && !lp.IsDeserialized)
            {
                return lp.CopySerializedState();
            }
            // Null here tells an overriding DeepCopy that it must copy the value itself.
            return null;
        }

        public object Replace(object original, object target, object owner)
        {
            return DeepCopy(original);
        }

        public object Assemble(object cached, object owner)
        {
            return DeepCopy(cached);
        }

        public object Disassemble(object value)
        {
            return DeepCopy(value);
        }
    }
}
