using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Common.Diagnostics;
using Galtarix.CEBPM.DataLayer.Data.Hibernate;
using Galtarix.CEBPM.DataLayer.Exceptions;
using Galtarix.CEBPM.DataLayer.Implementation.Data;
using Galtarix.CEBPM.DataLayer.Properties;

namespace Galtarix.CEBPM.DataLayer.Implementation.Collection
{
    /// <summary>
    /// Represents a collection of fields associated with folders.
    /// </summary>
    internal class FieldsCollection : EntityWrapperCollection<Domain.FieldEntity, IField, Domain.RepositoryObjectEntity>, IFieldCollection
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FieldsCollection"/> class.
        /// </summary>
        /// <param name="entities">List of field entities to wrap with collection.</param>
        /// <param name="parent">The target folder returned from a query.</param>
        public FieldsCollection(IList<Domain.FieldEntity> entities, Domain.RepositoryObjectEntity parent)
            : base(entities, parent)
        {
        }

        #region IFieldCollection Members
        /// <summary>
        /// Indexes the of <see cref="Api.IField"/> interfaces with specified name.
        /// </summary>
        /// <param name="name">Name of field index to return.</param>
        /// <returns>The <see cref="Api.IField"/> interface with specified name or null.</returns>
        /// <exception cref="System.ArgumentException">Name contains null or empty string.</exception>
        public IField this[string name]
        {
            get
            {
                // A null or empty name is refused before the lookup because a null name would make
                // the Equals call below throw.
                if (string.IsNullOrEmpty(name))
                {
                    throw new ArgumentException(Properties.Resources.ArgumentShouldNotBeEmpty, "name");
                }

                // The match is ordinal and case-sensitive, and with duplicate names the first
                // field in list order wins; null means no match.
                return InnerList.FirstOrDefault(field => name.Equals(field.Name));
            }
        }
        #endregion

        /// <summary>
        /// Reinitializes the item with a given entity.
        /// </summary>
        /// <param name="wrapper">Wrapper whose value should be reinitialized.</param>
        /// <param name="entity">Entity to reinitialize <see cref="Api.IField"/>.</param>
        /// <param name="context">Context to initialize <see cref="Api.IField"/>.</param>
        /// <param name="updatedObjects">Object already updated to initialize <see cref="Api.IField"/>.</param>
        protected override void ReinitializeItem(IField wrapper, Domain.FieldEntity entity, RepositoryContext context, HashSet<object> updatedObjects)
        {
            // Only the wrapper is checked; a null entity is still assigned to the field.
            if (wrapper == null)
            {
                throw new ArgumentNullException("wrapper");
            }

            ((Field)wrapper).FieldEntity = entity;
        }

        /// <summary>
        /// Gets the entity encapsulated in the wrapper.
        /// </summary>
        /// <param name="value">The wrapper the entity is encapsulated in.</param>
        /// <returns>The entity encapsulated in the wrapper.</returns>
        protected override Domain.FieldEntity GetEntity(IField value)
        {
            // Only the concrete Field wrapper has an entity, so any other IField implementation is
            // refused.
            var type = value as Field;
            if (type == null)
            {
                throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "value");
            }

            return type.FieldEntity;
        }

        /// <summary>
        /// Gets the deep copy of the wrapper.
        /// </summary>
        /// <param name="item">A wrapper to make a copy of.</param>
        /// <returns>The deep copy of the wrapper.</returns>
        protected override IField GetDeepCopy(IField item)
        {
            var type = item as Field;
            if (type == null)
            {
                throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "item");
            }

            // The copy is made by the field itself and is not attached to this collection's
            // parent.
            var field = type.Clone();

            return field;
        }

        /// <summary>
        /// Sets the <see cref="EntityWrapperCollection{T,TW,TP}.AssociationParent"/> entity field array by inserting one value.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="entity">The entity to insert.</param>
        protected override void SetEntity(int index, Domain.FieldEntity entity)
        {
            // Replaces the entity at this position in the parent's field list, keeping the parent
            // in step with the wrapper list.
            AssociationParent.SetField(index, entity);
        }

        /// <summary>
        /// Inserts the <see cref="Api.IField"/> item to the <see cref="EntityWrapperCollection{T,TW,TP}.AssociationParent"/>
        /// entity <see cref="Domain.FieldEntity"/> array at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which item should be inserted.</param>
        /// <param name="item">The object to insert.</param>
        protected override void InsertEntity(int index, IField item)
        {
            // The type check here gives a clearer error before GetEntity would fail on the same
            // cast.
            var type = item as Field;
            if (type == null)
            {
                throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "item");
            }

            // Adds the field entity to the parent's stored list at the same index as the wrapper,
            // so both lists keep the same order.
            AssociationParent.InsertField(index, GetEntity(item));
        }

        /// <summary>
        /// Removes association of child item from the Parent entity.
        /// </summary>
        /// <param name="item">The child item whose association should be removed.</param>
        protected override void RemoveEntityAssociation(IField item)
        {
            var type = item as Field;
            if (type == null)
            {
                throw new ArgumentException(Properties.Resources.ArgumentTypeNotExpected, "item");
            }

            // Detaches the field entity from the parent so it is no longer stored with that
            // parent.
            AssociationParent.RemoveFieldAssociation(GetEntity(item));
        }

        /// <summary>
        /// Creates the underlying wrappers encapsulating the entities.
        /// </summary>
        /// <param name="entities">The list of entities to create wrappers for.</param>
        /// <returns>The list of wrappers created.</returns>
        protected override IList<IField> CreateWrappers(IList<Domain.FieldEntity> entities)
        {
            // Each entity gets a new wrapper, so wrappers from earlier calls are not reused.
            return entities.Select<Domain.FieldEntity, IField>(fieldEntity => new Field(fieldEntity)).ToList();
        }
    }
}
