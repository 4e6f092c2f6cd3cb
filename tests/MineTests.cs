/*
 * Drives the mine scene through Play. Begin marks the first-round tip as seen, loads game_mine and
 * runs past the countdown; tests then tap the wall or a shadow and advance the clock with
 * Engine.Run or one Engine.Frame. Hits lower the HSlider hardness and wall hits also take time off
 * TSlider. Cracks and a broken wall throw prizes, which PrizeController.memory counts. A round
 * ends either in a clear, with exp and item results, or in a game over. Sounds are checked through
 * the lines the engine prints.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MineTests : Play
{
    /// <summary>
    /// These properties look the object up again on every read, so they follow the current scene
    /// after a reload or retry.
    /// </summary>
    static GameObject Controller { get { return Engine.Find("GameController"); } }
    static float Time { get { return Find<Slider>("TSlider").value; } }
    static float Hardness { get { return Find<Slider>("HSlider").value; } }
    static TextMeshPro Combo { get { return Find<TextMeshPro>("TMPCombo"); } }

    /// <summary>A later round: no tip, the countdown runs and play starts.</summary>
    static void Begin()
    {
        // Flag 3 is the mine tip; with it set, no tip holds back the countdown.
        PlayerData.Instance.tutorialAnnounce[3] = true;
        Load("game_mine");
        // The countdown is four one-second steps, Ready through Go, as the first test shows; 4.05
        // s puts play just after it.
        Engine.Run(4.05f);
    }

    /// <summary>Taps the wall beside the grid, where no shadow can be.</summary>
    static void TapWall(int times)
    {
        // (170, -100) lies right of the outermost shadow column at x 142 and above the top row at
        // y -121.6, so every tap here hits the plain wall.
        for (int i = 0; i < times; i++) Engine.Tap(170, -100);
    }

    static GameObject NextShadow()
    {
        // Advances one frame per try, at most 200 times, so a shadow that never shows up fails the
        // test instead of hanging it.
        for (int i = 0; i < 200; i++, Engine.Frame())
        {
            GameObject shadow = Engine.Find("Critical");
            if (shadow != null) return shadow;
        }
        throw new Xunit.Sdk.XunitException("no shadow appeared");
    }

    /// <summary>Breaks the wall with time to spare, waits out the bonus rush and the clear.</summary>
    static void ClearRound()
    {
        // At default attack 1, twelve wall taps break the stage 0 wall with time to spare, so the
        // rush starts. The 13 s run covers the rush and the clear.
        Begin();
        TapWall(12);
        Engine.Run(13f);
    }

    [Fact]
    public void FirstRoundSetsTimeWallAndMusicShowsTheTipThenCountsDown()
    {
        // Stage 1 with the clock accessory at level 2 and effect 4. The effect label reads Time
        // +4, the max time is 36 and the hardness is 40.
        PlayerData.Instance.Level = 5;
        PlayerData.Instance.GoingStageNo = 1;
        PlayerData.Instance.EquipAcce = 0;
        PlayerData.Instance.AcceLevel[0] = 2;
        PlayerData.Instance.AcceEffect[0] = 4;
        Load("game_mine");
        Assert.Equal("back1", Find<Image>("BackGround").sprite.name);
        Assert.Equal(36f, Find<Slider>("TSlider").maxValue);
        Assert.Equal(40f, Hardness);
        Assert.Equal("Time +4", TextOf("AcceEffect"));
        Assert.True(Printed("sound: bgm3 (loop)"));
        Assert.NotNull(Engine.Find("Tutorial"));
        // Flag 3 is saved as soon as the tip appears, before the tip is closed.
        Assert.Contains("\"tutorialAnnounce\":[false,false,false,true]", File.ReadAllText(Path.Combine(saveDir, "PlayerData")));
        // While the tip is open the timer stays at its max.
        Engine.Run(2f);
        Assert.Equal(36f, Time);
        Click("CloseTutorial");
        // The countdown text is read once when the tip closes and then once a second.
        List<string> shown = new List<string> { Find<TextMeshProUGUI>("TextGame").text };
        for (int i = 0; i < 3; i++)
        {
            Engine.Run(1f);
            shown.Add(Find<TextMeshProUGUI>("TextGame").text);
        }
        Assert.Equal(new[] { "Ready.", "Ready..", "Ready...", "Go!" }, shown);
        Engine.Run(1f);
        // One second after Go the text is removed, and a second later the timer has started to
        // fall.
        Assert.Null(Engine.Find("TextGame"));
        Engine.Run(1f);
        Assert.True(Time < 35.1f);
    }

    [Fact]
    public void ShadowsPopOnTheGridNeverTwiceInTheSameCell()
    {
        Begin();
        HashSet<GameObject> seen = new HashSet<GameObject>();
        List<Vector3> cells = new List<Vector3>();
        // Over 600 frames, six or seven different shadows pop up. The HashSet records each one
        // once, even though it stays alive for several frames.
        for (int frame = 0; frame < 600; frame++)
        {
            GameObject shadow = Engine.Find("Critical");
            if (shadow != null && seen.Add(shadow)) cells.Add(shadow.transform.position);
            Engine.Frame();
        }
        Assert.InRange(cells.Count, 6, 7);
        // The grid is seven columns by four rows, and every shadow lands exactly on one of these
        // points.
        float[] xs = { -142f, -95f, -48f, 0f, 48f, 95f, 142f }, ys = { -121.6f, -196.2f, -240.8f, -305.4f };
        Assert.All(cells, c => Assert.True(xs.Contains(c.x) && ys.Contains(c.y)));
        // A shadow never lands in the same cell as the one before it; cells further apart may
        // repeat.
        for (int i = 1; i < cells.Count; i++) Assert.NotEqual(cells[i - 1], cells[i]);
    }

    [Fact]
    public void ShadowHitsDoubleAndBuildTheComboWallHitsCostASecond()
    {
        Begin();
        Vector3 spot = NextShadow().transform.position;
        // Clearing the log first means the sound checks below only see this hit.
        Engine.Printed.Clear();
        // A shadow hit doubles attack 1: hardness goes from 12 to 10, se5 plays, the combo starts
        // at 1 in 350-size text, the shadow is removed and three pieces fly off.
        Engine.Tap(spot.x, spot.y);
        Assert.True(Printed("sound: se5"));
        Assert.Equal(10f, Hardness);
        Assert.Equal("1 Combo!", Combo.text);
        Assert.Equal(350f, Combo.fontSize);
        Engine.Frame();
        Assert.Null(Engine.Find("Critical"));
        Assert.Equal(3, Engine.Hierarchy().Count(go => go.name == "Piece(Clone)"));
        float before = Time;
        // A wall hit costs one hardness and one second of time and plays se6. The combo count
        // stays the same.
        TapWall(1);
        Engine.Frame();
        Assert.True(Printed("sound: se6"));
        Assert.Equal(9f, Hardness);
        Assert.InRange(Time, before - 1.1f, before - 1f);
        Assert.Equal("1 Combo!", Combo.text);
        // The combo fades in two seconds; the next hit after that starts a new chain.
        Engine.Run(2.1f);
        Assert.Equal(0f, Combo.alpha);
        Assert.Equal(300f, Combo.fontSize);
        spot = NextShadow().transform.position;
        Engine.Tap(spot.x, spot.y);
        Assert.Equal("1 Combo!", Combo.text);
    }

    [Fact]
    public void CracksThrowDebrisAndPrizesThatFlyToThePlayerAndCount()
    {
        Begin();
        // Three taps take hardness from 12 to 9, the first crack mark: one se15 and a Crack
        // sprite.
        TapWall(3);
        Assert.NotNull(Engine.Find("Crack"));
        Assert.Single(Engine.Printed, line => line == "sound: se15");
        // Five more taps bring it to 4, passing two more marks: the sprite is crack2 and se15 has
        // played three times in all.
        TapWall(5);
        Assert.Equal("crack2", Find<SpriteRenderer>("Crack").sprite.name);
        Assert.Equal(3, Engine.Printed.Count(line => line == "sound: se15"));
        // After two seconds, the N, R and SR counters add up to memory and se13 has played.
        Engine.Run(2f);
        PrizeController prize = Controller.GetComponent<PrizeController>();
        Assert.True(prize.memory > 0);
        int counted = new[] { "Text_N", "Text_R", "Text_SR" }.Sum(name => int.Parse(TextOf(name)));
        Assert.Equal(prize.memory, counted);
        Assert.True(Printed("sound: se13"));
    }

    [Fact]
    public void OneHeavyHitPassesSeveralMarksInOrder()
    {
        Begin();
        WallController wall = Engine.Find("Wall").GetComponent<WallController>();
        Engine.Printed.Clear();
        // Jumping from 12 to 7 in one call still passes both marks in between. Each plays se15 and
        // together they throw six pieces.
        wall.SetHardness(7);
        Assert.Equal(2, Engine.Printed.Count(line => line == "sound: se15"));
        Assert.Equal("crack1", Find<SpriteRenderer>("Crack").sprite.name);
        Engine.Frame();
        Assert.Equal(6, Engine.Hierarchy().Count(go => go.name == "piece(Clone)"));
        wall.SetHardness(1);
        Assert.Equal("crack2", Find<SpriteRenderer>("Crack").sprite.name);
        // Reaching 0 adds no new crack sprite after crack2.
        wall.SetHardness(0);
        Assert.Equal("crack2", Find<SpriteRenderer>("Crack").sprite.name);
    }

    [Theory]
    [InlineData(1, 10, "Double Combo +5%")]
    [InlineData(2, 5, "SR Get +0.5%")]
    public void EquippedAccessoryShowsItsLabel(int kind, int value, string label)
    {
        // Kind 1 with value 10 reads +5%, and kind 2 with value 5 reads +0.5%.
        PlayerData.Instance.EquipAcce = kind;
        PlayerData.Instance.AcceLevel[kind] = 1;
        PlayerData.Instance.AcceEffect[kind] = value;
        Load("game_mine");
        Assert.Equal(label, TextOf("AcceEffect"));
    }

    [Theory]
    [InlineData(0, "Time ×2", 60f, 10f)]
    [InlineData(1, "Power ×1.5", 30f, 9f)]
    [InlineData(2, "SR Get +3%", 30f, 10f)]
    public void RewardEffectsChangeTheRound(int reward, string label, float time, float hardnessAfterOneHit)
    {
        // Reward 0 doubles the time from 30 to 60. Reward 1 multiplies attack 2 by 1.5, so one tap
        // takes 3 off hardness 12. Reward 2 changes neither and only shows its SR label.
        PlayerData.Instance.rewardEffectNum = reward;
        PlayerData.Instance.Attack = 2;
        Begin();
        Assert.Equal(label, TextOf("RewardEffect"));
        Assert.Equal(time, Find<Slider>("TSlider").maxValue);
        TapWall(1);
        Assert.Equal(hardnessAfterOneHit, Hardness);
    }

    [Theory]
    [InlineData(0f, true)]
    [InlineData(9f, false)]
    public void BrokenWallStartsTheBonusRushOnlyWithTenSecondsLeft(float idle, bool rush)
    {
        // With no idle time, twelve one-second taps leave about 18 s and the rush cut-in starts.
        // Idling 9 s first leaves about 9 s, which is under ten, so the wall only breaks.
        Begin();
        Engine.Run(idle);
        TapWall(12);
        Assert.Equal(rush, Engine.Find("TextGame") != null && Find<TextMeshProUGUI>("TextGame").text == "Miner's High!!");
        Assert.Equal(rush, Engine.Find("PanelCutIn") != null);
        // In both cases ObjWall is then replaced by WallDiv. 4.5 s later the clear text shows, the
        // particles play and bgm3 stops.
        Engine.Run(rush ? 9f : 1f);
        Assert.Null(Engine.Find("ObjWall"));
        Assert.NotNull(Engine.Find("WallDiv"));
        Engine.Run(4.5f);
        Assert.Equal("Clear!!", Find<TextMeshProUGUI>("TextGame").text);
        Assert.True(Find<ParticleSystem>("ClearParticle").isPlaying);
        Assert.True(Printed("sound stopped: bgm3"));
    }

    [Fact]
    public void RushTapsAlternateAnimationsAndClimbTheComboTiers()
    {
        Begin();
        // 2.7 s after the break, the rush takes taps at (0, -213).
        TapWall(12);
        Engine.Run(2.7f);
        Animator miner = Find<Animator>("Player");
        // Rush taps switch between Rush1 and Rush2, and 0.3 s without a tap clears both.
        Engine.Tap(0, -213);
        Assert.True(miner.GetBool("Rush1"));
        Engine.Tap(0, -213);
        Assert.True(miner.GetBool("Rush2"));
        Engine.Run(0.3f);
        Assert.False(miner.GetBool("Rush1") || miner.GetBool("Rush2"));
        // Combo tiers by count: 9 is still white at 350, 20 turns green at 400, and 50 turns red
        // at 450 at full alpha.
        for (int i = 0; i < 7; i++) Engine.Tap(0, -213);
        Assert.Equal(Color.white, Combo.color);
        Assert.Equal(350f, Combo.fontSize);
        for (int i = 0; i < 11; i++) Engine.Tap(0, -213);
        Assert.Equal("20 Combo!", Combo.text);
        Assert.Equal(Color.green, Combo.color);
        Assert.Equal(400f, Combo.fontSize);
        for (int i = 0; i < 30; i++) Engine.Tap(0, -213);
        Assert.Equal(Color.red, Combo.color);
        Assert.Equal(450f, Combo.fontSize);
        Assert.Equal(1f, Combo.alpha);
        // The chain still running at the clear counts: 250 combo makes 10 + 25 prize rolls, so more than 10 drop.
        for (int i = 0; i < 200; i++) Engine.Tap(0, -213);
        PrizeController prize = Controller.GetComponent<PrizeController>();
        int before = prize.memory;
        Engine.Run(3f);
        Assert.True(prize.memory - before > 10);
    }

    [Fact]
    public void TimeOutIsGameOverWithThePrizesGotSoFar()
    {
        // Three taps leave the wall standing, and 29 more seconds run the clock out.
        Begin();
        TapWall(3);
        Engine.Run(29f);
        Assert.Equal("Game Over...", Find<TextMeshProUGUI>("TextGame").text);
        // Game over shows only the prizes: no exp parts, Exp still 0, a retry button, and one
        // ItemPrefab for each prize in memory.
        Engine.Run(3f);
        Assert.Equal("取得物", TextOf("ResultTitle"));
        Assert.Null(Engine.Find("ExpParts"));
        Assert.NotNull(Engine.Find("ButtonRetry"));
        Assert.Equal(0, PlayerData.Instance.Exp);
        Assert.Equal(Controller.GetComponent<PrizeController>().memory, Engine.Hierarchy().Count(go => go.name == "ItemPrefab(Clone)"));
    }

    [Fact]
    public void ResultsAddFirstClearExpLevelUpAndRevealTheItems()
    {
        // First clear of stage 0: the result opens on exp with the first-clear mark shown and
        // clearStage[0] set.
        ClearRound();
        Assert.Equal("経験値", TextOf("ResultTitle"));
        Assert.NotNull(Engine.Find("TextFirstClear"));
        Assert.True(PlayerData.Instance.clearStage[0]);
        // Skipping shows 50 and levels up to 2 with Exp 100; continuing brings Exp to 150, which
        // TextNextExp shows.
        Click("skipButton");
        Assert.Equal("50", TextOf("TextExp"));
        Assert.Equal(2, PlayerData.Instance.Level);
        Assert.Equal(100, PlayerData.Instance.Exp);
        Click("continueLvUp");
        Engine.Run(2f);
        Assert.Equal(150, PlayerData.Instance.Exp);
        Assert.Equal("150", TextOf("TextNextExp"));
        // Items first show mine sprites and then turn into item sprites, one every 0.05 s after a
        // 1 s start; the extra 0.2 s is margin.
        Click("nextButton");
        PrizeController prize = Controller.GetComponent<PrizeController>();
        int first = prize.gotItem[0];
        Assert.Equal("mine" + first, Find<Image>("ItemPrefab").sprite.name);
        Engine.Run(1f + 0.05f * prize.memory + 0.2f);
        Assert.Equal("item" + first, Find<Image>("ItemPrefab").sprite.name);
        // Revealing an item marks it found and adds one to stock for each time it was rolled. Both
        // ZukanData and PlayerData are then saved.
        Assert.True(ZukanData.Instance.matelGet[first]);
        Assert.Equal(prize.gotItem.Take(prize.memory).Count(n => n == first), HavingItemData.Instance.ItemCount[first]);
        Assert.True(JsonUtility.FromJson<ZukanData>(File.ReadAllText(Path.Combine(saveDir, "ZukanData"))).matelGet[first]);
        Assert.Contains("\"Exp\":150", File.ReadAllText(Path.Combine(saveDir, "PlayerData")));

        Vector3 spot = Engine.Find("ItemPrefab").transform.position;
        // Tapping a revealed item opens the same detail under DialogManager as the hub's item list
        // does, ending with the item's name.
        Engine.Tap(spot.x, spot.y);
        Transform detail = Engine.Find("Detail").transform;
        Assert.Equal("DialogManager", detail.parent.name);
        Assert.EndsWith(Make.Data<Items>().sheets[0].list[first].Name, detail.GetChild(1).GetComponent<Text>().text);
        // The retry shows the stage's time at once; its 50 exp exactly fill level 2 and pay nothing more.
        PlayerData.Instance.Exp = 250;
        Click("ButtonRetry");
        Assert.Equal("game_mine", Engine.SceneName);
        Assert.Equal(30.5f, Time);
        // The second clear shows no first-clear mark. The level reaches 3, Exp ends at 300 and
        // nextButton appears.
        ClearRound();
        Assert.Null(Engine.Find("TextFirstClear"));
        Click("skipButton");
        Assert.Equal(3, PlayerData.Instance.Level);
        Click("continueLvUp");
        Engine.Run(2f);
        Assert.Equal(300, PlayerData.Instance.Exp);
        Assert.NotNull(Engine.Find("nextButton"));
    }

    [Fact]
    public void AtLevelThirtyTheResultShowsMaxAndReturnsToTheHub()
    {
        // At level 30 the level-up shows MAX! and Exp stays at 0, and the result still leads back
        // to main.
        PlayerData.Instance.Level = 30;
        ClearRound();
        Assert.Equal("MAX!", TextOf("TextLvUp"));
        Engine.Run(2f);
        Assert.Equal(0, PlayerData.Instance.Exp);
        Click("nextButton");
        Engine.Run(2f);
        Click("ButtonReturn");
        Assert.Equal("main", Engine.SceneName);
    }

    [Theory]
    [InlineData("A", 0, true)]
    [InlineData("C", 0, false)]
    [InlineData("C", 960, true)]
    [InlineData("A", 960, false)]
    [InlineData("B", 960, false)]
    public void PrizeRanksFollowTheBandsThatTheSrBonusMoves(string onlyRank, int srBonus, bool drops)
    {
        // The loupe with bonus 960 is used with reward 2; with no bonus, reward 9 is used, which
        // is none of the three rewards tested above.
        PlayerData.Instance.EquipAcce = 2;
        PlayerData.Instance.AcceEffect[2] = srBonus;
        PlayerData.Instance.rewardEffectNum = srBonus > 0 ? 2 : 9;
        Load("game_mine");
        PrizeController prize = Controller.GetComponent<PrizeController>();
        // A one-row table makes every roll that one rank. With no bonus only rank A drops; with
        // bonus 960 only C does, so the bonus moves the bands.
        DropTable table = ScriptableObject.CreateInstance<DropTable>();
        table.sheets.Add(new DropTable.Sheet { list = { new DropTable.Param { DropRank = onlyRank, ItemNo = 2 } } });
        prize.drop = table;
        // Twenty rolls; any drop adds to memory and spawns one prizeSR clone.
        prize.PopPrize(20);
        Assert.Equal(drops, prize.memory > 0);
        if (drops) Assert.Equal(prize.memory, Engine.Hierarchy().Count(go => go.name == "prizeSR(Clone)"));
    }
}
