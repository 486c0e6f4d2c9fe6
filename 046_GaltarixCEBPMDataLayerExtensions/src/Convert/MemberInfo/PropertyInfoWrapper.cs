/*
 * Adapts a reflected property to IMemberInfo, passing its readability and writability straight
 * through.
 */
using System;
using System.Reflection;

namespace Galtarix.CEBPM.DataLayer.Extensions.Convert.MemberInfo
{
    internal class PropertyInfoWrapper : IMemberInfo
    {
        private readonly PropertyInfo _propertyInfo;

        internal PropertyInfoWrapper(PropertyInfo propertyInfo)
        {
            if (propertyInfo == null)
            {
                throw new ArgumentNullException("propertyInfo");
            }

            _propertyInfo = propertyInfo;
        }

        /// <summary>
        /// A property without a getter reports false here, and one without a setter reports false
        /// for CanWrite; callers should check these before calling the matching accessor.
        /// </summary>
        public bool CanRead { get { return _propertyInfo.CanRead; } }

        public bool CanWrite { get { return _propertyInfo.CanWrite; } }

        public Type MemberType { get { return _propertyInfo.PropertyType; } }

        public object GetValue(object obj)
        {
            // The null index argument suits only non-indexed properties.
            return _propertyInfo.GetValue(obj, null);
        }

        public void SetValue(object obj, object value)
        {
            _propertyInfo.SetValue(obj, value, null);
        }
    }
}
