/*
 * A field list whose by-name indexer always returns null, so fields are found only by position or
 * enumeration.
 */
namespace Galtarix.CEBPM.DataLayer.Extensions
{
    using System.Collections.Generic;

    using Api;

    internal class FieldCollection : List<IField>, IFieldCollection
    {
        public IField this[string name]
        {
            get { return null; }
        }
    }
}
