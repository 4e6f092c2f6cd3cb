/*
 * Runs the smithing screen. Two material slots are filled through SetMatel1No and SetMatel2No,
 * each taking one item from the shared inventory counts. Once both are set, SetPreResult picks a
 * recipe, and SetResultPicture previews it and gates the OK button. Confirming runs StartSmith,
 * which marks the weapon owned and plays the reveal. FinishSmith then clears the slots and grants
 * experience through CheckExp, which chains into LevelUp when a threshold is crossed. A separate
 * accessory page shows upgrade costs per level and spends materials in AcceLvUp. The fields
 * matel1No, matel2No and weaponNo use -1 for nothing chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using System;
using System.Linq;

public class SmithManager : MonoBehaviour
{

    public GameObject ResultButtons;

    public GameObject ButtonBack;

    public ExpTable expTable;

    public AcceData acces;

    public GameObject ButtonMatel1;
    public GameObject ButtonMatel2;

    public GameObject ResultFlame;
    public GameObject ResultItem;
    public GameObject TextCris;

    public GameObject ButtonOk;
    public GameObject DialogCheckSmith;

    public GameObject Cris;
    public GameObject Fukidashi;
    public GameObject ImageKansei;
    public GameObject MessageWindow;

    public GameObject TextKansei;
    public GameObject TextExp;
    public GameObject TextViewExp;
    public GameObject ExpSlider;
    public GameObject[] AcceSubjects = new GameObject[3];
    public GameObject AttackSubject;
    public GameObject AcceSubject;
    public GameObject[] AcceImages = new GameObject[2];
    public GameObject[] AcceTexts = new GameObject[6];
    public GameObject ButtonAcceUp;

    /// <summary>
    /// Start copies the assigned objects' components into these fixed-size arrays, so AcceImages
    /// may hold at most 2 entries and AcceTexts at most 6.
    /// </summary>
    private Image[] acceImages = new Image[2];
    private Text[] acceTexts = new Text[6];

    /// <summary>
    /// Accessory page that is shown and upgraded by AcceLvUp; PageMove keeps it between 0 and 2.
    /// </summary>
    private int pageNo = 0;

    public GameObject ImageFlash;
    private Image flash;
    private bool flashing;

    private Text textCris;
    private AnimationController crisAnim;
    public GameObject KanseiPerticle;

    private Button btnOk;

    public Items items;
    public SmithItemData smithItem;

    /// <summary>
    /// Flash opacity, which Update fades from 1 to 0 and then resets to 1 for the next flash.
    /// </summary>
    private float alpha = 1.0f;

    /// <summary>
    /// -1 means the slot is empty; any other value is the item index whose count has already been
    /// taken from the inventory.
    /// </summary>
    private int matel1No = -1;
    private int matel2No = -1;

    private bool matel1IsSet;
    private bool matel2IsSet;

    /// <summary>
    /// SetResultPicture sets both weaponNo and resultNum. ResetMatel clears only weaponNo, so
    /// FinishSmith can still read resultNum to grant experience.
    /// </summary>
    private int weaponNo;
    private int resultNum;

    /// <summary>
    /// Experience left over after a level-up, which LevelUp applies through a further CheckExp.
    /// </summary>
    private int remindExp;

    void Start()
    {
        for(int i = 0; i < AcceImages.Length; i++)
        {
            acceImages[i] = AcceImages[i].GetComponent<Image>();
        }
        for(int i = 0; i < AcceTexts.Length; i++)
        {
            acceTexts[i] = AcceTexts[i].GetComponent<Text>();
        }
        flash = ImageFlash.GetComponent<Image>();
        crisAnim = Cris.GetComponent<AnimationController>();
        btnOk = ButtonOk.GetComponent<Button>();
        textCris = TextCris.GetComponent<Text>();
    }

    void Update()
    {
        if (flashing)
        {
            ImageFlash.SetActive(true);
            flash.color = new Color(1, 1, 1, alpha);
            // At a rate of 2 per second, the flash fades out in about half a second.
            alpha -= Time.deltaTime * 2.0f;
            if (alpha <= 0)
            {
                flashing = false;
                ImageFlash.SetActive(false);
                alpha = 1.0f;
            }
        }

    }

    /// <summary>
    /// Chooses the recipe for the two selected materials in two passes. The first pass walks the
    /// recipes in order and accepts the first row where both slots match the materials' names. It
    /// also accepts a row where one slot matches a name and the other matches the remaining
    /// material's type, provided the combined Point reaches the row's Point. Each material can fill
    /// only one slot, and the Atk flags record which material is used. If nothing matches, a second
    /// pass matches by types alone and picks among the hits.
    /// </summary>
    void SetPreResult()
    {

        string matel1 = items.sheets[0].list[matel1No].Name;      //素材１の名前
        string mat1Type = items.sheets[0].list[matel1No].Type;          //素材１の種別
        string matel2 = items.sheets[0].list[matel2No].Name;      //素材2の名前
        string mat2Type = items.sheets[0].list[matel2No].Type;          //素材2の種別
        // Combined points: for example 3 + 4 = 7, so a name-and-type row with Point 6 passes and
        // one with Point 8 does not.
        int point = items.sheets[0].list[matel1No].Point + items.sheets[0].list[matel2No].Point;      //2つの素材のポイント

        bool combi1 = false;        //レシピに素材１が当てはまったらtrue
        bool combi2 = false;
        bool combi1Atk = false;
        bool combi2Atk = false;

        List<int> result = new List<int>();
        //　ポイントが一致するかどうか
        foreach (SmithItemData.Param row in smithItem.sheets[0].list)
        {
            if (row.Matel1 == matel1)
            {
                combi1 = true;
                combi1Atk = true;
            }
            else if (row.Matel1 == matel2)
            {
                combi1 = true;
                combi2Atk = true;
            }
            // Slot 2 is matched by name whether or not slot 1 was; if slot 1 was not, the else-if
            // below tries it by type.
            if (!combi2)
            {
                if (!combi1Atk && row.Matel2 == matel1)
                {
                    combi2 = true;
                    combi1Atk = true;
                }
                else if (!combi2Atk && row.Matel2 == matel2)
                {
                    combi2 = true;
                    combi2Atk = true;
                }
            }
            // When both slots match by name, the row is accepted at once with no point check.
            if (combi1 && combi2)
            {
                result.Add(row.No);
                SetResultPicture(row.No);
                break;
            }
            // Slot 1 matched by name only, so slot 2 is tried against the type of whichever
            // material slot 1 did not use.
            if (combi1)
            {
                if (combi1Atk)
                {
                    if (row.Matel2 == mat2Type)
                    {
                        combi2 = true;
                        combi2Atk = true;
                    }
                }
                else if (combi2Atk)
                {
                    if (row.Matel2 == mat1Type)
                    {
                        combi2 = true;
                        combi1Atk = true;
                    }
                }

                if (combi1 && combi2 && point >= row.Point)
                {
                    result.Add(row.No);
                    SetResultPicture(row.No);
                    break;
                }
            }
            else if (combi2)
            {
                // Slot 2 matched by name only, so slot 1 is tried against the other material's
                // type, under the same point requirement.
                if (combi1Atk)
                {
                    if (row.Matel1 == mat2Type)
                    {
                        combi1 = true;
                        combi2Atk = true;
                    }
                }
                else if (combi2Atk)
                {
                    if (row.Matel1 == mat1Type)
                    {
                        combi1 = true;
                        combi1Atk = true;
                    }
                }
                if (combi1 && combi2 && point >= row.Point)
                {
                    result.Add(row.No);
                    SetResultPicture(row.No);
                    break;
                }
            }
            // Flags are cleared for each row so that a partial match never carries into the next
            // recipe.
            combi1 = false;
            combi2 = false;
            combi1Atk = false;
            combi2Atk = false;
        }

        // Type-only pass: every row whose two slots match the two materials' types, with each
        // material used once, is collected, rather than only the first.
        if(result.Count == 0)
        {
            foreach (SmithItemData.Param row in smithItem.sheets[0].list)
            {
                if(row.Matel1 == mat1Type)
                {
                    combi1 = true;
                    combi1Atk = true;
                }
                else if(row.Matel1 == mat2Type)
                {
                    combi1 = true;
                    combi2Atk = true;
                }
                if(combi1)
                {
                    if (!combi1Atk && row.Matel2 == mat1Type)
                    {
                        combi2 = true;
                        combi1Atk = true;
                    }
                    else if (!combi2Atk && row.Matel2 == mat2Type)
                    {
                        combi2 = true;
                        combi2Atk = true;
                    }
                }
                if(combi1 && combi2)
                {
                    result.Add(row.No);
                }
                combi1 = false;
                combi2 = false;
                combi1Atk = false;
                combi2Atk = false;
            }
            // A single type match is taken regardless of points.
            if(result.Count == 1)
            {
                SetResultPicture(result[0]);
            }
            else
            {
                // With zero or several matches, an exact Point match wins; otherwise the closest
                // Point below the total is chosen. While nothing is chosen, near follows each
                // candidate, so the first candidate under the total is taken and later ones
                // replace it only if at least as close. For example, with a total of 10 and
                // candidates 12, 8 and 9, the 12 is skipped, the 8 is taken, and then the 9
                // replaces it. result holds row No values, which are used here as list indices.
                int near = 0;
                int neary = -1;
                List<int> temp = new List<int>();
                for (int i = 0; i < result.Count; i++)
                {
                    if(smithItem.sheets[0].list[result[i]].Point == point)
                    {
                        temp.Add(result[i]);
                        SetResultPicture(result[i]);
                        break;
                    }
                    if (neary == -1)
                    {
                        near = smithItem.sheets[0].list[result[i]].Point;
                    }
                    if (Mathf.Abs(point - near) >= Mathf.Abs(smithItem.sheets[0].list[result[i]].Point - point) && smithItem.sheets[0].list[result[i]].Point < point)
                    {
                        near = smithItem.sheets[0].list[result[i]].Point;
                        neary = smithItem.sheets[0].list[result[i]].No;
                    }
                }
                if(temp.Count == 0)
                {
                    // This branch is reached when no candidate is below the total or when there
                    // were no matches at all.
                    if (neary == -1)
                    {
                        SetResultPicture(-1);
                    }
                    else
                    {
                        SetResultPicture(neary);
                    }
                }
                
            }
        }
    }

    /// <summary>
    /// Shows the preview for a recipe index. For -1 it shows a question frame and a message and
    /// disables OK, so StartSmith cannot run without a weapon.
    /// </summary>
    void SetResultPicture(int num)
    {
        string rank = null;
        resultNum = num;
        if (num == -1)
        {
            ResultFlame.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + "hatenaFrame");
            ResultItem.SetActive(false);
            textCris.text = "インスピレーションがわかないかも……";
            crisAnim.SetAnimTrigger("NoItem");
            btnOk.interactable = false;
            weaponNo = num;
        }
        else
        {
            ResultItem.SetActive(true);
            weaponNo = num;
            // Owned weapons are shown in full colour, while unowned ones are tinted black as a
            // silhouette.
            if (HavingItemData.Instance.haveWeapon[num])
            {
                textCris.text = "よし！これを作ろっと！";
                crisAnim.SetAnimTrigger("Good");
                ResultItem.GetComponent<Image>().color = Color.white;
            }
            else
            {
                textCris.text = "なんだかハジメテのカンジ！！";
                crisAnim.SetAnimTrigger("New");
                ResultItem.GetComponent<Image>().color = Color.black;
            }
            // Ranks other than N, R and SR leave rank null.
            switch (smithItem.sheets[0].list[num].Rank)
            {
                case "N":
                    rank = "normalFrame";
                    break;
                case "R":
                    rank = "rareFrame";
                    break;
                case "SR":
                    rank = "srareFrame";
                    break;
            }
            ResultFlame.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + rank);
            ResultItem.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + smithItem.sheets[0].list[num].Image);
            btnOk.interactable = true;
        }
    }

    /// <summary>
    /// Puts an item into slot 1. Any previously held item is returned to the inventory first, and
    /// OK is disabled until a new preview re-enables it. The new item's count is taken at once, so
    /// picking the same item again nets to zero. The preview runs only when both slots are set,
    /// whichever slot is filled last.
    /// </summary>
    public void SetMatel1No(int num)
    {
        if (matel1No != -1)
        {
            HavingItemData.Instance.ItemCount[matel1No]++;
            btnOk.interactable = false;
        }
        matel1No = num;
        HavingItemData.Instance.ItemCount[matel1No]--;
        matel1IsSet = true;
        if (matel1IsSet && matel2IsSet)
        {
            SetPreResult();
        }
    }
    /// <summary>
    /// Mirror of SetMatel1No for slot 2.
    /// </summary>
    public void SetMatel2No(int num)
    {
        if (matel2No != -1)
        {
            HavingItemData.Instance.ItemCount[matel2No]++;
            btnOk.interactable = false;
        }
        matel2No = num;
        HavingItemData.Instance.ItemCount[matel2No]--;
        matel2IsSet = true;
        if (matel1IsSet && matel2IsSet)
        {
            SetPreResult();
        }
    }

    /// <summary>
    /// Returns both held items to the inventory and restores the empty screen. Unlike ResetMatel,
    /// which runs after smithing, this refunds the counts.
    /// </summary>
    public void CanselAllMatel()
    {
        if (matel1No != -1)
        {
            HavingItemData.Instance.ItemCount[matel1No]++;
            SetButtonImage(1, -1);
        }
        if (matel2No != -1)
        {
            HavingItemData.Instance.ItemCount[matel2No]++;
            SetButtonImage(2, -1);
        }
        ResultFlame.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + "brankFrame");
        ResultItem.SetActive(false);
        btnOk.interactable = false;
        weaponNo = -1;
        matel1No = -1;
        matel2No = -1;
        matel1IsSet = false;
        matel2IsSet = false;
        crisAnim.SetAnimTrigger("Think");
        textCris.text = "どんなのを作ろうかな？";
    }

    /// <summary>
    /// Slot 1 or 2 gets the blank frame for -1 or the item's icon otherwise; other slot numbers
    /// change nothing.
    /// </summary>
    public void SetButtonImage(int num, int matelNum)
    {
        switch (num)
        {
            case 1:
                if (matelNum == -1)
                {
                    ButtonMatel1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/brankFrame");
                }
                else 
                {
                    ButtonMatel1.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + items.sheets[0].list[matelNum].Icon);
                }
                break;
            case 2:
                if (matelNum == -1)
                {
                    ButtonMatel2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/brankFrame");
                }
                else
                {
                    ButtonMatel2.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + items.sheets[0].list[matelNum].Icon);
                }
                break;
        }
    }

    public void CheckDecide()
    {
        DialogCheckSmith.SetActive(true);

    }

    /// <summary>
    /// Confirmation from the check dialog: OK starts smithing, while NG only closes the dialog.
    /// </summary>
    public void DecideOk()
    {
        SoundManager.Instance.PlaySE(3);
        StartCoroutine(StartSmith());
        DialogCheckSmith.SetActive(false);
    }

    public void DecideNg()
    {
        SoundManager.Instance.PlaySE(1);
        DialogCheckSmith.SetActive(false);
    }


    /// <summary>
    /// The weapon is flagged owned and the inventory is saved before the animation, so the
    /// inventory state at Save already excludes the two materials taken at selection. After 1.5
    /// seconds, the flash, the result image and name, the particles and the result buttons appear.
    /// weaponNo must not be -1 here.
    /// </summary>
    IEnumerator StartSmith()
    {
        ButtonBack.SetActive(false);
        Fukidashi.SetActive(false);
        Cris.GetComponent<AnimationController>().SetAnimTrigger("Smith");
        HavingItemData.Instance.haveWeapon[weaponNo] = true;
        HavingItemData.Instance.Save();
        DialogManager.Instance.SetDialog("animSmith");
        yield return new WaitForSeconds(1.5f);
        SoundManager.Instance.PlaySE(11);
        flashing = true;
        ImageKansei.SetActive(true);
        ImageKansei.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + smithItem.sheets[0].list[resultNum].Image);
        MessageWindow.SetActive(true);
        TextKansei.GetComponent<Text>().text = smithItem.sheets[0].list[resultNum].Name + " ができた！";
        crisAnim.SetAnimTrigger("Get");
        KanseiPerticle.GetComponent<ParticleSystem>().Play();
        ResultButtons.SetActive(true);
    }

    /// <summary>
    /// Adds remind experience toward the current level and animates it. nextExp is the gap to this
    /// level's TotalExp, and the slider runs from the previous level's total to this one's, so
    /// Level must be at least 1. For example, with TotalExp 100, Exp 90 and a gain of 25, nextExp
    /// is 10, which gives a level-up, sets Exp to 100 and leaves 15 in remindExp; after the tween,
    /// LevelUp applies those 15 at the new level. Without a level-up, resultExp is the gap still
    /// remaining.
    /// </summary>
    void CheckExp(int remind)
    {
        int resultExp;
        int getExp = remind;
        int nextExp = expTable.sheets[0].list[PlayerData.Instance.Level].TotalExp - PlayerData.Instance.Exp;
        Text expText = TextExp.GetComponent<Text>();
        TextViewExp.SetActive(true);
        Text viewExpText = TextViewExp.GetComponent<Text>();
        Slider expSld = ExpSlider.GetComponent<Slider>();

        bool levelUp;
        expSld.maxValue = expTable.sheets[0].list[PlayerData.Instance.Level].TotalExp;
        expSld.minValue = expTable.sheets[0].list[PlayerData.Instance.Level - 1].TotalExp;
        expSld.value = PlayerData.Instance.Exp;
        if (getExp >= nextExp)
        {
            levelUp = true;
            resultExp = 0;
            PlayerData.Instance.Exp = PlayerData.Instance.Exp + nextExp;
            remindExp = getExp - nextExp;
        }
        else
        {
            levelUp = false;
            resultExp = nextExp - getExp;
            PlayerData.Instance.Exp = PlayerData.Instance.Exp + getExp;
        }
        expText.text = nextExp.ToString();
        // The slider target is capped at this level's maximum, so any overflow shows only after
        // LevelUp resets the range.
        float resultValue = expSld.value + getExp;
        if (resultValue >= expSld.maxValue)
        {
            resultValue = expSld.maxValue;
        }
        Sequence seq;
        if (levelUp)
        {
            // Both counters tween to zero here, then OnComplete snaps the final values and calls
            // LevelUp.
            seq = DOTween.Sequence().SetId("AddExp")
                .AppendInterval(0.2f)
                .Join(DOTween.To(() => nextExp, (int exp) => expText.text = exp.ToString(), resultExp, 1.5f))
                .Join(DOTween.To(() => expSld.value, (float value) => expSld.value = value, resultValue, 1.5f))
                .Join(DOTween.To(() => getExp, (int exp) => viewExpText.text = exp.ToString(), resultExp, 1.5f))
                .AppendInterval(0.2f)
                .OnComplete(() =>{
                    expSld.value = resultValue;
                    expText.text = resultExp.ToString();
                    TextViewExp.SetActive(false);
                    LevelUp();
                });
        }
        else
        {
            seq = DOTween.Sequence().SetId("AddExp")
                .AppendInterval(0.2f)
                .Join(DOTween.To(() => nextExp, (int exp) => expText.text = exp.ToString(), resultExp, 1.5f))
                .Join(DOTween.To(() => getExp, (int exp) => viewExpText.text = exp.ToString(), 0, 1.5f))
                .Join(DOTween.To(() => expSld.value, (float value) => expSld.value = value, resultValue, 1.5f))
                .AppendInterval(0.2f)
                .OnComplete(() => {
                    expSld.value = resultValue;
                    expText.text = resultExp.ToString();
                    TextViewExp.SetActive(false);
                });
        }
        seq.Play();
        // Save runs as soon as the tween starts, while the level increase itself happens later in
        // LevelUp.
        PlayerData.Instance.Save();
    }

    /// <summary>
    /// The level must rise before CheckExp(remindExp) so that the leftover is measured against the
    /// new level's thresholds. ParaSet and CheckStageAnnounce on the MainManager-tagged object are
    /// called afterwards.
    /// </summary>
    void LevelUp()
    {
        SoundManager.Instance.PlaySE(12);
        
        PlayerData.Instance.LevelUp();
        CheckExp(remindExp);
        GameObject.FindWithTag("MainManager").GetComponent<MainManager>().ParaSet();
        GameObject.FindWithTag("MainManager").GetComponent<StageSelectManager>().CheckStageAnnounce();
    }

    /// <summary>
    /// Closes the result view and clears the slots without refunding materials, then grants the
    /// recipe's Exp only while the player is below level 30.
    /// </summary>
    public void FinishSmith()
    {
        KanseiPerticle.GetComponent<ParticleSystem>().Stop();
        DialogManager.Instance.SetDialog("closeHide");
        textCris.text = "いい感じ！";
        Fukidashi.SetActive(true);
        ImageFlash.SetActive(false);
        ResultButtons.SetActive(false);
        ImageKansei.SetActive(false);
        ButtonBack.SetActive(true);
        MessageWindow.SetActive(false);
        ResetMatel();
        if (PlayerData.Instance.Level < 30)
        {
            CheckExp(smithItem.sheets[0].list[resultNum].Exp);
        }
    }

    void ResetMatel()
    {
        SetButtonImage(1, -1);
        SetButtonImage(2, -1);
        ResultFlame.GetComponent<Image>().sprite = Resources.Load<Sprite>("Icons/" + "brankFrame");
        ResultItem.SetActive(false);
        btnOk.interactable = false;
        weaponNo = -1;
        matel1No = -1;
        matel2No = -1;
        matel1IsSet = false;
        matel2IsSet = false;
    }

    public int GetMatel1No()
    {
        return matel1No;
    }

    public int GetMatel2No()
    {
        return matel2No;
    }

    /// <summary>
    /// Strings other than power or acce leave both panels unchanged.
    /// </summary>
    public void CategoryChange(string s)
    {
        switch(s)
        {
            case "power":
                AttackSubject.SetActive(true);
                AcceSubject.SetActive(false);
                break;
            case "acce":
                AttackSubject.SetActive(false);
                AcceSubject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Wraps the page index over 0 to 2, so 2 + 1 becomes 0 and 0 - 1 becomes 2, and then redraws
    /// the page.
    /// </summary>
    public void PageMove(int num)
    {
        pageNo = pageNo + num;
        if(pageNo < 0)
        {
            pageNo = 2;
        }
        if(pageNo > 2)
        {
            pageNo = 0;
        }
        AccessarySet(pageNo);
    }

    /// <summary>
    /// Draws accessory page num at its current level. The frame follows the level band: 0 to 2
    /// normal, 3 and 4 rare, and 5 top. The cost lines show owned and needed counts of the two
    /// materials in the next level's row. Level 5 is the cap and shows a notice instead of costs.
    /// </summary>
    public void AccessarySet(int num)
    {
        int level = PlayerData.Instance.AcceLevel[num];
        int nextLevel = level + 1;
        Debug.Log(acces.sheets[num].list[level].Matel1);
        if(level >= 0 && level < 3)
        {
            acceImages[0].sprite = Resources.Load<Sprite>("Icons/" + "normalFrame");
        }
        else if(level >= 3 && level < 5)
        {
            acceImages[0].sprite = Resources.Load<Sprite>("Icons/" + "rareFrame");
        }
        else if(level == 5)
        {
            acceImages[0].sprite = Resources.Load<Sprite>("Icons/" + "srareFrame");
        }
        acceImages[1].sprite = Resources.Load<Sprite>("Icons/" + acces.sheets[num].list[level].Icon);
        // Units by page index: seconds for page 0 and percent for pages 1 and 2.
        string[] unit = { "秒","%","%"};
        acceTexts[0].text = acces.sheets[num].list[level].Name;
        acceTexts[1].text = acces.sheets[num].list[0].Content;
        if(level == 5)
        {
            acceTexts[2].color = Color.red;
            acceTexts[3].color = Color.black;
            acceTexts[2].text = "レベル上限です";
            acceTexts[3].text = string.Empty;
        }
        else
        {
            acceTexts[2].color = Color.black;
            acceTexts[3].color = Color.black;
            acceTexts[2].text = this.items.sheets[0].list[acces.sheets[num].list[nextLevel].Matel1].Name + " " + HavingItemData.Instance.ItemCount[acces.sheets[num].list[nextLevel].Matel1].ToString() + " / " + acces.sheets[num].list[nextLevel].Number1;
            acceTexts[3].text = this.items.sheets[0].list[acces.sheets[num].list[nextLevel].Matel2].Name + " " + HavingItemData.Instance.ItemCount[acces.sheets[num].list[nextLevel].Matel2].ToString() + " / " + acces.sheets[num].list[nextLevel].Number2;
        }
        
        // Page 2 stores its effect in tenths, so a stored 15 is displayed as 1.5.
        if(num == 2)//武器攻撃力上げのための仕分け
        {
            acceTexts[4].text = "Lv" + level.ToString() + " " + (acces.sheets[num].list[level].EffectValue / 10.0f).ToString() + unit[num];
            acceTexts[5].text = level == 5 ? "Max!" : "Lv" + nextLevel.ToString() + " " + (acces.sheets[num].list[nextLevel].EffectValue / 10.0f).ToString() + unit[num];
        }
        else if(level == 5)
        {
            acceTexts[4].text = "Lv" + level.ToString() + " " + acces.sheets[num].list[level].EffectValue.ToString() + unit[num];
            acceTexts[5].text = "Max!";
        }
        else
        {
            acceTexts[4].text = "Lv" + level.ToString() + " " + acces.sheets[num].list[level].EffectValue.ToString() + unit[num];
            acceTexts[5].text = "Lv" + nextLevel.ToString() + " " + acces.sheets[num].list[nextLevel].EffectValue.ToString() + unit[num];
        }

        //アクセサリのレベルアップに必要な素材があるかどうか
        if(HavingItemData.Instance.ItemCount[acces.sheets[num].list[nextLevel].Matel1] < acces.sheets[num].list[nextLevel].Number1)
        {
            acceTexts[2].color = Color.red;
            ButtonAcceUp.GetComponent<Button>().interactable = false;
        }
        if (HavingItemData.Instance.ItemCount[acces.sheets[num].list[nextLevel].Matel2] < acces.sheets[num].list[nextLevel].Number2)
        {
            acceTexts[3].color = Color.red;
            ButtonAcceUp.GetComponent<Button>().interactable = false;
        }
        // The button is re-enabled only when both materials meet their counts; either shortfall
        // above leaves it disabled and marks that line red.
        if(HavingItemData.Instance.ItemCount[acces.sheets[num].list[nextLevel].Matel1] >= acces.sheets[num].list[nextLevel].Number1 && HavingItemData.Instance.ItemCount[acces.sheets[num].list[nextLevel].Matel2] >= acces.sheets[num].list[nextLevel].Number2)
        {
            ButtonAcceUp.GetComponent<Button>().interactable = true;
        }
    }
    /// <summary>
    /// Raises the current page's level first, then reads the new level's row for both the effect
    /// and the material cost, matching the next-level row that AccessarySet displayed. For example,
    /// going from level 2 to 3 spends the Number1 and Number2 amounts in list[3]. Both stores are
    /// saved before the page is redrawn.
    /// </summary>
    public void AcceLvUp()
    {
        SoundManager.Instance.PlaySE(12);
        PlayerData.Instance.AcceLevel[pageNo] = PlayerData.Instance.AcceLevel[pageNo] + 1;
        PlayerData.Instance.AcceEffect[pageNo] = acces.sheets[pageNo].list[PlayerData.Instance.AcceLevel[pageNo]].EffectValue;
        HavingItemData.Instance.ItemCount[acces.sheets[pageNo].list[PlayerData.Instance.AcceLevel[pageNo]].Matel1] = HavingItemData.Instance.ItemCount[acces.sheets[pageNo].list[PlayerData.Instance.AcceLevel[pageNo]].Matel1] - acces.sheets[pageNo].list[PlayerData.Instance.AcceLevel[pageNo]].Number1;
        HavingItemData.Instance.ItemCount[acces.sheets[pageNo].list[PlayerData.Instance.AcceLevel[pageNo]].Matel2] = HavingItemData.Instance.ItemCount[acces.sheets[pageNo].list[PlayerData.Instance.AcceLevel[pageNo]].Matel2] - acces.sheets[pageNo].list[PlayerData.Instance.AcceLevel[pageNo]].Number2;
        PlayerData.Instance.Save();
        HavingItemData.Instance.Save();
        AccessarySet(pageNo);
    }

    void AcceUpdate()
    {

    }
}
