using System.Collections;
using System.Collections.Generic;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Created by implementating direct mapping.
    /// List of Field objects.
    /// </summary>
    public interface IFieldCollection : IEnumerable<IField>
    {
        /// <summary>
        /// Gets number of fields
        /// </summary>
        int Count { get; }
        /// <summary>
        /// Searches for field with given name.
        /// </summary>
        /// <param name="name">Name of the field</param>
        /// <returns>IField object that represents the field with given name</returns>
        IField this[string name] { get; }
    }
}
