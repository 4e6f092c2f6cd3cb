/*
 * Drives the title flow, sound playback, screen boxing, a text benchmark and save data through a
 * scripted engine, where Load, Click, Engine.Run and Engine.Frame advance scenes and time, and
 * Engine.Printed collects what the sound calls log. Each test sets the state it needs, such as
 * screen size or player flags, before loading a scene, then checks scene names, hierarchy objects
 * or files under saveDir.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : Play
{
    [Fact]
    public void SoundManagerPlaysLoopsOnceAndOneShotsAtTheSliderVolume()
    {
        Load("title");
        Assert.True(Printed("sound: bgm0 (loop)"));
        // Clearing the log means the next assertion sees only the output of the repeated
        // PlayBGM(0), which prints nothing while bgm0 is already looping.
        Engine.Printed.Clear();
        SoundManager.Instance.PlayBGM(0);
        Assert.Empty(Engine.Printed);
        SoundManager.Instance.PlaySE(SE_Type.SE_DECIDE);
        SoundManager.Instance.StopBGM();
        Assert.Equal(new[] { "sound: se0", "sound stopped: bgm0" }, Engine.Printed);
        SoundManager.Instance.volume.BGM = 0.5f;
        SoundManager.Instance.volume.SE = 0.25f;
        // A frame passes after the slider values change so that the replayed sounds log them as
        // their volumes.
        Engine.Frame();
        SoundManager.Instance.PlayBGM(0);
        SoundManager.Instance.PlaySE(4);
        Assert.True(Printed("sound: bgm0 (loop) at volume 0.5"));
        Assert.True(Printed("sound: se4 at volume 0.25"));
    }

    [Fact]
    public void FirstPlayFadesToThePrologueWhoseSkipLoadsMainWithOneSoundManager()
    {
        Load("title");
        Click("TitleButton");
        // After one second the title scene is still loaded but the white fade image is over half
        // opaque, and after the second one the prologue has loaded.
        Engine.Run(1f);
        Assert.Equal("title", Engine.SceneName);
        Assert.True(Find<UnityEngine.UI.Image>("ImageWhite").color.a > 0.5f);
        Engine.Run(1f);
        Assert.Equal("prologue", Engine.SceneName);
        Assert.Null(Engine.Find("tapArea"));
        // At 30.5 seconds into the prologue the next-page prompt and tap area appear, but
        // skipButton does not, so the scene is reloaded and given one frame before the skip is
        // clicked.
        Engine.Run(30.5f);
        Assert.Equal("タップして次へ", TextOf("textNext"));
        Assert.NotNull(Engine.Find("tapArea"));
        Assert.Null(Engine.Find("skipButton"));
        Engine.LoadSceneNow("prologue");
        Engine.Frame();
        Click("skipButton");
        Assert.Equal("main", Engine.SceneName);
        // Only one SoundManager exists in main, even though one was already present from the
        // title.
        Assert.Single(Engine.Hierarchy(), go => go.name == "SoundManager");
    }

    [Fact]
    public void LaterStartGoesFromTitleStraightToMain()
    {
        // Once the first tutorial announcement is marked as seen, the title button skips the fade
        // and the prologue.
        PlayerData.Instance.tutorialAnnounce[0] = true;
        Load("title");
        Click("TitleButton");
        Assert.Equal("main", Engine.SceneName);
    }

    /// <summary>
    /// For 1536x2048 the camera keeps full height and 0.75 of the width, with 0.125 on each side;
    /// for 1125x2436 it keeps full width and 0.8214 of the height, with y = 0.0893 above and below.
    /// </summary>
    [Theory]
    [InlineData(1536, 2048, 0.125f, 0f, 0.75f, 1f)]
    [InlineData(1125, 2436, 0f, 0.0893f, 1f, 0.8214f)]
    public void ScreenResizerBoxesOtherAspects(int width, int height, float x, float y, float w, float h)
    {
        Screen.width = width;
        Screen.height = height;
        Load("title");
        Rect rect = Camera.main.rect;
        Assert.Equal(x, rect.x, 3);
        Assert.Equal(y, rect.y, 3);
        Assert.Equal(w, rect.width, 3);
        Assert.Equal(h, rect.height, 3);
        Assert.Equal(667f, Camera.main.orthographicSize);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    public void Benchmark03SpawnsItsTextsOfEitherKind(int spawnType)
    {
        Engine.LoadSceneNow("Benchmark03");
        TMPro.Examples.Benchmark03 bench = Engine.Find("Benchmark03").GetComponent<TMPro.Examples.Benchmark03>();
        // SpawnType is set before the first frame so that the spawn uses the chosen kind, and each
        // spawned TMP_Text or TextMesh shows "@".
        bench.SpawnType = spawnType;
        Engine.Frame();
        Assert.Equal(bench.NumberOfNPC, Engine.Hierarchy().Count(go => (go.GetComponent<TMPro.TMP_Text>()?.text ?? go.GetComponent<TextMesh>()?.text) == "@"));
    }

    [Fact]
    public void SaveDataRoundTripsThroughItsFilesAndDeleteResetsOnlyTheObject()
    {
        PlayerData.Instance.Level = 7;
        PlayerData.Instance.SampleDict["Key1"] = 99;
        PlayerData.Instance.Save();
        PlayerData saved = JsonUtility.FromJson<PlayerData>(File.ReadAllText(Path.Combine(saveDir, "PlayerData")));
        Assert.Equal(7, saved.Level);
        Assert.Equal(99, saved.SampleDict["Key1"]);
        // In the saved file only the first stageAnnounce entry is true.
        Assert.Equal(new[] { true, false, false, false, false }, saved.stageAnnounce);
        PlayerData.Instance.Delete();
        // Delete resets the in-memory Level to 1 while the file still holds 7.
        Assert.Equal(1, PlayerData.Instance.Level);
        Assert.Contains("\"Level\":7", File.ReadAllText(Path.Combine(saveDir, "PlayerData")));

        HavingItemData.Instance.ItemCount[3] = 5;
        HavingItemData.Instance.haveWeapon[2] = true;
        HavingItemData.Instance.Save();
        HavingItemData items = JsonUtility.FromJson<HavingItemData>(File.ReadAllText(Path.Combine(saveDir, "HavingItemData")));
        Assert.Equal(5, items.ItemCount[3]);
        Assert.True(items.haveWeapon[2]);
        // Key2 is 150 in the saved file without being set here.
        Assert.Equal(150, items.SampleDict["Key2"]);
        HavingItemData.Instance.Delete();
        Assert.Equal(0, HavingItemData.Instance.ItemCount[3]);

        ZukanData.Instance.matelGet[4] = true;
        ZukanData.Instance.Save();
        Assert.True(JsonUtility.FromJson<ZukanData>(File.ReadAllText(Path.Combine(saveDir, "ZukanData"))).matelGet[4]);
        ZukanData.Instance.Delete();
        Assert.False(ZukanData.Instance.matelGet[4]);
    }
}
