/*
 * Handles picking a material in a selection dialog: reads which slot the dialog is filling and
 * this entry's item number, hands both to the smithing manager's slot setter and slot icon, then
 * closes the dialog.
 */
using UnityEngine;

public class MatelButton : MonoBehaviour {

    private GameObject Smith;

    private SmithManager sm;

    private ItemDetail id;

    private int selectNum;
    private int matelNo;

	public void SelectMatel()
    {
        selectNum = transform.root.GetComponentInChildren<DialogDestroyer>().GetNumber();
        id = GetComponent<ItemDetail>();
        matelNo = id.GetNumber();
        Smith = GameObject.FindWithTag("Smith");
        sm = Smith.GetComponent<SmithManager>();
        // Slot numbers other than 1 and 2 set nothing, but the dialog still closes.
        switch(selectNum)
        {
            case 1:
            sm.SetMatel1No(matelNo);
            sm.SetButtonImage(selectNum,matelNo);
            break;
            case 2:
            sm.SetMatel2No(matelNo);
            sm.SetButtonImage(selectNum, matelNo);
            break;
        }
        transform.root.GetComponentInChildren<DialogDestroyer>().DialogDestroy();
    }

}
