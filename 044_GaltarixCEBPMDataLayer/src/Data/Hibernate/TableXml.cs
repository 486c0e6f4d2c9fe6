using System;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using Galtarix.CEBPM.DataLayer.Caching;
using Galtarix.CEBPM.DataLayer.Domain;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using NHibernate;
using NHibernate.SqlTypes;
using NHibernate.UserTypes;
using System.IO;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate
{
	/// <summary>
	/// Maps a Table to a text column; the value is the serialized text, kept as is until the table
	/// is deserialized.
	/// </summary>
	internal class TableXml : IUserType
	{
		public SqlType[] SqlTypes
		{
			get { return new SqlType[] { NHibernateUtil.StringClob.SqlType }; }
		}

		public Type ReturnedType
		{
			get { return typeof(Table); }
		}

		public bool IsMutable
		{
			get { return true; }
		}

		bool IUserType.Equals(object x, object y)
		{
			var dataX = x as Table;
			var dataY = y as Table;
			if (dataX != null && dataY != null)
			{
				// Deserialization is costly, so directly compare serialized data if they both are not deserialized
				if (!dataX.IsDeserialized && !dataY.IsDeserialized)
				{
					// An ordinal string compare avoids deserializing either table.
					return string.Equals(dataX.SerializedData, dataY.SerializedData, StringComparison.Ordinal);
				}
				return dataX.Equals(dataY);
			}
			// If either value is not a Table, falls back to object.Equals.
			return Equals(x, y);
		}

		public int GetHashCode(object x)
		{
			return x.GetHashCode();
		}

		public object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
		{
			var data = (string)NHibernateUtil.String.NullSafeGet(rs, names[0], session);
			return data != null ? new Table(data, owner as FieldEntity) : null;
		}

		public void NullSafeSet(DbCommand cmd, object value, int index, ISessionImplementor session)
		{
			if (value == null)
			{
				NHibernateUtil.String.NullSafeSet(cmd, null, index, session);
				return;
			}

			var data = value as Table;
			// Text that was never deserialized is written back unchanged, so unchanged tables are
			// never serialized again.
			string serializedData = (data != null && !data.IsDeserialized) ? data.SerializedData : null;
			// When value get cache from 1st level session cache, then prepared statement uses this DeepCopy object.
			// TableSerializer is not serializing all PropertyChanged events (as it takes performance hit), but DeepCopy serializes all.
			// In this case, entity.IsDeserialized() is false and entity.SerializedData is not same because serialization is different, 
			// so again prepared statement serialize XML to save in DB, which is now actually not required
			if (data != null && string.IsNullOrEmpty(serializedData))
			{
				var serializer = new TableSerializer();
				using (var fs = new MemoryStream())
				{
					serializer.Serialize(data, fs);
					// Re-serialized tables are stored as Base64 of the serializer output.
					serializedData = Convert.ToBase64String(fs.ToArray());
				}
			}

			NHibernateUtil.String.NullSafeSet(cmd, serializedData, index, session);
		}

		public object DeepCopy(object value)
		{
			var data = value as Table;
			if (data == null)
			{
				return null;
			}
			return data.Clone();
		}

		/// <summary>
		/// Replace, Assemble and Disassemble all return clones, so the cache and the entity never
		/// share one mutable Table.
		/// </summary>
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
