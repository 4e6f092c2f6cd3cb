/*
 * Maps each scene name to a builder method through Engine.RegisterScene, and Engine runs that
 * builder when the scene loads. The title and prologue builders call Make.CameraAndSound, make a
 * canvas and a manager component, then store the text, image and button objects they create in the
 * manager's fields. The Benchmark03 builder only adds the TMPro example component and sets its
 * spawn type, NPC count and font.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The scenes, one builder a scene name, making just the objects that the scripts read.
/// </summary>
public static partial class Scenes
{
    public static void Register()
    {
        // Engine keeps one builder per name, so registering a name again replaces its earlier
        // builder.
        Engine.RegisterScene("title", Title);
        Engine.RegisterScene("prologue", Prologue);
        Engine.RegisterScene("Benchmark03", Benchmark03);
        Engine.RegisterScene("main", MainHub);
        Engine.RegisterScene("game_mine", GameMine);
    }

    static void Title()
    {
        Make.CameraAndSound();
        GameObject canvas = Make.UI("Canvas");
        Make.Text("TextTitle", canvas, "鉱夫と鍛冶師");
        TitleManager title = Make.Obj("TitleManager").AddComponent<TitleManager>();
        title.TextPressButton = Make.Text("TextPressButton", canvas, "ボタンを押してスタート").gameObject;
        Image white = Make.Image("ImageWhite", canvas, false);
        // Alpha 0 leaves the white image fully transparent until something changes its colour.
        white.color = new Color(1, 1, 1, 0);
        title.ImageWhite = white.gameObject;
        Make.Button(canvas, title, "TitleButton");
    }

    static void Prologue()
    {
        Make.CameraAndSound();
        GameObject canvas = Make.UI("Canvas");
        PrologueManager prologue = Make.Obj("PrologueManager").AddComponent<PrologueManager>();
        Text story = Make.Text("textPrologue", canvas,
            "山のふもとの村に、鉱夫と鍛冶師の二人が住んでいた。\n鉱夫は壁を掘って鉱石を集め、鍛冶師はそれを合わせて武器を打つ。\n二人の工房の物語が、いま始まる。");
        story.transform.localPosition = new Vector3(0, -600, 0);
        prologue.textPrologue = story.gameObject;
        prologue.textNext = Make.Text("textNext", canvas, "タップして次へ", false).gameObject;
        prologue.tapArea = Make.Button(canvas, prologue, "ChangeScene", null, "tapArea", false).gameObject;
        prologue.skipButton = Make.Button(canvas, prologue, "ChangeScene", null, "skipButton").gameObject;
    }

    static void Benchmark03()
    {
        Make.CameraAndSound();
        TMPro.Examples.Benchmark03 bench = Make.Obj("Benchmark03").AddComponent<TMPro.Examples.Benchmark03>();
        bench.SpawnType = 0;
        bench.NumberOfNPC = 12;
        bench.TheFont = new Font { name = "placeholder font" };
    }
}
