/*
 * Drives the asset-bundle loader end to end against two packs built into a temporary folder. Each
 * test first calls Loader, which resets the engine host, rebuilds the packs and wires a loader
 * with its popups. The test then calls the static DownloadAll or DownloadByLevel, or the instance
 * GetPrefab and click handlers, and steps the host frame by frame. Finally it checks the popups,
 * texts, progress bar, callbacks and cache the loader leaves behind. Transfer speed and elapsed
 * time are set through EngineHost.DownloadBytesPerFrame, Step and StepSeconds.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BundleJobsTests
{
    /// <summary>
    /// Every test shares this path, but Loader wipes and rebuilds its contents. The packs go under
    /// its Android subfolder, while urlBase points at the folder itself.
    /// </summary>
    static readonly string Folder = Path.Combine(Path.GetTempPath(), "bundles");

    // The editor's build of the two packs in a folder of this machine, and the scene's pack loader
    // with its popups, pointed at that folder; it steps until the loader has read the manifest.
    static MGLoadBundle Loader(GameObject inPack0, GameObject inPack1)
    {
        EngineHost.Reset();
        // Clears whatever an earlier test left or removed, such as the pack1 the missing-pack test
        // deletes, so the folder holds exactly this build's files.
        if (Directory.Exists(Folder))
        {
            Directory.Delete(Folder, true);
        }
        // Pack names map to their assets: pack0 holds the first prefab and pack1 the second. The
        // tests ask for the packs by these names.
        EngineHost.BuildAssetBundles(Path.Combine(Folder, "Android"), new Dictionary<string, Object[]> {
            { "pack0", new Object[] { inPack0 } }, { "pack1", new Object[] { inPack1 } } });

        GameObject go = new GameObject("Bundles");
        // The object is kept inactive while it is wired, so the loader's Awake and Start only run
        // at SetActive(true) below, with every field already set.
        go.SetActive(false);
        MGLoadBundle loader = go.AddComponent<MGLoadBundle>();
        // The trailing slash lets a pack name appended to this URL form a path under Folder.
        loader.urlBase = "file://" + Folder + "/";
        // The status objects and both popups start inactive, so a test's activeSelf check shows
        // what the loader itself switched on.
        loader.objConnected = BossJobsTests.Child("Connected", go.transform, false);
        loader.objNoConnection = BossJobsTests.Child("NoConnection", go.transform, false);
        loader.objTimedOut = BossJobsTests.Child("TimedOut", go.transform, false);
        loader.popUpQuestion = BossJobsTests.Child("Question", go.transform, false);
        loader.popUpProg = BossJobsTests.Child("Progress", go.transform, false);
        // The texts sit under the question popup and the bar sits under the progress popup, so
        // hiding a popup hides its parts too.
        loader.txtFileName = BossJobsTests.Child("FileName", loader.popUpQuestion.transform).AddComponent<Text>();
        loader.txtQuestion = BossJobsTests.Child("Ask", loader.popUpQuestion.transform).AddComponent<Text>();
        loader.txtDownload = BossJobsTests.Child("Download", loader.popUpQuestion.transform).AddComponent<Text>();
        loader.progBar = BossJobsTests.Child("Bar", loader.popUpProg.transform).AddComponent<MGProgressBar>();
        loader.progBar.imgFill = loader.progBar.gameObject.AddComponent<Image>();
        // Starting the fill at zero means any progress read later was written by the loader.
        loader.progBar.imgFill.fillAmount = 0f;
        go.SetActive(true);
        // Three frames are enough here: the first test checks objConnected straight after, which
        // shows the loader has reached its connected state by then.
        EngineHost.Step(3);
        return loader;
    }

    /// <summary>
    /// DownloadAll returns true and asks about both packs and their total size. The click then
    /// streams 8 bytes a frame while the bar is sampled. At the end both packs are counted, both
    /// popups are closed and pack1 is cached under its manifest hash.
    /// </summary>
    [Fact]
    public void DownloadAllAsksFetchesBothPacksWithProgressAndCachesThemByTheirManifestVersion()
    {
        MGLoadBundle loader = Loader(EngineHost.CreatePrefab("Level100"), EngineHost.CreatePrefab("Boss25"));
        Assert.True(loader.objConnected.activeSelf);
        // The value stays null until the callback runs, so the loop can tell "not yet" from a
        // result.
        bool? done = null;
        Assert.True(MGLoadBundle.DownloadAll(ok => done = ok));
        Assert.True(loader.popUpQuestion.activeSelf);
        Assert.Equal("pack0, pack1", loader.txtFileName.text);
        Assert.Equal("Download 13.62 MB?", loader.txtQuestion.text);

        // Eight bytes a frame spreads the download over many frames, so the bar passes through
        // middle values.
        EngineHost.DownloadBytesPerFrame = 8;
        loader.OnClickDownloadAll();
        List<float> shown = new List<float>();
        // The loop stops at the callback or after 60 frames. If the download never finishes, done
        // is still null and Assert.True fails.
        for (int i = 0; i < 60 && done == null; i++)
        {
            EngineHost.Step();
            shown.Add(loader.progBar.progress);
        }
        Assert.True(done);
        Assert.Equal(2, loader.isDownloadedAll);
        // A sample strictly between 0.2 and 0.8 shows progress was reported during the transfer,
        // not only at its start and end.
        Assert.Contains(shown, p => p > 0.2f && p < 0.8f);
        Assert.False(loader.popUpQuestion.activeSelf);
        Assert.False(loader.popUpProg.activeSelf);
        // cachedVersions maps a pack to the hashes cached for it. Here it holds exactly one entry,
        // equal to the manifest's hash for pack1.
        Assert.Equal(new[] { MGLoadBundle.manifest.GetAssetBundleHash("pack1") }, loader.cachedVersions["pack1"]);

        bool? level = null;
        // With everything cached, the request for level 130 answers without a single step, and no
        // question is shown.
        Assert.True(MGLoadBundle.DownloadByLevel(130, ok => level = ok));
        Assert.True(level);
        Assert.False(loader.popUpQuestion.activeSelf);
    }

    /// <summary>
    /// pack0 hands over the very prefab it was built from. A click download of pack1, deleted from
    /// the URL, reports Failed, and GetPrefab on pack1 hands over null. DownloadAll then asks only
    /// about pack1 and ends false, with nothing counted.
    /// </summary>
    [Fact]
    public void APackHandsItsPrefabToGetPrefabWhileOneMissingAtTheUrlFailsAndHandsOverNothing()
    {
        GameObject level = EngineHost.CreatePrefab("Level100");
        MGLoadBundle loader = Loader(level, EngineHost.CreatePrefab("Boss25"));
        File.Delete(Path.Combine(Folder, "Android", "pack1"));

        GameObject got = null;
        // Starting at Busy lets the assert show that the callback replaced it with Failed.
        MGLoadBundle.DownloadStatus status = MGLoadBundle.DownloadStatus.Busy;
        // The last argument false reads from urlBase. The shipped-pack test below passes true to
        // read from streamingAssetsPath instead.
        loader.GetPrefab("pack0", "Level100", prefab => got = prefab, false);
        loader.OnClickDownloadBundle("pack1", s => status = s);
        EngineHost.Step(5);
        Assert.Same(level, got);
        Assert.Equal(MGLoadBundle.DownloadStatus.Failed, status);
        loader.GetPrefab("pack1", "Boss25", prefab => got = prefab, false);
        EngineHost.Step(5);
        Assert.Null(got);

        bool? done = null;
        Assert.True(MGLoadBundle.DownloadAll(ok => done = ok));
        // pack0, already fetched by GetPrefab above, is left out of the question.
        Assert.Equal("pack1", loader.txtFileName.text);
        loader.OnClickDownloadAll();
        EngineHost.Step(5);
        Assert.False(done);
        Assert.Equal(0, loader.isDownloadedAll);
    }

    /// <summary>
    /// The remote pack0 holds Level90, while the pack0 built into streamingAssetsPath holds
    /// Level100 and Level101. With true as the last argument, both requests to that pack are
    /// answered from the local build, each with its own prefab.
    /// </summary>
    [Fact]
    public void APackShippedWithTheBuildHandsOverEachOfItsPrefabs()
    {
        GameObject level = EngineHost.CreatePrefab("Level100");
        GameObject next = EngineHost.CreatePrefab("Level101");
        MGLoadBundle loader = Loader(EngineHost.CreatePrefab("Level90"), EngineHost.CreatePrefab("Boss25"));
        string local = Application.streamingAssetsPath;
        try
        {
            EngineHost.BuildAssetBundles(local, new Dictionary<string, Object[]> { { "pack0", new Object[] { level, next } } });
            GameObject got = null, gotNext = null;
            loader.GetPrefab("pack0", "Level100", prefab => got = prefab, true);
            loader.GetPrefab("pack0", "Level101", prefab => gotNext = prefab, true);
            EngineHost.Step(5);
            Assert.Same(level, got);
            Assert.Same(next, gotNext);
        }
        finally
        {
            // The local pack is removed, so later tests never find a shipped pack0.
            Directory.Delete(local, true);
        }
    }

    /// <summary>
    /// At zero bytes a frame the first pack stalls. At 299 seconds the callback has not run; by 301
    /// it has reported false, the timed-out object shows, the button reads DOWNLOAD and nothing is
    /// counted. The give-up time therefore lies between those two marks.
    /// </summary>
    [Fact]
    public void DownloadAllGivesUpOnAStalledPackAfterItsTimeOut()
    {
        MGLoadBundle loader = Loader(EngineHost.CreatePrefab("Level100"), EngineHost.CreatePrefab("Boss25"));
        bool? done = null;
        MGLoadBundle.DownloadAll(ok => done = ok);
        // The speed is set after DownloadAll but before the click that starts the transfer.
        EngineHost.DownloadBytesPerFrame = 0;
        loader.OnClickDownloadAll();
        EngineHost.StepSeconds(299f);
        Assert.Null(done);
        EngineHost.StepSeconds(2f);
        Assert.False(done);
        Assert.True(loader.objTimedOut.activeSelf);
        Assert.Equal("DOWNLOAD", loader.txtDownload.text);
        Assert.Equal(0, loader.isDownloadedAll);
    }
}
