/*
 * Builds an encyclopedia grid under this object. Each view clears the current children, then
 * creates one IconPrefab for every row of the item or weapon sheet. Owned entries show their
 * sprite and name and get an ItemDetail number and view type; unowned ones show a placeholder
 * frame, ??? and a disabled button. The icon, frame and name fields only hold the parts of the
 * icon currently being filled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZukanManager : MonoBehaviour
{
    public Items items;
    public SmithItemData weapons;
    public GameObject IconPrefab;
    Image icon;
    Image frame;
    /// <summary>
    /// The new keyword hides the inherited Component name with this Text field.
    /// </summary>
    new Text name;

    void Start()
    {
    }

    /// <summary>
    /// 回復アイテム等の図鑑の表示
    /// </summary>
    public void ViewZukanItem()
    {
        foreach (Transform n in this.gameObject.transform) 
        {
            // Destroy takes effect at the end of the frame, so the old icons are still among the
            // children while the new ones are added.
            Destroy(n.gameObject);
        }

        for(int i = 0; i < items.sheets[0].list.Count ; i++)
        {
            GameObject Icon = (GameObject)Instantiate(IconPrefab, IconPrefab.transform.position, Quaternion.identity);
            // IconPrefab's children are expected in this order: 0 is the frame Image, 1 is the
            // name Text, and 2 is the icon Image, which only weapons use.
            frame = Icon.gameObject.transform.GetChild(0).GetComponent<Image>();
            name = Icon.gameObject.transform.GetChild(1).GetComponent<Text>();
            // SetParent keeps the world position, which here is the prefab's own position.
            Icon.gameObject.transform.SetParent(this.gameObject.transform);
            // Items are unlocked by their list position i in matelGet.
            if(ZukanData.Instance.matelGet[i])
            {
                frame.sprite = Resources.Load<Sprite>("Icons/" + items.sheets[0].list[i].Icon);
                name.text = items.sheets[0].list[i].Name;
                Icon.GetComponent<ItemDetail>().SetNumber(i);
                Icon.GetComponent<ItemDetail>().SetViewType("item");
            }
            else{
                frame.sprite = Resources.Load<Sprite>("Icons/hatenaFrame");
                name.text = "???";
                Icon.GetComponentInChildren<Button>().interactable = false;
            }
        }
    }

    /// <summary>
    /// 武器の図鑑の表示
    /// </summary>
    public void ViewSmithItem()
    {
        foreach (Transform n in this.gameObject.transform) 
        {
            Destroy(n.gameObject);
        }
        for(int i = 0; i < weapons.sheets[0].list.Count ; i++)
        {
            GameObject Icon = (GameObject)Instantiate(IconPrefab, IconPrefab.transform.position, Quaternion.identity);
            frame = Icon.gameObject.transform.GetChild(0).GetComponent<Image>();
            name = Icon.gameObject.transform.GetChild(1).GetComponent<Text>();
            icon = Icon.gameObject.transform.GetChild(2).GetComponent<Image>();
            Icon.gameObject.transform.SetParent(this.gameObject.transform);
            // Weapons are unlocked by their list position i in haveWeapon; unowned weapons keep
            // the prefab's icon sprite.
            if(HavingItemData.Instance.haveWeapon[i])
            {
                icon.sprite = Resources.Load<Sprite>("Icons/" + weapons.sheets[0].list[i].Image);
            }

            if(HavingItemData.Instance.haveWeapon[i])
            {
                name.text = weapons.sheets[0].list[i].Name;
                // Ranks other than N, R and SR leave the prefab's frame sprite unchanged.
                switch(weapons.sheets[0].list[i].Rank)
                {
                    case "N":
                        frame.sprite = Resources.Load<Sprite>("Icons/normalFrame");
                        break;
                    case "R":
                        frame.sprite = Resources.Load<Sprite>("Icons/rareFrame");
                        break;
                    case "SR":
                        frame.sprite = Resources.Load<Sprite>("Icons/srareFrame");
                        break;
                }
                Icon.GetComponent<ItemDetail>().SetNumber(i);
                Icon.GetComponent<ItemDetail>().SetViewType("weapon");
            }
            else{
                frame.sprite = Resources.Load<Sprite>("Icons/hatenaFrame");
                name.text = "???";
                Icon.GetComponentInChildren<Button>().interactable = false;
            }
        }
    }
}
