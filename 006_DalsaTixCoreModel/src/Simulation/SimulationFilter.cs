using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.Categories;
using System.Runtime.Serialization;

namespace DalsaTix.Core.Model.Simulation
{
    #region Class SimulationFilter

    /// <summary>
    /// SimulationFilter is a data contract containing the simulation filter details.
    /// </summary>
    [DataContract]
    public class SimulationFilter
    {
        #region Private Data

        private CategoryIdentity category;
        private ResourceIdentity resource;

        #endregion

        #region Constructors

        public SimulationFilter()
        {
            Initialize();
        }

        #endregion
        #region Public Properties

        /// <summary>
        /// Gets or sets the simulation category.
        /// </summary>
        /// <value>The simulation category.</value>
        [DataMember]
        public CategoryIdentity Category
        {
            get { return category; }
            set { category = value; }
        }

        /// <summary>
        /// Gets or sets the simulation resource.
        /// </summary>
        /// <value>The simulation resource.</value>
        [DataMember]
        public ResourceIdentity Resource
        {
            get { return resource; }
            set { resource = value; }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Category and Resource start as fresh empty identities, so they are non-null until a
        /// caller assigns null.
        /// </summary>
        private void Initialize()
        {
            this.Category = new CategoryIdentity();
            this.Resource = new ResourceIdentity();
        }
        #endregion

        #region Data Contract Serialization Callback Methods

        /// <summary>
        /// DataContractSerializer does not run constructors, so this rebuilds the default
        /// identities before members are read; a member missing from the data keeps its empty
        /// identity.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            Initialize();
        }

        #endregion
    }

    #endregion
}
