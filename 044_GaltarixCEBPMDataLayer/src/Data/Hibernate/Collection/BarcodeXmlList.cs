/*
 * Maps a string column holding a serialized barcode list to a list that is deserialized on first
 * use, with each barcode linked back to its owning page. NullSafeGet reads the column and hands
 * the raw text to a ListProxy, with Deserialize as the callback that builds the list.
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
  internal class BarcodeXmlList : XmlList<Barcode>
  {
    public static IList<Barcode> Deserialize(string data, object owner)
    {
      // An owner that is not a PageEntity leaves every barcode's Page set to null.
      var page = owner as PageEntity;
      IList<Barcode> result = ListSerializer.Deserialize<Barcode>(data);
      foreach (Barcode barcodeEntity in result)
        barcodeEntity.Page = page;
      return result;
    }

    #region IUserType Implementation

    public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
    {
      string data = (string)NHibernateUtil.String.NullSafeGet(rs, names[0], session);
      if (data == null)
        return null;
      return new ListProxy<Barcode>(data, owner, Deserialize);
    }

    public override object DeepCopy(object value)
    {
      // The barcode list is cloned item by item only when the base copy returns null.
      object result = base.DeepCopy(value);
      if (result != null)
        return result;
      var list = value as IList<Barcode>;
      if (list == null)
        return null;
      return list.Select(barcodeEntity => barcodeEntity.Clone()).ToList();
    }

    #endregion
  }
}
