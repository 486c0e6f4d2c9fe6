using System;
using System.Collections;
using System.Diagnostics;
using Agility.Common.Validation;
using DalsaTix.Common.Utilities;

namespace DalsaTix.Scripting.DotNetAssembly
{
    /// <summary>
    /// This class is used to encapsulate a set of methods for manipulating .Net generic lists ArrayList, List<T>, T[] (uni-dimensional arrays only)
    /// </summary>
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1039:ListsAreStronglyTyped", Justification = "Dont want to strongly type this list")]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1035:ICollectionImplementationsHaveStronglyTypedMembers", Justification = "Dont want to strongly type this list")]
	[System.Security.SecuritySafeCritical]
	public class DotNetGenericCollection : IList
    {
        /// <summary>
        /// Tracks the declared type, which may differ from the list held, for example T[] backed by
        /// an ArrayList.
        /// </summary>
        private Type actualDotNetType = null;
        /// <summary>
        /// Underlying list, could be an ArrayList, List[T] or T[]
        /// </summary>
        private IList genericList = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetGenericCollection"/> class.
        /// </summary>
        /// <param name="actualDotNetType">Type of the actual .net this collection is based on (could be List[T], ArrayList or otherwise)</param>
        /// <param name="initialNumberOfElements">Initial number of elements</param>
        public DotNetGenericCollection(Type actualDotNetType, int initialNumberOfElements)
        {
            ArgumentValidator.ValidateForNotNull("actualDotNetType", actualDotNetType);
            if (!DataTypeHelper.IsCollectionType(actualDotNetType))
            {
                Debug.Assert(false, "Invalid actualDotNetType");
                throw new ArgumentException("Invalid actualDotNetType");
            }

            this.actualDotNetType = actualDotNetType;

            //Create the list type
            object objAux = null;
            // Arrays cannot grow, so an array type is backed by an ArrayList and turned back into
            // an array by Object.
            if (this.actualDotNetType.BaseType == typeof(Array))
            {
                objAux = new ArrayList();
            }
            else
            {
                objAux = Activator.CreateInstance(this.actualDotNetType);
            }
            this.genericList = objAux as IList;

            //Initialize content
            if (initialNumberOfElements > 0)
            {
                Type elementType = DataTypeHelper.GetCollectionElementType(this.actualDotNetType);
                for (int i = 0; i < initialNumberOfElements; i++)
                {
                    object anElement = null;
                    // String has no parameterless constructor, so empty strings are used as
                    // placeholder elements.
                    if (elementType == typeof(string))
                    {
                        anElement = string.Empty;
                    }
                    else
                    {
                        // Needs a parameterless constructor on the element type; value types get
                        // their default value.
                        anElement = Activator.CreateInstance(elementType);
                    }
                    genericList.Add(anElement);
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetGenericCollection"/> class.
        /// </summary>
        /// <param name="actualDotNetType">Type of the actual raw .net (could be ArrayList, List[T], T[] or IList) the collection is based upon.</param>
        /// <param name="listValue">The IList object.</param>
        public DotNetGenericCollection(Type actualDotNetType, object listValue)
        {
            ArgumentValidator.ValidateForNotNull("actualDotNetType", actualDotNetType);

            if (!DataTypeHelper.IsCollectionType(actualDotNetType))
            {
                Debug.Assert(false, "Invalid actualDotNetType");
                throw new ArgumentException("Invalid actualDotNetType");
            }
            this.actualDotNetType = actualDotNetType;

            // Any IList is accepted, including fixed-size arrays, on which Add and Remove throw.
            this.genericList = listValue as IList;
            if (this.genericList == null)
            {
                Debug.Assert(false, "Invalid listValue");
                throw new ArgumentException("Invalid listValue");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DotNetGenericCollection"/> class.
        /// </summary>
        /// <param name="listValue">The IList object.</param>
        public DotNetGenericCollection(Object listValue)
        {
            ArgumentValidator.ValidateForNotNull("listValue", listValue);

            this.genericList = listValue as IList;
            if (this.genericList == null)
            {
                Debug.Assert(false, "Invalid listValue");
                throw new ArgumentException("Invalid listValue");
            }
            // With this constructor the declared type is always the runtime type of the list.
            this.actualDotNetType = listValue.GetType();
        }

        #region Properties

        /// <summary>
        /// Gets the number of elements contained in the System.Collections.ICollection.
        /// </summary>
        public int Count
        {
            get
            {
                return this.genericList.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether access to the System.Collections.ICollection is synchronized (thread safe).
        /// </summary>
        public bool IsSynchronized
        {
            get
            {
                return this.genericList.IsSynchronized;
            }
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the System.Collections.ICollection.
        /// </summary>
        public object SyncRoot
        {
            get
            {
                return this.genericList.SyncRoot;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the object has a fixed size.
        /// </summary>
        public bool IsFixedSize
        {
            get
            {
                return this.genericList.IsFixedSize;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the object is read-only.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return this.genericList.IsReadOnly;
            }
        }

        /// <summary>
        /// Gets the value this object is representing.
        /// </summary>
        public Object Object
        {
            get
            {
                object ret;
                ArrayList list = this.genericList as ArrayList;

                // Only an ArrayList standing in for an array type is converted; the result is a
                // new array, so later edits to it do not reach this list.
                if (list != null && this.actualDotNetType.BaseType == typeof(Array))
                {
                    ret = list.ToArray(DataTypeHelper.GetCollectionElementType(this.actualDotNetType));
                }
                else
                {
                    ret = this.genericList;
                }
                return ret;
            }
        }

        /// <summary>
        /// Gets the number of dimensions of the actua array.
        /// </summary>
        public int NumberOfDimensions
        {
            get
            {
                // An array backing reports its real rank; every other list reports one dimension.
                Array arrayList = this.genericList as Array;

                if (arrayList != null)
                {
                    return arrayList.Rank;
                }
                else
                    return 1;
            }
        }

        /// <summary>
        /// Gets the type of the object this is representing.
        /// </summary>
        public Type ObjectType
        {
            get
            {
                // Gives the type of the backing list, which is ArrayList for array types created
                // by the first constructor, not the declared type.
                return this.genericList.GetType();
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="System.Object"/> at the specified index.
        /// </summary>
        public object this[int index]
        {
            get
            {
                return this.genericList[index];
            }
            set
            {
                this.genericList[index] = value;
            }
        }

        #endregion Properties

        #region methods
        /// <summary>
        /// Adds an item to the System.Collections.IList.
        /// </summary>
        /// <param name="value">The System.Object to add to the System.Collections.IList.</param>
        /// <returns>
        ///  The position into which the new element was inserted.
        /// </returns>
        public int Add(object value)
        {
            return this.genericList.Add(value);
        }

        /// <summary>
        /// Removes all items from the System.Collections.IList.
        /// </summary>
        public void Clear()
        {
            this.genericList.Clear();
        }

        /// <summary>
        /// Determines whether the System.Collections.IList contains a specific value.
        /// </summary>
        /// <param name="value">The System.Object to locate in the System.Collections.IList.</param>
        /// <returns>
        ///  true if the System.Object is found in the System.Collections.IList; otherwise, false.
        /// </returns>
        public bool Contains(object value)
        {
            return this.genericList.Contains(value);
        }

        /// <summary>
        /// Determines the index of a specific item in the System.Collections.IList.
        /// </summary>
        /// <param name="value">The System.Object to locate in the System.Collections.IList.</param>
        /// <returns>
        /// The index of value if found in the list; otherwise, -1.
        /// </returns>
        public int IndexOf(object value)
        {
            return this.genericList.IndexOf(value);
        }

        /// <summary>
        /// Inserts an item to the System.Collections.IList at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which value should be inserted.</param>
        /// <param name="value">The System.Object to insert into the System.Collections.IList.</param>
        public void Insert(int index, object value)
        {
            this.genericList.Insert(index, value);
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the System.Collections.IList.
        /// </summary>
        /// <param name="value">The System.Object to remove from the System.Collections.IList.</param>
        public void Remove(object value)
        {
            this.genericList.Remove(value);
        }

        /// <summary>
        /// Removes the System.Collections.IList item at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            this.genericList.RemoveAt(index);
        }

        /// <summary>
        /// Copies all the elements of the current one-dimensional array to the specified one-dimensional array starting at the specified destination array index
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of the elements copied from current one-dimensional array.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(Array array, int index)
        {
            this.genericList.CopyTo(array, index);
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        ///  An enumerator that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator GetEnumerator()
        {
            return this.genericList.GetEnumerator();
        }

        #endregion methods
    }
}

namespace DalsaTix.Scripting.DotNetAssembly
{
	[System.Security.SecuritySafeCritical]
	public static class SecuredConstants
	{
		// since the AppDomain.CurrentDomain.AssemblyResolve doesn't seem to work consistently and the default AppDomain BaseDirectory can't be changed, 
		// these are some constant strings to allow external proccesses to explicitly know what information needs to be set on the DalsaTix.Scripting
		//  AssemblyMethodParameters object in order for it to load this instance of taldero.sdk in the correct AppDomain.
		//The DalsaTix.Scripting AssemblyMethodParameters clrCompId = SecuredConstants.AllowedDllFromParentDomain; (i.e. "taldero.sdk.dll")
		//The DalsaTix.Scripting AssemblyMethodParameters clrTypeId = SecuredConstants.AllowedDllNameFromParentDomain; (i.e. "taldero.sdk" )
		public const string AllowedDllFromParentDomain = "taldero.sdk.dll";
		/// <summary>
		/// Pair this assembly name with AllowedDllFromParentDomain as the type id, per the comment
		/// above.
		/// </summary>
		public const string AllowedDllNameFromParentDomain = "taldero.sdk";
		public const string AllowedPublicKeyTokenFromParentDomain = "publickeytoken=d86c87abe4a71948";

		public const string IncompleteSecurityErrorMessage = "Request failed.";
		public const string CompleteSecurityErrorMessage = "Request for the permission of type 'System.Security.Permissions.SecurityPermission, mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089' failed.";
	}
	#region SecuredObjectClasses

	[System.Security.SecuritySafeCritical]
	public static class SecuredEnums
	{
		[System.Runtime.Serialization.DataContract]
		public enum PropertyInfoType
		{
			/// <summary>
			/// Numbers match the PropertyInfo short passed in the parameters; zero selects a normal
			/// method.
			/// </summary>
			[System.Runtime.Serialization.EnumMember]
			[System.ComponentModel.Description("NotAProperty")]
			NotAProperty = 0,
			[System.Runtime.Serialization.EnumMember]
			[System.ComponentModel.Description("GetProperty")]
			GetProperty = 1,
			[System.Runtime.Serialization.EnumMember]
			[System.ComponentModel.Description("SetProperty")]
			SetProperty = 2,
			[System.Runtime.Serialization.EnumMember]
			[System.ComponentModel.Description("GetAndSetProperty")]
			GetAndSetProperty = 3
		}
	}	
	#endregion
}
