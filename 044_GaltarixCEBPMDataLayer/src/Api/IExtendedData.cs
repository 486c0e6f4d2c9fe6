using System;
using System.IO;

namespace Galtarix.CEBPM.DataLayer.Api
{
    /// <summary>
    /// Provides means of reading and writing text and binary data to one or more arbitrary named consumer-defined extensions.
    /// </summary>
    public interface IExtendedData
    {
        /// <summary>
        /// Removes text or binary data from the consumer-defined extension named by the name parameter.
        /// </summary>
        /// <param name="name">The name of the consumer-defined extension containing the data to be removed.</param>
        /// <exception cref="InvalidOperationException">Tags are not writable: the page object is locked by a third party or loaded in ReadOnly mode</exception>
        /// <exception cref="ArgumentException">The specified extension could not be found.</exception>
        void DeleteExtension(string name);

        /// <summary>
        /// Retrieves the text data from the consumer-defined extension named by the name parameter.
        /// </summary>
        /// <param name="name">The name of the consumer-defined extension containing the data to be retrieved.</param>
        /// <returns>The text data from the consumer-defined extension named by the name parameter.</returns>
        /// <exception cref="ArgumentException">The specified extension could not be found.</exception>
        string GetTextExtension(string name);

        /// <summary>
        /// Writes text data to the consumer-defined extension named by the name parameter.
        /// </summary>
        /// <param name="name">The name of the consumer-defined extension to which the text data is to be written.</param>
        /// <param name="value">The text data to be written to the extension.</param>
        /// <exception cref="InvalidOperationException">Tags are not writable: the page object is locked by a third party or loaded in ReadOnly mode</exception>
        void SetTextExtension(string name, string value);

        /// <summary>
        /// Retrieves the binary data from the consumer-defined extension named by the name parameter.
        /// </summary>
        /// <param name="name">The name of the consumer-defined extension containing the data to be retrieved.</param>
        /// <returns>The binary data from the consumer-defined extension named by the name parameter.</returns>
        /// <exception cref="ArgumentException">The specified extension could not be found.</exception>
        IBinaryData GetBinaryDataExtension(string name);

        /// <summary>
        /// Retrieves the binary data from the consumer-defined extension named by the name parameter.
        /// </summary>
        /// <param name="name">The name of the consumer-defined extension containing the data to be retrieved.</param>
        /// <returns>The binary data from the consumer-defined extension named by the name parameter.</returns>
        /// <exception cref="ArgumentException">The specified extension could not be found.</exception>
        Stream GetBinaryExtension(string name);

        /// <summary>
        /// Writes binary data to the consumer-defined extension named by the name parameter.
        /// </summary>
        /// <param name="name">The name of the consumer-defined extension to which the binary data is to be written.</param>
        /// <param name="stream">The binary data to be written to the extension.</param>
        /// <exception cref="InvalidOperationException">Tags are not writable: the page object is locked by a third party or loaded in ReadOnly mode</exception>
        void SetBinaryExtension(string name, Stream stream);

        /// <summary>
        /// Writes binary data to the consumer-defined extension named by the name parameter.
        /// </summary>
        /// <param name="name">The name of the consumer-defined extension to which the binary data is to be written.</param>
        /// <param name="data">The binary data to be written to the extension.</param>
        /// <exception cref="InvalidOperationException">Tags are not writable: the page object is locked by a third party or loaded in ReadOnly mode</exception>
        void SetBinaryExtension(string name, IBinaryData data);

        /// <summary>
        /// Gets a read-only collection of names of all extensions currently associated with the object.
        /// </summary>
        /// <value>
        /// A NameCollection containing one string for each extension currently associated with the object.
        /// </value>
        IReadOnlyCollection<string> ExtensionNames { get; }
    }
}
