using System.Collections;

namespace AssetBundles
{
	/// <summary>
	/// A loading step that can be yielded from a coroutine: it keeps the coroutine waiting until
	/// IsDone. Update advances the load and returns false once nothing is left to do.
	/// </summary>
	public abstract class AssetBundleLoadOperation : IEnumerator
	{
		public object Current
		{
			get { return null; }
		}

		public bool MoveNext()
		{
			return !IsDone();
		}

		public void Reset()
		{
		}

		public abstract bool Update();

		public abstract bool IsDone();
	}
}
