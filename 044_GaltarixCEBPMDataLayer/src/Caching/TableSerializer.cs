/*
 * Serializes and deserializes tables with protobuf-net through one shared RuntimeTypeModel, built
 * lazily on first use. The model registers Table, TableColumn, TableCell and PageRectangle and is
 * compiled in place once, so every call on any TableSerializer instance reuses the same compiled
 * model.
 */
using System;
using System.IO;
using ProtoBuf.Meta;
using Galtarix.CEBPM.DataLayer.Implementation.Data;

namespace Galtarix.CEBPM.DataLayer.Caching
{
    internal class TableSerializer
    {
        private static readonly Lazy<RuntimeTypeModel> Model = new Lazy<RuntimeTypeModel>(CreateDocumentModel);

        internal void Serialize<T>(T obj, Stream stream)
        {
            Model.Value.Serialize(stream, obj);
        }

        internal T Deserialize<T>(T obj, Stream stream)
        {
            // Passing an existing obj merges the stream into that instance, and passing null
            // creates a new one, which the cast then returns as T.
            return (T)Model.Value.Deserialize(stream, obj, typeof(T));
        }

        private static RuntimeTypeModel CreateDocumentModel()
        {
            RuntimeTypeModel model = TypeModel.Create();

            AbstractSerializer<Table>.AddType(model, typeof(Table), SerializationScenario.Document, false, 0);
            AbstractSerializer<Table>.AddType(model, typeof(TableColumn), SerializationScenario.Document, false, 0);
            AbstractSerializer<Table>.AddType(model, typeof(TableCell), SerializationScenario.Document, false, 0);
            AbstractSerializer<Table>.AddType(model, typeof(PageRectangle), SerializationScenario.Document, false, 0);

            model.CompileInPlace();

            return model;
        }
    }
}
