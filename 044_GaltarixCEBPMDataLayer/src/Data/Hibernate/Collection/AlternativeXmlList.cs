/*
 * Maps a list of Alternative objects stored as one serialized text column. Reading wraps the raw
 * text in a ListProxy together with the owning entity and Deserialize. Copying either keeps the
 * proxy's serialized state or clones each Alternative.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation.Data;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    internal class AlternativeXmlList : XmlList<Alternative>
    {
        public static IList<Alternative> Deserialize(string data, object owner)
        {
            // An owner that is not a FieldEntity gives null here, so each Alternative's Field is
            // then set to null.
            var fieldEntity = owner as FieldEntity;
            var alternatives = Domain.ListSerializer.Deserialize<Alternative>(data);
            foreach (var alternative in alternatives)
            {
                alternative.Field = fieldEntity;
            }
            return alternatives;
        }

        public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            var val = (string)NHibernate.NHibernateUtil.String.NullSafeGet(rs, names[0], session);
            return val == null
                ? null
                : new ListProxy<Alternative>(val, owner, Deserialize);
        }

        public override object DeepCopy(object value)
        {
            // The base copy is non-null only for a proxy whose text has not been deserialized;
            // otherwise each Alternative is cloned into a new List.
            var copy = base.DeepCopy(value);
            if (copy != null)
            {
                return copy;
            }
            var list = value as IList<Alternative>;
            if (list == null)
            {
                return null;
            }
            return list.Select(alt => alt.Clone()).ToList();
        }
    }
}
