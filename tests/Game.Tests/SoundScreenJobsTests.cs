/*
 * Checks the audio components and several scene widgets by building them on bare GameObjects and
 * stepping the engine host. Sound builds a SoundManager on an inactive object, so its three
 * sources and clip lists are filled in before it wakes, and then activates it. Clips makes short
 * silent clips whose names are what the sound code looks up. The tests that create a SoundManager
 * reset the static SoundManager.existed flag before and after, so one test's manager does not
 * affect the next. The widget tests check measured results such as scale, font size, texture
 * offset and vertex colour after a set amount of stepped time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SoundScreenJobsTests
{
    /// <summary>
    /// Each clip has 22050 samples at 44100 Hz, which is 0.5 s; only the names and lengths matter
    /// to these tests.
    /// </summary>
    static List<AudioClip> Clips(params string[] names)
    {
        List<AudioClip> clips = new List<AudioClip>();
        foreach (string name in names)
        {
            clips.Add(AudioClip.Create(name, 22050, 1, 44100, false));
        }
        return clips;
    }

    // A scene's SoundManager with its three sources and clip lists, set up before it wakes.
    internal static SoundManager Sound(string name)
    {
        GameObject go = new GameObject(name);
        // AddComponent on an active object runs Awake at once, so the object stays inactive until
        // its sources and lists are set.
        go.SetActive(false);
        SoundManager sm = go.AddComponent<SoundManager>();
        sm.fxSource = new GameObject("Fx").AddComponent<AudioSource>();
        sm.musicSource = new GameObject("Music").AddComponent<AudioSource>();
        sm.uiSource = new GameObject("UI").AddComponent<AudioSource>();
        foreach (AudioSource source in new[] { sm.fxSource, sm.musicSource, sm.uiSource })
        {
            // The sources are parented under the manager, so they move with it when it outlives a
            // scene load.
            source.transform.SetParent(go.transform, false);
        }
        sm.listMusic = Clips("Home 1", "Home 2", "Play 1", "Play 2");
        sm.listSoundFx = Clips("Enemy_Die", "Bomb+1");
        sm.listSoundUI = Clips("ClickButtonMachine");
        go.SetActive(true);
        return sm;
    }

    [Fact]
    public void SoundManagerPlaysClipsByNameKeepsSettingsAndOutlivesScenes()
    {
        EngineHost.Reset();
        SoundManager.existed = false;
        // Sound is set to 0 before the player data is loaded, so the loaded settings give effect
        // volume 0, UI volume 0 and music volume 1, as the asserts check.
        PlayerPrefs.SetInt("PlayerSound", 0);
        Global.player = Data.Instance.LoadData();
        SoundManager copy = null;
        // Every load of "Home" builds a second manager, which is kept in copy so it can be checked
        // after the load.
        EngineHost.RegisterScene("Home", () => copy = Sound("HomeSoundManager"));
        SoundManager sm = Sound("SoundManager");
        EngineHost.Step();
        Assert.Same(sm, SoundManager.instance);
        Assert.Equal(0f, sm.fxSource.volume);
        Assert.Equal(0f, sm.uiSource.volume);
        Assert.Equal(1f, sm.musicSource.volume);

        sm.PlayMusic("Play 2", true);
        // An unknown track name leaves the current clip, its loop flag and playback unchanged.
        sm.PlayMusic("No such track", false);
        Assert.Equal("Play 2", sm.musicSource.clip.name);
        Assert.True(sm.musicSource.loop);
        Assert.True(sm.musicSource.isPlaying);
        // An unknown effect name plays nothing, so the effect source stays silent until a listed
        // name is given.
        sm.PlaySoundFx("No such sound");
        Assert.False(sm.fxSource.isPlaying);
        sm.PlaySoundFx("Enemy_Die");
        Assert.True(sm.fxSource.isPlaying);
        sm.PlaySoundUI(GAMESTATE.SOUND_CLICK);
        Assert.Equal(GAMESTATE.SOUND_CLICK, sm.uiSource.clip.name);
        Assert.True(sm.uiSource.isPlaying);
        Assert.False(sm.uiSource.loop);

        // Setting the preferences changes the source volumes at once and also writes them into the
        // saved player data, which reloading Data confirms.
        sm.SetSoundPref(1);
        sm.SetMusicPref(0);
        Assert.Equal(1, sm.GetSoundPref());
        Assert.Equal(0, sm.GetMusicPref());
        Assert.Equal(1f, sm.fxSource.volume);
        Assert.Equal(0f, sm.musicSource.volume);
        PlayerData saved = Data.Instance.LoadData();
        Assert.True(saved.sound);
        Assert.False(saved.music);

        sm.MuteAll();
        Assert.True(sm.fxSource.mute && sm.uiSource.mute && sm.musicSource.mute);
        sm.UnmuteAll();
        Assert.False(sm.fxSource.mute || sm.uiSource.mute || sm.musicSource.mute);
        sm.StopAllSound();
        // StopAllSound halts both the music source and the UI source.
        Assert.False(sm.musicSource.isPlaying || sm.uiSource.isPlaying);

        // The Home scene brings its own SoundManager: the first one stays in charge and plays a home track; the copy takes the saved settings.
        SceneManager.LoadScene("Home");
        // Two steps let the new scene's objects wake and start; the copy's volumes match the
        // settings saved above (music 0, sound 1).
        EngineHost.Step(2);
        Assert.True(sm != null);
        Assert.Same(sm, SoundManager.instance);
        Assert.StartsWith("Home ", sm.musicSource.clip.name);
        Assert.True(sm.musicSource.isPlaying);
        Assert.Equal(0f, copy.musicSource.volume);
        Assert.Equal(1f, copy.fxSource.volume);
        Assert.Empty(EngineHost.Exceptions);
        // Restores the statics so later tests start with no manager recorded and with default
        // player data.
        SoundManager.existed = false;
        Global.player = new PlayerData();
    }

    [Fact]
    public void SceneSoundPartsFollowSettingsMergeHeaderAndBodyAndSoundOnHit()
    {
        EngineHost.Reset();
        SoundManager.existed = false;
        Global.player = Data.Instance.LoadData();
        SoundManager sm = Sound("SoundManager");

        GameObject musicObject = new GameObject("SceneMusic");
        // The object stays inactive until SoundFollow is configured; with randomMusic and a single
        // clip, the only possible pick is "Track".
        musicObject.SetActive(false);
        AudioSource music = musicObject.AddComponent<AudioSource>();
        SoundFollow follow = musicObject.AddComponent<SoundFollow>();
        follow.musicNotSound = true;
        follow.randomMusic = true;
        follow.clips = Clips("Track").ToArray();
        music.loop = true;
        musicObject.SetActive(true);
        EngineHost.Step();
        Assert.Equal("Track", music.clip.name);
        Assert.True(music.isPlaying);

        GameObject mergedObject = new GameObject("MergedMusic");
        mergedObject.SetActive(false);
        MGMergedMusic merged = mergedObject.AddComponent<MGMergedMusic>();
        merged.aSrc = mergedObject.AddComponent<AudioSource>();
        // The header is 0.5 s long and the body 1 s, so after 0.6 s the header has ended and the
        // source has moved on to the looping body.
        merged.acHeader = AudioClip.Create("Header", 22050, 1, 44100, false);
        merged.acBody = AudioClip.Create("Body", 44100, 1, 44100, false);
        mergedObject.SetActive(true);
        Assert.Equal("Header", merged.aSrc.clip.name);
        Assert.False(merged.aSrc.loop);
        EngineHost.StepSeconds(0.6f);
        Assert.Equal("Body", merged.aSrc.clip.name);
        Assert.True(merged.aSrc.loop);
        Assert.True(merged.aSrc.isPlaying);
        // After Stop, Play and Stop in a row, 0.6 s later the clip is the header again and nothing
        // is playing, so a stopped player does not carry on into the body.
        merged.Stop();
        merged.Play();
        merged.Stop();
        EngineHost.StepSeconds(0.6f);
        Assert.Equal("Header", merged.aSrc.clip.name);
        Assert.False(merged.aSrc.isPlaying);

        // A trigger hit plays the clip through the SoundManager's effect source when no source is set.
        GameObject target = new GameObject("Target");
        target.AddComponent<CircleCollider2D>().isTrigger = true;
        target.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        MGPlaySoundOnHit onHit = target.AddComponent<MGPlaySoundOnHit>();
        onHit.useTrigger = true;
        onHit.ac = AudioClip.Create("Hit", 22050, 1, 44100, false);
        // With nothing touching the target yet, one frame must leave the effect source silent.
        EngineHost.Step();
        Assert.False(sm.fxSource.isPlaying);
        GameObject bullet = new GameObject("Bullet");
        // The bullet starts 3 units to the right and moves left at 10 units/s, so within 0.3 s it
        // covers the 3 units and overlaps the trigger.
        bullet.transform.position = new Vector3(3f, 0f, 0f);
        bullet.AddComponent<CircleCollider2D>().radius = 0.2f;
        Rigidbody2D body = bullet.AddComponent<Rigidbody2D>();
        body.gravityScale = 0f;
        body.velocity = new Vector2(-10f, 0f);
        EngineHost.StepSeconds(0.3f);
        Assert.True(sm.fxSource.isPlaying);
        Assert.Empty(EngineHost.Exceptions);
        SoundManager.existed = false;
    }

    [Fact]
    public void BackgroundScrollsAndFitsTextScalesAndButtonsGrowOnHover()
    {
        EngineHost.Reset();
        // levelScene and the screen size are global, so finally restores them to 1 and 1080x1920
        // even if an assert fails.
        try
        {
            GameManager.levelScene = 3;
            GameObject cam = new GameObject("Main Camera");
            cam.tag = "MainCamera";
            cam.transform.position = new Vector3(0, 0, -10);
            Camera camera = cam.AddComponent<Camera>();
            camera.orthographic = true;
            // An orthographic size of 6.4 shows 12.8 units of height, and the background fills it:
            // 12.8 high and 12.8 × 1080/1920 = 7.2 wide.
            camera.orthographicSize = 6.4f;
            new GameObject("UbhManager").AddComponent<UbhManager>()._ScaleToFit = true;
            GameObject bg = new GameObject("Background");
            bg.SetActive(false);
            bg.AddComponent<MeshRenderer>();
            UbhBackground background = bg.AddComponent<UbhBackground>();
            Material first = new Material((Shader)null);
            background.mater = new[] { first, new Material((Shader)null) };
            bg.SetActive(true);

            Text label = new GameObject("Label").AddComponent<Text>();
            label.fontSize = 20;
            label.gameObject.AddComponent<UbhAutoScaleText>();

            UIButtonLayout button = new GameObject("Button").AddComponent<UIButtonLayout>();
            EngineHost.StepSeconds(1f);

            Assert.Same(first, bg.GetComponent<MeshRenderer>().sharedMaterial);
            Assert.Equal(7.2f, bg.transform.localScale.x, 3);
            Assert.Equal(12.8f, bg.transform.localScale.y, 3);
            // The texture offset scrolls only in y at 0.1 per second, wrapped to [0,1), so after 1
            // s it is a little over 0.09.
            Vector2 offset = first.GetTextureOffset("_MainTex");
            Assert.Equal(0f, offset.x);
            Assert.Equal(Mathf.Repeat(Time.time * 0.1f, 1f), offset.y, 4);
            Assert.True(offset.y > 0.09f);
            // A font size of 20 becomes 36 at 1080x1920 and 40 after the switch to 1200x900.
            Assert.Equal(36, label.fontSize);
            Screen.SetResolution(1200, 900, false);
            EngineHost.Step();
            Assert.Equal(40, label.fontSize);

            // Hovering scales x and y to 1.08 and leaves z at 1; leaving the button restores it to
            // one.
            button.OnPointerEnter(new PointerEventData(null));
            Assert.Equal(new Vector3(1.08f, 1.08f, 1f), button.transform.localScale);
            button.OnPointerExit(new PointerEventData(null));
            Assert.Equal(Vector3.one, button.transform.localScale);
            Assert.Empty(EngineHost.Exceptions);
        }
        finally
        {
            Screen.SetResolution(1080, 1920, false);
            GameManager.levelScene = 1;
        }
    }

    [Fact]
    public void GradientColoursUiVerticesFromBottomToTop()
    {
        EngineHost.Reset();
        Gradient gradient = new GameObject("Title").AddComponent<Gradient>();
        VertexHelper vh = new VertexHelper();
        List<UIVertex> quad = new List<UIVertex>();
        // Six vertices at heights 10, 0, 5, 10, 0 and 0 form two triangles. After ModifyMesh, y=10
        // is white, y=0 is black and y=5 is halfway between, so the colour follows height between
        // the lowest and highest vertex.
        foreach (float y in new[] { 10f, 0f, 5f, 10f, 0f, 0f })
        {
            quad.Add(new UIVertex { position = new Vector3(0f, y, 0f), color = Color.red });
        }
        vh.AddUIVertexTriangleStream(quad);

        gradient.ModifyMesh(vh);

        List<UIVertex> result = new List<UIVertex>();
        vh.GetUIVertexStream(result);
        Assert.Equal(6, result.Count);
        Assert.Equal((Color32)Color.white, result[0].color);
        Assert.Equal((Color32)Color.black, result[1].color);
        Assert.Equal(Color32.Lerp(Color.black, Color.white, 0.5f), result[2].color);

        // While disabled, the modifier leaves the given colours as they are (red).
        gradient.enabled = false;
        vh.Clear();
        vh.AddUIVertexTriangleStream(quad);
        gradient.ModifyMesh(vh);
        vh.GetUIVertexStream(result);
        Assert.Equal((Color32)Color.red, result[0].color);
    }

    [Fact]
    public void CameraShakeReturnsToPlaceAndShieldsTheShip()
    {
        EngineHost.Reset();
        SoundManager.existed = false;
        Global.player = Data.Instance.LoadData();
        LevelScene.Register();
        LevelScene.Load(1);
        // Thirty frames let level 1 finish setting up, and NewGame is 1 by then.
        EngineHost.Step(30);
        Assert.Equal(1, PlayerPrefs.GetInt("NewGame"));
        Transform cam = Camera.main.transform;
        Vector3 rest = cam.position;

        // A shake and a ship hit happen together: at 0.25 s the camera is off its rest position
        // while the ship lives and play goes on; by 1.05 s the camera is back exactly at rest.
        cam.GetComponent<CameraFollow>().ShakeCamera();
        PopupJobsTests.HitShip();
        EngineHost.StepSeconds(0.25f);
        Assert.NotEqual(rest, cam.position);
        Assert.True(Player.Instance.gameObject.activeSelf);
        Assert.Equal(GameManager.State.Playing, GameManager.state);
        EngineHost.StepSeconds(0.8f);
        Assert.Equal(rest, cam.position);
        Assert.Empty(EngineHost.Exceptions);
        SoundManager.existed = false;
    }
}
