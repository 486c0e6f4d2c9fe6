/*
 * Serializes and deserializes document-type objects with protobuf-net through one RuntimeTypeModel
 * that all instances share and that is built on first use. The model registers the holder, entity,
 * variant identity and property bag types through AbstractSerializer.AddType and is then compiled
 * in place, so every later Serialize or Deserialize call reuses that compiled model.
 */
using System;
using System.IO;
using System.Linq;
using ProtoBuf.Meta;
using Galtarix.CEBPM.DataLayer.Domain;

namespace Galtarix.CEBPM.DataLayer.Caching
{
   internal class DocumentTypeSerializer
   {
      /// <summary>
      /// Lazy defers building and compiling the model until the first call, and by default builds
      /// it only once even when several threads make that first call together.
      /// </summary>
      private static readonly Lazy<RuntimeTypeModel> Model = new Lazy<RuntimeTypeModel>(CreateDocumentModel);

      internal void Serialize<T>(T obj, Stream stream)
      {
         Model.Value.Serialize(stream, obj);
      }

      internal T Deserialize<T>(T obj, Stream stream)
      {
         // A non-null obj makes protobuf-net merge the stream into that existing instance, while
         // null makes it create a new one.
         return (T)Model.Value.Deserialize(stream, obj, typeof(T));
      }

      private static RuntimeTypeModel CreateDocumentModel()
      {
         RuntimeTypeModel model = TypeModel.Create();

         AbstractSerializer<DocumentTypeHolder>.AddType(model, typeof(DocumentTypeHolder), SerializationScenario.Document, false, 0);
         AbstractSerializer<DocumentTypeHolder>.AddType(model, typeof(DocumentTypeEntity), SerializationScenario.Document, false, 0);
         AbstractSerializer<DocumentTypeHolder>.AddType(model, typeof(DocumentTypeVariantIdentity), SerializationScenario.Document, false, 0);
         AbstractSerializer<DocumentTypeHolder>.AddType(model, typeof(PropertyBag), SerializationScenario.All, false, 0);

         model.CompileInPlace();

         return model;
      }
   }
}
