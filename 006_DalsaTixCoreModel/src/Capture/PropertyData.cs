/*
 * Data contract holding one property as an id, a name, an untyped value and an optional Type.
 * Every member is settable, so the constructors are shortcuts.
 */
using System;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Capture
{
    [DataContract]
    public class PropertyData
    {
        public PropertyData()
        {
        }

        /// <summary>
        /// FieldType stays null with this overload.
        /// </summary>
        public PropertyData(String id, String name, Object value)
        {
            this.Id = id;
            this.Name = name;
            this.Value = value;
        }

        public PropertyData(String id, String name, Object value, Type fieldType)
        {
            this.Id = id;
            this.Name = name;
            this.Value = value;
            this.FieldType = fieldType;
        }

        [DataMember]
        public String Id { get; set; }

        [DataMember]
        public String Name { get; set; }

        [DataMember]
        public Object Value { get; set; }

        [DataMember]
        public Type FieldType { get; set; }
    }
}
