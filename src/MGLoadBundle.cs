/*
 * Downloads asset bundle packs and the platform manifest with UnityWebRequest, tracks the status
 * of each download, and hands out prefabs loaded from them. Awake names the packs and builds the
 * URL prefix, and Start loads the manifest; every pack request needs a hash from the manifest, so
 * LoadBundle holds packs back until it is in. LoadBundle records each id's status in
 * _bundlesDownloaded and its progress in _allDownloadProgress. _DownloadAll polls both every frame
 * to drive the progress bar and to spot success, a failure or a time-out. ShowPopUpQuestion sizes
 * the uncached packs and asks before downloading, and _GetPrefab caches bundles and prefabs so
 * later requests reuse them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class MGLoadBundle : MonoBehaviour
{
	/// <summary>
	/// First level of each pack, in ascending order; entry i belongs to "pack" + i, so level 100
	/// maps to pack0, 121 and up to pack1, and anything below 81 to no pack.
	/// </summary>
	public static int[] bundleStartLevel = new int[] {81,121};
	/// <summary>
	/// First boss of each pack, read the same way as bundleStartLevel; its length also sets how
	/// many packs Awake names.
	/// </summary>
	public static int[] bundleStartBoss = new int[] { 20,30 };
	
	public GameObject objNoConnection;
	public GameObject objConnected;


	string[] bundleNames;
	/// <summary>
	/// Size in MB of each pack, summed into the popup question; every name in bundleNames needs a
	/// key here, or ShowPopUpQuestion throws KeyNotFoundException for an uncached pack.
	/// </summary>
	Dictionary<string, float> fileSizes = new Dictionary< string, float>() {
		{ "pack0", 6.19f },
		{ "pack1", 7.43f }
	};
	/// <summary>
	/// Versions Unity's Caching reports per pack; a non-empty list is what IsBundleCached treats as
	/// cached.
	/// </summary>
	public Dictionary<string, List<Hash128>> cachedVersions = new Dictionary< string, List<Hash128>>();
	public GameObject objTimedOut;
	public Text txtFileName;
	public Text txtDownload, txtQuestion;
	public GameObject popUpQuestion;
	public GameObject popUpProg;
	public MGProgressBar progBar;
	
	public static MGLoadBundle instance;
	public static AssetBundleManifest manifest;
	public bool isAndroid = true;
	/// <summary>
	/// Where the packs are fetched from: its platform folder ("Android" or "IOS") holds the
	/// manifest bundle of that name and the packs. Left empty, it is the build's StreamingAssets
	/// folder.
	/// </summary>
	public string urlBase = "";

	public GameObject loadedAsset;
	/// <summary>
	/// Loaded bundles by id, filled by LoadBundle and _GetPrefab so a bundle is not loaded twice.
	/// </summary>
	Dictionary<string, AssetBundle> cacheBundles = new Dictionary< string, AssetBundle>();
	/// <summary>
	/// Prefabs keyed "bundleId||prefabId".
	/// </summary>
	Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
	public int isManifestLoaded;

	string urlPrefix;
	float totalFilesSize;
	/// <summary>
	/// Stored by ShowPopUpQuestion and called once by _DownloadAll at the end; a later question
	/// replaces it.
	/// </summary>
	Action<bool> callbackOnLoadedAll;

	/// <summary>
	/// Stored in _bundlesDownloaded as int: Failed 0, Busy 1, Success 2.
	/// </summary>
	public enum DownloadStatus {
		Failed, Busy, Success
	}

	void Awake ()
	{
		instance = this;

		// The pack count comes from bundleStartBoss, one name per entry.
		bundleNames = new string[bundleStartBoss.Length];
		for(int i=0; i<bundleNames.Length; i++) {
			bundleNames[i] = "pack" + i;
			// Reads the disk cache up front so ShowPopUpQuestion can skip cached packs without a
			// request.
			UpdateCachedVersions( bundleNames[i]);
		}

		// Built in Awake, so isAndroid and urlBase must already be set from the inspector to pick
		// the platform folder.
		urlPrefix = (urlBase != "" ? urlBase : "file://" + Application.streamingAssetsPath + "/") + (isAndroid ? "Android":"IOS") + "/";
	}

	/// <summary>
	/// Creates the list on first use, then refills it from Caching; runs in Awake and after each
	/// successful download.
	/// </summary>
	void UpdateCachedVersions(string bundleId) {
		if( ! cachedVersions.ContainsKey(bundleId)) {
			cachedVersions[bundleId] = new List<Hash128>();
		}
		
		Caching.GetCachedVersions(bundleId, cachedVersions[bundleId]);

	}

	/// <summary>
	/// Any cached version counts; it is not compared with the manifest's hash.
	/// </summary>
	bool IsBundleCached(string bundleId) {
		return (cachedVersions.ContainsKey(bundleId) && cachedVersions[bundleId].Count > 0);
	}

	void Start ()
	{
		StartCoroutine(LoadManifest());
	}

	/// <summary>
	/// isManifestLoaded is 0 until loaded, 1 while loading and 2 once the manifest is in. A failed
	/// load goes back to 0, so the next pack that waits for it tries again.
	/// </summary>
	IEnumerator LoadManifest() {
		// LoadBundle calls this every frame while it waits, so the guard keeps a single manifest
		// download running.
		if (isManifestLoaded != 0) {
			yield break;
		}
		isManifestLoaded = 1;
		// isManifest true lets this request skip LoadBundle's wait for the manifest; the bundle
		// comes back through cd.result.
		CoroutineWithData cd = new CoroutineWithData(this, LoadBundle(isAndroid ? "Android":"IOS", true));
		yield return cd.coroutine;
		AssetBundle bundle = (AssetBundle)cd.result;
		if (bundle != null) {
			manifest = bundle.LoadAsset<AssetBundleManifest>("AssetBundleManifest");
			// Unload(false) frees the bundle but keeps the manifest object just loaded from it.
			bundle.Unload(false);
		}
		isManifestLoaded = bundle != null ? 2 : 0;
		// Shows the connected or no-connection indicator from the result.
		objConnected.SetActive(bundle != null);
		objNoConnection.SetActive(bundle == null);
	}

	public void GetPrefab(string bundleId, string prefabId, Action<GameObject> callback, bool isLocal) {
		StartCoroutine(_GetPrefab(bundleId, prefabId, callback, isLocal));
	}

	/// <summary>
	/// Returns false with no instance or a level before the first pack (level 50 gives -1);
	/// otherwise the result of ShowPopUpQuestion for that pack, which is true.
	/// </summary>
	public static bool DownloadByLevel(int levelIndex, Action<bool> callback = null) {
		if (instance == null) {
			return false;
		}
		int bundleIndex = GetBundleIndexByLevel(levelIndex);
		// INVALID BUNDLE//////////////////
		if (bundleIndex <= -1) {
			return false;
		}

		return instance.ShowPopUpQuestion(callback, "pack" + bundleIndex);
	}

	public static bool DownloadByBoss(int bossIndex, Action<bool> callback = null) {
		if (instance == null) {
			return false;
		}
		int bundleIndex = GetBundleIndexByBoss(bossIndex);
		// INVALID BUNDLE//////////////////
		if (bundleIndex <= -1) {
			return false;
		}

		return instance.ShowPopUpQuestion(callback, "pack" + bundleIndex);
	}

	[HideInInspector]
	public int isDownloadedAll = 0;
	/// <summary>
	/// Seconds of Time.time allowed for a bulk download before CheckTimedOutAll gives up.
	/// </summary>
	float downloadAllTimeOut = 300;
	float downloadAllStartTime;

	public static bool DownloadAll(Action<bool> callback = null) {
		if (instance == null) {
			return false;
		}
		return instance.ShowPopUpQuestion(callback);
	}

	/// <summary>
	/// Answers true at once when the pack (every pack when bundleId is null) is already cached.
	/// Otherwise asks about the packs not cached yet; the popup's download button fetches them all
	/// and callback hears how that went.
	/// </summary>
	public bool ShowPopUpQuestion(Action<bool> callback = null, string bundleId = null) {
		// Sizes every uncached pack even when one bundleId is asked for, so the popup offers them
		// all; with pack0 cached and pack1 not, it asks "Download 7.43 MB?".
		List<string> missing = new List<string>();
		totalFilesSize = 0;
		foreach (string id in bundleNames) {
			if ( ! IsBundleCached(id)) {
				missing.Add(id);
				totalFilesSize += fileSizes[id];
			}
		}
		// With a bundleId only that pack decides; without one, every pack must be cached.
		if (bundleId != null ? IsBundleCached(bundleId) : missing.Count == 0) {
			if (callback != null) {
				callback(true);
			}
			return true;
		}
		callbackOnLoadedAll = callback;
		txtFileName.text = string.Join(", ", missing);
		txtQuestion.text = "Download " + totalFilesSize.ToString("0.00") + " MB?";
		popUpQuestion.SetActive(true);
		// Also true when the popup is shown; the real answer reaches callback later.
		return true;
	}

	public void OnClickDownloadAll() {
		if (isDownloadedAll != 0) {
			return;
		}
		// Set before the coroutine starts so repeated clicks are ignored.
		isDownloadedAll = 1;
		txtDownload.text = "DOWNLOADING...";
		StartCoroutine( _DownloadAll() );
	}

	Dictionary<string, float> _allDownloadProgress = new Dictionary<string, float>();
	IEnumerator _DownloadAll() {
		downloadAllStartTime = Time.time;
		// A fresh dictionary so progress left from an earlier run does not count.
		_allDownloadProgress = new Dictionary<string, float>();

		objTimedOut.SetActive(false);
		popUpProg.SetActive(true);
		for(int i=0; i<bundleNames.Length; i++) {
			// All packs load side by side; a pack already loaded or in progress keeps its entry
			// and starts no second request.
			StartCoroutine( LoadBundle( bundleNames[i] ) );
		}

		// 1 = still downloading, 2 = all finished, 0 = a bundle failed or the wait timed out
		int doneAll = 1;

		while( doneAll == 1 ) {
			// Done once every pack has an entry (a pack waiting for the manifest has none yet); any
			// Busy entry puts it back to waiting.
			doneAll = Array.TrueForAll(bundleNames, _bundlesDownloaded.ContainsKey) ? 2 : 1;
			foreach(var pair in _bundlesDownloaded) {
				if (pair.Value == (int)DownloadStatus.Busy) {
					doneAll = 1;
				} else if (pair.Value == (int)DownloadStatus.Failed) {
					// One failure ends the wait at once, while other packs keep loading in the
					// background.
					doneAll = 0;
					Debug.LogError("DOWNLOAD ALL ERROR: Failed bundle " + pair.Key);
					break;
				}
			}
			if (doneAll == 1 && CheckTimedOutAll()) {
				doneAll = 0;
			}
			if (doneAll == 1) {

				// Averages the packs that have reported: pack0 at 1 and pack1 at 0.5 give 0.75;
				// packs loaded before the reset write no progress and are left out.
				if (_allDownloadProgress.Count > 0) {
					float totalProgress = 0;
					foreach( var pair in _allDownloadProgress ) {
						totalProgress += pair.Value;
					}
					progBar.progress = totalProgress / _allDownloadProgress.Count;
				}

				yield return new WaitForEndOfFrame();
			}
		}

		popUpQuestion.SetActive(false);
		popUpProg.SetActive(false);
		if (doneAll == 2) {
			Debug.Log("DOWNLOAD ALL: Finished successfully");
			isDownloadedAll = 2;
			if (callbackOnLoadedAll != null) {
				callbackOnLoadedAll(true);
			}
		} else {
			Debug.LogError("DOWNLOAD ALL ERROR: One or more bundles failed to download");
			if (callbackOnLoadedAll != null) {
				callbackOnLoadedAll(false);
			}
			// Set back to 0 so the download button works again.
			isDownloadedAll = 0;
		}
	}

	public void OnClickCancel() {
		// Acts only while the question is open; downloads already running carry on.
		if ( ! popUpQuestion.activeSelf) {
			return;
		}

		popUpQuestion.SetActive(false);
		txtDownload.text = "DOWNLOAD";
	}

	/// <summary>
	/// Loads one pack; callback hears Busy if the pack is already loading.
	/// </summary>
	public void OnClickDownloadBundle(string bundleId, Action<DownloadStatus> callback = null) {
		StartCoroutine( LoadBundle(bundleId, false, callback) );
	}
	
	/// <summary>
	/// Besides reporting, a time-out resets isDownloadedAll, shows objTimedOut and restores the
	/// button text.
	/// </summary>
	bool CheckTimedOutAll() {
		if (Time.time - downloadAllStartTime > downloadAllTimeOut) {
			isDownloadedAll = 0;
			objTimedOut.SetActive(true);
			txtDownload.text = "DOWNLOAD";
			return true;
		}
		return false;
	}

	/// <summary>
	/// Checks the prefab cache first, then the bundle cache, and only then loads the bundle;
	/// callback is called in every case, with null when the bundle or prefab is missing, and only a
	/// non-null prefab is cached, so a miss is tried again next time.
	/// </summary>
	IEnumerator _GetPrefab(string bundleId, string prefabId, Action<GameObject> callback, bool isLocal = false) {
		string key = bundleId + "||" + prefabId;
		if (cache.ContainsKey(key)) {
			loadedAsset = cache[key];
			callback(loadedAsset);
		} else {
			if (cacheBundles.ContainsKey(bundleId)) {
				loadedAsset = cacheBundles[bundleId].LoadAsset<GameObject>(prefabId);
			} else {
				AssetBundle bundle = null;
				loadedAsset = null;
				if( isLocal) {
					// Reads straight from the root of StreamingAssets, not the platform folder,
					// and loads synchronously.
					bundle = AssetBundle.LoadFromFile(Path.Combine(Application.streamingAssetsPath, bundleId));
					if (bundle == null) {
						Debug.LogError("Failed to load Local AssetBundle! " + bundleId);
					}
				} else {
					// WAIT FOR LOADING REMOTE BUNDLE TO FINISH
					CoroutineWithData cd = new CoroutineWithData(this, LoadBundle(bundleId));
					yield return cd.coroutine;
					bundle = (AssetBundle)cd.result;

					if (bundle == null) {
						Debug.LogError("Failed to load Remote AssetBundle! " + bundleId);
					}
				}
				
				if (bundle != null) {
					// A remote bundle is already stored by LoadBundle; this also keeps the local
					// one.
					cacheBundles[bundleId] = bundle;
					loadedAsset = bundle.LoadAsset<GameObject>(prefabId);
				}
			}

			if (loadedAsset != null) {
				cache[key] = loadedAsset;
			}
			
			callback(loadedAsset);
		}
	}

	/// <summary>
	/// Status per id as a DownloadStatus int, including the manifest under its platform name;
	/// entries last until ClearCache.
	/// </summary>
	Dictionary<string, int> _bundlesDownloaded = new Dictionary< string, int>();
	IEnumerator LoadBundle(string bundleId, bool isManifest = false, Action<DownloadStatus> callback = null) {
		// A pack waits here because its request needs the manifest hash; LoadManifest's guard
		// makes the call each frame harmless, and it retries after a failed manifest load.
		while (! isManifest && (manifest == null && isManifestLoaded != 2)) {
			StartCoroutine( LoadManifest() );
			yield return new WaitForEndOfFrame();
		}

		// Busy or Success means no second download; this branch yields null, so a caller reading
		// the result gets no bundle from it.
		if (_bundlesDownloaded.ContainsKey(bundleId) && _bundlesDownloaded[bundleId] != (int)DownloadStatus.Failed) {
			if (callback != null) {
				callback(_bundlesDownloaded[bundleId] == (int)DownloadStatus.Success ? DownloadStatus.Success : DownloadStatus.Busy);
			}
			yield return null;
		} else {
			Debug.Log("_LOADBUNDLE: " + bundleId + ", " + isManifest);
			string bundleDownloadUrl = urlPrefix + bundleId;
			// Marked Busy before sending so concurrent calls for the same id take the branch
			// above.
			_bundlesDownloaded[bundleId] = (int)DownloadStatus.Busy;

			// The manifest is fetched afresh each time; a pack is kept in the cache under the
			// version the manifest gives it, so a cached version is not downloaded again.
			UnityWebRequest request = isManifest ? UnityWebRequestAssetBundle.GetAssetBundle(bundleDownloadUrl) : UnityWebRequestAssetBundle.GetAssetBundle(bundleDownloadUrl, manifest.GetAssetBundleHash(bundleId), 0);
			request.SendWebRequest();
			// Progress is copied every frame for _DownloadAll's bar.
			while ( ! request.isDone) {
				_allDownloadProgress[bundleId] = request.downloadProgress;
				yield return null;
			}

			AssetBundle bundle = DownloadHandlerAssetBundle.GetContent(request);
			// A null bundle is how a failed request shows here.
			if (bundle == null) {
				Debug.LogError("_LOADBUNDLE ERROR: " + bundleId + ", " + request.error);
				_bundlesDownloaded[bundleId] = (int)DownloadStatus.Failed;
			} else {
				cacheBundles[bundleId] = bundle;
				_allDownloadProgress[bundleId] = 1;
				_bundlesDownloaded[bundleId] = (int)DownloadStatus.Success;
				// Refreshes the cached versions so IsBundleCached sees the new pack.
				UpdateCachedVersions(bundleId);
			}
			if (callback != null) {
				callback((DownloadStatus)_bundlesDownloaded[bundleId]);
			}
			// The last value yielded is the bundle, for CoroutineWithData.
			yield return bundle;
		}
	}

	void Update ()
	{
		// Escape closes the question popup.
		if (Input.GetKeyDown(KeyCode.Escape)) {
			OnClickCancel();
		}
	}

	/// <summary>
	/// Forgets every loaded prefab, bundle and status so packs download again, unloads all bundles
	/// with their loaded objects and empties Unity's disk cache.
	/// </summary>
	public static void ClearCache() {
		Debug.Log("Clearing Asset Bundle cache...");
		if (instance != null) {
			instance.cache = new Dictionary<string, GameObject>();
			instance.cacheBundles = new Dictionary<string, AssetBundle>();
			instance.isDownloadedAll = 0;
			instance._bundlesDownloaded = new Dictionary<string, int>();
			instance._allDownloadProgress = new Dictionary<string, float>();
		}
		AssetBundle.UnloadAllAssetBundles (true);
		Caching.ClearCache ();
	}

	/// <summary>
	/// Returns the last pack whose first boss is at or below bossIndex: boss 35 gives 1, boss 25
	/// gives 0, boss 10 gives -1; needs bundleStartBoss ascending.
	/// </summary>
	public static int GetBundleIndexByBoss(int bossIndex) {
		if (bossIndex >= MGLoadBundle.bundleStartBoss[0]) {
			for (int i = MGLoadBundle.bundleStartBoss.Length - 1; i >= 0; i--) {
				if (MGLoadBundle.bundleStartBoss[i] <= bossIndex) {
					return i;
				}
			}
		}
		return -1;
	}

	/// <summary>
	/// Same search over bundleStartLevel: level 130 gives 1, level 90 gives 0, level 80 gives -1.
	/// </summary>
	public static int GetBundleIndexByLevel(int levelIndex) {
		if (levelIndex >= MGLoadBundle.bundleStartLevel[0]) {
			for (int i = MGLoadBundle.bundleStartLevel.Length - 1; i >= 0; i--) {
				if (MGLoadBundle.bundleStartLevel[i] <= levelIndex) {
					return i;
				}
			}
		}
		return -1;
	}
}
