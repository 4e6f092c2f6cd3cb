using UnityEngine;

/// <summary>
/// Flips through tutorial pictures on this Image, wrapping at both ends, and CloseTutorial hides
/// this object's whole hierarchy root.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    int nowPage = 0;
    [SerializeField] Sprite[] pictures = new Sprite[0];
    public void PageMove(int num)
    {
        SoundManager.Instance.PlaySE(0);
        nowPage = nowPage + num;
        // With three pictures, page 2 plus 1 goes to 0 and page 0 minus 1 goes to 2.
        if(nowPage > pictures.Length - 1)
        {
            nowPage = 0;
        }
        else if(nowPage < 0)
        {
            nowPage = pictures.Length - 1;
        }

        GetComponent<UnityEngine.UI.Image>().sprite = pictures[nowPage];
    }

    public void CloseTutorial()
    {
        SoundManager.Instance.PlaySE(1);
        transform.root.gameObject.SetActive(false);
    }
}
