/*
 * Summarises a simulation by its identity, description, category and last-modified details.
 * SimSummaryCollection holds such summaries and removes them by matching content. The Identity,
 * LastModifiedBy and Category objects are created on construction and before deserialization, so
 * the argument constructor and Update can write into Identity and Category directly. Equal
 * compares name, description and category id, and RemoveItem relies on it to find the entry to
 * drop.
 */
namespace DalsaTix.Core.Model.Simulation
{
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Categories;
    using Agility.Common.Validation;
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using DalsaTix.Core.Model;
    using System.Xml.Serialization;
    
    
    [DataContract()]
    public class SimSummary
    {
        private SimulationIdentity _Identity;
        private System.DateTime _LastModifiedDate;
        private ResourceIdentity _LastModifiedBy;
        private string _Description;
        private CategoryIdentity _Category;

        public SimSummary()
        {
            this.Initialize();
        }

        /// <summary>
        /// Initialize must run first, because it creates the Identity and Category objects whose
        /// fields this constructor then fills.
        /// </summary>
        public SimSummary(string name, string description, string categoryId, string simId)
        {
            this.Initialize();
            this.Category.Id = categoryId;
            this.Description = description;
            this.Identity.Name = name;
            this.Identity.Id = simId;
        }

        [DataMember()]
        public SimulationIdentity Identity
        {
            get
            {
                return this._Identity;
            }
            set
            {
                this._Identity = value;
            }
        }

        [DataMember()]
        public System.DateTime LastModifiedDate
        {
            get
            {
                return this._LastModifiedDate;
            }
            set
            {
                this._LastModifiedDate = value;
            }
        }

        [DataMember()]
        public ResourceIdentity LastModifiedBy
        {
            get
            {
                return this._LastModifiedBy;
            }
            set
            {
                this._LastModifiedBy = value;
            }
        }

        [DataMember()]
        public string Description
        {
            get
            {
                return this._Description;
            }
            set
            {
                this._Description = value;
            }
        }

        [DataMember()]
        public CategoryIdentity Category
        {
            get
            {
                return this._Category;
            }
            set
            {
                this._Category = value;
            }
        }

        /// <summary>
        /// Checks the argument with ArgumentValidator.ValidateForNotNull, then assigns its
        /// Identity, Category and Description. LastModifiedDate and LastModifiedBy are left
        /// untouched. It returns this so calls can be chained.
        /// </summary>
        public SimSummary Assign(SimSummary simSummary)
        {
            ArgumentValidator.ValidateForNotNull("simSummary", simSummary);
            this.Identity = simSummary.Identity;
            this.Category = simSummary.Category;
            this.Description = simSummary.Description;
            return this;
        }

        /// <summary>
        /// Matches on Identity.Name, Description and Category.Id only. For example, two summaries
        /// with the same name, description and category id but different Identity.Id values compare
        /// as true. Last-modified fields play no part.
        /// </summary>
        public bool Equal(SimSummary simSummary)
        {
            ArgumentValidator.ValidateForNotNull("simSummary", simSummary);
            bool flag = false;
            if ((((this.Identity.Name == simSummary.Identity.Name) && (this.Description == simSummary.Description)) && (this.Category.Id == simSummary.Category.Id)))
            {
                flag = true;
            }
            return flag;
        }

        /// <summary>
        /// Writes into the existing Identity and Category objects, so both must be non-null. A
        /// summary whose Identity or Category was set to null needs a new object before this is
        /// called.
        /// </summary>
        public void Update(string name, string description, string categoryId, string simId)
        {
            this.Category.Id = categoryId;
            this.Description = description;
            this.Identity.Name = name;
            this.Identity.Id = simId;
        }
        
        private void Initialize()
        {
            this.Identity = new SimulationIdentity();
            this.LastModifiedBy = new ResourceIdentity();
            this.Category = new CategoryIdentity();
        }
        
        [OnDeserializing()]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }
    }
    
    [CollectionDataContract()]
    public class SimSummaryCollection : BaseCollection<SimSummary>
    {
        public SimSummaryCollection() : 
                base()
        {
        }
        
        public void AddItem(SimSummary simSummary)
        {
            this.Add(simSummary);
        }
        
        /// <summary>
        /// Scans from index 0, removes only the first entry for which Equal holds, then stops. For
        /// example, with entries A, B and B2 where B2 equals B, removing B drops index 1 and keeps
        /// B2. Returns false when nothing matches, including on an empty collection.
        /// </summary>
        public bool RemoveItem(SimSummary simSummary)
        {
            bool wasRemoved = false;
            int i = 0;
            for (i = 0; ((i < this.Count) 
                        && (wasRemoved == false)); i++)
            {
                if (this[i].Equal(simSummary))
                {
                    wasRemoved = true;
                    this.RemoveAt(i);
                    break;
                }
            }
            return wasRemoved;
        }
    }
}
