/*
 * Builds a detail dialog for one entry: ViewDetail instantiates the Detail prefab and parents it
 * under the object tagged DialogManager. It then fills the dialog's child texts and icon from
 * either the item database or the smith database. myNo picks the row and viewType picks the
 * database. SetNumber, SetDetail and SetViewType store those inputs, so they must be set before
 * ViewDetail runs.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemDetail : MonoBehaviour {

	public Items items;									//アイテムデータベース
    public SmithItemData weapons;                       //鍛冶データベース
    public StageData stage;                             //採掘場データベース
    public GameObject Detail;           //インスタンス用ゲームオブジェクト

    Text name;          //名称
    Text flavor;        //説明
    Text place;         //使用場所
    Text kind;          //武器素材
    Image icon;         //画像

    /// <summary>
    /// Row index into sheets[0].list of whichever database viewType selects.
    /// </summary>
    int myNo;           //自分の番号
    //ビューの種類はここで管理
    string viewType;

    void Start()
    {
    }

    // ----- 外部からの設定メソッド -----
    public void SetNumber(int n)
    {
        myNo = n;
    }
    public void SetDetail(GameObject g)
    {
        Detail = g;
    }
    public void SetViewType(string s)
    {
        viewType = s;
    }

    // ----- 他スクリプトから取得するメソッド -----
    public int GetNumber()
    {
        return myNo;
    }


    /// <summary>
    /// Each call creates a new dialog and then points the cached UI fields at that copy, so the
    /// fields always refer to the latest dialog.
    /// </summary>
    public void ViewDetail()
    {
        //---インスタンスの生成---
        GameObject one = Instantiate(Detail, Detail.gameObject.transform.localPosition,Quaternion.identity);

        one.gameObject.transform.SetParent(GameObject.FindWithTag("DialogManager").transform);
        SoundManager.Instance.PlaySE(0);

        // Child indices 1 to 5 must match the prefab's layout; child 0 is not read here.
        name = one.gameObject.transform.GetChild(1).GetComponent<Text>();
        icon = one.gameObject.transform.GetChild(2).GetComponent<Image>();
        place = one.gameObject.transform.GetChild(3).GetComponent<Text>();
        flavor = one.gameObject.transform.GetChild(4).GetComponent<Text>();
        kind = one.gameObject.transform.GetChild(5).GetComponent<Text>();

        // Any viewType other than "item" or "weapon" leaves the new dialog with the prefab's own
        // text and sprite.
        switch(viewType)
        {
            case "item":
                name.text = items.sheets[0].list[myNo].Rank + ":" + items.sheets[0].list[myNo].Name;
                icon.sprite = Resources.Load<Sprite>("Icons/"+items.sheets[0].list[myNo].Icon);
                // The item's StageNo is used as a row index into the stage database to get the
                // mining place name.
                place.text = "採掘場所:"+stage.sheets[0].list[items.sheets[0].list[myNo].StageNo].Name;
                flavor.text = items.sheets[0].list[myNo].Comment;
                kind.text = "種別:"+items.sheets[0].list[myNo].Type;
                break;

            case "weapon":
                name.text = weapons.sheets[0].list[myNo].Rank + ":" + weapons.sheets[0].list[myNo].Name;
                icon.sprite = Resources.Load<Sprite>("Icons/"+weapons.sheets[0].list[myNo].Image);
                // For weapons, the place and kind fields are reused to show the two material
                // values.
                place.text = "素材1:"+weapons.sheets[0].list[myNo].Matel1;
                flavor.text = weapons.sheets[0].list[myNo].Comment;
                kind.text = "素材2:"+weapons.sheets[0].list[myNo].Matel2;
                break;
        }
    }
}
