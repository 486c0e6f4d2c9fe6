using System;

namespace Galtarix.CEBPM.ThinClient.DocumentServices.Caching {

    /// <summary>
    /// Converts cached objects to and from their binary form.
    /// </summary>
    internal interface IDataSerializer {

        byte[] Serialize(object item);

        /// <summary>
        /// Callers must know and pass the Type the bytes were serialized from.
        /// </summary>
        object Deserialize(byte[] bytes, Type type);
    }
}
