/*
 * Defines an NHibernate type that sends a DataTable to SQL Server as a table-valued parameter of a
 * named table type. It works in one direction only, binding parameter values; reading it back from
 * a result set is not supported.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using NHibernate.Engine;
using NHibernate.SqlTypes;
using NHibernate.Type;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate
{
    /// <summary>
    /// Passes a <see cref="DataTable"/> as a table-valued parameter of the named SQL Server table type.
    /// </summary>
    [Serializable]
    internal class SqlStructuredType : ImmutableType
    {
        private readonly string _typeName;

        public SqlStructuredType(string typeName)
            : base(new SqlType(DbType.Object))
        {
            // The SQL Server table type name; it is set as the parameter's TypeName and also
            // returned as this type's Name.
            _typeName = typeName;
        }

        public override string Name
        {
            get { return _typeName; }
        }

        public override Type ReturnedClass
        {
            get { return typeof(DataTable); }
        }

        public override void Set(DbCommand cmd, object value, int index, ISessionImplementor session)
        {
            // The cast requires a SqlClient command; a parameter from another provider throws
            // InvalidCastException.
            var parameter = (SqlParameter)cmd.Parameters[index];
            parameter.SqlDbType = SqlDbType.Structured;
            parameter.TypeName = _typeName;
            parameter.Value = value;
        }

        public override object Get(DbDataReader rs, int index, ISessionImplementor session)
        {
            // Values of this type can only be written as parameters, never read from a data
            // reader.
            throw new NotSupportedException();
        }

        public override object Get(DbDataReader rs, string name, ISessionImplementor session)
        {
            throw new NotSupportedException();
        }
    }
}
