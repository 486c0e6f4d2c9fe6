/*
 * Holds a data backbone, made of a name and a collection of field sets, as a serializable data
 * contract, and converts it to and from the core model class of the same name. Each property
 * setter raises PropertyChanged through OnPropertyChanged, so assignments made while converting
 * from the core model are also reported to listeners. Field sets are converted by the collection's
 * own conversion methods, while Name is copied directly.
 */
using System.Runtime.Serialization;
using System.ComponentModel;
using Agility.Sdk.Model.Interfaces.CoreModelConversion;
using Agility.Common.Validation;

namespace Agility.Sdk.Model.Integration.CCM
{
    /// <summary>
    /// Represents data backbone.
    /// </summary>
    [DataContract(Name = "CCMDataBackbone", Namespace = "http://www.galtarix.com/agility/services/sdk")]
    public class CCMDataBackbone : ICoreModelConvertible<DalsaTix.Core.Model.Integration.CCM.CCMDataBackbone>
    {
        #region Constructor

        public CCMDataBackbone()
        {
            // Starts with an empty collection. DataContractSerializer does not run constructors,
            // so a deserialized instance can still have a null FieldSets, which is why both
            // conversion methods check for null.
            this.FieldSets = new CCMDataBackboneFieldSetCollection();

        }
        #endregion


        #region Public members

        /// <summary>
        /// Raised when property value is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Collection of field sets within data backbone.
        /// </summary>
        [DataMember(Name = "FieldSets", Order = 1, IsRequired = false)]
        public CCMDataBackboneFieldSetCollection FieldSets
        {
            get { return this.fieldSets; }
            set
            {
                this.fieldSets = value;
                this.OnPropertyChanged("FieldSets");
            }
        }
               
        /// <summary>
        /// Name of the data backbone.
        /// </summary>
        [DataMember(Name = "Name", Order = 2, IsRequired = false)]
        public string Name
        {
            get { return this.name; }
            set
            {
                this.name = value;
                this.OnPropertyChanged("Name");
            }
        }

        #endregion

        #region Conversion methods

        /// <summary>
        /// Converts current instance to core model object.
        /// </summary>
        public DalsaTix.Core.Model.Integration.CCM.CCMDataBackbone ConvertToCoreModel()
        {
            DalsaTix.Core.Model.Integration.CCM.CCMDataBackbone coreModelObject = new DalsaTix.Core.Model.Integration.CCM.CCMDataBackbone();

            // When FieldSets is null or empty, nothing is assigned to the core object's FieldSets,
            // so it keeps the value given by its own constructor.
            if (this.FieldSets != null && this.FieldSets.Count > 0)
            {
                var fieldSets = this.FieldSets.ConvertToCoreModel();

                // The converted field sets are added one by one to a new core collection instead
                // of assigning the conversion result directly.
                coreModelObject.FieldSets = new DalsaTix.Core.Model.Integration.CCM.CCMDataBackboneFieldSetCollection();
                foreach (var fieldSet in fieldSets)
                {
                    coreModelObject.FieldSets.Add(fieldSet);
                }
            }
            coreModelObject.Name = this.Name;
            
            return coreModelObject;
        }

        /// <summary>
        /// Converts from core model object.
        /// </summary>
        public void ConvertFromCoreModel(DalsaTix.Core.Model.Integration.CCM.CCMDataBackbone coreModelObject)
        {
            ArgumentValidator.ValidateForNotNull("coreModelObject", coreModelObject);

            // When the core object has no field sets, the local FieldSets is left as it is and is
            // not cleared.
            if (coreModelObject.FieldSets != null)
            {
                if (this.FieldSets == null)
                {
                    // This goes through the setter, so it raises PropertyChanged for FieldSets
                    // before the items are filled in.
                    this.FieldSets = new CCMDataBackboneFieldSetCollection();
                }
                this.FieldSets.ConvertFromCoreModel(coreModelObject.FieldSets);
            }
            this.Name = coreModelObject.Name;

        }

        #endregion


        /// <summary>
        /// Raises <see cref="PropertyChanged"/> event with specified value.
        /// </summary>
        /// <param name="propertyName">Property name.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so that an unsubscribe made after the null
            // check cannot cause a call on null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs arguments = new PropertyChangedEventArgs(propertyName);
                handler(this, arguments);
            }
        }

        #region Private members
        private CCMDataBackboneFieldSetCollection fieldSets;
        private string name;
        #endregion
    }
}
