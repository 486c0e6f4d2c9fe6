namespace DalsaTix.Scripting.ScriptAssembly
{
	#region Namespaces

	using System;
	using System.Diagnostics.CodeAnalysis;
	using System.Collections;
	using System.Security.Permissions;
	using Agility.Common.Validation;
    using Microsoft.CSharp.RuntimeBinder;
    using Binder = Microsoft.CSharp.RuntimeBinder.Binder;

	#endregion

	/// <summary>
	/// Represents a collection of named parameters. Provides functionality to add and retrieve the parameters.
	/// Parameter names are case-insensitive.
	/// </summary>
	[Serializable]
	[SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix", Justification = "This is a valid term for us")]
    [System.Security.SecuritySafeCritical]
	public class ParameterCollection
	{
		#region Private Field(s)

		/// <summary>
		/// A collection of parameters implemented as a Hashtable.
		/// </summary>
		private Hashtable hashTable;
		/// <summary>
		/// Once set by DisableAdd it is never cleared, so the collection stays closed to new names
		/// for the rest of its life.
		/// </summary>
		private bool disableAdd = false;

		#endregion

		#region Constructor(s)

		/// <summary>
		/// Initializes a new instance of the ParameterCollection class.
		/// </summary>
		public ParameterCollection()
		{
			// Keys stored through Add are upper-cased with the invariant culture, which is what
			// makes lookups case-insensitive.
			hashTable = new Hashtable();
		}

		/// <summary>
		/// Initializes a new instance of the ParameterCollection class with the specified Hashtable.
		/// </summary>
		/// <param name="ht">A Hashtable representing a ParameterCollection instance.</param>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "ht", Justification = "Ported as is")]
		public ParameterCollection(Hashtable ht)
		{
			// The given table is used as is, not copied. Its keys are not upper-cased, so a
			// mixed-case key in it can never be reached through the indexer.
			hashTable = ht;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Gets  the number of parameter objects in this instance.
		/// </summary>
		/// <value>
		/// An integer representing the number of parameter objects in this
		/// instance.
		/// </value>
		public int Count
		{
			get { return hashTable.Count; }
		}

		/// <summary>
		/// Gets or sets a parameter by its name.
		/// </summary>
		/// <param name="parameterName">Name of the parameter.</param>
		/// <value>
		/// The parameter with the specified name.
		/// </value>
		public object this[string parameterName]
		{
			[SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Scope = "member", Target = "GalleryServerPro.Business.Album.#FullPhysicalPath", Justification = "Had to port as it is")]
			get
			{
				// Null or empty names are rejected before upper-casing, so ToUpperInvariant never
				// sees a null.
				ArgumentValidator.ValidateStringForNotNullOrEmpty("parameterName", parameterName);

                string variableName = parameterName.ToUpperInvariant();
                // An unknown name throws a user exception instead of returning null, so a script
                // that misspells a variable fails loudly.
                if (!hashTable.ContainsKey(variableName))
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.VariableMappingNotFoundException, null, variableName);
                }
                return hashTable[variableName];
			}
			set
			{
				ArgumentValidator.ValidateStringForNotNullOrEmpty("parameterName", parameterName);
                string variableName = parameterName.ToUpperInvariant();
                // The setter only replaces existing entries. New names can come in only through
                // Add, which keeps scripts from creating variables.
                if (hashTable.ContainsKey(variableName))
                {
                    hashTable[variableName] = value;
                }
                else
                {
                    throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.VariableMappingNotFoundException, null, variableName);
                }				
			}
		}

		#endregion

		#region Public Method(s)

		/// <summary>
		/// Adds the specified parameter to the collection.
		/// </summary>
		/// <param name="name">The name of the parameter.</param>
		/// <param name="value">The value of the parameter.</param>
		public void Add(string name, object value)
		{
			ArgumentValidator.ValidateStringForNotNullOrEmpty("Name", name);
			// After DisableAdd every Add throws, even for a fresh name. A repeated name throws
			// from Hashtable.Add even before that, since Add never overwrites.
			if (!disableAdd)
			{
                // "Total" and "TOTAL" map to the same key, so adding both throws on the second
                // call.
                hashTable.Add(name.ToUpperInvariant(), value);
			}
			else
				throw DalsaTix.Common.ErrorHandling.ExceptionHandler.CreateUserException(DalsaTix.Common.ErrorHandling.ErrorCode.ParameterAdd);
		}

		/// <summary>
		/// Gets the Enumerator for the IEnumerator interface.
		/// </summary>
		/// <returns>      
		/// An instance of IDictionaryEnumerator
		/// </returns>
		public IDictionaryEnumerator GetEnumerator()
		{
			return this.hashTable.GetEnumerator();
		}

		/// <summary>
		/// Called once the mapped variables are loaded, so the script can change values but cannot
		/// add names.
		/// </summary>
		public void DisableAdd()
		{
			disableAdd = true;
		}

		#endregion
	}
}
