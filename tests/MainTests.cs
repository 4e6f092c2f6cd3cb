/*
 * Drives the main hub scene through the Play base class. Each test seeds the PlayerData,
 * HavingItemData and ZukanData singletons, builds the scene with Load, then clicks named objects
 * and checks texts, sprites, local positions and the save files written to saveDir. Seeding has to
 * come before Load because the scene reads that state as it builds; the attack test sets Attack to
 * 30 and loads again to see the capped view. The tests cover panel slides and tips, level
 * catch-up, upgrades, volume sliders, stage unlocks and the item, rumor, accessory and zukan
 * dialogs.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit makes a new instance for each test, so the Play constructor gives every test a fresh
/// engine, an empty save folder and default save data.
/// </summary>
public class MainTests : Play
{
    /// <summary>
    /// Uses localPosition, so the panel offsets checked below, such as -1000 for the smith view,
    /// are relative to each panel's parent.
    /// </summary>
    static Vector3 Local(string name) { return Engine.Find(name).transform.localPosition; }

    [Fact]
    public void HubButtonsSlideThePanelsAndEachFirstVisitShowsItsTip()
    {
        Load("main");
        // The Cris animator gets its Main trigger as soon as the hub starts.
        Assert.Contains("Main", Find<Animator>("Cris").triggers);
        // With default save data no tip has been seen yet, so the hub's own tip is open and the
        // smith tip does not exist yet.
        Assert.NotNull(Engine.Find("TutorialMain"));
        Assert.Null(Engine.Find("TutorialSmith"));
        // Paging back from the first page wraps to the last: page 0 minus 1 shows page 2, and plus
        // 1 from there wraps forward to page 0.
        Click("PageMove:-1");
        Assert.Equal("TutorialMain2", Find<Image>("TutorialMain").sprite.name);
        Click("PageMove:1");
        Assert.Equal("TutorialMain0", Find<Image>("TutorialMain").sprite.name);
        Click("CloseTutorial");
        Assert.Null(Engine.Find("TutorialCanvas"));

        // Smith slides PanelWindows to x -1000; config later puts it at -3000.
        Click("ButtonSmith");
        Assert.Equal("鍛冶", TextOf("TextNowPanel"));
        Assert.Equal(-1000, Local("PanelWindows").x);
        Assert.NotNull(Engine.Find("TutorialSmith"));
        Click("CloseTutorial");
        // Kakou slides SmithValue up to y 1000 inside the smith panel, and BackSmith returns it to
        // 0.
        Click("ButtonKakou");
        Assert.Equal(1000, Local("SmithValue").y);
        Click("ButtonBackSmith");
        Assert.Equal(0, Local("SmithValue").y);
        Click("ButtonPub");
        Assert.Equal("酒場", TextOf("TextNowPanel"));
        Assert.NotNull(Engine.Find("TutorialPub"));
        Click("CloseTutorial");
        // A second visit opens no tip. Each tip shows once, recorded in the first three
        // tutorialAnnounce flags checked next.
        Click("ButtonSmith");
        Assert.Null(Engine.Find("TutorialCanvas"));
        // Only three flags are checked because flag 3 is set by the first mine round, as the mine
        // tests show.
        Assert.True(PlayerData.Instance.tutorialAnnounce.Take(3).All(seen => seen));

        Click("ButtonConfig");
        Assert.Equal(-3000, Local("PanelWindows").x);
        // The part after the colon is the argument given to the button: true opens the credit
        // panel and false closes it.
        Click("ButtonCredit:true");
        Assert.NotNull(Engine.Find("PanelCredit"));
        Click("ButtonCredit:false");
        Assert.Null(Engine.Find("PanelCredit"));
        Click("ButtonPrologue");
        Assert.Equal("prologue", Engine.SceneName);
    }

    [Fact]
    public void StatusCatchesUpOneLevelWhenExpHasPassedIt()
    {
        // Exp 150 already covers level 1, so loading raises the level to 2. NextExp reads 150, and
        // attack stays at its default of 1.
        PlayerData.Instance.Exp = 150;
        Load("main");
        Assert.Equal(2, PlayerData.Instance.Level);
        Assert.Equal("2", TextOf("LevelText"));
        Assert.Equal("150", TextOf("NextExp"));
        Assert.Equal("1", TextOf("UIAtk"));
    }

    [Fact]
    public void AttackUpgradeSpendsTheRowsMaterialAndStopsWhenShortOrAtThirty()
    {
        // Four stones, against the three that the first upgrade row asks for. The label reads held
        // / needed.
        HavingItemData.Instance.ItemCount[0] = 4;
        Load("main");
        Click("ButtonKyoka");
        Assert.Equal("石ころ　×　4 / 3", TextOf("AtkUpMaterial"));
        // One upgrade raises Attack from 1 to 2 and spends three stones, leaving one. It also
        // refreshes UIAtk and writes both PlayerData and HavingItemData to saveDir.
        Click("ButtonAtkUp");
        Assert.Equal(2, PlayerData.Instance.Attack);
        Assert.Equal(1, HavingItemData.Instance.ItemCount[0]);
        Assert.Equal("2", TextOf("UIAtk"));
        Assert.Contains("\"Attack\":2", File.ReadAllText(Path.Combine(saveDir, "PlayerData")));
        Assert.Equal(1, JsonUtility.FromJson<HavingItemData>(File.ReadAllText(Path.Combine(saveDir, "HavingItemData"))).ItemCount[0]);
        // Row 2 asks for 4: too few, so the text is red and the button is off.
        Assert.Equal(Color.red, Find<Text>("AtkUpMaterial").color);
        // Engine.Click returns this message for a disabled button, whereas the Click helper
        // asserts a null result.
        Assert.Equal("ButtonAtkUp is not interactable", Engine.Click("ButtonAtkUp"));
        // Calling the handler directly gets past the disabled button, yet stock and attack stay
        // the same, so ButtonAttackUp checks the cost itself.
        Engine.Find("MainManager").GetComponent<MainManager>().ButtonAttackUp();
        Assert.Equal(1, HavingItemData.Instance.ItemCount[0]);
        Assert.Equal(2, PlayerData.Instance.Attack);

        // 30 is the attack cap. After a reload the label reads MAX! and the upgrade button is
        // gone.
        PlayerData.Instance.Attack = 30;
        Load("main");
        Click("ButtonKyoka");
        Assert.Equal("MAX!", TextOf("AtkUpMaterial"));
        Assert.Null(Engine.Find("ButtonAtkUp"));
    }

    [Fact]
    public void SettingsSlidersSetTheSoundVolumes()
    {
        Load("main");
        Click("ButtonConfig");
        // A slide command sets the named slider to the given value. Null means it succeeded, which
        // is the same result the Click helper asserts.
        Assert.Null(Program.Run(new[] { "slide", "BGMSlider", "0.25" }));
        Assert.Null(Program.Run(new[] { "slide", "SESlider", "0.5" }));
        Assert.Equal(0.25f, SoundManager.Instance.volume.BGM);
        Assert.Equal(0.5f, SoundManager.Instance.volume.SE);
        // The mine button's click sound plays as se0 at the SE volume just set.
        Click("ButtonMine");
        Assert.True(Printed("sound: se0 at volume 0.5"));
    }

    [Fact]
    public void StagesUnlockByLevelAnnounceOnceAndPreviewTheirItems()
    {
        // Level 3 opens stage 1 but not stage 2. Setting matelGet[4] lets one line of the stage 1
        // preview show a name.
        PlayerData.Instance.Level = 3;
        ZukanData.Instance.matelGet[4] = true;
        Load("main");
        Assert.True(Find<Button>("StageButtons[1]").interactable);
        Assert.False(Find<Button>("StageButtons[2]").interactable);
        // The first load after an unlock shows the stage announce. After it is closed, a reload
        // shows no dialog, so having seen it is remembered.
        Assert.Equal("洞窟に行けるようになった！", TextOf("TextAnnounce"));
        Click("CloseAnnounse");
        Assert.Null(Engine.Find("AnnounceDialog"));
        Load("main");
        Assert.Null(Engine.Find("AnnounceDialog"));

        // Opening the stage window already sets GoingStageNo to 1, before OK is chosen.
        Click("StageButtons[1]");
        Assert.Equal("洞窟", TextOf("StageName"));
        Assert.Equal("back1", Find<Image>("ImageStage").sprite.name);
        // Each rank line shows the item's name only if its matelGet flag is set, and ???
        // otherwise.
        Assert.Equal("N: ???\nR: 水晶\nSR: ???\n", TextOf("TextItemList"));
        Assert.Equal("なし", TextOf("TextEquipAcce"));
        Assert.Equal(1, PlayerData.Instance.GoingStageNo);
        Click("StageNg");
        Assert.Null(Engine.Find("StageWindow"));
        // StageOk on stage 0 loads the mine scene.
        Click("StageButtons[0]");
        Click("StageOk");
        Assert.Equal("game_mine", Engine.SceneName);
    }

    [Theory]
    [InlineData(0, 2, "時計+2", "採掘時間が増える\n4秒", "normalFrame")]
    [InlineData(1, 3, "お守り+3", "コンボが2倍になることがある\n15%", "rareFrame")]
    [InlineData(2, 5, "ルーペ+5", "SRが出やすくなる\n3%", "srareFrame")]
    public void StagePreviewShowsTheEquippedAccessory(int kind, int level, string name, string effect, string frame)
    {
        // Each row gives a kind and level and checks four things: the label joins the name and
        // +level, the effect text shows that level's value, the frame goes normal, rare or srare,
        // and the sprite is acce plus the kind.
        PlayerData.Instance.EquipAcce = kind;
        PlayerData.Instance.AcceLevel[kind] = level;
        Load("main");
        Click("StageButtons[0]");
        Assert.Equal(name, TextOf("TextEquipAcce"));
        Assert.Equal(effect, TextOf("TextEffect"));
        Assert.Equal(frame, Find<Image>("ImageEquipFlame").sprite.name);
        Assert.Equal("acce" + kind, Find<Image>("ImageEquipAcce").sprite.name);
    }

    [Fact]
    public void ItemDialogListsOwnedItemsWhoseDetailsOpenAndTheMaskFollows()
    {
        // Two of item 1, marked as found, is the only stock. So the list has exactly one entry,
        // which the missing second ItemPrefab confirms.
        HavingItemData.Instance.ItemCount[1] = 2;
        ZukanData.Instance.matelGet[1] = true;
        Load("main");
        // The hub tip is still unseen with default data, so it is closed before the dialog button.
        Click("CloseTutorial");
        Click("ButtonDialog:item");
        // The mask grows for half a second until it is taller than the 1334-pixel screen that Play
        // sets.
        Engine.Run(0.5f);
        Assert.True(Find<RectTransform>("ImageMask").sizeDelta.y > Screen.height);
        GameObject entry = Engine.Find("ItemPrefab");
        Assert.Null(Engine.Find("ItemPrefab", 2));
        Assert.Equal("×2", entry.transform.GetChild(2).GetComponent<Text>().text);
        // The detail is added under DialogManager. Children 1, 3 and 5 hold rank and name, mining
        // place, and type.
        Click("ItemPrefab");
        Transform detail = Engine.Find("Detail").transform;
        Assert.Equal("DialogManager", detail.parent.name);
        Assert.Equal("R:銅鉱石", detail.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("採掘場所:草原", detail.GetChild(3).GetComponent<Text>().text);
        Assert.Equal("種別:金属", detail.GetChild(5).GetComponent<Text>().text);
        // The second DialogDestroy belongs to the detail. The first one then closes the list and
        // shrinks the mask back to 0.
        Click("DialogDestroy", 2);
        Assert.Null(Engine.Find("Detail"));
        Click("DialogDestroy");
        Assert.Null(Engine.Find("havingItem"));
        Assert.Equal(0, Find<RectTransform>("ImageMask").sizeDelta.y);
    }

    [Fact]
    public void RumorsShowOnlyWhenTheirConditionHolds()
    {
        // Level 5, every stage announce seen, stage 0 cleared and item 2 found meet the conditions
        // of exactly the four rumors listed, in that order.
        PlayerData.Instance.Level = 5;
        PlayerData.Instance.stageAnnounce = new[] { true, true, true, true, true };
        PlayerData.Instance.clearStage[0] = true;
        ZukanData.Instance.matelGet[2] = true;
        Load("main");
        Click("CloseTutorial");
        Click("ButtonDialog:rumor");
        // Titles come from child 0 of each rumor clone, in hierarchy order.
        string[] titles = Engine.Hierarchy().Where(go => go.name == "RumorPrafab(Clone)")
            .Select(go => go.transform.GetChild(0).GetComponent<Text>().text).ToArray();
        Assert.Equal(new[] { "鉱山のうわさ", "火山のうわさ", "洞窟のうわさ", "宝石のうわさ" }, titles);
        // Opening the second rumor fills the rumorMain view; its body text sits four levels down
        // under child 4.
        Click("RumorPrafab", 2);
        Transform view = Engine.Find("rumorMain").transform;
        Assert.Equal("火山のうわさ", view.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("火山には竜の鱗が眠っているそうだ。", view.GetChild(4).GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void AccessoryDialogEquipsTheChosenOneAndRefreshesThePreview()
    {
        // Only accessory 1 has a level above zero, so the dialog lists exactly one PrefabAcce,
        // showing +2 and its 10% effect.
        PlayerData.Instance.AcceLevel[1] = 2;
        Load("main");
        Click("CloseTutorial");
        Click("StageButtons[0]");
        Click("ButtonDialog:acce");
        Assert.Null(Engine.Find("PrefabAcce", 2));
        Transform entry = Engine.Find("PrefabAcce").transform;
        Assert.Equal("お守り+2", entry.GetChild(2).GetComponent<Text>().text);
        Assert.Equal("コンボが2倍になることがある\n10%", entry.GetChild(3).GetComponent<Text>().text);
        Engine.Run(0.5f);
        Assert.True(Find<RectTransform>("ImageMask").sizeDelta.y > Screen.height);
        // Choosing the entry closes the dialog, equips kind 1, saves it, refreshes the open stage
        // preview and removes EquipPanel.
        Click("PushAcceButton");
        Assert.Equal(0, Find<RectTransform>("ImageMask").sizeDelta.y);
        Assert.Equal(1, PlayerData.Instance.EquipAcce);
        Assert.Contains("\"EquipAcce\":1", File.ReadAllText(Path.Combine(saveDir, "PlayerData")));
        Assert.Equal("お守り+2", TextOf("TextEquipAcce"));
        Assert.Null(Engine.Find("EquipPanel"));
    }

    [Fact]
    public void ZukanShowsFoundEntriesAndHidesTheRest()
    {
        // One item found and weapon 3 owned. Found entries show their name and can be clicked; the
        // rest show ??? and are disabled.
        ZukanData.Instance.matelGet[0] = true;
        HavingItemData.Instance.haveWeapon[3] = true;
        Load("main");
        Click("CloseTutorial");
        Click("ButtonDialog:zukan");
        Click("ViewZukanItem");
        Assert.Equal("石ころ", Engine.Find("IconPrefab").transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("???", Engine.Find("IconPrefab", 2).transform.GetChild(1).GetComponent<Text>().text);
        Assert.False(Find<Button>("IconPrefab", 2).interactable);
        // The smith tab has seven entries, so there is no eighth. The fourth, weapon 3, shows its
        // name in the rare frame, and its detail lists its material.
        Click("ViewSmithItem");
        Assert.Null(Engine.Find("IconPrefab", 8));
        Assert.Equal("宝石の杖", Engine.Find("IconPrefab", 4).transform.GetChild(1).GetComponent<Text>().text);
        Assert.Equal("rareFrame", Engine.Find("IconPrefab", 4).GetComponentInChildren<Image>().sprite.name);
        Click("IconPrefab", 4);
        Assert.Equal("素材1:宝石", Engine.Find("Detail").transform.GetChild(3).GetComponent<Text>().text);
    }
}
