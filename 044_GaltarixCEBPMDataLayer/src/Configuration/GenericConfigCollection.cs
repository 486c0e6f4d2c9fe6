/*
 * Base class for typed configuration collections: elements are created as T through its
 * parameterless constructor, are returned as T by index and are enumerated as T, while each
 * subclass supplies the element key.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;

namespace Galtarix.CEBPM.DataLayer.Configuration
{
   public abstract class GenericConfigCollection<T> : ConfigurationElementCollection, IEnumerable<T>
                                                   where T : ConfigurationElement
   {
      public T this[Int32 index]
      {
         // The as cast yields null when the element at that index is not a T.
         get { return BaseGet(index) as T; }
      }

      IEnumerator<T> IEnumerable<T>.GetEnumerator()
      {
         // OfType runs on the non-generic enumerator inherited from
         // ConfigurationElementCollection, so this does not call itself recursively.
         return this.OfType<T>().GetEnumerator();
      }

      protected override ConfigurationElement CreateNewElement()
      {
         return Activator.CreateInstance<T>();
      }
   }
}
