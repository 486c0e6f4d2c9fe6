/*
 * NHibernate user type that stores a TableCellsCollection in a single binary blob column. On load,
 * NullSafeGet passes the raw bytes and the owning row to the collection without deserializing
 * them. On save, NullSafeSet writes the loaded bytes back unchanged if the collection was never
 * deserialized, and otherwise serializes its List again with TableSerializer. Every copy hook goes
 * through Clone.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using System.IO;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Implementation.Collection;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using NHibernate;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate
{
   internal class BinarySerializedTableCellCollection : IUserType
   {
      static readonly TableSerializer Serializer = new TableSerializer();
      
      public SqlType[] SqlTypes
      {
         get { return new[] { NHibernateUtil.BinaryBlob.SqlType }; }
      }

      public Type ReturnedType
      {
         get { return typeof (TableCellsCollection); }
      }

      public bool IsMutable
      {
         // Because the type is mutable, NHibernate snapshots values through DeepCopy and detects
         // changes through Equals.
         get { return true; }
      }

      public static void Serialize(IList<TableCell> collection, Stream stream)
      {
         Serializer.Serialize(collection, stream);
      }

      public static void Deserialize(IList<TableCell> collection, Stream stream)
      {
         // The return value is ignored, so this call relies on protobuf-net filling the passed
         // list in place.
         Serializer.Deserialize(collection, stream);
      }

      bool IUserType.Equals(object x, object y)
      {
         var px = x as TableCellsCollection;
         var py = y as TableCellsCollection;
         if (px != null && py != null)
         {
            // if any of the collections were initialized we have to use instance comparison  
            if (!px.IsDeserialized && !py.IsDeserialized)
            {
               // just compare the binary data in case none of them initialized - better performance
               return px.SerializedData.SequenceEqual(py.SerializedData);
            }

            return px.Equals(py);
         }

         // Any other pair, including nulls, falls back to the static object.Equals, so two nulls
         // compare equal.
         return Equals(x, y);
      }

      public int GetHashCode(object x)
      {
         return x.GetHashCode();
      }

      public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
      {
         // names[0] is the single blob column declared in SqlTypes, and a database null arrives
         // here as null bytes.
         var bytes = (byte[])NHibernateUtil.BinaryBlob.NullSafeGet(rs, names[0], session);
         return new TableCellsCollection(owner as Domain.TableRowEntity, bytes);
      }

      public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
      {
         if (value == null)
         {
            NHibernateUtil.BinaryBlob.NullSafeSet(cmd, null, index, session);
         }
         else
         {
            var collection = value as TableCellsCollection;
            // Example: a row's cells that were loaded and never read still hold SerializedData,
            // and those exact bytes are written; once the cells are deserialized, bytes stays null
            // and they are serialized again.
            byte[] bytes = collection != null && !collection.IsDeserialized ? collection.SerializedData : null;

            // it can be denormalized
            if (collection != null && bytes == null)
            {
               bytes = Serialize(collection);
            }

            // A value that is not a TableCellsCollection leaves bytes null, so the column is
            // written as null.
            NHibernateUtil.BinaryBlob.NullSafeSet(cmd, bytes, index, session);
         }
      }

      public object DeepCopy(object value)
      {
         var collection = value as TableCellsCollection;
         if (collection == null)
         {
            return null;
         }

         // Replace, Assemble and Disassemble all route through here, so cached and merged values
         // are clones, and a null value or one of another type becomes null.
         return collection.Clone();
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

      private static byte[] Serialize(TableCellsCollection cells)
      {
         byte[] bytes;

         using (var stream = new MemoryStream())
         {
            Serialize(cells.List, stream);

            bytes = stream.ToArray();
         }

         return bytes;
      }
   }
}
