using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace AssetBundles
{
	public abstract class AssetBundleLoadAssetOperation : AssetBundleLoadOperation
	{
		public abstract T GetAsset<T>() where T : UnityEngine.Object;
	}

	public class LoadedAssetBundle
	{
		public AssetBundle m_AssetBundle;
		public int m_ReferencedCount;

		public LoadedAssetBundle(AssetBundle assetBundle)
		{
			m_AssetBundle = assetBundle;
			// Starts at one, counting the loader that created it.
			m_ReferencedCount = 1;
		}

		internal event Action unload;

		internal void OnUnload()
		{
			// false frees only the bundle, leaving its already loaded assets alive.
			m_AssetBundle.Unload(false);

			if (unload != null)
				unload();
		}
	}
}
