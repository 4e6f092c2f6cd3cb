/*
 * Runs the main menu scene. The four top-level tabs are columns of PanelWindows, and the
 * ButtonMine/Smith/Pub/Config methods slide it horizontally and set the header text from
 * nowWindow. Inside the smith tab, SmithValue is slid vertically to show its sub-views. Tutorial
 * views open on first visit, gated by PlayerData.tutorialAnnounce flags that are saved as soon as
 * they are set. The attack upgrade spends materials listed in the expTable row indexed by the
 * current Attack, and SetExp draws the level gauge from cumulative TotalExp values.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class MainManager : MonoBehaviour {

/// <summary>
/// Index order matches the tab methods: 0 mine, 1 smith, 2 pub, 3 config.
/// </summary>
string[] nowWindow = { "採掘", "鍛冶", "酒場","設定" };		//現在の画面情報

	public GameObject PanelWindows;						//メインウィンドウ
	public GameObject TextNowPanel;						//現在のメインウィンドウ
	public GameObject StageWindow;						//ステージ選択ウィンドウ
	public GameObject SmithValue;						//活性化用変数
	public GameObject UIAtk;							//ATK値表示
	Text textAtk;										//ATK値
    public GameObject LevelText;                        //レベル表示テキスト

    public GameObject Cris;                             //ナビゲーター用キャラクター
    public GameObject RewardEffect;                     //報酬獲得演出
    public GameObject PanelCredit;                      //クレジット表示パネル
    public Items items;									//	アイテムデータベース
    public ExpTable expTable;                           //経験値テーブルデータベース
    public GameObject AtkUpMaterial;                    //強化素材
    public GameObject ButtonAtkUp;                      //強化ボタン
    public GameObject LvSlider;                         //レベルゲージ
    public GameObject NextExp;                          //次のレベルまでの経験値
    public GameObject BGMSlider;						//BGM調整用スライダー
    public GameObject SESlider;							//SE調整用スライダー
    public GameObject TutorialCanvas;					//豆知識ビュー

    void Awake()
    {
        // Only one touch is tracked, so two fingers cannot press two menu buttons at once.
        Input.multiTouchEnabled = false;
    }

    // Use this for initialization
    void Start () {

        // Shows the first tutorial view once; the flag is saved right away so it is not shown on
        // the next launch.
        if (!PlayerData.Instance.tutorialAnnounce[0])
        {
            ViewTutorial(1);
            PlayerData.Instance.tutorialAnnounce[0] = true;
            PlayerData.Instance.Save();
        }

        //---鉱山のBGMを鳴らす---
        SoundManager.Instance.PlayBGM(1);
        //報酬演出を雲に変更
        PlayerData.Instance.rewardEffectNum = 9;

        Cris.GetComponent<AnimationController>().SetAnimTrigger("Main");
        // ParaSet writes through this cached reference, so it has to be set before the ParaSet
        // call below.
        textAtk = UIAtk.GetComponent<Text>();

        // SetExp may call LevelUp, so it runs before ParaSet, which then redraws the level text.
        SetExp();
        ParaSet();
	}
	
    public void StageOk()
    {
        SoundManager.Instance.PlaySE(3);
        SceneManager.LoadScene("game_mine");
    }

    public void StageNg()
    {
        SoundManager.Instance.PlaySE(1);
        StageWindow.SetActive(false);
    }

    //採掘に変更
    public void ButtonMine()
    {
        SoundManager.Instance.PlayBGM(1);
        SoundManager.Instance.PlaySE(0);

        // Tab k sits at x = -1000 * k, so this shows tab 0. Every tab switch also resets
        // SmithValue to y 0, which leaves any smith sub-view and returns to the smith menu.
        PanelWindows.transform.localPosition = new Vector3(0, 0, 0);
        TextNowPanel.GetComponent<Text>().text = nowWindow[0];
        SmithValue.transform.localPosition = new Vector3(0, 0, 0);

    }
    //鍛冶に変更
    public void ButtonSmith()
    {
        // Same one-time tutorial pattern as in Start, using flag 1 and tutorial view 2.
        if (!PlayerData.Instance.tutorialAnnounce[1])
        {
            ViewTutorial(2);
            PlayerData.Instance.tutorialAnnounce[1] = true;
            PlayerData.Instance.Save();
        }

        SoundManager.Instance.PlayBGM(2);
        SoundManager.Instance.PlaySE(0);

        PanelWindows.transform.localPosition = new Vector3(-1000, 0, 0);
        TextNowPanel.GetComponent<Text>().text = nowWindow[1];
        SmithValue.transform.localPosition = new Vector3(0, 0, 0);
    }
    //酒場に変更
    public void ButtonPub()
    {
        if (!PlayerData.Instance.tutorialAnnounce[2])
        {
            ViewTutorial(3);
            PlayerData.Instance.tutorialAnnounce[2] = true;
            PlayerData.Instance.Save();
        }

        SoundManager.Instance.PlayBGM(1);
        SoundManager.Instance.PlaySE(0);

        PanelWindows.transform.localPosition = new Vector3(-2000, 0, 0);
        TextNowPanel.GetComponent<Text>().text = nowWindow[2];
        SmithValue.transform.localPosition = new Vector3(0, 0, 0);
    }
    //設定に変更
    public void ButtonConfig()
    {
        SoundManager.Instance.PlayBGM(1);
        SoundManager.Instance.PlaySE(0);

        PanelWindows.transform.localPosition = new Vector3(-3000, 0, 0);
        TextNowPanel.GetComponent<Text>().text = nowWindow[3];
        SmithValue.transform.localPosition = new Vector3(0, 0, 0);
    }

    //鍛冶の機能の中の加工に変更
    public void ButtonKakou()
    {
        SoundManager.Instance.PlaySE(0);

        // Smith sub-views sit at y 1000, 2000 and 3000; ButtonBackSmith returns to 0.
        SmithValue.transform.localPosition = new Vector3(0, 1000, 0);
    }
    //鍛冶の機能の中の強化に変更
    public void ButtonKyoka()
    {
        SoundManager.Instance.PlaySE(0);
        // Refreshes the material line and button state before the upgrade view slides in.
        SetKyokaMatel();
        SmithValue.transform.localPosition = new Vector3(0, 2000, 0);

    }
    //鍛冶の機能の中のずかんに変更
    public void ButtonZukan()
    {
        SoundManager.Instance.PlaySE(0);

        SmithValue.transform.localPosition = new Vector3(0, 3000, 0);
    }
    //鍛冶機能に戻る
    public void ButtonBackSmith()
    {
        SoundManager.Instance.PlaySE(1);
        SmithValue.transform.localPosition = new Vector3(0, 0, 0);
    }

    //武器の攻撃強化
    public void ButtonAttackUp()
    {
        SoundManager.Instance.PlaySE(12);

        // Looks up the row for the current Attack. For example, with Attack 5, row 5 needs Number
        // of item UseMatelNo. Holding 3 with Number 2 leaves 1 and raises Attack to 6. If too few
        // are held, only the sound plays.
        if (HavingItemData.Instance.ItemCount[expTable.sheets[0].list[PlayerData.Instance.Attack].UseMatelNo] >= expTable.sheets[0].list[PlayerData.Instance.Attack].Number)
        {
            HavingItemData.Instance.ItemCount[expTable.sheets[0].list[PlayerData.Instance.Attack].UseMatelNo] -= expTable.sheets[0].list[PlayerData.Instance.Attack].Number;
            PlayerData.Instance.Attack++;
            // Redraws the next row's requirement first, then saves both player and item data, then
            // updates the attack display.
            SetKyokaMatel();
            PlayerData.Instance.Save();
            HavingItemData.Instance.Save();
            ParaSet();
        }
    }

    //ダイアログ表示
    public void ButtonDialog(string s)
    {
        SoundManager.Instance.PlaySE(0);
        DialogManager.Instance.SetDialog(s);
    }

    //クレジット表示非表示
    public void ButtonCredit(bool b)
    {
        SoundManager.Instance.PlaySE(0);
        PanelCredit.SetActive(b);
    }

    //プロローグ再表示
    public void ButtonPrologue()
    {
        SoundManager.Instance.PlaySE(0);
        SceneManager.LoadScene("prologue");
    }

    //強化表示の変更
    private void SetKyokaMatel()
    {
        // Attack 30 is the cap; at the cap no expTable row is read, and the button is hidden.
        if(PlayerData.Instance.Attack >= 30)
        {
        //経験値が最大の場合テキストをMAXにしボタンを消す
            ButtonAtkUp.SetActive(false);
            AtkUpMaterial.GetComponent<Text>().text = "MAX!";
            AtkUpMaterial.GetComponent<Text>().color = new Color(1, 0, 0);
        }
        else
        {
        //アイテムを持っているかどうかによって色を変える
            if (HavingItemData.Instance.ItemCount[expTable.sheets[0].list[PlayerData.Instance.Attack].UseMatelNo] < expTable.sheets[0].list[PlayerData.Instance.Attack].Number)
            {
                AtkUpMaterial.GetComponent<Text>().color = new Color(1, 0, 0);
                ButtonAtkUp.GetComponent<Button>().interactable = false;
            }
            else
            {
                AtkUpMaterial.GetComponent<Text>().color = new Color(0, 0, 0);
            }

        // Shows the material name, the count held and the count needed, for example "Ore × 1 / 2".
        AtkUpMaterial.GetComponent<Text>().text = items.sheets[0].list[expTable.sheets[0].list[PlayerData.Instance.Attack].UseMatelNo].Name + "　×　" + HavingItemData.Instance.ItemCount[expTable.sheets[0].list[PlayerData.Instance.Attack].UseMatelNo].ToString() + " / " + expTable.sheets[0].list[PlayerData.Instance.Attack].Number.ToString();
        }
    }

    //レベルの詳細をセット
    private void SetExp()
    {
        // Level 30 is the cap, and TotalExp rows are cumulative totals.
        if (PlayerData.Instance.Level < 30)
        {
            //現在のレベルに必要な経験値をセット
            float exp = expTable.sheets[0].list[PlayerData.Instance.Level].TotalExp - expTable.sheets[0].list[PlayerData.Instance.Level - 1].TotalExp;
            //総経験値-1つ前の経験値/1レベルひらくのに必要な経験値
            LvSlider.GetComponent<Slider>().value = (PlayerData.Instance.Exp - expTable.sheets[0].list[PlayerData.Instance.Level - 1].TotalExp) / exp;
            // A full gauge resets to 0, applies LevelUp and recomputes the span for the new level;
            // one level is applied per call.
            if (LvSlider.GetComponent<Slider>().value >= 1)
            {
                LvSlider.GetComponent<Slider>().value = 0;
                PlayerData.Instance.LevelUp();
                exp = expTable.sheets[0].list[PlayerData.Instance.Level].TotalExp - expTable.sheets[0].list[PlayerData.Instance.Level - 1].TotalExp;
            }
            //次のレベルに必要な経験値をセット
            NextExp.GetComponent<Text>().text = (exp - (PlayerData.Instance.Exp - expTable.sheets[0].list[PlayerData.Instance.Level - 1].TotalExp)).ToString();
            LevelText.GetComponent<Text>().text = PlayerData.Instance.Level.ToString();
        }
        else
        {
            // At the cap, the remaining experience is replaced by "MAX" and the gauge is not
            // updated.
            NextExp.GetComponent<Text>().text = "MAX";
            LevelText.GetComponent<Text>().text = PlayerData.Instance.Level.ToString();
        }
    }

	//攻撃力の変更
    public void ParaSet()
    {
        // Redraws attack and level from PlayerData; it is called from Start and after each
        // upgrade.
        textAtk.text = PlayerData.Instance.Attack.ToString();
        LevelText.GetComponent<Text>().text = PlayerData.Instance.Level.ToString();
    }

    //BGM音量の変更
    public void SetVolumeBGM()
    {
        // Copies the slider's current value directly into the sound manager's BGM volume.
        SoundManager.Instance.volume.BGM = BGMSlider.GetComponent<Slider>().value;
    }

    //SE音量の変更
    public void SetVolumeSE()
    {
        // Copies the slider's current value directly into the sound manager's SE volume.
        SoundManager.Instance.volume.SE = SESlider.GetComponent<Slider>().value;
    }


    //---豆知識（チュートリアル）を表示---
    public void ViewTutorial(int num)
    {
        SoundManager.Instance.PlaySE(0);
        // Children 1 to 3 are the tutorial views; only the one at index num is shown, and child 0
        // is left as it is. A num outside 1 to 3 hides all three.
        TutorialCanvas.SetActive(true);

        //--選択されていないビュー達を非表示にする---
        for (int i = 1; i < 4; i++)
        {
            if (i != num)
            {
                TutorialCanvas.transform.GetChild(i).gameObject.SetActive(false);
            }
            else
            {
                TutorialCanvas.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
