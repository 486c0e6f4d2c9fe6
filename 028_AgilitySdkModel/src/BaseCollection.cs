/*
 * Holds a list of SDK model objects and converts it element by element to and from core model
 * objects. Each direction walks the elements in order, creates a new CoreModelConverter for each
 * one and adds the result to the target, so element order is kept. The to-core methods append to a
 * target without clearing it. ConvertFromCoreModel clears this list first and replaces its
 * contents, using GetSdkTypeFromCoreType to pick a more derived SDK class for each element when
 * one matches by name.
 */
namespace Agility.Sdk.Model
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Agility.Common.Validation;
    using Agility.Sdk.Model.Interfaces.CoreModelConversion;
    using DalsaTix.Core.Model;

    /// <summary>
    /// Generic for to represent a WCF collection
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506: Avoid excessive class coupling", Scope = "class", Justification = "No need to avoid excessive class coupling")]
    public class BaseCollection<TSdkModelClass, TCoreModelClass> : List<TSdkModelClass>, ICoreModelCollectionConvertible<TCoreModelClass>
        where TSdkModelClass : class, ICoreModelConvertible<TCoreModelClass>, new()
        where TCoreModelClass : class
    {
        /// <summary>
        /// Exposes the contents as an array. The getter returns a new array copied from the list,
        /// so changing that array leaves the list unchanged. The setter replaces all elements with
        /// the given array's items in their order. A null array throws from InsertRange after the
        /// list has already been cleared.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays", Justification = "Need to return an array here")]
        [Polenter.Serialization.ExcludeFromSerializationAttribute]
        public TSdkModelClass[] Data
        {
            get
            {
                return ToArray();
            }

            set
            {
                Clear();
                InsertRange(0, value);
            }
        }

        /// <summary>
        /// Converts to the core model.
        /// </summary>
        /// <returns></returns>
        public BaseCollection<TCoreModelClass> ConvertToCoreModel()
        {
            BaseCollection<TCoreModelClass> coreCollection = new BaseCollection<TCoreModelClass>();
            foreach (var sdkObject in this)
            {
                // The type constraint already requires the interface, so this cast yields null
                // only for a null element, which throws an ArgumentException and abandons the
                // partly built result.
                var sdkModelConverterObject = sdkObject as ICoreModelConvertible<TCoreModelClass>;
                if (sdkModelConverterObject == null)
                {
                    throw new ArgumentException("BaseCollection TSdkModelClass class does not implement ICoreModelConvertible");
                }

                CoreModelConverter<TCoreModelClass> converter = new CoreModelConverter<TCoreModelClass>();
                var coreModelObject = converter.ConvertToCoreModel(sdkModelConverterObject);

                coreCollection.Add(coreModelObject);
            }

            return coreCollection;
        }

        /// <summary>
        /// Converts to the core model, into a new collection of the given core collection type.
        /// </summary>
        public TCoreCollection ConvertToCoreModel<TCoreCollection>()
            where TCoreCollection : BaseCollection<TCoreModelClass>, new()
        {
            // The new() constraint lets the caller choose a derived collection type, which is
            // filled by appending through ConvertCollectionToCoreModel and returned as that type.
            TCoreCollection coreCollection = new TCoreCollection();
            ConvertCollectionToCoreModel(coreCollection);
            return coreCollection;
        }

        /// <summary>
        /// Converts the collection to core model.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public void ConvertCollectionToCoreModel(BaseCollection<TCoreModelClass> collection)
        {
            // Checked before the loop, so a null target throws before any element is converted.
            // Items already in the target are kept, and the converted ones are appended after
            // them.
            ArgumentValidator.ValidateForNotNull("collection", collection);

            foreach (var sdkObject in this)
            {
                var sdkModelConverterObject = sdkObject as ICoreModelConvertible<TCoreModelClass>;
                if (sdkModelConverterObject == null)
                {
                    throw new ArgumentException("BaseCollection TSdkModelClass class does not implement ICoreModelConvertible");
                }

                CoreModelConverter<TCoreModelClass> converter = new CoreModelConverter<TCoreModelClass>();
                var coreModelObject = converter.ConvertToCoreModel(sdkModelConverterObject);
                collection.Add(coreModelObject);
            }
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreBaseCollection">The core base collection.</param>
        public void ConvertFromCoreModel(BaseCollection<TCoreModelClass> coreBaseCollection)
        {
            ArgumentValidator.ValidateForNotNull("coreBaseCollection", coreBaseCollection);

            // Clearing first makes this a replacement: afterwards the list holds one converted
            // element per core object, in source order, and an empty source leaves it empty.
            this.Clear();
            foreach (var coreObject in coreBaseCollection)
            {
                // A fresh default instance is the fallback, so each element gets its own object
                // even when no derived SDK class is found; a null core item fails here on GetType.
                TSdkModelClass sdkObject = GetSdkTypeFromCoreType(coreObject.GetType(), new TSdkModelClass());

                var sdkModelConverterObject = sdkObject as ICoreModelConvertible<TCoreModelClass>;
                if (sdkModelConverterObject == null)
                {
                    throw new ArgumentException("BaseCollection TSdkModelClass class does not implement ICoreModelConvertible");
                }

                CoreModelConverter<TCoreModelClass> converter = new CoreModelConverter<TCoreModelClass>();
                converter.ConvertFromCoreModel(coreObject, sdkModelConverterObject);

                // Adds the same object the converter filled; the cast only restores the element
                // type.
                this.Add(sdkModelConverterObject as TSdkModelClass);
            }
        }

        /// <summary>
        /// Converts from core model.
        /// </summary>
        /// <param name="coreBaseCollection">The core base collection.</param>
        public void ConvertFromCoreModel(IEnumerable<TCoreModelClass> coreBaseCollection)
        {
            // Same steps as the collection overload, accepting any sequence of core objects.
            ArgumentValidator.ValidateForNotNull("coreBaseCollection", coreBaseCollection);

            this.Clear();
            foreach (var coreObject in coreBaseCollection)
            {
                TSdkModelClass sdkObject = GetSdkTypeFromCoreType(coreObject.GetType(), new TSdkModelClass());

                var sdkModelConverterObject = sdkObject as ICoreModelConvertible<TCoreModelClass>;
                if (sdkModelConverterObject == null)
                {
                    throw new ArgumentException("BaseCollection TSdkModelClass class does not implement ICoreModelConvertible");
                }

                CoreModelConverter<TCoreModelClass> converter = new CoreModelConverter<TCoreModelClass>();
                converter.ConvertFromCoreModel(coreObject, sdkModelConverterObject);

                this.Add(sdkModelConverterObject as TSdkModelClass);
            }
        }

        /// <summary>
        /// Converts the collection to core model.
        /// </summary>
        /// <param name="collection">The collection.</param>
        public void ConvertCollectionToCoreModel(List<TCoreModelClass> collection)
        {
            // Same appending behaviour as the BaseCollection overload, for a plain List target.
            ArgumentValidator.ValidateForNotNull("collection", collection);

            foreach (var sdkObject in this)
            {
                var sdkModelConverterObject = sdkObject as ICoreModelConvertible<TCoreModelClass>;
                if (sdkModelConverterObject == null)
                {
                    throw new ArgumentException("BaseCollection TSdkModelClass class does not implement ICoreModelConvertible");
                }

                CoreModelConverter<TCoreModelClass> converter = new CoreModelConverter<TCoreModelClass>();
                var coreModelObject = converter.ConvertToCoreModel(sdkModelConverterObject);
                collection.Add(coreModelObject);
            }
        }

        /// <summary>
        /// Gets the SDK type from core.
        /// </summary>
        /// <param name="coreType">Type of the core.</param>
        /// <param name="sdkObject">The SDK object.</param>
        /// <returns>The SDK model class.</returns>
        private static TSdkModelClass GetSdkTypeFromCoreType(Type coreType, TSdkModelClass sdkObject)
        {
            // Maps by full type name: the core namespace prefix in the core type's name is
            // replaced with the SDK prefix. If that names a different class assignable to the
            // fallback's type, a new instance is created through its parameterless constructor.
            Type sdkType = sdkObject.GetType();

            string derivedSdkTypeName = coreType.ToString().Replace("DalsaTix.Core.Model", "Agility.Sdk.Model");
            // Example: a core NameValuePair maps to the SDK NameValuePair, which is the element
            // type of NameValuePairCollection, so the given fallback instance is returned
            // unchanged.
            if (derivedSdkTypeName != sdkType.ToString())
            {
                // A name that is not assembly qualified is searched only in the calling assembly
                // and the core library, and gives null if nothing matches; IsAssignableFrom(null)
                // is false, so an unfound name also falls back.
                Type derivedSdkType = Type.GetType(derivedSdkTypeName);

                if (sdkType.IsAssignableFrom(derivedSdkType))
                {
                    return Activator.CreateInstance(derivedSdkType) as TSdkModelClass;
                }
            }

            return sdkObject;
        }
    }
}
