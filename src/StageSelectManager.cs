/*
 * Drives the stage select screen. It unlocks stage buttons by player level, announces each newly
 * reached stage once, and fills the departure preview with the stage name, image and equipped
 * accessory. Stage rows come from stages.sheets[0].list and are indexed 0 to 4, matching
 * StageButtons and the stage sprites.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StageSelectManager : MonoBehaviour
{
    public Items items;
    public StageData stages;
    public AcceData acces;
    public GameObject[] StageButtons = new GameObject[5];//ステージボタン
    public Sprite[] stage = new Sprite[5];//ステージ背景
    public GameObject AnnounceDialog;
    public GameObject StageWindow;
    public GameObject StageName;
    public GameObject ImageStage;
    public GameObject TextItemList;
    public GameObject TextEquipAcce;
    public GameObject ImageEquipAcce;
    public GameObject ImageEquipFlame;
    public GameObject TextEffect;

    /// <summary>
    /// ステージボタンの切り替え
    /// </summary>
    private void Awake()
    {
        // Buttons are only ever switched on here, never off; stage i opens when Level is at least
        // its ReleaseLevel.
        for (int i = 0; i < StageButtons.Length; i++)
        {
            if(PlayerData.Instance.Level >= stages.sheets[0].list[i].ReleaseLevel)
            {
                StageButtons[i].GetComponent<Button>().interactable = true ;
            }
        }
    }

    private void Start()
    {
        CheckStageAnnounce();
    }

    /// <summary>
    /// ステージ選択時のプレビュー
    /// </summary>
    /// <param name="num">0:草原 1:洞窟 2:火山 3:水辺 4:地下</param>
    public void PushStage(int num)
    {
        //サウンド再生
        SoundManager.Instance.PlaySE(SE_Type.SE_DECIDE);
        //プレビュー
        SetEquipDetail();
        StageName.GetComponent<Text>().text = stages.sheets[0].list[num].Name;
        ImageStage.GetComponent<Image>().sprite = stage[num];
        // The chosen stage number is stored in PlayerData.GoingStageNo before the filled window is
        // shown.
        PlayerData.Instance.GoingStageNo = num;
        StageWindow.SetActive(true);
    }

    /// <summary>
    /// ステージで入手できるアイテムの表示
    /// </summary>
    /// <param name="num">0:草原 1:洞窟 2:火山 3:水辺 4:地下</param>
    public void GetItemList(int num)
    {
        Text itemList = TextItemList.GetComponent<Text>();
        // The text is cleared and rebuilt in list order, with one "Rank: Name" line per item whose
        // StageNo matches; if no item matches, it stays empty.
        itemList.text = null;
        foreach(Items.Param item in items.sheets[0].list)
        {
            if(item.StageNo == num)
            {   //既に取得済みのアイテムは名前を表示
                // Ownership is looked up by the item's No, not by its position in the list.
                if(ZukanData.Instance.matelGet[item.No]){
                    itemList.text += item.Rank + ": " + item.Name + "\n";
                }
                else
                {
                    itemList.text += item.Rank + ": " + "???" + "\n";
                }
            }
        }
    }

    /// <summary>
    /// 追加ステージの通知
    /// </summary>
    public void CheckStageAnnounce()
    {
        int playerLevel = PlayerData.Instance.Level;
        int[] stageRelease = new int[5];
        // Release levels are copied into a fixed five-slot array, and any slots past the list
        // count stay at 0.
        for(int i = 0; i<stages.sheets[0].list.Count; i++)
        {
            stageRelease[i] = stages.sheets[0].list[i].ReleaseLevel;
        }
        for(int i = 0; i<5; i++)
        {
            // A stage is announced only once, because its flag is set and saved straight away. If
            // several stages qualify in one call, each one overwrites the dialog, so the dialog
            // ends up showing the highest-numbered stage.
            if(!PlayerData.Instance.stageAnnounce[i] && playerLevel >= stageRelease[i])
            {
                StageButtons[i].GetComponent<Button>().interactable = true;
                Text annousName = AnnounceDialog.GetComponentInChildren<Text>();
                Image announceImage = AnnounceDialog.transform.GetChild(1).gameObject.GetComponent<Image>();
                annousName.text = stages.sheets[0].list[i].Name + "に行けるようになった！";
                announceImage.sprite = stage[i];
                AnnounceDialog.SetActive(true);
                PlayerData.Instance.stageAnnounce[i] = true;
                PlayerData.Instance.Save();
            }
        }
    }

    /// <summary>
    /// ステージ通知UIを閉じる
    /// </summary>
    public void CloseAnnounse()
    {
        SoundManager.Instance.PlaySE(SE_Type.SE_DECIDE);
        AnnounceDialog.SetActive(false);
    }

    /// <summary>
    /// ステージ出発画面の、アクセ装備プレビューを表示
    /// </summary>
    public void SetEquipDetail()
    {
        Text NameText = TextEquipAcce.GetComponent<Text>();
        Text EffectText = TextEffect.GetComponent<Text>();
        Image FrameImage = ImageEquipFlame.GetComponent<Image>();
        Image AcceImage = ImageEquipAcce.GetComponent<Image>();

        int EqAcType = PlayerData.Instance.EquipAcce;
        string[] unit = {"秒","%","%"};

        // An EquipAcce of 9 means no accessory is equipped: both texts read なし and a blank frame
        // is loaded.
        if(EqAcType == 9)//nullなら
        {
            NameText.text = "なし";
            EffectText.text = "なし";
            FrameImage.sprite = Resources.Load<Sprite>("Icons/brankFrame");
            AcceImage.sprite = null;
        }
        else{
            Debug.Log(EqAcType);
            // The accessory's level picks the row for the name, value and icon, while the effect
            // description always comes from row 0 of that sheet.
            int Lv = PlayerData.Instance.AcceLevel[EqAcType];
            NameText.text = acces.sheets[EqAcType].list[Lv].Name;
            if(EqAcType == 2)//クリティカル率の時だけ10分の1を表示
            {
                // For type 2, the stored value is divided by 10, so 55 shows as 5.5%. unit is
                // indexed by type, so types 0 to 2 read 秒, % and %.
                EffectText.text = acces.sheets[EqAcType].list[0].Content + "\n" + (acces.sheets[EqAcType].list[Lv].EffectValue / 10f).ToString() + unit[EqAcType];
            }
            else{
                EffectText.text = acces.sheets[EqAcType].list[0].Content + "\n" + (acces.sheets[EqAcType].list[Lv].EffectValue).ToString() + unit[EqAcType];
            }

            // Levels 0 to 2 get the normal frame, 3 and 4 the rare frame, and 5 the srare frame;
            // any other level leaves the previous frame sprite in place.
            if(Lv >= 0 && Lv < 3)
            {
                FrameImage.sprite = Resources.Load<Sprite>("Icons/normalFrame");
            }
            else if(Lv >= 3 && Lv < 5)
            {
                FrameImage.sprite = Resources.Load<Sprite>("Icons/rareFrame");
            }
            else if(Lv == 5)
            {
                FrameImage.sprite = Resources.Load<Sprite>("Icons/srareFrame");
            }
            AcceImage.sprite = Resources.Load<Sprite>("Icons/" + acces.sheets[EqAcType].list[Lv].Icon);
        }
    }
}
