/*
 * Base class for SQL-backed caches. Single-key Get, Remove and Exists accept only keys that parse
 * as GUIDs and treat any other key as absent. Put turns a value into bytes and passes them, with
 * the value's runtime Type, to the abstract store methods of a subclass. Reads turn the bytes back
 * into an object using that stored Type. Stream values are stored as raw bytes, and all other
 * values go through the serializer chosen by the TCDataSerializeOption. Every public method logs
 * failures before rethrowing them.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using Galtarix.CEBPM.ThinClient.DocumentServices.Configuration;
using Galtarix.CEBPM.ThinClient.DocumentServices.Logging;
using Microsoft.Practices.EnterpriseLibrary.Common.Utility;
using Microsoft.Practices.EnterpriseLibrary.TransientFaultHandling;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching
{
    internal abstract class DatabaseCacheBase : ICache, IDisposable
    {
        /// <summary>
        /// The numeric value of TCDataSerializeOption indexes this array, so the order of its
        /// entries must match the enum's values.
        /// </summary>
        private static readonly IDataSerializer[] Serializers =
        {
            new XmlDataSerializer(), new ProtobufDataSerializer()
        };

        private TCDataSerializeOption TcDataSerializeOption
        {
            get;
            set;
        }

        private int Serializer
        {
            get;
            set;
        }

        protected DatabaseCacheBase(TCDataSerializeOption tcDataSerializeOption = TCDataSerializeOption.Xml)
        {
            TcDataSerializeOption = tcDataSerializeOption;
            // The enum is cast to an int here once, and every later Serialize and Deserialize call
            // uses it as the index into Serializers.
            Serializer = (int)tcDataSerializeOption;
        }

        public virtual void Dispose()
        {
        }

        public object Get(string key)
        {
            // A key that is not a GUID returns null without reaching the database.
            if (!Guid.TryParse(key, out var id))
            {
                return null;
            }
            try
            {
                byte[] data = GetItemFromCache(key, out Type type);

                // A null byte array from the store means a missing item and gives null.
                return data != null ? ConvertData(data, type) : null;
            }
            catch (Exception exc)
            {
                LogTool.LogExceptionError(exc, "DatabaseCache.Get(key={0}) error.", key);
                throw;
            }
        }

        /// <summary>
        /// Unlike the single-key Get, this overload applies no GUID filter and passes the keys
        /// straight to the subclass. A stored item with null data appears in the result with a null
        /// value.
        /// </summary>
        public IDictionary<string, object> Get(ICollection<string> keys)
        {
            try
            {
                var ret = new Dictionary<string, object>();
                IEnumerable<TCData> items = GetItemsFromCache(keys);
                foreach (var item in items)
                {
                    object val = null;
                    byte[] data = item.Data;
                    if (data != null)
                    {
                        val = ConvertData(data, item.Type);
                    }
                    ret[item.Id] = val;
                }
                return ret;
            }
            catch (Exception exc)
            {
                LogTool.LogExceptionError(exc, "DatabaseCache.Get(keys={0}) error.", new object[] { Utils.ToString(keys) });
                throw;
            }
        }

        public void Put(string key, object item, bool errorIfExists = false)
        {
            try
            {
                byte[] data;
                var streamItem = item as Stream;
                string type;
                if (streamItem != null)
                {
                    type = "Stream";
                    // The check keeps the byte array within the largest length a single array can
                    // hold.
                    if (streamItem.Length > int.MaxValue)
                    {
                        throw new Exception("Buffer too big exception");
                    }
                    data = new byte[streamItem.Length];
                    if (streamItem.CanSeek)
                    {
                        streamItem.Seek(0, SeekOrigin.Begin);
                    }
                    // A single Read may return fewer bytes than requested, so reading repeats
                    // until data is full or the stream ends.
                    int offset = 0;
                    while (offset < data.Length)
                    {
                        int read = streamItem.Read(data, offset, data.Length - offset);
                        if (read <= 0)
                        {
                            break;
                        }
                        offset += read;
                    }
                }
                else
                {
                    // The option name is used only in the debug log entry below.
                    type = Enum.GetName(TcDataSerializeOption.GetType(), TcDataSerializeOption);
                    data = Serializers[Serializer].Serialize(item);
                }

                LogTool.LogDebug("DatabaseCache.Put[{0}, {1}] : size = {2}", type, item.GetType().Name, data.Length);
                // The runtime type, such as MemoryStream, is stored with the bytes. ConvertData
                // uses it later to choose between the stream and serializer paths.
                StoreItemInCache(key, data, item.GetType());
            }
            catch (Exception exc)
            {
                LogTool.LogExceptionError(exc, "DatabaseCache.Put(key={0}) error.", key);
                var ex = exc as SqlException;
                if (ex != null)
                {
                    // SQL Server numbers 2601 and 2627 mean a duplicate key. When errorIfExists is
                    // false, the existing row is kept and Put returns quietly after the log entry.
                    if ((ex.Number == 2601 || ex.Number == 2627))
                    {
                        if (errorIfExists)
                        {
                            throw;
                        }
                        return;
                    }
                }
                throw;
            }
        }

        public void Remove(string key)
        {
            if (Guid.TryParse(key, out var id))
            {
                try
                {
                    // The parsed GUID is written back in its standard form, so keys that differ
                    // only in casing or braces reach the same row.
                    DeleteItemFromCache(id.ToString());
                }
                catch (Exception exc)
                {
                    LogTool.LogExceptionError(exc, "DatabaseCache.Remove(key={0}) error.", key);
                    throw;
                }
            }
        }

        public void Remove(ICollection<string> keys)
        {
            IList<string> guids = new List<string>();
            foreach (string key in keys)
            {
                // Keys that are not GUIDs are dropped. If none remain, the database is not called.
                if (Guid.TryParse(key, out var id))
                {
                    guids.Add(id.ToString());
                }
            }
            if (guids.Count > 0)
            {
                try
                {
                    DeleteItemsFromCache(guids);
                }
                catch (Exception exc)
                {
                    LogTool.LogExceptionError(exc, "DatabaseCache.Remove(keys={0}) error.", Utils.ToString(keys));
                    throw;
                }
            }
        }

        public bool Exists(string key)
        {
            if (Guid.TryParse(key, out var id))
            {
                try
                {
                    // Unlike Remove, this passes the key as given rather than in the parsed GUID's
                    // standard form.
                    return IsInCache(key);
                }
                catch (Exception exc)
                {
                    LogTool.LogExceptionError(exc, "DatabaseCache.Exists(key={0}) error.", key);
                    throw;
                }
            }
            return false;
        }

        #region Database specific Methods

        public abstract void Clear();
        protected abstract void DeleteItemFromCache(string id);
        protected abstract void DeleteItemsFromCache(IList<string> ids);
        protected abstract void StoreItemInCache(string id, byte[] data, Type type);
        protected abstract bool IsInCache(string id);
        protected abstract byte[] GetItemFromCache(string id, out System.Type type);
        protected abstract IEnumerable<TCData> GetItemsFromCache(ICollection<string> ids);

        #endregion

        #region Helper Methods

        protected static StringBuilder AppendParameterList(StringBuilder builder, SqlCommand command, IList<string> list)
        {
            for (int i = 0; i < list.Count; i++)
            {
                string iName = "@id" + i;
                builder.Append(iName).Append(',');
                command.Parameters.AddWithValue(iName, list[i]);
            }
            builder.Length -= 1;
            return builder;
        }

        protected object ConvertData(byte[] data, Type type)
        {
            object val;
            // Stream items come back as a new MemoryStream holding the stored bytes, rewound to
            // position 0.
            if (type.IsSubclassOf(typeof(Stream)))
            {
                var strm = new MemoryStream();
                strm.Write(data, 0, data.Length);
                strm.Seek(0, SeekOrigin.Begin);
                val = strm;
            }
            else
            {
                val = Serializers[Serializer].Deserialize(data, type);
            }
            return val;
        }

        /// <summary>
        /// One row read back by the bulk Get: its key, its raw bytes and the Type needed to rebuild
        /// the object.
        /// </summary>
        protected class TCData
        {
            internal string Id;
            internal byte[] Data;
            internal Type Type;
            internal TCData(string id, byte[] data, Type type)
            {
                Id = id;
                Data = data;
                Type = type;
            }
        }
        #endregion
    }
}
