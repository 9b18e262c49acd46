using System;
using System.Collections;
using System.Diagnostics;

namespace SYRELIN.Utilities
{
	public class SingletonRegistry : IDisposable
	{
		private static SingletonRegistry s_instance = null;
		ArrayList _singletonObjects = new ArrayList(100);

		private SingletonRegistry()
		{
		}
		
		public static SingletonRegistry Instance
		{
			get 
			{
				if (s_instance == null)
				{
					lock(typeof(SingletonRegistry))
					{
						// Rechecked under the lock since another thread may have created it after
						// the first check.
						if (s_instance == null)
							s_instance = new SingletonRegistry();
					}
				}
				return s_instance;
			}
		}

		~SingletonRegistry()
		{
			Dispose(false);
		}


		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool explicitDispose)
		{
			lock(this)
			{
				// The finalizer path releases nothing; registered objects may already be
				// finalized.
				if (explicitDispose)
				{
					if (this._singletonObjects != null)
					{
						// release in backwards order in case ISingleton A depends on singleton B and was registered when B already existed
						for (int i=_singletonObjects.Count-1; i >= 0; i--)
						{
							try
							{
								(_singletonObjects[i] as ISingleton).Release();
							}
							catch {}
							_singletonObjects[i] = null;
						}
						try
						{
							_singletonObjects.Clear();
						}
						catch {}
					}
				}
			}
			// Lets the next Instance access create a fresh registry.
			s_instance = null;
		}

		#endregion

		#region Public members
		public void Register(ISingleton singleton)
		{
			Debug.Assert(singleton != null);
			// Release runs in reverse of this order. Dispose takes the same lock.
			lock(this)
			{
				_singletonObjects.Add(singleton);
			}
		}
		#endregion

	}
}
