/*
 * Maps a string column of serialized text lines onto an entity's list. NullSafeGet reads the
 * column and passes the string, owner and Deserialize to a ListProxy. Deserialize rebuilds the
 * lines, pointing each line at the owning page and each word at its line. DeepCopy clones every
 * line only when the base copy returns null.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using NHibernate.Engine; 
using System.Linq;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using NHibernate;
using NHibernate.UserTypes;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
    internal class TextLineXmlList : XmlList<TextLine>
    {
        public static IList<TextLine> Deserialize(string data, object owner)
        {
            IList<TextLine> lines = ListSerializer.Deserialize<TextLine>(data);

            // If the owner is not a PageEntity, the cast gives null and every line's Page is set
            // to null.
            PageEntity page = owner as PageEntity;
            foreach (TextLine line in lines)
            {
                line.Page = page;
                foreach (Word word in line.Words)
                {
                    word.TextLine = line;
                }
            }

            return lines;
        }

        public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
        {
            var data = (string)NHibernateUtil.String.NullSafeGet(rs, names[0], session);

            // A null column gives a null list, not an empty proxy.
            if (data == null) return null;

            return new ListProxy<TextLine>(data, owner, Deserialize);
        }

        public override object DeepCopy(object value)
        {
            object result = base.DeepCopy(value);

            if (result != null) return result;

            var list = value as IList<TextLine>;
            if (list == null) return null;

            return list.Select(textLineEntity => textLineEntity.Clone()).ToList();
        }
    }
}
