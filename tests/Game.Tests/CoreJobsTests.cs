/*
 * Checks small core services one at a time, each test starting from EngineHost.Reset. It covers
 * the EncryptManager round trip and MGEncryptedData's values kept as one encrypted PlayerPrefs
 * string. It also covers Util's inclusive random range and forgiving dictionary readers, and the
 * screen fit that raises the camera size and switches canvases on a taller screen. The fit test
 * builds its scene twice through BuildFitScene, and its finally block restores the static
 * resolution and ItemManager.sizeYCamera.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CoreJobsTests
{
    [Fact]
    public void EncryptManagerDecodesWhatItEncodes()
    {
        EngineHost.Reset();
        string plain = "gold=1200;level=7;ship=3";

        string coded = EncryptManager.encode(plain);

        Assert.NotEqual(plain, coded);
        // The coded text must be valid base64 that contains no "gold" once unwrapped, so the plain
        // text is changed by more than a base64 wrap.
        Assert.DoesNotContain("gold", System.Text.Encoding.UTF8.GetString(System.Convert.FromBase64String(coded)));
        Assert.Equal(plain, EncryptManager.decode(coded));
    }

    [Fact]
    public void EncryptedStoreKeepsValuesInEncryptedPlayerPrefs()
    {
        EngineHost.Reset();
        // isIniting is already false right after AddComponent, so the store finishes loading
        // inside that call without an exception.
        new GameObject("CryptoLoader").AddComponent<MGCryptoLoader>();
        Assert.Empty(EngineHost.Exceptions);
        Assert.False(MGEncryptedData.isIniting);

        MGEncryptedData.SetString("playerName", "Ace");
        MGEncryptedData.SetFloat("musicVolume", 0.25f);
        MGEncryptedData.SetInt("showGameCenter", 1, true, true);

        Assert.Equal("Ace", MGEncryptedData.GetString("playerName"));
        Assert.Equal(0.25f, MGEncryptedData.GetFloat("musicVolume"));
        // The default -1 would come back for a missing key, so getting 1 shows the value was
        // stored.
        Assert.Equal(1, MGEncryptedData.GetInt("showGameCenter", -1));
        // Every value lives under the single CRYPTO_DATA_KEY entry. Decrypted, that entry is
        // JSON-like text holding "playerName":"Ace".
        string stored = PlayerPrefs.GetString(MGEncryptedData.CRYPTO_DATA_KEY);
        Assert.DoesNotContain("Ace", stored);
        Assert.Contains("\"playerName\":\"Ace\"", MGCryptography.Decrypt(stored));

        // A base64 string that is not ciphertext decrypts to null. Afterwards the saved key is
        // gone and reads return empty, so a failed decrypt leaves the store cleared.
        Assert.Null(MGCryptography.Decrypt("bm90IGNpcGhlcnRleHQ="));
        Assert.False(PlayerPrefs.HasKey(MGEncryptedData.CRYPTO_DATA_KEY));
        Assert.Equal("", MGEncryptedData.GetString("playerName"));
    }

    [Fact]
    public void UtilRandomMaxIsInclusiveAndBadDictValuesGiveDefaults()
    {
        EngineHost.Reset();
        var seen = new HashSet<int>();
        // With 600 draws from 1 to 6, all six values are expected, including 6, which shows the
        // upper bound is inclusive.
        for (int i = 0; i < 600; i++)
        {
            seen.Add(Util.RandomSyncLockInt(1, 6));
        }
        Assert.Equal(new HashSet<int> { 1, 2, 3, 4, 5, 6 }, seen);

        // The cases are a numeric string, which parses, and a null, which reads as an empty
        // string. An unparsable string and a missing key read as 0, or null for a list. A list
        // mixing an int and a numeric string reads as floats.
        var dict = new Dictionary<string, object> { { "hp", "12.5" }, { "name", null }, { "bad", "x1" }, { "path", new List<object> { 1, "2.5" } } };
        Assert.Equal(12.5f, Util.TryGetDictFloat(dict, "hp"));
        Assert.Equal(0f, Util.TryGetDictFloat(dict, "bad"));
        Assert.Equal(0, Util.TryGetDictInt(dict, "missing"));
        Assert.Equal("", Util.TryGetDictString(dict, "name"));
        Assert.Equal(new[] { 1f, 2.5f }, Util.TryGetDictFloats(dict, "path"));
        Assert.Null(Util.TryGetDictFloats(dict, "missing"));
    }

    [Fact]
    public void TallScreenWidensCameraAndSwitchesCanvasesToMatchWidth()
    {
        EngineHost.Reset();
        try
        {
            // At 1080x1920 the fit changes nothing: the camera keeps 6.4 and the canvas keeps
            // matching height (1).
            Screen.SetResolution(1080, 1920, false);
            Camera normalCam;
            CanvasScaler normalCanvas;
            BuildFitScene(out normalCam, out normalCanvas);
            Assert.Equal(6.4f, normalCam.orthographicSize);
            Assert.Equal(1f, normalCanvas.matchWidthOrHeight);

            EngineHost.Reset();
            // On the taller 1080x2340 screen, 7.8 equals 6.4 × 2340 / 1920. That same size goes to
            // ItemManager.sizeYCamera, and the canvas switches to matching width (0).
            Screen.SetResolution(1080, 2340, false);
            Camera tallCam;
            CanvasScaler tallCanvas;
            BuildFitScene(out tallCam, out tallCanvas);
            Assert.Equal(7.8f, tallCam.orthographicSize, 3);
            Assert.Equal(7.8f, ItemManager.sizeYCamera, 3);
            Assert.Equal(0f, tallCanvas.matchWidthOrHeight);
        }
        finally
        {
            Screen.SetResolution(1080, 1920, false);
            // Both statics are put back, so later tests see the default resolution and a camera
            // size of 5.
            ItemManager.sizeYCamera = 5f;
        }
    }

    /// <summary>
    /// The camera is tagged and wired while inactive, so Camera189 starts with cameraGameplay
    /// already set. One Step lets FitScreenManager act on its single canvas.
    /// </summary>
    static void BuildFitScene(out Camera cam, out CanvasScaler canvas)
    {
        GameObject camObject = new GameObject("Main Camera");
        camObject.SetActive(false);
        camObject.tag = "MainCamera";
        cam = camObject.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = 6.4f;
        camObject.AddComponent<Camera189>().cameraGameplay = cam;
        camObject.SetActive(true);

        canvas = new GameObject("Canvas").AddComponent<CanvasScaler>();
        canvas.matchWidthOrHeight = 1f;
        new GameObject("FitScreen").AddComponent<FitScreenManager>().listCanvas = new List<CanvasScaler> { canvas };
        EngineHost.Step();
    }
}
