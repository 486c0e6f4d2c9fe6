/*
 * Describes the JPEG output format: a fixed class id, one resource string used for both name and
 * description, and the JPG extension.
 */
using System;
using System.Collections.Generic;

namespace DalsaTix.Export.ImageAdapter
{
    /// <summary>
    /// A class to allow serialization of the JPEG converter.
    /// </summary>
    [Serializable]
    public class JPEGConverter
    {

        /// <summary>
        /// The id is static, so every instance reports the same Id.
        /// </summary>
        private static readonly Guid ClassId = new Guid("{DBD073E3-678C-435f-AEBD-45C79FC70B60}");

        public Guid Id { get { return ClassId; } }

        public string Name { get { return DalsaTix.Export.ImageServiceAdapter.Properties.Resources.JPEG; } }

        public string Description { get { return DalsaTix.Export.ImageServiceAdapter.Properties.Resources.JPEG; } }

        public string DefaultExtension { get { return "JPG"; } }

        /// <summary>
        /// Settings serialization, deserialization and Setup do nothing, consistent with
        /// IsCustomizable returning false.
        /// </summary>
        public void SerializeSettings(System.IO.Stream output)
        {
        }

        public void DeserializeSettings(System.IO.Stream input)
        {
        }

        public void Setup(IDictionary<string, string> releaseData)
        {
        }

        public bool IsCustomizable { get { return false; } }

    }
}
