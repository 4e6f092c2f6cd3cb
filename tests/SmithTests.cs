/*
 * Drives the smith screens of the main scene. Open marks fifteen items as found, with two of each
 * and all tips seen, then opens the forging view. Pick fills a material slot from the item list,
 * and Forge picks two, confirms and waits for the animation to end. Picking takes one item from
 * stock right away; picking again or cancelling gives it back, and finishing keeps it spent. The
 * preview matches a recipe by names first and then by types, and finishing adds the weapon's exp.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SmithTests : Play
{
    static int Count(int item) { return HavingItemData.Instance.ItemCount[item]; }

    /// <summary>Every item found, two of each, tips seen; the forging view open.</summary>
    static void Open()
    {
        for (int i = 0; i < 15; i++)
        {
            ZukanData.Instance.matelGet[i] = true;
            HavingItemData.Instance.ItemCount[i] = 2;
        }
        // All four tips are marked seen, so none of them blocks the clicks.
        PlayerData.Instance.tutorialAnnounce = new[] { true, true, true, true };
        Load("main");
        Click("ButtonSmith");
        Click("ButtonKakou");
    }

    static void Pick(int slot, int item)
    {
        Click("ButtonMatel" + slot);
        // The ItemPrefab index counts from 1, so item n is entry n + 1.
        Click("ItemPrefab", item + 1);
    }

    static void Forge(int first, int second)
    {
        Pick(1, first);
        Pick(2, second);
        Click("ButtonOk");
        Click("DecideOk");
        // 1.5 s covers the forging animation up to the reveal.
        Engine.Run(1.5f);
    }

    [Fact]
    public void MaterialSlotsTakeFromStockAndGiveBackOnRechoiceAndCancel()
    {
        Open();
        // Item 5 is zeroed after Load. The list drawn on opening shows its count in red and
        // disables its entry.
        HavingItemData.Instance.ItemCount[5] = 0;
        Click("ButtonMatel1");
        Engine.Run(0.5f);
        Assert.True(Find<RectTransform>("ImageMask").sizeDelta.y > Screen.height);
        GameObject empty = Engine.Find("ItemPrefab", 6);
        Assert.Equal(Color.red, empty.transform.GetChild(2).GetComponent<Text>().color);
        Assert.False(empty.GetComponent<Button>().interactable);
        // Picking closes the list and shrinks the mask, takes one of item 0, and shows item0 in
        // the slot.
        Click("ItemPrefab", 1);
        Assert.Null(Engine.Find("smithPanel"));
        Assert.Equal(0, Find<RectTransform>("ImageMask").sizeDelta.y);
        Assert.Equal(1, Count(0));
        Assert.Equal("item0", Find<Image>("ButtonMatel1").sprite.name);
        // Picking again for slot 1 gives back the stone and takes item 3 instead.
        Pick(1, 3);
        Assert.Equal(2, Count(0));
        Assert.Equal(1, Count(3));
        Pick(2, 4);
        // Cancel gives back both items and blanks the slots. With no materials chosen, OK is
        // disabled.
        Click("CanselAllMatel");
        Assert.Equal(2, Count(3));
        Assert.Equal(2, Count(4));
        Assert.Equal("brankFrame", Find<Image>("ButtonMatel2").sprite.name);
        Assert.False(Find<Button>("ButtonOk").interactable);
    }

    [Theory]
    [InlineData(1, 0, 0, "normalFrame")]   // both names
    [InlineData(3, 5, 1, "rareFrame")]     // a name and a type, 9 points against 6
    [InlineData(3, 1, 5, "rareFrame")]     // a name and a type with 5 points: too few, so types only
    [InlineData(2, 11, 4, "srareFrame")]   // types only, exact total 14
    [InlineData(2, 4, 3, "rareFrame")]     // types only, 10 points: the nearest below
    [InlineData(9, 0, -1, "hatenaFrame")]  // nothing matches
    [InlineData(14, 11, 4, "srareFrame", 20)] // types only, 18 points: row 3 at 20 is above, row 4 at 14 is the nearest below
    public void PreviewPicksTheRecipeByNamesThenTypes(int first, int second, int weapon, string frame, int firstGemRecipePoint = 8)
    {
        // The recipes are copied through JSON, so the change to row 3's Point stays on the copy
        // and the shared asset is untouched.
        Open();
        SmithManager smith = Engine.Find("Smith").GetComponent<SmithManager>();
        SmithItemData recipes = ScriptableObject.CreateInstance<SmithItemData>();
        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(smith.smithItem), recipes);
        recipes.sheets[0].list[3].Point = firstGemRecipePoint;
        smith.smithItem = recipes;
        Pick(1, first);
        Pick(2, second);
        // The frame shows the rank of the chosen recipe. With no match, the frame is hatena, there
        // is no result item, Cris speaks with the NoItem trigger, and OK is disabled.
        Assert.Equal(frame, Find<Image>("ResultFlame").sprite.name);
        Assert.Equal(weapon >= 0, Find<Button>("ButtonOk").interactable);
        if (weapon < 0)
        {
            Assert.Null(Engine.Find("ResultItem"));
            Assert.Equal("インスピレーションがわかないかも……", TextOf("TextCris"));
            Assert.Equal("NoItem", Find<Animator>("Cris").triggers.Last());
            return;
        }
        Assert.Equal("weapon" + weapon, Find<Image>("ResultItem").sprite.name);
        // A weapon that has not been made yet is drawn black, and Cris gets the New trigger.
        Assert.Equal(Color.black, Find<Image>("ResultItem").color);
        Assert.Equal("New", Find<Animator>("Cris").triggers.Last());
    }

    [Fact]
    public void ForgingMarksTheWeaponOwnedAndRevealsItAfterTheAnimation()
    {
        Open();
        Pick(1, 1);
        Pick(2, 0);
        Click("ButtonOk");
        // OK asks for confirmation first, and DecideNg closes that dialog.
        Assert.NotNull(Engine.Find("DialogCheckSmith"));
        Click("DecideNg");
        Assert.Null(Engine.Find("DialogCheckSmith"));
        Click("ButtonOk");
        Click("DecideOk");
        // Confirming saves the weapon as owned at once. Hiders cover the view until, 1.5 s later,
        // the name, sprite, particles, flash and buttons appear.
        Assert.True(JsonUtility.FromJson<HavingItemData>(File.ReadAllText(Path.Combine(saveDir, "HavingItemData"))).haveWeapon[0]);
        Assert.NotNull(Engine.Find("Hiders"));
        Assert.Null(Engine.Find("ImageKansei"));
        Engine.Run(1.5f);
        Assert.Equal("銅の剣 ができた！", TextOf("TextKansei"));
        Assert.Equal("weapon0", Find<Image>("ImageKansei").sprite.name);
        Assert.True(Find<ParticleSystem>("KanseiPerticle").isPlaying);
        Assert.NotNull(Engine.Find("ImageFlash"));
        Assert.NotNull(Engine.Find("ResultButtons"));
        Assert.Equal("Get", Find<Animator>("Cris").triggers.Last());
    }

    [Fact]
    public void ShareWritesTheScreenshotAndHandsItToTheShareSheet()
    {
        Open();
        Forge(1, 0);
        // After about a second, the share prints a line with the screenshot's path under saveDir
        // and notes that the file exists.
        Click("Share");
        Engine.Run(1.2f);
        string shared = Engine.Printed.Single(line => line.StartsWith("share: "));
        Assert.Contains(saveDir, shared);
        Assert.EndsWith("(image exists)", shared);
    }

    [Fact]
    public void FinishingResetsTheSlotsWithoutRefundAndAddsTheWeaponsExp()
    {
        Open();
        Forge(1, 0);
        // Finishing removes the cover and blanks the slots without a refund, so items 0 and 1 stay
        // at one each.
        Click("FinishSmith");
        Assert.Null(Engine.Find("Hiders"));
        Assert.Equal("brankFrame", Find<Image>("ButtonMatel1").sprite.name);
        Assert.Equal(1, Count(0));
        Assert.Equal(1, Count(1));
        // 30 exp is added at once. After 2 s, TextExp reads 70 and the slider 30.
        Assert.Equal(30, PlayerData.Instance.Exp);
        Engine.Run(2f);
        Assert.Equal("70", TextOf("TextExp"));
        Assert.Equal(30, Find<Slider>("ExpSlider").value);
        // Once made, the same pair shows the weapon in white.
        Pick(1, 1);
        Pick(2, 0);
        Assert.Equal(Color.white, Find<Image>("ResultItem").color);
    }

    [Fact]
    public void AtLevelThirtyFinishingGivesNoExp()
    {
        // At level 30, finishing adds no exp and shows no exp view.
        PlayerData.Instance.Level = 30;
        Open();
        Forge(1, 0);
        Click("FinishSmith");
        Engine.Run(2f);
        Assert.Equal(0, PlayerData.Instance.Exp);
        Assert.Null(Engine.Find("TextViewExp"));
    }

    [Fact]
    public void ExpCarriesOverTwoLevelsAndAnnouncesTheNewStage()
    {
        // This changes the shared sword data, and finally restores it so the other tests see the
        // old value.
        SmithItemData.Param sword = Make.Data<SmithItemData>().sheets[0].list[0];
        int exp = sword.Exp;
        sword.Exp = 350;
        try
        {
            Open();
            Forge(1, 0);
            Click("FinishSmith");
            Engine.Run(6f);
        }
        finally { sword.Exp = exp; }
        // 350 exp passes two levels: level 3, the cave announce, and TextExp reading 250.
        Assert.Equal(3, PlayerData.Instance.Level);
        Assert.Equal(350, PlayerData.Instance.Exp);
        Assert.Equal("3", TextOf("LevelText"));
        Assert.Equal("洞窟に行けるようになった！", TextOf("TextAnnounce"));
        Assert.Equal("250", TextOf("TextExp"));
    }

    [Fact]
    public void AccessoryPagesShowCostsAndUpgradeOnlyWhenBothAreMet()
    {
        Open();
        // The upgrade tab's accessory category hides the attack section.
        Click("ButtonKyoka");
        Click("CategoryChange:acce");
        Assert.Null(Engine.Find("AttackSubject"));
        Assert.Equal("時計", TextOf("AcceTexts[0]"));
        Assert.Equal("採掘時間が増える", TextOf("AcceTexts[1]"));
        Assert.Equal("石ころ 2 / 2", TextOf("AcceTexts[2]"));
        Assert.Equal("Lv1 2秒", TextOf("AcceTexts[5]"));
        // Paging back from the first accessory wraps to the last one, the loupe.
        Click("PageMove:-1");
        Assert.Equal("ルーペ", TextOf("AcceTexts[0]"));
        Assert.Equal("Lv1 0.5%", TextOf("AcceTexts[5]"));
        // The tab opens again on the page that the upgrade works on.
        Click("CategoryChange:power");
        Click("CategoryChange:acce");
        Assert.Equal("ルーペ", TextOf("AcceTexts[0]"));
        // Forward to the clock. Level 0 to 1 uses both stones and one of item 1, sets the effect
        // to 2 and saves.
        Click("PageMove:1");
        Click("ButtonAcceUp");
        Assert.Equal(1, PlayerData.Instance.AcceLevel[0]);
        Assert.Equal(2f, PlayerData.Instance.AcceEffect[0]);
        Assert.Equal(0, Count(0));
        Assert.Equal(1, Count(1));
        Assert.Contains("\"AcceLevel\":[1,0,0]", File.ReadAllText(Path.Combine(saveDir, "PlayerData")));
        // Level 2 wants three of item 3: short, so red and off.
        Assert.Equal(Color.red, Find<Text>("AcceTexts[2]").color);
        Assert.False(Find<Button>("ButtonAcceUp").interactable);

        // With the clock at level 5, switching tabs redraws it with the cap text and Max!, and the
        // button stays disabled.
        PlayerData.Instance.AcceLevel[0] = 5;
        Click("CategoryChange:power");
        Assert.Null(Engine.Find("AcceSubject"));
        Click("CategoryChange:acce");
        Assert.Equal("レベル上限です", TextOf("AcceTexts[2]"));
        Assert.Equal("Max!", TextOf("AcceTexts[5]"));
        Assert.False(Find<Button>("ButtonAcceUp").interactable);
        // The loupe at level 5 shows its value of 3% in AcceTexts[4].
        PlayerData.Instance.AcceLevel[2] = 5;
        Click("PageMove:-1");
        Assert.Equal("Lv5 3%", TextOf("AcceTexts[4]"));
        Assert.Equal("Max!", TextOf("AcceTexts[5]"));
    }
}
