/*
 * Describes one chunk of a binary by its index, its block index and a storage key.
 */
using System;

namespace Galtarix.CEBPM.DataLayer.Domain
{
	public class ChunkEntity : Entity<Guid?>
	{
		protected ChunkEntity()
		{
		}

		public virtual BinaryEntity ParentBinaryEntity { get; set; }

		public virtual int ChunkIndex { get; set; }

		public virtual int ChunkBlockIndex { get; set; }

		public virtual string BlockId { get; set; }

		public virtual string SqlPath { get; set; }

		public static ChunkEntity CreateChunk(int index, int blockIndex, bool isAzure)
		{
			var chunk = new ChunkEntity { ChunkIndex = index, ChunkBlockIndex = blockIndex };
			// Azure chunks get a 32-digit hex BlockId without hyphens, and other chunks get a
			// hyphenated GUID as SqlPath; the unused key stays null.
			if (isAzure)
			{
				chunk.BlockId = Guid.NewGuid().ToString("N");
			}
			else
			{
				chunk.SqlPath = Guid.NewGuid().ToString();
			}
			return chunk;
		}

		/// <summary>
		/// The clone copies the id, indexes and keys, but not ParentBinaryEntity.
		/// </summary>
		public virtual ChunkEntity Clone()
		{
			return new ChunkEntity
			{
				BlockId = BlockId,
				SqlPath = SqlPath,
				ChunkBlockIndex = ChunkBlockIndex,
				ChunkIndex = ChunkIndex,
				Id = Id
			};
		}
	}
}
