/*
 * Builds the mining round scene in code. A GameController holds GameManager and PrizeController,
 * and both share the Items data. The wall is a stack of sprite layers centred at (0, -213), with a
 * tappable face, hidden crack and break layers and a hidden grid of split pieces with physics
 * bodies. The weak-spot, shard, effect, prize and result-item prefabs are configured here, and the
 * Player, HUD and results window are placed with fixed coordinates. Shape makes positioned sprite
 * objects and Body adds a Rigidbody2D.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The mining round: the wall and its 7 × 4 grid of weak spots, the miner, prizes and results.</summary>
    static void GameMine()
    {
        Make.CameraAndSound();
        Items items = Make.Data<Items>();
        StageData stages = Make.Data<StageData>();

        // The controller root is tagged GameController.
        GameObject controller = Make.Obj("GameController", null, true, "GameController");
        GameManager game = controller.AddComponent<GameManager>();
        PrizeController prize = controller.AddComponent<PrizeController>();
        // GameManager and PrizeController receive the same Items instance.
        game.items = prize.items = items;
        game.stageData = stages;
        game.expTable = Make.Data<ExpTable>();
        game.acces = Make.Data<AcceData>();
        prize.drop = Make.Data<DropTable>();
        // The background image has no parent.
        game.BackGround = Make.Image("BackGround", null).gameObject;

        // ----- the wall: back layer, face (tap target), crack, break, split pieces -----
        GameObject wallRoot = Make.Obj("Wall");
        WallController wall = wallRoot.AddComponent<WallController>();
        game.Wall = wallRoot;
        // gm receives the controller GameObject, not the GameManager component.
        wall.gm = controller;
        wall.stageData = stages;
        // The crack sprites carry only names, crack0 up to the array's length minus one.
        for (int i = 0; i < wall.cracks.Length; i++) wall.cracks[i] = new Sprite { name = "crack" + i };
        wall.Wall = Shape("Wall", wallRoot, 0, -213);
        wall.objWall = game.ObjWall = Shape("ObjWall", wallRoot, 0, -213);
        // Only the wall face gets a collider, 360 by 240.
        wall.objWall.AddComponent<BoxCollider2D>().size = new Vector2(360, 240);
        // The crack layer starts hidden, showing crack0.
        wall.Crack = Shape("Crack", wallRoot, 0, -213, false);
        wall.Crack.GetComponent<SpriteRenderer>().sprite = wall.cracks[0];
        wall.Break = Shape("Break", wallRoot, 0, -213, false);
        // The split grid starts hidden.
        wall.WallDiv = Make.Obj("WallDiv", wallRoot, false);
        for (int i = 0; i < wall.divWalls.Length; i++)
        {
            // The grid has three columns. Column i % 3 gives x = -120, 0 or 120, and row i / 3
            // gives y = -133 minus 80 per row. For example, i = 4 lands at (0, -213), the wall's
            // centre. objWalldivs is indexed by the same i, so it must be at least as long as
            // divWalls.
            wall.divWalls[i] = Body(Shape("divWalls[" + i + "]", wall.WallDiv, -120 + 120 * (i % 3), -133 - 80 * (i / 3)));
            wall.objWalldivs[i] = Body(Shape("objWalldivs[" + i + "]", wall.WallDiv, -120 + 120 * (i % 3), -133 - 80 * (i / 3)));
        }
        wall.piece = Body(Engine.Prefab("piece"));
        // The piece prefab starts at the wall's centre and has a Rigidbody2D from Body.
        wall.piece.transform.position = new Vector3(0, -213, 0);
        wall.piece.AddComponent<SpriteRenderer>();
        wall.piece.AddComponent<PieceCtrl>();

        // ----- the weak spot, its shards and the hit effects -----
        game.Critical = Engine.Prefab("Critical");
        // The weak spot is tagged target and has a 40 by 40 collider.
        game.Critical.tag = "target";
        game.Critical.AddComponent<SpriteRenderer>();
        game.Critical.AddComponent<BoxCollider2D>().size = new Vector2(40, 40);
        // The Dissapier event calls DestroyThis with time 0.25.
        game.Critical.AddComponent<Animator>().AddEvent("Dissapier", "DestroyThis", 0.25f);
        BreakController critical = game.Critical.AddComponent<BreakController>();
        // Each weak spot's shard has a Rigidbody2D, a sprite and an InvisibleObj.
        critical.Piece = Body(Engine.Prefab("Piece"));
        critical.Piece.AddComponent<SpriteRenderer>();
        critical.Piece.AddComponent<InvisibleObj>();
        GameObject effect = Make.Obj("Effect");
        game.Effect = effect;
        EffectController effects = effect.AddComponent<EffectController>();
        effects.effector = Engine.Prefab("effector");
        effects.effector.AddComponent<SpriteRenderer>();
        effects.effector.AddComponent<EffectDeleter>();
        Animator effectAnim = effects.effector.AddComponent<Animator>();
        // Hit and BigHit call Delete at 0.3, and Finish at 1.
        foreach (string key in new[] { "Hit", "BigHit", "Finish" }) effectAnim.AddEvent(key, "Delete", key == "Finish" ? 1f : 0.3f);

        // ----- the miner and the prizes that fly to him -----
        game.Player = Make.Obj("Player", null, true, "Player");
        // The Player is a root object, so this local position is also its world position.
        game.Player.transform.localPosition = new Vector3(0, -480, 0);
        game.Player.AddComponent<BoxCollider2D>().size = new Vector2(100, 150);
        Animator playerAnim = game.Player.AddComponent<Animator>();
        // Rush1 and Rush2 call their reset handlers at 0.2.
        playerAnim.AddEvent("Rush1", "Rush1Reset", 0.2f);
        playerAnim.AddEvent("Rush2", "Rush2Reset", 0.2f);
        game.Player.AddComponent<PlayerController>();
        // The rank order fixes prize.prizes: index 0 is N, 1 is R and 2 is SR. Each prefab is also
        // tagged with its rank.
        string[] ranks = { "N", "R", "SR" };
        for (int i = 0; i < ranks.Length; i++)
        {
            GameObject gem = Body(Engine.Prefab("prize" + ranks[i]));
            gem.tag = ranks[i];
            gem.transform.position = new Vector3(0, -213, 0);
            // Each prize starts at the wall's centre with a circle collider of radius 15 and a
            // Rigidbody2D.
            gem.AddComponent<CircleCollider2D>().radius = 15;
            gem.AddComponent<GemController>();
            prize.prizes[i] = gem;
        }

        // ----- the heads-up display -----
        GameObject hud = Make.UI("Canvas");
        hud.transform.localPosition = new Vector3(0, 300, 0);
        // The counters Text_N, Text_R and Text_SR start at "0" and are not stored in any field;
        // each carries a tag equal to its name.
        foreach (string rank in ranks) Make.Text("Text_" + rank, hud, "0").gameObject.tag = "Text_" + rank;
        // Both HUD sliders start at 1.
        game.TSlider = Make.Slider("TSlider", hud, 1).gameObject;
        game.HSlider = Make.Slider("HSlider", hud, 1).gameObject;
        game.AcceEffect = Make.Text("AcceEffect", hud, "", false).gameObject;
        game.RewardEffect = Make.Text("RewardEffect", hud, "", false).gameObject;
        game.TextGame = Make.UI("TextGame", hud);
        game.TextGame.AddComponent<TextMeshProUGUI>();
        GameObject combo = Make.Obj("TMPCombo", hud);
        // The combo text starts fully transparent.
        combo.AddComponent<TextMeshPro>().alpha = 0;
        combo.AddComponent<ComboEffecter>();
        game.TMPCombo = combo;
        game.PanelCutIn = Make.Image("PanelCutIn", hud, false).gameObject;
        game.Fukidashi = Make.Text("Fukidashi", hud, "うおおおお！", false).gameObject;
        game.ImageFlash = Make.Image("ImageFlash", hud, false).gameObject;
        game.ClearParticle = Make.Obj("ClearParticle", hud);
        game.ClearParticle.AddComponent<ParticleSystem>();
        game.Tutorial = Make.UI("Tutorial", hud, false);
        Make.Text("TextTutorial", game.Tutorial, "影を叩くと大ダメージ！壁を叩くと1秒減る。");
        Make.Button(game.Tutorial, game, "CloseTutorial");

        // ----- the results -----
        game.ClearWindow = Make.UI("ClearWindow", null, false);
        game.ResultTitle = Make.Text("ResultTitle", game.ClearWindow).gameObject;
        game.ExpParts = Make.UI("ExpParts", game.ClearWindow, false);
        game.TextExp = Make.Text("TextExp", game.ExpParts).gameObject;
        game.TextNextExp = Make.Text("TextNextExp", game.ExpParts).gameObject;
        game.TextFirstClear = Make.Text("TextFirstClear", game.ExpParts, "初回クリアボーナス！", false).gameObject;
        game.TextLvUp = Make.Text("TextLvUp", game.ExpParts, "レベルアップ！", false).gameObject;
        game.ExpSlider = Make.Slider("ExpSlider", game.ExpParts, 0).gameObject;
        // The skip, continue, next, retry and return buttons start hidden and are named after
        // their fields.
        game.skipButton = Make.Button(game.ExpParts, game, "SkipTween", null, "skipButton", false).gameObject;
        game.continueLvUp = Make.Button(game.ExpParts, game, "ContinueLvUp", null, "continueLvUp", false).gameObject;
        game.nextButton = Make.Button(game.ExpParts, game, "NextResult", null, "nextButton", false).gameObject;
        game.ResultContent = Make.UI("ResultContent", game.ClearWindow);
        game.ButtonRetry = Make.Button(game.ClearWindow, game, "Retry", null, "ButtonRetry", false).gameObject;
        game.ButtonReturn = Make.Button(game.ClearWindow, game, "Return", null, "ButtonReturn", false).gameObject;
        game.ItemPrefab = Engine.Prefab("ItemPrefab");
        game.ItemPrefab.tag = "Item";
        // The result item prefab is tagged Item and placed at (-144, 100) with a 60 by 60
        // collider.
        game.ItemPrefab.transform.position = new Vector3(-144, 100, 0);
        game.ItemPrefab.AddComponent<Image>();
        game.ItemPrefab.AddComponent<BoxCollider2D>().size = new Vector2(60, 60);
        // This gives the item prefab an ItemDetail with a fresh detail popup; no button is wired
        // to it here.
        Detail(game.ItemPrefab, items, stages, DetailPrefab());
        // This DialogManager object has only its name and tag, with no component.
        Make.Obj("DialogManager", null, true, "DialogManager");
    }

    /// <summary>
    /// Make.Obj parents the object first, so the position given here is set in world space.
    /// </summary>
    static GameObject Shape(string name, GameObject parent, float x, float y, bool active = true)
    {
        GameObject go = Make.Obj(name, parent, active);
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    static GameObject Body(GameObject go)
    {
        go.AddComponent<Rigidbody2D>();
        return go;
    }
}
