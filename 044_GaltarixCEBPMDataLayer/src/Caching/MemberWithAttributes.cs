namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// A member of a serialized type with the serialization attributes found on it.
    /// </summary>
    internal class MemberWithAttributes<TMember, TAttributes>
    {
        public MemberWithAttributes(TMember memberInfo, TAttributes attributes)
        {
            MemberInfo = memberInfo;
            Attributes = attributes;
        }

        public TMember MemberInfo { get; private set; }

        public TAttributes Attributes { get; private set; }
    }
}
