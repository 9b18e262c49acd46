namespace SYRELIN.Utilities
{
	/// <summary>
	/// This class is used to manage threading issues.  For example, whenever a class tries to connect
	/// objects (or in other ways modify the internal object state via "links"), the class first locks
	/// GlobalLock.Sync.  That way two different classes can't try to change two different objects
	/// which point to each other simultaneously (thus causing a deadlock).
	/// </summary>
	public static class GlobalLock
	{
		/// <summary>
		/// Lock this object when connecting/assigning objects to each other.  This is a
		/// global lock, so anyone who locks this will prevent anyone else from getting the lock.
		/// Locking this before linking (or doing any other operation that gets more than one
		/// individual objects' lock) insures that you can't cause deadlocks (even if the usage
		/// of the other objects internal locks is buggy).
		/// </summary>
		public static object Sync = new object();
	}
}
