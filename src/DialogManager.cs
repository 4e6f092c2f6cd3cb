/*
 * Opens dialogs by name: SetDialog plays sound effect 0, then either instantiates one of the panel
 * prefabs as a child of this object or toggles the Hiders object. The static Instance property
 * finds the scene's DialogManager on first use and caches it. Two names share the smith panel, and
 * each tells that panel which one it is through its DialogDestroyer number, which the item list
 * later reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

public class DialogManager : MonoBehaviour
{
    public GameObject havingItem;
    public GameObject detail;
    public GameObject smithPanel;
    public GameObject animPanel;
    public GameObject Hiders;
    public GameObject RumorPanel;
    public GameObject EquipPanel;
    public GameObject ZukanPanel;

    public GameObject ImageMask;

    protected static DialogManager instance = null;

    static Dictionary<string, int> cv = new Dictionary<string, int>()
    {
        {"none", -1},
        {"haruka", 0},
        {"wei", 1},
    };

    /// <summary>
    /// Looks up the first DialogManager in the scene when the cached field is null; if none exists
    /// it logs an error and returns null, so callers need one in the scene.
    /// </summary>
    public static DialogManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (DialogManager)FindObjectOfType(typeof(DialogManager));

                if (instance == null)
                {
                    Debug.LogError("DialogManager Instance Error");
                }
            }
            return instance;
        }
    }
    public void SetDialog(string name)
    {
        SoundManager.Instance.PlaySE(0);

        GameObject tmp = null;

        // An unknown name matches no case and creates nothing, though the sound has already
        // played.
        switch (name)
        {
            case "item":
                tmp = Instantiate(havingItem, new Vector3(0, 0, 0), Quaternion.identity);
                tmp.gameObject.transform.SetParent(this.gameObject.transform);
                break;
            case "smith1":
                tmp = Instantiate(smithPanel, new Vector3(0, 0, 0), Quaternion.identity);
                tmp.gameObject.transform.SetParent(this.gameObject.transform);
                // Numbers 1 and 2 mark which smith opened the panel; GetHavingItem greys out
                // zero-count items only when it reads 1 or 2.
                tmp.GetComponent<DialogDestroyer>().SetNumber(1);
                break;
            case "smith2":
                tmp = Instantiate(smithPanel, new Vector3(0, 0, 0), Quaternion.identity);
                tmp.gameObject.transform.SetParent(this.gameObject.transform);
                tmp.GetComponent<DialogDestroyer>().SetNumber(2);
                break;
            case "animSmith":
                Hiders.SetActive(true);
                break;
            case "closeHide":
                Hiders.SetActive(false);
                break;
            case "rumor":
                tmp = Instantiate(RumorPanel, new Vector3(0, 0, 0), Quaternion.identity);
                tmp.gameObject.transform.SetParent(this.gameObject.transform);
                break;
            case "acce":
                tmp = Instantiate(EquipPanel, Vector3.zero, Quaternion.identity);
                tmp.gameObject.transform.SetParent(this.gameObject.transform);
                break;
            case "zukan":
                tmp = Instantiate(ZukanPanel, Vector3.zero, Quaternion.identity);
                tmp.gameObject.transform.SetParent(this.gameObject.transform);
                break;
        }
    }
}
