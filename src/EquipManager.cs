/*
 * Builds the accessory picker: for each of three accessory kinds with a nonzero level, it
 * instantiates a row prefab, fills name, effect text, rarity frame and icon from AcceData using
 * that level as the row index, and wires its button. Pressing a button stores the kind as the
 * equipped accessory, saves PlayerData, asks the StageSelectManager to refresh its equip detail,
 * and closes the enclosing dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipManager : MonoBehaviour
{
    public AcceData acces;
    public GameObject PrefabAcce;
    private Text name;
    private Text effect;
    private Image icon;
    private Image frame;

    // Start is called before the first frame update
    void Start()
    {
        ViewAcce();
    }

    public void ViewAcce()
    {
        // Only the first three levels are copied; a level of 0 means not owned, and that kind is
        // skipped.
        int[] tmpAcceLevel = new int[3] { PlayerData.Instance.AcceLevel[0], PlayerData.Instance.AcceLevel[1], PlayerData.Instance.AcceLevel[2] };
        int tmpAcceEquip = PlayerData.Instance.EquipAcce;
        string[] tmpUnit = new string[3] { "秒", "%", "%"};

        for (int i = 0; i < tmpAcceLevel.Length; i++)
        {
            if (tmpAcceLevel[i] != 0)
            {
                GameObject tmp = Instantiate(PrefabAcce, PrefabAcce.transform.position, Quaternion.identity);
                tmp.gameObject.transform.SetParent(this.transform);

                frame = tmp.gameObject.transform.GetChild(0).GetComponent<Image>();
                icon = tmp.gameObject.transform.GetChild(1).GetComponent<Image>();
                name = tmp.gameObject.transform.GetChild(2).GetComponent<Text>();
                effect = tmp.gameObject.transform.GetChild(3).GetComponent<Text>();
                Button btn = tmp.gameObject.transform.GetChild(4).GetComponent<Button>();
                name.text = acces.sheets[i].list[tmpAcceLevel[i]].Name;
                if (i == 2)
                {
                    // The third kind stores its value in tenths, so 15 shows as 1.5%; row 0 of
                    // each sheet holds the shared description text.
                    effect.text = acces.sheets[i].list[0].Content + "\n" + (acces.sheets[i].list[tmpAcceLevel[i]].EffectValue / 10.0f).ToString() + tmpUnit[i];
                }
                else
                {
                    effect.text = acces.sheets[i].list[0].Content + "\n" + acces.sheets[i].list[tmpAcceLevel[i]].EffectValue.ToString() + tmpUnit[i];
                }
                // Levels 1–2 get the normal frame, 3–4 the rare frame and 5 the top frame; any
                // higher level keeps the prefab's own frame.
                if (tmpAcceLevel[i] >= 0 && tmpAcceLevel[i] < 3)
                {
                    frame.sprite = Resources.Load<Sprite>("Icons/normalFrame");
                }
                else if (tmpAcceLevel[i] >= 3 && tmpAcceLevel[i] < 5)
                {
                    frame.sprite = Resources.Load<Sprite>("Icons/rareFrame");
                }
                else if (tmpAcceLevel[i] == 5)
                {
                    frame.sprite = Resources.Load<Sprite>("Icons/srareFrame");
                }
                icon.sprite = Resources.Load<Sprite>("Icons/" + acces.sheets[i].list[tmpAcceLevel[i]].Icon);
                // Copied to a local so each listener captures its own index rather than the shared
                // loop variable.
                int tmpAcce = i;
                btn.onClick.AddListener(() => {
                    PushAcceButton(tmpAcce);
                });
            }            
        }
    }

    public void PushAcceButton(int num)
    {
        PlayerData.Instance.EquipAcce = num;
        PlayerData.Instance.Save();
        GameObject.FindWithTag("MainManager").GetComponent<StageSelectManager>().SetEquipDetail();
        transform.root.gameObject.GetComponentInChildren<DialogDestroyer>().DialogDestroy();
    }


}
