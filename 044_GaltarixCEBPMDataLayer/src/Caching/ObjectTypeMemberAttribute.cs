using System;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Attribute for marking properties to be considered by ProtoBuf Type Model generator.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false, Inherited = true)]
    internal sealed class ObjectTypeMemberAttribute : Attribute
    {
        public bool EmptyDoc { get; set; }
        public bool AsReferance { get; set; }
        /// <summary>
        /// Members default to version 1; higher numbers mark members added to the format later.
        /// </summary>
        public int Version
        {
            get { return _version; }
            set { _version = value; }
        }private int _version = 1;
    }
}
