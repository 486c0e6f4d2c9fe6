using System;
using Galtarix.DORDALIX.DataModel.Common;

namespace Galtarix.DORDALIX.DataModel.Common.Setup
{
    /// <summary>
    /// Identifies a setting by its namespace (a group or legacy properties file) and name.
    /// </summary>
    public struct GlobalSettingsKey : IEquatable<GlobalSettingsKey>
    {
        public GlobalSettingsKey(string settingNamespace, string name) : this()
        {
            Namespace = settingNamespace;
            Name = name;
        }

        public string Namespace { get; set; }

        public string Name { get; set; }

        public bool Equals(GlobalSettingsKey other)
        {
            return string.Equals(Namespace, other.Namespace) && string.Equals(Name, other.Name);
        }

        public override bool Equals(object obj)
        {
            return obj is GlobalSettingsKey && Equals((GlobalSettingsKey)obj);
        }

        public override int GetHashCode()
        {
            return ((Namespace ?? string.Empty).GetHashCode() * 397) ^ (Name ?? string.Empty).GetHashCode();
        }

        public override string ToString()
        {
            return Namespace + "/" + Name;
        }
    }

    /// <summary>
    /// One stored setting.
    /// </summary>
    public class GlobalSettings : ModelObject
    {
        public GlobalSettingsKey Key { get; set; }

        public string Category { get; set; }

        public string Description { get; set; }

        public string Value { get; set; }

        public bool IsMasked { get; set; }
    }
}

namespace Galtarix.DORDALIX.DataModel.Common
{
    /// <summary>
    /// Base of the stored entities: each is identified by its GlobalID.
    /// </summary>
    public abstract class ModelObject
    {
        public Guid GlobalID { get; set; }
    }
}
