#region

using System.ComponentModel;
using System.Runtime.Serialization;
using Agility.Common.Validation;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Groupings;

#endregion

namespace DalsaTix.Core.Model.Variables
{
    /// <summary>
    /// Variable lookup results, plus the distinct categories and data groups taken from them.
    /// </summary>
    [CollectionDataContract]
    public class RetrieveVariableValueCollection : BaseCollection<RetrieveVariableValue>
    {
        public RetrieveVariableValueCollection()
        {
            this.Initialize();
        }

        /// <summary>
        /// Gets or sets all categories.
        /// </summary>
        /// <value>All categories.</value>
        [DataMember]
        public CategoryIdentityCollection AllCategories { get; set; }


        /// <summary>
        /// Gets or sets all data groups.
        /// </summary>
        /// <value>All data groups.</value>
        [DataMember]
        public GroupingCollection AllDataGroups { get; set; }

        

       
        /// <summary>
        /// Each category or group is added only if it is not already present, so the lists stay
        /// distinct. At the time this runs, the names are not filled in yet.
        /// </summary>
        private void Initialize()
        {
            this.AllDataGroups = new GroupingCollection();
            this.AllCategories = new CategoryIdentityCollection();

            // Called from the constructor and before deserialization while the collection is still
            // empty, so this loop adds nothing at those points. Each item would need
            // SimpleVariable, ComplexVariable and XmlExpressionVariable to be non-null.
            foreach ( RetrieveVariableValue retrieveVariableValue in this )
            {
                // Note that this method is executed before the taldero job server has provided the groups and categories so the names are not resolved at this time

                if ( this.AllCategories.FindCategory( retrieveVariableValue.SimpleVariable.Category ) == null )
                {
                    this.AllCategories.Add( retrieveVariableValue.SimpleVariable.Category );
                }

                if ( this.AllCategories.FindCategory( retrieveVariableValue.ComplexVariable.Category ) == null )
                {
                    this.AllCategories.Add( retrieveVariableValue.ComplexVariable.Category );
                }

                if ( this.AllCategories.FindCategory( retrieveVariableValue.XmlExpressionVariable.Category ) == null )
                {
                    this.AllCategories.Add( retrieveVariableValue.XmlExpressionVariable.Category );
                }

                if ( this.AllDataGroups.FindDataGroup( retrieveVariableValue.SimpleVariable.Grouping ) == null )
                {
                    this.AllDataGroups.Add( retrieveVariableValue.SimpleVariable.Grouping );
                }

                if ( this.AllDataGroups.FindDataGroup( retrieveVariableValue.ComplexVariable.Grouping ) == null )
                {
                    this.AllDataGroups.Add( retrieveVariableValue.ComplexVariable.Grouping );
                }

                if ( this.AllDataGroups.FindDataGroup( retrieveVariableValue.XmlExpressionVariable.Grouping ) == null )
                {
                    this.AllDataGroups.Add( retrieveVariableValue.XmlExpressionVariable.Grouping );
                }

            }

        }

        /// <summary>
        /// The collections are created before the members are read, so they are never null after
        /// deserialization.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            this.Initialize();
        }

        /// <summary>
        /// Adds the item and the categories and data groups of its variables. The serializer
        /// adds the items through this method after the constructor, and runs no callback on a
        /// collection contract, so the lists follow the items that are read.
        /// </summary>
        public new void Add(RetrieveVariableValue item)
        {
            base.Add(item);
            foreach (Variable variable in new Variable[] { item?.SimpleVariable, item?.ComplexVariable, item?.XmlExpressionVariable })
            {
                if (variable?.Category != null && this.AllCategories.FindCategory(variable.Category) == null)
                {
                    this.AllCategories.Add(variable.Category);
                }

                if (variable?.Grouping != null && this.AllDataGroups.FindDataGroup(variable.Grouping) == null)
                {
                    this.AllDataGroups.Add(variable.Grouping);
                }
            }
        }
    }
}
