namespace DalsaTix.Core.Model.Server
{
    #region Using Directives

    using System;
    using System.Diagnostics.CodeAnalysis;
    using DalsaTix.Core.Model.Enumerations;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Represents an Add-in definition.
    /// </summary>
    [Serializable]
    [DataContract]
    public class AddIn
    {
        #region Private Members 

        /// <summary>
        /// Plain backing fields; the setters store values as given, with no checks, so null and
        /// empty values pass through serialization unchanged.
        /// </summary>
        private AddInIdentity addinIdentity;
        private string aid;
        /// <summary>
        /// The meaning of each short value is decided by the add-in loader, not by this class; it
        /// only carries the number.
        /// </summary>
        private short assemblyLoadType;
        private string assemblyName;
        private string name;
        private string displayName;
        private string className;
        /// <summary>
        /// Named so because "private" is a C# keyword.
        /// </summary>
        private bool privatevalue;
        private AddInType addinType;
        private string filePath;
        #endregion

        #region public Properties

        /// <summary>
        /// Gets AddInIdentity that uniqely identifies the 
        /// transport in the system.
        /// </summary>
        [DataMember]
        public AddInIdentity AddInIdentity
        {
            get 
            { 
                return this.addinIdentity; 
            }

            set 
            { 
                this.addinIdentity = value; 
            }
        }

        /// <summary>
        /// Gets or sets the _id property. USer to map with SId in Add-In table.
        /// </summary>
        [DataMember]
        public string Id
        {
            get 
            { 
                return this.aid;
            }

            set 
            { 
                this.aid = value;
            }
        }

        /// <summary>
        /// Gets/sets the short flag the add-in plugin will use when loading.
        /// </summary>
        /// <remarks>This flag allows plugins to be loaded from GAC or from an absolute path to a rogue 
        /// program dir where the add-in has been dropped.
        /// </remarks>
        [DataMember]
        public short AssemblyLoadType
        {
            get 
            { 
                return this.assemblyLoadType; 
            }

            set 
            { 
                this.assemblyLoadType = value; 
            }
        }

        /// <summary>
        /// Gets the assembly name of the class implementation, used for 
        /// instantiation of the mechanism.
        /// </summary>
        /// <remarks> This could hold an absolute path to an assembly.
        /// </remarks>
        [DataMember]
        public String AssemblyName
        {
            get 
            { 
                return this.assemblyName; 
            }

            set 
            { 
                this.assemblyName = value; 
            }
        }

        /// <summary>
        /// Gets/sets the displayname of the add-in.
        /// </summary>
        [DataMember]
        public String DisplayName
        {
            get 
            { 
                return this.displayName; 
            }

            set 
            { 
                this.displayName = value; 
            }
        }

        /// <summary>
        /// Gets/sets the name of the transport in Hungarian notation.
        /// This property is unqiue
        /// </summary>
        [DataMember]
        public String Name
        {
            get 
            { 
                return this.name; 
            }

            set 
            { 
                this.name = value; 
            }
        }

        /// <summary>
        /// Gets/sets the type of the add-in, whether it is a transport or application, etc.
        /// </summary>
        [DataMember]
        public AddInType AddInType
        {
            get 
            { 
                return this.addinType; 
            }

            set 
            { 
                this.addinType = value; 
            }
        }

        /// <summary>
        /// Gets or sets the class name of the add-in within its DLL.
        /// </summary>
        [DataMember]
        public String ClassName
        {
            get 
            { 
                return this.className; 
            }

            set 
            { 
                this.className = value; 
            }
        }

        /// <summary>
        /// Gets/Sets the whether it is a private object because we cannot instantiate a private object.
        /// </summary>
        [DataMember]
        public Boolean Private
        {
            get 
            { 
                return this.privatevalue; 
            }

            set 
            { 
                this.privatevalue = value; 
            }
        }

        /// <summary>
        /// Gets/Sets the file path of the assembly only when the add in needs to be debugged.
        /// </summary>
        [DataMember]
        public string FilePath
        {
            get 
            { 
                return this.filePath; 
            }

            set 
            { 
                this.filePath = value; 
            }
        }

        /// <summary>
        /// Gets or Sets the assembly id.
        /// </summary>
        [DataMember]
        public String AssemblyId
        {
            // Auto-property, unlike the others, and it holds no backing field in this class.
            get;
            set;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Frees all objects held by class.
        /// </summary>
        public virtual void Dispose()
        {
            // nothing to do here, but here for call
        }

        /// <summary>
        /// Gets string representing class.
        /// </summary>
        /// <returns>String representing class.</returns>
        public override String ToString()
        {
            // Returns null when DisplayName was never set, so callers showing the add-in in a list
            // should expect a blank entry.
            return this.DisplayName;
        }

        #endregion
    }
}
