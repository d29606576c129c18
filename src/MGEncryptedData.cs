/*
 * Keeps float, int and string settings in three in-memory dictionaries that are saved as one
 * encrypted PlayerPrefs entry. Plain PlayerPrefs is used while loading, or when a caller passes
 * encrypted false. Init must run first: it reads the entry, decrypts it with MGCryptography,
 * strips a six-digit version prefix and deserializes the rest as JSON, or else starts fresh data.
 * Until Init finishes, isIniting routes every Get, Set and HasKey call to PlayerPrefs. Setters
 * write to the dictionaries and by default call Save, which serializes, prefixes, encrypts and
 * stores the whole object again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MGEncryptedData {

    /// <summary>
    /// When true, a key missing from the encrypted data gets the default value and is not copied
    /// from plain PlayerPrefs, and Init treats short or empty stored data as a brand-new user.
    /// </summary>
    static bool ENFORCED_CRYPTO = true;
    /// <summary>
    /// Starts true so that calls made before Init finishes go to plain PlayerPrefs; Init clears it
    /// once _encData is ready.
    /// </summary>
    public static bool isIniting = true;

    static WaitForSeconds wait2s = new WaitForSeconds(2);
    /// <summary>
    /// IncludeFields is needed because the dictionaries and tampered are public fields, not
    /// properties, and would otherwise be left out of the JSON.
    /// </summary>
    static System.Text.Json.JsonSerializerOptions jsonOptions = new System.Text.Json.JsonSerializerOptions { IncludeFields = true };

    public Dictionary<string, float> floats = new Dictionary<string, float>();
    public Dictionary<string, int> ints = new Dictionary<string, int>();
    public Dictionary<string, string> strings = new Dictionary<string, string>();
    private const int SECURITY_VERSION = 1;

    /// <summary>
    /// Serialized with the data; Init copies it into the static isTampered after loading.
    /// </summary>
    public bool tampered;

    public const string CRYPTO_DATA_KEY_BASE = "encData3";
    private const bool USE_CRYPTO = true;
    private const bool DUAL_SAVE = false;
    public static bool isTampered;
    public static bool isEncrypted;

    /// <summary>
    /// The single shared instance; it stays null until Init, DeleteAll or ResetToEncrypt assigns
    /// it.
    /// </summary>
    private static MGEncryptedData _encData;


    static Dictionary<string, int> encStatus = new Dictionary<string, int>();
    static List<string> validatedLastVersions = new List<string>();
    static bool loadedNextScene = false;
    static string _curLastVersionKey;

    static bool isUpdatingLastVersion = false;
    static float lastVersionUpdateTime = 0;
    const float versionUpdateTimeMinGap = 1;
    const float SAVE_TIME_LIMIT = 1;    // 1s limit between Saves
    static float lastSaveTime = 0;

    public static int GetSecurityVersion()
    {
        return SECURITY_VERSION;
    }

    public static string CRYPTO_DATA_KEY
    {
        get
        {
            return CRYPTO_DATA_KEY_BASE;
        }
    }  

    public static MGEncryptedData encData
    {
        get
        {
            return _encData;
        }
    }

    /// <summary>
    /// With encrypted storage, a save rewrites the whole encrypted entry, not only this key.
    /// </summary>
    public static void SetFloat( string key, float value, bool encrypted = true, bool save = true )
    {
        if( !isIniting && encrypted )
        {
            encData.floats[key] = value;
            if( save )
                Save(true);
        }else{
            PlayerPrefs.SetFloat( key, value );
            if( save ) PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// A missing key is inserted with defaultValue, so the next Save stores it.
    /// </summary>
    public static float GetFloat( string key, float defaultValue = 0, bool encrypted = true )
    {
        if( !isIniting && encrypted )
        {
            if( encData == null || encData.strings == null )
            {
                if( encData == null )
                    Debug.LogError("ERROR: MGEncryptedData GetFloat NULL encdata");
                else
                    Debug.LogError("ERROR: MGEncryptedData GetString NULL encdata.floats");
                return defaultValue;
            }
            if( !encData.floats.ContainsKey(key) )
            {
                if( ENFORCED_CRYPTO )
                    encData.floats[key] = defaultValue;
                else
                    encData.floats[key] = GetFloat(key, defaultValue, false);
            }
            return encData.floats[key];
        }
        return PlayerPrefs.GetFloat( key, defaultValue );
    }

    /// <summary>
    /// Reads the value through GetInt and writes it back through SetInt, so with default arguments
    /// the whole store is saved on each call.
    /// </summary>
    public static void AddInt( string key, int value )
    {
        MGEncryptedData.SetInt( key, MGEncryptedData.GetInt( key, 0 ) + value );
    }
    public static void SetInt( string key, int value, bool encrypted = true, bool save = true )
    {
        if( !isIniting && encrypted )
        {
            encData.ints[key] = value;
            if( save )
                Save(true);
        }else{
            PlayerPrefs.SetInt( key, value );
            if( save )
                PlayerPrefs.Save();
        }
    }
    public static int GetInt( string key, int defaultValue = 0, bool encrypted = true )
    {
        if( !isIniting && encrypted )
        {
            if( encData == null || encData.ints == null )
            {
                if( encData == null )
                    Debug.LogError("ERROR: MGEncryptedData GetInt NULL encdata");
                else
                    Debug.LogError("ERROR: MGEncryptedData GetString NULL encdata.ints");
                return defaultValue;
            }
            if( !encData.ints.ContainsKey(key) )
            {
                if( ENFORCED_CRYPTO )
                    encData.ints[key] = defaultValue;
                else
                    encData.ints[key] = GetInt(key, defaultValue, false);
            }
            return encData.ints[key];
        }
        return PlayerPrefs.GetInt( key, defaultValue );
    }

    public static void SetString( string key, string value, bool encrypted = true, bool save = true )
    {
        // A null value becomes an empty string before it is stored.
        if( value == null )
            value = "";
        if( !isIniting && encrypted )
        {            
            encData.strings[key] = value;
            if( save )
                Save(true);
        }else{
            PlayerPrefs.SetString( key, value );
            if( save ) PlayerPrefs.Save();
        }
    }
    public static string GetString( string key, string defaultValue = "", bool encrypted = true )
    {
        if( !isIniting && encrypted )
        {
            if( encData == null || encData.strings == null )
            {
                if( encData == null )
                    Debug.LogError("ERROR: MGEncryptedData GetString NULL encdata");
                else
                    Debug.LogError("ERROR: MGEncryptedData GetString NULL encdata.strings");
                return defaultValue;
            }
            if( !encData.strings.ContainsKey(key) )
            {
                if( ENFORCED_CRYPTO )
                    encData.strings[key] = defaultValue;
                else
                    encData.strings[key] = GetString(key, defaultValue, false);
            }
            return encData.strings[key];
        }
        return PlayerPrefs.GetString( key, defaultValue );
    }

    public static string GetDataString()
    {
        return null;
    }
    public static bool SetDataString(string str)
    {
        try{
            return false;
        }catch(Exception) {
            Debug.LogError("Cannot parse data string:\n" + str);
            return false;
        }
    }



    /// <summary>
    /// Creates any missing container without touching existing entries; it does nothing while
    /// isIniting is true.
    /// </summary>
    static void InitMissing()
    {
        if (isIniting)
        {
            Debug.Log("Is still initing");
            return;
        }
        if (_encData == null) { _encData = new MGEncryptedData(); Debug.Log("Missing _encData, creating now"); }
        if (_encData.floats == null) { _encData.floats = new Dictionary<string, float>(); Debug.Log("Missing floats, creating now"); }
        if (_encData.ints == null) { _encData.ints = new Dictionary<string, int>(); Debug.Log("Missing ints, creating now"); }
        if (_encData.strings == null) { _encData.strings = new Dictionary<string, string>(); Debug.Log("Missing strings, creating now"); }
    }
    /// <summary>
    /// Loads only when _encData is still null; onComplete gets true on both load paths, and on the
    /// already-loaded path it is not called.
    /// </summary>
    public static void Init(Action<bool> onComplete=null)
    {
        if (_encData == null)
        {
            isIniting = true;
            string input = PlayerPrefs.GetString(CRYPTO_DATA_KEY);

            string plainCurrentID;

            // A stored value under 100 characters is treated as no saved data.
            if( string.IsNullOrEmpty(input) || input.Length < 100 )
            {
                //new user, security version 1
                plainCurrentID = ENFORCED_CRYPTO ? "" : GetPlainCurrentID();
                if (!string.IsNullOrEmpty(plainCurrentID))
                {
                    //not enc, but has account => enc
                    CorCheckEncryptionStatus(plainCurrentID, onComplete);
                    return;
                }else
                {
                    //completely new user
                    _encData = new MGEncryptedData();
                    Debug.Log("Init _encData 2");
                    InitLastVersion();
                    // Writes the new data at once, so the next Init finds a stored entry.
                    Save();

                    isIniting = false;
                    Debug.LogError("INIT CRYPTO DONE");
                    if (onComplete != null)
                        onComplete(true);
                    LoadSceneAfterInit();
                }

                return;
            }
            else
            {
                // On failure, Decrypt calls ResetToEncrypt, which deletes the stored entry, and
                // then returns null, which leads to the fresh-data branch below.
                string dataAsJson = MGCryptography.Decrypt(input);
                if (string.IsNullOrEmpty(dataAsJson))
                {
                    _encData = new MGEncryptedData();
                    Debug.Log("Init _encData 3");
                    InitLastVersion();
                }
                else
                {
                    // Drops the six-digit version prefix written by Save; for version 1 the stored
                    // text starts with "000001".
                    dataAsJson = dataAsJson.Substring(6);
                    try
                    {
                        Debug.Log("Init _encData 4");
                        // If parsing throws, the exception is ignored and _encData keeps its
                        // earlier value.
                        _encData = System.Text.Json.JsonSerializer.Deserialize<MGEncryptedData>(dataAsJson, jsonOptions);
                        isTampered = _encData.tampered;
                    }
                    catch (Exception) { }
                }
                // Cleared only after data is ready, so later Get and Set calls use the
                // dictionaries.
                isIniting = false;
                Debug.LogError("INIT CRYPTO DONE");
                if (onComplete != null)
                    onComplete(true);
                LoadSceneAfterInit();
            }
        }
        else
        {
            isIniting = false;
            Debug.LogError("INIT CRYPTO DONE");
        }
    }

    public static void ValidateEncryptionStatus(string id, Action<bool, bool> callback, int retries=3)
    {
    }

    static void CorCheckEncryptionStatus(string currentID, Action<bool> onComplete)
    {
    }

    static void LoadSceneAfterInit()
    {
    }

    /// <summary>
    /// Reads straight from PlayerPrefs, skipping the encrypted data.
    /// </summary>
    static string GetPlainCurrentID()
    {
        if( !HasKey("currentID", false) )
            return "";
        return GetString( "currentID", "", false );
    }
    static void CheckEncryptionStatus( string accId )
    {
    }


    /// <summary>
    /// A null accountId gives the key "lastVersion", since concatenating null adds nothing.
    /// </summary>
    public static string GetCurLastVersionKey(string accountId=null)
    {
        return "lastVersion" + accountId;
    }
    /// <summary>
    /// Always uses the key with no account suffix, inserting 0 if it is missing; _encData must
    /// already be loaded.
    /// </summary>
    public static int GetCurLastVersion()
    {
        _curLastVersionKey = GetCurLastVersionKey();
        if (!_encData.ints.ContainsKey(_curLastVersionKey))
        {
            _encData.ints[_curLastVersionKey] = 0;
        }
        return _encData.ints[_curLastVersionKey];
    }
    public static void SetCurLastVersion(int value, string accountId=null)
    {
        if( _encData == null ){
            Debug.LogError( "ERROR: SET CURLASTVERSION: null _encData" ); return;
        }
        _encData.ints[GetCurLastVersionKey(accountId)] = value;
    }
    public static void InitLastVersion(string accountId=null)
    {
        // Stamps the current SECURITY_VERSION, 1, under the lastVersion key.
        SetCurLastVersion( GetSecurityVersion(), accountId );
    }

    public static void Save( bool checkLimit=false )
    {
        // Stored text is the version as six digits plus the JSON, encrypted and Base64-encoded by
        // MGCryptography, under CRYPTO_DATA_KEY; PlayerPrefs.Save runs even when _encData is null.
        if( _encData != null )
            PlayerPrefs.SetString( CRYPTO_DATA_KEY, MGCryptography.Encrypt( GetSecurityVersion().ToString("D6") + System.Text.Json.JsonSerializer.Serialize(_encData, jsonOptions) ) );
        PlayerPrefs.Save();
    }

    public static void DeleteAll( bool fullWipe = true )
    {
        MGDebug.LogError( "DELETE ALL" );

        // The fresh data lives only in memory until Save is called.
        _encData = new MGEncryptedData();
        Debug.Log("Init _encData 7");
        InitLastVersion();
		
		// DELETE PREF

        if( fullWipe )
            PlayerPrefs.DeleteAll();
        else
            PlayerPrefs.SetString( CRYPTO_DATA_KEY, "" );
    }

    /// <summary>
    /// Removes the key from every dictionary and from PlayerPrefs, but does not save the encrypted
    /// entry.
    /// </summary>
    public static void DeleteKey(string key)
    {
        if (encData.floats.ContainsKey(key))
        {
            encData.floats.Remove(key);
            
        }
        if (encData.ints.ContainsKey(key))
        {
            encData.ints.Remove(key);
            
        }
        if (encData.strings.ContainsKey(key))
        {
            encData.strings.Remove(key);
        }
        PlayerPrefs.DeleteKey(key);
    }

    public static bool HasKey(string key, bool encrypted = true)
    {
        if( !isIniting && encrypted )
        {
            if( encData == null ){
                Debug.LogError("ERROR: MGEncryptedData HasKey NULL encdata");
                return false;
            }else{
                if( encData.floats == null )
                    Debug.LogError("ERROR: MGEncryptedData HasKey NULL floats.");
                if( encData.ints == null )
                    Debug.LogError("ERROR: MGEncryptedData HasKey NULL ints.");
                if( encData.strings == null )
                    Debug.LogError("ERROR: MGEncryptedData HasKey NULL strings.");
            }
            
            // The key counts as present if any one of the three dictionaries holds it.
            return( encData.floats.ContainsKey(key) || encData.ints.ContainsKey(key) || encData.strings.ContainsKey(key) );
        }
        return PlayerPrefs.HasKey( key );
    }

    /// <summary>
    /// MGCryptography.Decrypt calls this when decryption fails; it deletes the stored entry and
    /// flushes, so a later Init finds no data.
    /// </summary>
    public static void ResetToEncrypt()
    {
        _encData = new MGEncryptedData();
        Debug.Log("Init _encData 8");
        InitLastVersion();
        PlayerPrefs.DeleteKey(CRYPTO_DATA_KEY);
        PlayerPrefs.Save();
    }
}
