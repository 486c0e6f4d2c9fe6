/*
 * Subclasses NHibernate's persistent generic set without changes; GenericDirtyCheckingSetType
 * creates it empty for loading or around an existing set.
 */
using System.Collections.Generic;
using NHibernate.Collection.Generic;
using NHibernate.Engine;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    class DirtyCheckingSet<T> : PersistentGenericSet<T>
    {
        public DirtyCheckingSet(ISessionImplementor session) : base(session) { }
        public DirtyCheckingSet(ISessionImplementor session, ISet<T> original) : base(session, original) { }
    }
}
