using System.Collections.ObjectModel;
using System.Data;

namespace DalsaTix.Common.Database
{
    /// <summary>
    /// An input parameter of a database command: name, type and value.
    /// </summary>
    public class DatabaseParameter
    {
        public DatabaseParameter()
        {
        }

        public DatabaseParameter(string name, DbType dbType, object value)
        {
            Name = name;
            DbType = dbType;
            Value = value;
        }

        public string Name { get; set; }

        public DbType DbType { get; set; }

        public object Value { get; set; }
    }

    public class DatabaseParameterCollection : Collection<DatabaseParameter>
    {
    }
}
