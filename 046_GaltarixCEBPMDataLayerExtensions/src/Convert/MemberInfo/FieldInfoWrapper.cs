/*
 * Adapts a reflected field to IMemberInfo, reading and writing its value on a given object.
 */
using System;
using System.Reflection;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.MemberInfo
{
    internal class FieldInfoWrapper : IMemberInfo
    {
        private readonly FieldInfo _fieldInfo;

        internal FieldInfoWrapper(FieldInfo fieldInfo)
        {
            if (fieldInfo == null)
            {
                throw new ArgumentNullException("fieldInfo");
            }

            _fieldInfo = fieldInfo;
        }

        /// <summary>
        /// Returns true for every field without looking at its modifiers, and CanWrite does the
        /// same.
        /// </summary>
        public bool CanRead { get { return true; } }

        public bool CanWrite { get { return true; } }

        public Type MemberType { get { return _fieldInfo.FieldType; } }

        /// <summary>
        /// For an instance field, obj must be an instance of the declaring type, or
        /// FieldInfo.GetValue throws ArgumentException.
        /// </summary>
        public object GetValue(object obj)
        {
            return _fieldInfo.GetValue(obj);
        }

        public void SetValue(object obj, object value)
        {
            _fieldInfo.SetValue(obj, value);
        }
    }
}
