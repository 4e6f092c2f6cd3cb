/*
 * Builds the hub scene entirely in code. It first loads the shared data assets and puts a
 * MainManager and a StageSelectManager on one root. It then lays the mining, smithing, pub and
 * settings panels under PanelWindows at x offsets 0, 1000, 2000 and 3000, and wires each button to
 * a handler by name through Make.Button. The dialogs hang off a separate DialogManager root: one
 * ScaleChanger mask opens them and calls CloseMask as each closes. SmithParts and TutorialCanvas
 * run last because they look up objects already built here, such as kakou, kyoka, Cris, the mask
 * and kyoka's child order.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The hub: mining, smithing, pub and settings panels, stage select, dialogs and tips.</summary>
    static void MainHub()
    {
        // This creates the MainCamera-tagged camera and the SoundManager before anything else in
        // the scene.
        Make.CameraAndSound();
        // Make.Data caches one instance per type, so this Items object is the same one that
        // ItemList and the other Make.Data<Items>() calls receive later.
        Items items = Make.Data<Items>();
        StageData stages = Make.Data<StageData>();
        AcceData acces = Make.Data<AcceData>();

        // The root is tagged MainManager and carries both managers, so both share one GameObject's
        // lifetime and active state.
        GameObject root = Make.Obj("MainManager", null, true, "MainManager");
        MainManager main = root.AddComponent<MainManager>();
        StageSelectManager select = root.AddComponent<StageSelectManager>();
        main.items = items;
        main.expTable = Make.Data<ExpTable>();
        select.items = items;
        select.stages = stages;
        select.acces = acces;

        // ----- status and navigation -----
        main.TextNowPanel = Make.Text("TextNowPanel", root, "採掘").gameObject;
        main.LevelText = Make.Text("LevelText", root).gameObject;
        // The level slider starts at 0 and gets no change listener.
        main.LvSlider = Make.Slider("LvSlider", root, 0).gameObject;
        main.NextExp = Make.Text("NextExp", root).gameObject;
        main.UIAtk = Make.Text("UIAtk", root).gameObject;
        main.Cris = Make.Obj("Cris", root);
        main.Cris.AddComponent<Animator>();
        main.Cris.AddComponent<AnimationController>();
        // The reward text starts inactive and empty.
        main.RewardEffect = Make.Text("RewardEffect", root, "", false).gameObject;
        // With no argument and no explicit name, Make.Button names each object after its handler,
        // so these are found as ButtonMine, ButtonSmith and so on.
        Make.Button(root, main, "ButtonMine");
        Make.Button(root, main, "ButtonSmith");
        Make.Button(root, main, "ButtonPub");
        Make.Button(root, main, "ButtonConfig");
        main.PanelWindows = Make.UI("PanelWindows", root);

        // ----- mining panel: stage select -----
        // The panels sit 1000 apart; MainManager slides PanelWindows to show one.
        GameObject mine = Make.UI("PanelMine", main.PanelWindows);
        // The loop count comes from StageButtons; select.stage and the first sheet's list must be
        // at least that long, or the indexing inside throws.
        for (int i = 0; i < select.StageButtons.Length; i++)
        {
            // The button is named explicitly "StageButtons[i]". It first calls PushStage(i) and
            // then, through the next line, GetItemList(i); for i = 2 both receive 2, in that
            // order.
            Button stage = Make.Button(mine, select, "PushStage", i, "StageButtons[" + i + "]");
            stage.onClick.AddPersistentListener(select, "GetItemList", i);
            // Every stage button is created disabled; nothing in this method enables one.
            stage.interactable = false;
            select.StageButtons[i] = stage.gameObject;
            // The sprite carries only a name, copied from the Backgound field of entry i on the
            // first sheet of the stage data.
            select.stage[i] = new Sprite { name = stages.sheets[0].list[i].Backgound };
        }
        // One inactive StageWindow object is assigned to both managers, so they see the same
        // window.
        main.StageWindow = select.StageWindow = Make.UI("StageWindow", root, false);
        select.StageName = Make.Text("StageName", main.StageWindow).gameObject;
        select.ImageStage = Make.Image("ImageStage", main.StageWindow).gameObject;
        select.TextItemList = Make.Text("TextItemList", main.StageWindow).gameObject;
        select.TextEquipAcce = Make.Text("TextEquipAcce", main.StageWindow).gameObject;
        select.ImageEquipAcce = Make.Image("ImageEquipAcce", main.StageWindow).gameObject;
        select.ImageEquipFlame = Make.Image("ImageEquipFlame", main.StageWindow).gameObject;
        select.TextEffect = Make.Text("TextEffect", main.StageWindow).gameObject;
        Make.Button(main.StageWindow, main, "StageOk");
        Make.Button(main.StageWindow, main, "StageNg");
        // The announce dialog starts hidden, with its own text, image and close button.
        select.AnnounceDialog = Make.UI("AnnounceDialog", root, false);
        Make.Text("TextAnnounce", select.AnnounceDialog);
        Make.Image("ImageAnnounce", select.AnnounceDialog);
        // Listeners bind by method name, so this string must match the StageSelectManager method
        // exactly as it is spelled.
        Make.Button(select.AnnounceDialog, select, "CloseAnnounse");

        // ----- smithing panel: sub-views stacked in SmithValue -----
        GameObject smithPanel = Make.UI("PanelSmith", main.PanelWindows);
        // PanelSmith sits one step (1000) right of PanelMine, which stays at the origin.
        smithPanel.transform.localPosition = new Vector3(1000, 0, 0);
        main.SmithValue = Make.UI("SmithValue", smithPanel);
        Make.Button(main.SmithValue, main, "ButtonKakou");
        Make.Button(main.SmithValue, main, "ButtonKyoka");
        Make.Button(main.SmithValue, main, "ButtonZukan");
        // The sub-views sit below the menu, 1000 apart; MainManager raises SmithValue to show one.
        GameObject kakou = SubView("SmithKakou", main, 1);
        // With n = 2 the accessory view sits at y = -2000. Its first child is the ButtonBackSmith
        // button that SubView adds.
        GameObject kyoka = SubView("SmithKyoka", main, 2);
        // AttackSubject becomes kyoka's child 1, after the back button. SmithParts reads it back
        // with GetChild(1), so adding a child to kyoka before this line would break that lookup.
        GameObject attack = Make.UI("AttackSubject", kyoka);
        main.AtkUpMaterial = Make.Text("AtkUpMaterial", attack).gameObject;
        // The explicit name ButtonAtkUp replaces the default handler-based name ButtonAttackUp.
        main.ButtonAtkUp = Make.Button(attack, main, "ButtonAttackUp", null, "ButtonAtkUp").gameObject;

        // ----- pub and settings -----
        GameObject pub = Make.UI("PanelPub", main.PanelWindows);
        // Pub and settings continue the 1000 spacing, at 2000 and 3000.
        pub.transform.localPosition = new Vector3(2000, 0, 0);
        GameObject config = Make.UI("PanelConfig", main.PanelWindows);
        config.transform.localPosition = new Vector3(3000, 0, 0);
        // Both volume sliders start at 1 and report changes to MainManager's SetVolumeBGM and
        // SetVolumeSE.
        main.BGMSlider = Make.Slider("BGMSlider", config, 1, main, "SetVolumeBGM").gameObject;
        main.SESlider = Make.Slider("SESlider", config, 1, main, "SetVolumeSE").gameObject;
        // The argument is lower-cased into the name, so this button is "ButtonCredit:true" and the
        // one inside the credit panel is "ButtonCredit:false".
        Make.Button(config, main, "ButtonCredit", true);
        Make.Button(config, main, "ButtonPrologue");
        // The credit panel is a hidden child of the settings panel.
        main.PanelCredit = Make.UI("PanelCredit", config, false);
        Make.Text("TextCredit", main.PanelCredit, "制作：鉱夫と鍛冶師の工房");
        Make.Button(main.PanelCredit, main, "ButtonCredit", false);

        // ----- dialogs -----
        GameObject dialogRoot = Make.Obj("DialogManager", null, true, "DialogManager");
        DialogManager dialogs = dialogRoot.AddComponent<DialogManager>();
        dialogs.ImageMask = Make.UI("ImageMask", dialogRoot);
        // The mask is given a size of 750 by 0.
        dialogs.ImageMask.GetComponent<RectTransform>().sizeDelta = new Vector2(750, 0);
        // One ScaleChanger on the mask serves every dialog below: the open buttons call SetOpen on
        // it and the close buttons call CloseMask.
        ScaleChanger mask = dialogs.ImageMask.AddComponent<ScaleChanger>();
        // A single detail popup is built once and shared by every owned-item entry and every zukan
        // icon.
        GameObject detail = DetailPrefab();
        dialogs.detail = detail;
        // The out parameter returns each dialog's Content child, and the list variable is reused
        // for every dialog.
        dialogs.havingItem = ListDialog("havingItem", mask, out GameObject list);
        // Passing false makes entries in the owned-items list open the detail popup.
        ItemList(list, ItemEntry(items, stages, detail, mask, false));
        dialogs.smithPanel = ListDialog("smithPanel", mask, out list);
        // Passing true makes entries in the smith list fill a material slot and close the mask.
        ItemList(list, ItemEntry(items, stages, detail, mask, true));
        dialogs.RumorPanel = ListDialog("RumorPanel", mask, out list);
        // The rumor list logic lives on the dialog's Content object, not on the dialog root.
        RumorManager rumors = list.AddComponent<RumorManager>();
        rumors.rumor = Make.Data<RumorData>();
        rumors.RumorPrafab = RumorEntry(rumors.rumor, mask);
        dialogs.EquipPanel = ListDialog("EquipPanel", mask, out list);
        EquipManager equip = list.AddComponent<EquipManager>();
        equip.acces = acces;
        // The accessory entry gets frame, icon, name, effect and a PushAcceButton child, in that
        // order.
        equip.PrefabAcce = Engine.Prefab("PrefabAcce");
        Make.Image("frame", equip.PrefabAcce);
        Make.Image("icon", equip.PrefabAcce);
        Make.Text("name", equip.PrefabAcce);
        Make.Text("effect", equip.PrefabAcce);
        // PushAcceButton closes the dialog itself, so the mask closes with it.
        Make.UI("PushAcceButton", equip.PrefabAcce).AddComponent<Button>().onClick.AddPersistentListener(mask, "CloseMask");
        dialogs.ZukanPanel = ListDialog("ZukanPanel", mask, out list);
        ZukanManager zukan = list.AddComponent<ZukanManager>();
        zukan.items = items;
        zukan.weapons = Make.Data<SmithItemData>();
        zukan.IconPrefab = Engine.Prefab("IconPrefab");
        // The icon's button calls ViewDetail on the ItemDetail that Detail attaches to the same
        // icon prefab.
        zukan.IconPrefab.AddComponent<Button>().onClick.AddPersistentListener(Detail(zukan.IconPrefab, items, stages, detail), "ViewDetail");
        Make.Image("frame", zukan.IconPrefab);
        Make.Text("name", zukan.IconPrefab);
        Make.Image("icon", zukan.IconPrefab);
        // These two switch buttons sit on the dialog itself, beside Content, and are named
        // ViewZukanItem and ViewSmithItem.
        Make.Button(dialogs.ZukanPanel, zukan, "ViewZukanItem");
        Make.Button(dialogs.ZukanPanel, zukan, "ViewSmithItem");
        // These become "ButtonDialog:item" and "ButtonDialog:acce" on the mining panel. Each calls
        // MainManager's ButtonDialog(name) and then opens the mask.
        foreach (string name in new[] { "item", "acce" }) DialogButton(mine, main, mask, name);
        DialogButton(pub, main, mask, "rumor");
        // The zukan view is created only here, as SubView n = 3 at y = -3000 with a back button,
        // and its dialog button goes inside it.
        DialogButton(SubView("SmithZukan", main, 3), main, mask, "zukan");

        // SmithParts needs kakou and kyoka already built, and it fetches the ScaleChanger that was
        // added to ImageMask above.
        SmithParts(main, dialogs, kakou, kyoka, items, acces);
        TutorialCanvas(main);
    }

    /// <summary>
    /// Puts a smith sub-view under SmithValue at y = -1000 × n; for example, n = 3 gives y = -3000.
    /// Every view except n = 1 gets a ButtonBackSmith as its first child.
    /// </summary>
    static GameObject SubView(string name, MainManager main, int n)
    {
        GameObject view = Make.UI(name, main.SmithValue);
        view.transform.localPosition = new Vector3(0, -1000 * n, 0);
        if (n > 1) Make.Button(view, main, "ButtonBackSmith");
        return view;
    }

    /// <summary>
    /// The button is named "ButtonDialog:" plus the lower-cased name. It calls MainManager first
    /// and the mask's SetOpen second.
    /// </summary>
    static void DialogButton(GameObject parent, MainManager main, ScaleChanger mask, string name)
    {
        Make.Button(parent, main, "ButtonDialog", name).onClick.AddPersistentListener(mask, "SetOpen");
    }

    /// <summary>A dialog prefab: a DialogDestroyer root, its content first, and a close button.</summary>
    static GameObject ListDialog(string name, ScaleChanger mask, out GameObject content)
    {
        GameObject dialog = Engine.Prefab(name);
        DialogDestroyer destroyer = dialog.AddComponent<DialogDestroyer>();
        content = Make.UI("Content", dialog);
        // The close button runs the DialogDestroyer first and then closes the shared mask.
        Make.Button(dialog, destroyer, "DialogDestroy").onClick.AddPersistentListener(mask, "CloseMask");
        return dialog;
    }

    static void ItemList(GameObject content, GameObject entry)
    {
        // The list's Items come from the Make.Data cache, so they are the same instance the hub
        // uses.
        GetHavingItem list = content.AddComponent<GetHavingItem>();
        list.items = Make.Data<Items>();
        list.ItemPrefab = entry;
    }

    /// <summary>An owned-item entry: icon, name, count; it opens the details, or fills a smith slot.</summary>
    static GameObject ItemEntry(Items items, StageData stages, GameObject detail, ScaleChanger mask, bool forSmith)
    {
        // Every entry gets an ItemDetail, including smith entries, which call SelectMatel instead
        // of ViewDetail.
        GameObject entry = Engine.Prefab("ItemPrefab");
        ItemDetail view = Detail(entry, items, stages, detail);
        Button button = entry.AddComponent<Button>();
        if (forSmith)
        {
            // SelectMatel closes the dialog itself, so the mask closes with it.
            button.onClick.AddPersistentListener(entry.AddComponent<MatelButton>(), "SelectMatel");
            button.onClick.AddPersistentListener(mask, "CloseMask");
        }
        else button.onClick.AddPersistentListener(view, "ViewDetail");
        // The icon, name and num children come after the Button component, so they are the entry's
        // only children.
        Make.Image("icon", entry);
        Make.Text("name", entry);
        Make.Text("num", entry);
        return entry;
    }

    /// <summary>
    /// Attaches an ItemDetail to entry and fills it with the shared items, stage data and detail
    /// popup, plus the cached SmithItemData. The caller wires its ViewDetail where it needs it.
    /// </summary>
    static ItemDetail Detail(GameObject entry, Items items, StageData stages, GameObject detail)
    {
        ItemDetail view = entry.AddComponent<ItemDetail>();
        view.items = items;
        view.weapons = Make.Data<SmithItemData>();
        view.stage = stages;
        view.Detail = detail;
        return view;
    }

    /// <summary>The details popup: close button, name, icon, place, flavor, kind.</summary>
    static GameObject DetailPrefab()
    {
        GameObject detail = Engine.Prefab("Detail");
        DialogDestroyer destroyer = detail.AddComponent<DialogDestroyer>();
        // The popup's close button keeps the default name DialogDestroy and calls the popup's own
        // DialogDestroyer.
        Make.Button(detail, destroyer, "DialogDestroy");
        Make.Text("name", detail);
        Make.Image("icon", detail);
        Make.Text("place", detail);
        Make.Text("flavor", detail);
        Make.Text("kind", detail);
        return detail;
    }

    /// <summary>A rumor entry (title, name) that opens its view: close, title, name, body, frame, scroll.</summary>
    static GameObject RumorEntry(RumorData data, ScaleChanger mask)
    {
        GameObject entry = Engine.Prefab("RumorPrafab");
        RumorDetail rumor = entry.AddComponent<RumorDetail>();
        rumor.rumor = data;
        entry.AddComponent<Button>().onClick.AddPersistentListener(rumor, "ViewRumor");
        Make.Text("title", entry);
        Make.Text("name", entry);
        // The full rumor view is a separate prefab held by each entry's RumorDetail, with its own
        // DialogDestroyer close button.
        rumor.rumorMain = Engine.Prefab("rumorMain");
        Make.Button(rumor.rumorMain, rumor.rumorMain.AddComponent<DialogDestroyer>(), "DialogDestroy");
        Make.Text("title", rumor.rumorMain);
        Make.Text("name", rumor.rumorMain);
        Make.Text("main", rumor.rumorMain);
        Make.Image("frame", rumor.rumorMain);
        // The innermost call runs first, so the chain is Scroll View, then Viewport inside it,
        // then Content inside that.
        Make.UI("Content", Make.UI("Viewport", Make.UI("Scroll View", rumor.rumorMain)));
        return entry;
    }

    /// <summary>The tips: a canvas of its own whose children 1..3 are the hub, smith and pub views.</summary>
    static void TutorialCanvas(MainManager main)
    {
        // The tips canvas has no parent and starts inactive.
        main.TutorialCanvas = Make.UI("TutorialCanvas", null, false);
        // TutorialBack is created first so that it takes child 0.
        Make.Image("TutorialBack", main.TutorialCanvas);
        string[] views = { "TutorialMain", "TutorialSmith", "TutorialPub" };
        foreach (string name in views)
        {
            GameObject view = Make.Image(name, main.TutorialCanvas).gameObject;
            TutorialManager tips = view.AddComponent<TutorialManager>();
            // Each view gets three page sprites named after it, for example TutorialSmith0,
            // TutorialSmith1 and TutorialSmith2.
            Sprite[] pictures = { new Sprite { name = name + "0" }, new Sprite { name = name + "1" }, new Sprite { name = name + "2" } };
            // The private pictures field is set by reflection; if TutorialManager had no such
            // field, GetField would return null and SetValue would throw.
            typeof(TutorialManager).GetField("pictures", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(tips, pictures);
            // The view opens on page 0.
            view.GetComponent<Image>().sprite = pictures[0];
            // These become "PageMove:1" and "PageMove:-1", then a CloseTutorial button.
            Make.Button(view, tips, "PageMove", 1);
            Make.Button(view, tips, "PageMove", -1);
            Make.Button(view, tips, "CloseTutorial");
        }
    }

    /// <summary>SmithManager (tag Smith) and its objects: the forging view, the accessory page and the result overlay.</summary>
    static void SmithParts(MainManager main, DialogManager dialogs, GameObject kakou, GameObject kyoka, Items items, AcceData acces)
    {
        // SmithManager lives on its own root tagged Smith.
        SmithManager smith = Make.Obj("Smith", null, true, "Smith").AddComponent<SmithManager>();
        // This is the mask whose ScaleChanger MainHub added earlier; without that step
        // GetComponent would return null.
        ScaleChanger mask = dialogs.ImageMask.GetComponent<ScaleChanger>();
        smith.items = items;
        smith.smithItem = Make.Data<SmithItemData>();
        // It reuses the ExpTable already set on MainManager and the same Cris object.
        smith.expTable = main.expTable;
        smith.acces = acces;
        smith.Cris = main.Cris;

        // ----- forging -----
        smith.ButtonMatel1 = Make.Button(kakou, main, "ButtonDialog", "smith1", "ButtonMatel1").gameObject;
        smith.ButtonMatel2 = Make.Button(kakou, main, "ButtonDialog", "smith2", "ButtonMatel2").gameObject;
        foreach (GameObject slot in new[] { smith.ButtonMatel1, smith.ButtonMatel2 })
        {
            slot.AddComponent<Image>();
            // SetOpen is added after ButtonDialog, so the mask opens after MainManager has handled
            // the click.
            slot.GetComponent<Button>().onClick.AddPersistentListener(mask, "SetOpen");
        }
        Make.Button(kakou, smith, "CanselAllMatel");
        smith.ResultFlame = Make.Image("ResultFlame", kakou).gameObject;
        smith.ResultItem = Make.Image("ResultItem", kakou, false).gameObject;
        smith.Fukidashi = Make.UI("Fukidashi", kakou);
        smith.TextCris = Make.Text("TextCris", smith.Fukidashi, "どんなのを作ろうかな？").gameObject;
        smith.ButtonOk = Make.Button(kakou, smith, "CheckDecide", null, "ButtonOk").gameObject;
        // The forge confirm button starts disabled, and its check dialog starts hidden.
        smith.ButtonOk.GetComponent<Button>().interactable = false;
        smith.DialogCheckSmith = Make.UI("DialogCheckSmith", kakou, false);
        Make.Text("TextCheck", smith.DialogCheckSmith, "これを作る？");
        Make.Button(smith.DialogCheckSmith, smith, "DecideOk");
        Make.Button(smith.DialogCheckSmith, smith, "DecideNg");
        // The back button calls MainManager, not SmithManager, to leave the forging view.
        smith.ButtonBack = Make.Button(kakou, main, "ButtonBackSmith", null, "ButtonBack").gameObject;
        smith.TextExp = Make.Text("TextExp", kakou).gameObject;
        smith.TextViewExp = Make.Text("TextViewExp", kakou, "", false).gameObject;
        smith.ExpSlider = Make.Slider("ExpSlider", kakou, 0).gameObject;

        // ----- the finished weapon, over everything -----
        dialogs.Hiders = Make.UI("Hiders", dialogs.gameObject, false);
        dialogs.animPanel = Make.UI("animPanel", dialogs.gameObject, false);
        smith.ImageKansei = Make.Image("ImageKansei", dialogs.Hiders, false).gameObject;
        smith.MessageWindow = Make.UI("MessageWindow", dialogs.Hiders, false);
        smith.TextKansei = Make.Text("TextKansei", smith.MessageWindow).gameObject;
        smith.ResultButtons = Make.UI("ResultButtons", dialogs.Hiders, false);
        Make.Button(smith.ResultButtons, smith, "FinishSmith");
        GameObject share = Make.UI("Share", smith.ResultButtons);
        // The Share button calls Share on a SocialManager on the same object.
        share.AddComponent<Button>().onClick.AddPersistentListener(share.AddComponent<SocialManager>(), "Share");
        smith.KanseiPerticle = Make.Obj("KanseiPerticle", dialogs.Hiders);
        smith.KanseiPerticle.AddComponent<ParticleSystem>();
        smith.ImageFlash = Make.Image("ImageFlash", dialogs.Hiders, false).gameObject;

        // ----- accessories -----
        Make.Button(kyoka, smith, "CategoryChange", "power");
        Make.Button(kyoka, smith, "CategoryChange", "acce").onClick.AddPersistentListener(smith, "PageMove", 0);
        // At this point kyoka's children are the back button, AttackSubject and the two category
        // buttons, so index 1 is AttackSubject.
        smith.AttackSubject = kyoka.transform.GetChild(1).gameObject;
        smith.AcceSubject = Make.UI("AcceSubject", kyoka, false);
        // The number of accessory images and texts follows SmithManager's array lengths.
        for (int i = 0; i < smith.AcceImages.Length; i++)
            smith.AcceImages[i] = Make.Image("AcceImages[" + i + "]", smith.AcceSubject).gameObject;
        for (int i = 0; i < smith.AcceTexts.Length; i++)
            smith.AcceTexts[i] = Make.Text("AcceTexts[" + i + "]", smith.AcceSubject).gameObject;
        smith.ButtonAcceUp = Make.Button(smith.AcceSubject, smith, "AcceLvUp", null, "ButtonAcceUp").gameObject;
        Make.Button(smith.AcceSubject, smith, "PageMove", 1);
        Make.Button(smith.AcceSubject, smith, "PageMove", -1);
    }
}
