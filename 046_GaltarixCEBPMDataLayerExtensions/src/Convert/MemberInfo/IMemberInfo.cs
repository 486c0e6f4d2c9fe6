/*
 * Common view of a field or property: its type, readability, writability and value access.
 */
using System;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.MemberInfo
{
    internal interface IMemberInfo
    {
        bool CanRead { get; }

        bool CanWrite { get; }

        Type MemberType { get; }

        object GetValue(object obj);

        void SetValue(object obj, object value);
    }
}
