using UnityEngine;
using System.Collections.Generic;

public class ResourcesManager{
	
	/// <summary>
	/// Shared by every type, keyed by normalised path only.
	/// </summary>
	private static Dictionary<string, object>		m_cachedAsset		= new Dictionary<string, object>();
	public static Dictionary<string, object> cachedAsset{
		get{ return m_cachedAsset; }
	}
	
	public static T LoadAsset<T>( string path)
	{
		// especially for iOS vs PC - we normalize using forward slashes
		string _path = path.Replace('\\','/');
		
		// If it's been cached, return it
		object asset = null;
		
		// A cached entry is returned whatever T is. Loading one path as a different T gets the
		// first asset, and the cast throws.
		if( m_cachedAsset.ContainsKey( _path ) && m_cachedAsset[ _path ] != null ) {
			asset = m_cachedAsset[_path];
		}else {
			// Load the asset and cache it
			asset = Resources.Load( _path, typeof(T));
			// Failed loads are not cached, so each call retries them, and (T)null returns null.
			if (asset != null) {
				if( !m_cachedAsset.ContainsKey( _path ) ){
					m_cachedAsset.Add( _path, asset );
				}else{
					m_cachedAsset[_path] = asset;
				}
			}
		}
		return (T)asset;
	}
}
