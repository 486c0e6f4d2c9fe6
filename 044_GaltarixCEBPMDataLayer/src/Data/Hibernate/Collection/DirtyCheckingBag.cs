/*
 * Subclasses NHibernate's persistent generic bag without changes, passing the session and an
 * optional existing list straight to the base constructors.
 */
using System.Collections.Generic;
using NHibernate.Collection.Generic;
using NHibernate.Engine;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    class DirtyCheckingBag<T> : PersistentGenericBag<T>
    {
        public DirtyCheckingBag(ISessionImplementor session) : base(session){}
        public DirtyCheckingBag(ISessionImplementor session, IList<T> original) : base(session, original){}
    }
}
