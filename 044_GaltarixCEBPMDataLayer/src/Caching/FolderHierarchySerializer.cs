/*
 * Serializes a whole folder tree without its documents, reusing FolderSerializer's read and write
 * logic with a model built for the FolderHierarchy scenario.
 */
using System;
using ProtoBuf.Meta;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    /// <summary>
    /// Serializer for full Folder hierarchy excluding Documents.
    /// </summary>
    internal class FolderHierarchySerializer : FolderSerializer
    {
        #region Overrides

        protected override RuntimeTypeModel Model
        {
            get { return _model.Value; }
        }
        #endregion

        /// <summary>
        /// Create Folder hierarchy model.
        /// </summary>
        /// <returns>Folder hierarchy model.</returns>
        private static RuntimeTypeModel CreateFolderHierarchyModel()
        {
            var model = TypeModel.Create();
            CreateModel(model, SerializationScenario.FolderHierarchy);

            model.CompileInPlace();
            return model;
        }

        #region Private fields

        /// <summary>
        /// Static and lazy, so the hierarchy model is built and compiled once and shared by all
        /// instances.
        /// </summary>
        private static readonly Lazy<RuntimeTypeModel> _model = new Lazy<RuntimeTypeModel>(CreateFolderHierarchyModel);

        #endregion
    }
}
