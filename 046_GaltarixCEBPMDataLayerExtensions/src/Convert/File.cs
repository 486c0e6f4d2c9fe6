using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Xml;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert
{
    internal abstract class File
    {
        /// <summary>
        /// Name tables are built once per scope and shared; the mutex guards creation and lookup
        /// across threads.
        /// </summary>
        private static readonly Dictionary<FileScope, NameTable> NameTables = new Dictionary<FileScope, NameTable>();
        private static readonly Mutex NameTableMutex = new Mutex();

        internal abstract string FileName { get; }

        internal static NameTable GetNameTable(FileScope fileScope)
        {
            NameTableMutex.WaitOne();
            if (!NameTables.ContainsKey(fileScope))
            {
                NameTables[fileScope] = CreateNameTable(fileScope);
            }
            NameTable nameTable = NameTables[fileScope];
            NameTableMutex.ReleaseMutex();
            return nameTable;
        }
        
        /// <summary>
        /// Assigning a scope's name table also overwrites the static NameTable properties of the
        /// matching types, so building another scope replaces the atoms they hold.
        /// </summary>
        internal static NameTable CreateNameTable(FileScope fileScope)
        {
            /*
                     * Walk through all the classes in this assembly and build a name table
                     * with all the constants. To specify that a field needs to go into the
                     * name table, use the NameTable attribute. When the type in which it is
                     * defined has a FileScope attribute with a fileScope that matches the
                     * fileScope here, the field is inserted into the name table.
                     */
            // The library also holds types whose framework assemblies Mono lacks: scan those that load.
            Type[] loaded;
            try { loaded = Assembly.GetExecutingAssembly().GetTypes(); }
            catch (ReflectionTypeLoadException e) { loaded = e.Types.Where(t => t != null).ToArray(); }
            Type[] types = (from t in loaded
                            where string.Equals(t.Namespace, typeof(File).Namespace, StringComparison.Ordinal)
                                && t.IsDefined(typeof(FileScopeAttribute), true)
                            select t).ToArray();

            var nameTable = new NameTable();

            foreach (Type type in types)
            {
                // HasFlag matches when the class attribute includes every bit of the requested
                // scope.
                if (((FileScopeAttribute) type.GetCustomAttributes(typeof (FileScopeAttribute), true)[0]).FileScope.HasFlag(fileScope))
                {
                    PropertyInfo[] properties = (from p in type.GetProperties(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                                                 where p.IsDefined(typeof (NameTableAttribute), true)
                                                 select p).ToArray();

                    foreach (PropertyInfo property in properties)
                    {
                        var nameTableAttribute = (NameTableAttribute) property.GetCustomAttributes(typeof (NameTableAttribute), true)[0];
                        property.SetValue(null, nameTable.Add(nameTableAttribute.Key), null);
                    }
                }
            }

            return nameTable;
        }
        
        protected string GetFullPath(string basePath)
        {
            return Path.Combine(basePath, FileName);
        }

        public abstract void Save(string basePath);
        public abstract void Load(string basePath);
    }
}
