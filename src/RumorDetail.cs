/*
 * Opens a detail view for one rumor: SetNumber stores the rumor's row index, and ViewRumor spawns
 * the detail prefab under the dialog manager and fills its title, name and body texts from that
 * row of the rumor table.
 */
using UnityEngine;
using UnityEngine.UI;

public class RumorDetail : MonoBehaviour {

    public RumorData rumor;

    public GameObject rumorMain;

    private int myNo;
    private Text title;
    private Text name;
    private Text main;

    public void SetNumber(int i)
    {
        myNo = i;
    }

    public void ViewRumor()
    {
        GameObject view = Instantiate(rumorMain, rumorMain.gameObject.transform.localPosition, Quaternion.identity) as GameObject;
        view.gameObject.transform.SetParent(GameObject.FindWithTag("DialogManager").transform);
        // All three texts are fetched by child index before the body is reparented below, because
        // moving it shifts the indices of the later children.
        title = view.gameObject.transform.GetChild(1).GetComponent<Text>();
        name = view.gameObject.transform.GetChild(2).GetComponent<Text>();
        main = view.gameObject.transform.GetChild(3).GetComponent<Text>();
        main.transform.SetParent(view.gameObject.transform.GetChild(5).transform.GetChild(0).transform.GetChild(0).transform);
        title.text = rumor.sheets[0].list[myNo].Title;
        name.text = rumor.sheets[0].list[myNo].Name;
        main.text = rumor.sheets[0].list[myNo].Main;
    }
}
