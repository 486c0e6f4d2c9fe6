/*
 * Holds strings for a method name, class and assembly details, a duplicate number with its
 * specified flag, a decimal version and a parameter collection, and copies all of them to and from
 * the core Method model. Only Parameters raises PropertyChanged; every other property is a plain
 * auto-property that sends no notification.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using Corecollection = DalsaTix.Core.Model;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;


namespace Agility.Sdk.Model.DotNet
{
    using Core = DalsaTix.Core.Model.DotNet;
    /// <summary>
    /// This class is a serializable class for method.
    /// </summary>
    [DataContract(Name = "Method", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class Method : IExtensibleDataObject, INotifyPropertyChanged, ICoreModelConvertible<Core.Method>
    {
        /// <summary>
        /// Raised only from the Parameters setter, through OnPropertyChanged.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        [DataMember(Name = "name", IsRequired = false)]
        public string Name
        {
            get;
            set;
        }

        [DataMember(Name = "class", IsRequired = false)]
        public string ClassName
        {
            get;
            set;
        }

        [DataMember(Name = "assemblyname", IsRequired = false)]
        public string AssemblyName
        {
            get;
            set;
        }

        [DataMember(Name = "assemblyloadtype", IsRequired = false)]
        public string AssemblyLoadType
        {
            get;
            set;
        }

        /// <summary>
        /// Needs a backing field because the setter must raise a notification after storing the
        /// value.
        /// </summary>
        private ParameterCollection parameters;
        [DataMember(Name = "Parameters", IsRequired = false)]
        public ParameterCollection Parameters 
        {
            get { return parameters; }
            // Raises the event on every assignment, even when the same collection is assigned
            // again. Adding items to the collection raises nothing here.
            set 
            { 
                parameters = value;
                this.OnPropertyChanged("Parameters");
            }
        }

        [DataMember(Name = "assemblyfilepath", IsRequired = false)]
        public string AssemblyFilePath
        {
            get;
            set;
        }

        /// <summary>
        /// DupMethodNo and DupMethodNoSpecified are copied independently in both conversions;
        /// nothing in this class sets the flag from the number.
        /// </summary>
        [DataMember(Name = "dupmethodno", IsRequired = false)]
        public short DupMethodNo
        {
            get;
            set;
        }

        [DataMember(Name = "dupmethodnoSpecified", IsRequired = false)]
        public bool DupMethodNoSpecified
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets assembly dot net version.
        /// </summary>
        [DataMember(Name = "AssemblyDotNetVersion", IsRequired = false)]
        public decimal? AssemblyDotNetVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps incoming data that matches no data member, so it survives a round trip through
        /// serialization.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get;
            set;
        }

        /// <summary>
        /// Builds a new core object each call and copies every property.
        /// </summary>
        public Core.Method ConvertToCoreModel()
        {
            Core.Method obj = new Core.Method();
            
            obj.AssemblyFilePath = this.AssemblyFilePath;
            obj.AssemblyLoadType = this.AssemblyLoadType;
            obj.AssemblyName = this.AssemblyName;
            obj.ClassName = this.ClassName;
            obj.DupMethodNo = this.DupMethodNo;
            obj.DupMethodNoSpecified = this.DupMethodNoSpecified;
            // obj.Parameters is created only when it is still null and an item arrives. An empty
            // SDK collection therefore adds nothing and leaves obj.Parameters as the new core
            // object had it. With two items, the collection is created on the first item and
            // receives both.
            if (this.Parameters != null)
            {
                foreach(var param in this.Parameters.ConvertToCoreModel())
                {
                    if (obj.Parameters == null)
                        obj.Parameters = new Core.ParameterCollection();

                    obj.Parameters.Add(param);
                }
            } 
           
            obj.Name = this.Name;
            obj.AssemblyDotNetVersion = this.AssemblyDotNetVersion;
            return obj;
        }

        /// <summary>
        /// A null argument is ignored and leaves this instance unchanged.
        /// </summary>
        public void ConvertFromCoreModel(Core.Method coreModelObject)
        {            
            if (coreModelObject != null)
            {
                this.AssemblyFilePath = coreModelObject.AssemblyFilePath;
                this.AssemblyLoadType = coreModelObject.AssemblyLoadType;
                this.AssemblyName = coreModelObject.AssemblyName;
                // An existing Parameters collection is reused and filled by its own
                // ConvertFromCoreModel. A new one is assigned only when none exists, and that
                // assignment raises PropertyChanged. When the core object has no parameters, the
                // current collection is kept as it is.
                if (coreModelObject.Parameters != null)
                {
                    if (this.Parameters == null)
                        this.Parameters = new Sdk.Model.DotNet.ParameterCollection();
                    this.Parameters.ConvertFromCoreModel(coreModelObject.Parameters);
                     
                }
                this.ClassName = coreModelObject.ClassName;
                this.Name = coreModelObject.Name;
                this.DupMethodNo = coreModelObject.DupMethodNo;
                this.DupMethodNoSpecified = coreModelObject.DupMethodNoSpecified;
                this.AssemblyDotNetVersion = coreModelObject.AssemblyDotNetVersion;

             }
            
        }

        private void OnPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var propertyChanged =
                    new PropertyChangedEventArgs(propertyName);
                handler(this, propertyChanged);
            }
        }
        
    }


}
