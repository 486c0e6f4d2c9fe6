/*
 * Configuration collection of BlobStorageConfig elements keyed by Id, which also carries an
 * optional EncryptionPassword attribute on the collection element itself.
 */
using System;
using System.Configuration;
using Galtarix.CEBPM.DataLayer.Configuration;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
   public class BlobStorageCollection: GenericConfigCollection<BlobStorageConfig>
   {
      private const string EncryptionPasswordAttribute = "EncryptionPassword";

      [ConfigurationProperty(EncryptionPasswordAttribute, IsRequired = false)]
      public string EncryptionPassword
      {
         get { return (string)this[EncryptionPasswordAttribute]; }
         set { this[EncryptionPasswordAttribute] = value; }
      }

      /// <summary>
      /// Id is the key that the base collection uses to identify and look up entries.
      /// </summary>
      protected override Object GetElementKey(ConfigurationElement element)
      {
         return ((BlobStorageConfig)element).Id;
      }
   }
}
