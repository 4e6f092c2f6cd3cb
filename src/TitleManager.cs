/*
 * Runs the title screen: it plays title music and makes the press-button text fade out and in over
 * and over. On the button press it goes straight to the main scene if the first tutorial flag is
 * set. Otherwise it fades a white image to opaque and then loads the prologue.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class TitleManager : MonoBehaviour
{
    public GameObject TextPressButton;
    public GameObject ImageWhite;
    private Text pressText;
    private float r;
    private float g;
    private float b;
    private float a;
    private bool alphaUp = false;

    void Start()
    {
        pressText = TextPressButton.GetComponent<Text>();
        // The text's own RGB and starting alpha are kept, so only alpha changes while it pulses.
        r = pressText.color.r;
        g = pressText.color.g;
        b = pressText.color.b;
        a = pressText.color.a;
        SoundManager.Instance.PlayBGM(0);
    }
    void Update()
    {
        
        if(alphaUp)
        {
            // Alpha moves 0.02 each frame, so a full fade takes about 50 frames and its speed
            // depends on the frame rate.
            a += 0.02f;
            pressText.color = new Color(r, g, b, a);
            if (a > 0.99f)
            {
                alphaUp = false;
            }
        }
        else
        {
            a -= 0.02f;
            pressText.color = new Color(r, g, b, a);
            if (a < 0.01f)
            {
                alphaUp = true;
            }
        }
    }
    public void TitleButton()
    {
        SoundManager.Instance.PlaySE(3);
        //チュートリアルをみていなければDOTween表示
        if (PlayerData.Instance.tutorialAnnounce[0])
        {
            SceneManager.LoadSceneAsync("main");
        }
        else
        {
            ImageWhite.SetActive(true);
            Image colorFade = ImageWhite.GetComponent<Image>(); 
            // Fades the white overlay's alpha to 1 over 1.5 seconds; the scene loads only after
            // the fade ends.
            DOTween.ToAlpha(() => colorFade.color, color => colorFade.color = color, 1, 1.5f)
                 .OnComplete(() => { SceneManager.LoadSceneAsync("prologue"); });
       }
        ;
    }

}
