/*
 * Builds the list of rumors the player has unlocked when the scene starts. Each rumor row names a
 * switch type and a value, and the row's number is kept only if the player's level, cleared
 * stages, owned weapons or collected materials meet it. For each kept number, an entry prefab is
 * spawned under this object, told its number for the detail view, and labelled with the rumor's
 * title and name.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RumorManager : MonoBehaviour {

    public RumorData rumor;

    public GameObject RumorPrafab;
    private string title;
    private string name;
    private Text textTitle;
    private Text textName;

    private List<int> viewList = new List<int>();

    private void Start()
    {
        SetRumors();
    }

    void SetRumors()
    {
        for(int i = 0; i < rumor.sheets[0].list.Count; i++)
        {
           int switchVal = rumor.sheets[0].list[i].SwitchValue;
           // Lv needs Level at or above the value, so a value of 5 unlocks at level 5. Stage,
           // Weapon and Matel use the value as an index into a flag array, and any other type
           // never unlocks.
           switch(rumor.sheets[0].list[i].SwitchType)
            {
                case "Lv":
                    if (PlayerData.Instance.Level >= switchVal)
                    {
                        viewList.Add(rumor.sheets[0].list[i].No);
                    }
                    break;
                case "Stage":
                    if(PlayerData.Instance.clearStage[switchVal])
                    {
                        viewList.Add(rumor.sheets[0].list[i].No);
                    }
                    break;
                case "Weapon":
                    if (HavingItemData.Instance.haveWeapon[switchVal])
                    {
                        viewList.Add(rumor.sheets[0].list[i].No);
                    }
                    break;
                case "Matel":
                    if (ZukanData.Instance.matelGet[switchVal])
                    {
                        viewList.Add(rumor.sheets[0].list[i].No);
                    }
                    break;
                default:

                    break;
            }
        }
        for(int i = 0; i < viewList.Count; i++)
        {
            GameObject rumor = Instantiate(RumorPrafab, RumorPrafab.transform.position, Quaternion.identity) as GameObject;
            rumor.gameObject.transform.SetParent(this.gameObject.transform);
            rumor.GetComponent<RumorDetail>().SetNumber(viewList[i]);
            textTitle = rumor.gameObject.transform.GetChild(0).GetComponent<Text>();
            textName = rumor.gameObject.transform.GetChild(1).GetComponent<Text>();
            // this.rumor is needed because the local GameObject named rumor hides the field. The
            // kept No values serve directly as list indices here and in the detail view.
            textTitle.text = this.rumor.sheets[0].list[viewList[i]].Title;
            textName.text = this.rumor.sheets[0].list[viewList[i]].Name;
        }
    }
}
