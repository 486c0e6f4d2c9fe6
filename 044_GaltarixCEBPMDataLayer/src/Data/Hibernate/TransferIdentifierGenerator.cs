/*
 * Generates entity ids: a transferable entity that carries an OriginalId keeps it as its id, and
 * every other entity gets a GuidCombGenerator id.
 */
using NHibernate;
using NHibernate.Engine;
using NHibernate.Id;

namespace Galtarix.CEBPM.DataLayer.Data.Hibernate
{
	internal class TransferIdentifierGenerator : GuidCombGenerator, IIdentifierGenerator
	{
		object IIdentifierGenerator.Generate(ISessionImplementor session, object obj)
		{
			var entity = obj as Domain.ITransferableEntity;
			if ((entity != null) && entity.OriginalId != null)
			{
				return entity.OriginalId;
			} 
			return base.Generate(session, obj);
		}
	}
}
