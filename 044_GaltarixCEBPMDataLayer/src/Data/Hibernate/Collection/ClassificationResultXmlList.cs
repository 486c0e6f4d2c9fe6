/*
 * Maps a string column to a list of ClassificationResult values for NHibernate. NullSafeGet reads
 * the column and wraps the text in a ListProxy, passing it the owner and the Deserialize delegate.
 * Deserialize parses the text with ListSerializer and points each result back at its owning page
 * or document. DeepCopy clones each element when the base copy is null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using NHibernate.Engine;
using System.Linq;
using Galtarix.CEBPM.DataLayer.Api;
using Galtarix.CEBPM.DataLayer.Domain;
using NHibernate;
using NHibernate.Collection;
using NHibernate.Persister.Collection;
using ICollection = System.Collections.ICollection;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate.Collection
{
	internal class ClassificationResultXmlList : XmlList<ClassificationResult>
	{
		public static IList<ClassificationResult> Deserialize(string data, object owner) 
		{
			var list = ListSerializer.Deserialize<ClassificationResult>(data);

			var pageOwner = owner as PageEntity;
			var docOwner = owner as DocumentEntity;
			foreach (var classificationResult in list)
			{
				// When the owner is neither a PageEntity nor a DocumentEntity, docOwner is null,
				// so every result gets a null DocumentEntity.
				if (pageOwner != null)
					classificationResult.PageEntity = pageOwner;
				else
					classificationResult.DocumentEntity = docOwner;
			}
			return list;
		}

		public override object NullSafeGet(DbDataReader rs, string[] names, ISessionImplementor session, object owner)
		{
			var data = (string)NHibernateUtil.String.NullSafeGet(rs, names[0], session);
			// A null column yields null, not an empty list.
			return data != null ? new ListProxy<ClassificationResult>(data, owner, Deserialize) : null;
		}

		public override object DeepCopy(object value)
		{
			var baseCopy = base.DeepCopy(value);
			if (baseCopy != null)
				return baseCopy;

			var original = value as IList<ClassificationResult>;
			return (original == null) ? null : original.Select(classificationResult => classificationResult.Clone()).ToList();
		}
	}
}
