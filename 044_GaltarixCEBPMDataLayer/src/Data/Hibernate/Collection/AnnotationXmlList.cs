/*
 * Maps a list of Annotation objects stored as one serialized text column, linking each
 * deserialized Annotation back to its owning page. Reads wrap the raw text in a ListProxy with the
 * owner and Deserialize. Copies keep an untouched proxy's text or clone each Annotation.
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
    class AnnotationXmlList : XmlList<Annotation>
    {
        public static IList<Annotation> Deserialize(string data, object owner)
        {
            // An owner that is not a PageEntity yields null, leaving each Annotation's Page null.
            var pageEntity = owner as PageEntity;
            var annotations = Domain.ListSerializer.Deserialize<Annotation>(data);
            foreach (var annotation in annotations)
            {
                annotation.Page = pageEntity;
            }
            return annotations;
        }

        public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            // A database NULL becomes a null property rather than an empty list.
            var val = (string)NHibernate.NHibernateUtil.String.NullSafeGet(rs, names[0], session);
            return val == null
                ? null
                : new ListProxy<Annotation>(val, owner, Deserialize);
        }

        public override object DeepCopy(object value)
        {
            var copy = base.DeepCopy(value);
            if (copy != null)
            {
                return copy;
            }
            var list = value as IList<Annotation>;
            if (list == null)
            {
                return null;
            }
            return list.Select(ann => ann.Clone()).ToList();
        }
    }
}
