/*
 * Grows a mask's height frame by frame after SetOpen while keeping the width read at Start.
 * CloseMask collapses it back to zero height.
 */
using UnityEngine;

public class ScaleChanger : MonoBehaviour {

    private float height;
    private float width;

    private bool openMask;
    private bool nowOpen;

    private RectTransform rect;

    void Start ()
    {
        rect = GetComponent<RectTransform>();
        height = 0;
        width = this.GetComponent<RectTransform>().sizeDelta.x;
    }
	
    void Update()
    {
        if(openMask)
        {
            // Height rises 80 units per frame, not per second, so the open speed follows the frame
            // rate. On a 1080-high screen it stops on the fourteenth frame, at 1120.
            height = height + 80.0f;
            rect.sizeDelta = new Vector2(width, height);
            if(height > Screen.height)
            {
                openMask = false;
            }
        }
        
        if(nowOpen)
        {
            SkipEffect();
            nowOpen = false;
        }
    }

    public void SetOpen()
    {
        openMask = true;
        nowOpen = true;
    }

    public void CloseMask()
    {
        rect.sizeDelta = new Vector2(width, 0.0f);
        height = 0.0f;
    }

    private void SkipEffect()
    {
    }
 }
