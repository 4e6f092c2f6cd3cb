/*
 * Lists every material marked as obtained in ZukanData as a copy of the item prefab under this
 * object, showing icon, name and held count, with an ItemDetail tagged by index and view type
 * "item". When the enclosing dialog is a smith panel (number 1 or 2), zero-count items turn red
 * with their button disabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GetHavingItem : MonoBehaviour
{
    int nowNumber;
    public Items items;
    public GameObject ItemPrefab;
    Image icon;
    Text name;
    Text num;

    // Start is called before the first frame update
    void Start()
    {
        // These lookups read the template, not a copy; ViewItem reassigns all three for each
        // instance it creates.
        icon = ItemPrefab.GetComponentInChildren<Image>();
        name = ItemPrefab.gameObject.transform.GetChild(1).GetComponent<Text>();
        num = ItemPrefab.gameObject.transform.GetChild(2).GetComponent<Text>();

        ViewItem();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ViewItem()
    {
        for (int i=0; i<ZukanData.Instance.matelGet.Length; i++)
        {
            if (ZukanData.Instance.matelGet[i])
            {
                GameObject tmp = Instantiate(ItemPrefab, ItemPrefab.transform.position, Quaternion.identity);

                icon = tmp.GetComponentInChildren<Image>();
                name = tmp.gameObject.transform.GetChild(1).GetComponent<Text>();
                num = tmp.gameObject.transform.GetChild(2).GetComponent<Text>();

                // Index i is shared by ZukanData, the item sheet and HavingItemData, so all three
                // must list materials in the same order.
                icon.sprite = Resources.Load<Sprite>("Icons/" + items.sheets[0].list[i].Icon);
                name.text = items.sheets[0].list[i].Name;
                num.text = "×" + HavingItemData.Instance.ItemCount[i].ToString();

                tmp.GetComponent<ItemDetail>().SetNumber(i);
                tmp.GetComponent<ItemDetail>().SetViewType("item");

                //トランスフォームを設定してobjを子にする
                tmp.gameObject.transform.SetParent(this.gameObject.transform);

                if (transform.root.GetComponentInChildren<DialogDestroyer>().GetNumber()==1 || transform.root.GetComponentInChildren<DialogDestroyer>().GetNumber() == 2)
                {
                    if (HavingItemData.Instance.ItemCount[i]==0)
                    {
                        num.color = Color.red;
                        tmp.GetComponentInChildren<Button>().interactable = false;
                    }
                }
            }

        }
    }
}
