/*
 * Implementers write their state to a BinaryWriter and later rebuild it from a BinaryReader.
 */
using System.IO;

namespace SYRELIN.Utilities
{
	public interface IBinarySerializableData
	{
		void SaveOn(BinaryWriter writer);
		void RestoreFrom(BinaryReader reader);
	}
}
