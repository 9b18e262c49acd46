/*
 * Declares one parameterless Release method that every implementer must provide.
 */
namespace SYRELIN.Utilities
{
	public interface ISingleton
	{
		void Release();
	}
}
