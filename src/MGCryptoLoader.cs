/*
 * On Awake, registers itself as instance, switches Unity logging on, writes two log lines and
 * initialises MGEncryptedData. RandomizeDeviceId sets deviceId to a new GUID and stores it under
 * "fakeDeviceId" unless MGEncryptedData is still initialising.
 */
using UnityEngine;

public class MGCryptoLoader : MonoBehaviour
{
    public string deviceId;

    public static MGCryptoLoader instance;
    [ContextMenu("Randomize Device Id")]
    public void RandomizeDeviceId()
    {
        _RandomizeDeviceId();
    }

    void _RandomizeDeviceId()
    {
        deviceId = System.Guid.NewGuid().ToString();
        if (MGEncryptedData.isIniting == false)
        {
            MGEncryptedData.SetString("fakeDeviceId", deviceId);
        }
    }
    void Awake()
    {
        instance = this;
        Debug.unityLogger.logEnabled = true; 
        Debug.Log("ENABLED LOG 1");
        Debug.LogError("ENABLED LOG 2");
        MGEncryptedData.Init();
    }
}
