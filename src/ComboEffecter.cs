/*
 * Fades a TextMeshPro label out. SetSpeed restarts the fade at full alpha, and Update lowers alpha
 * each frame until it reaches 0, then restores the font size to 300 and stops. TranceStop cancels
 * the fade and shows the text at full alpha.
 */
using UnityEngine;
using TMPro;

public class ComboEffecter : MonoBehaviour
{
    const float ALPHA = 1f;
    const float REGULARSIZE = 300f;
    TextMeshPro textCombo;
    float speed;
    float alpha = ALPHA;
    bool nowTrance = false;
    void Start()
    {
        textCombo = GetComponent<TextMeshPro>();
    }
    void Update()
    {
        if(nowTrance)
        {
            // Alpha drops by speed per second, so a speed of 2 fades from 1 to 0 in about 0.5
            // seconds.
            alpha -= Time.deltaTime * speed;
            textCombo.alpha = alpha;
            if(alpha <= 0)
            {
                textCombo.alpha = 0f;
                FontSize(REGULARSIZE);
                nowTrance = false;
            }
        }
    }

    public void SetSpeed(float f)
    {
        alpha = ALPHA;
        speed = f;
        nowTrance = true;
    }
    public void FontSize(float f)
    {
        textCombo.fontSize = f;
    }

    public void SetColor(string color)
    {
        // Only these three strings change the color; any other value leaves the color as it was.
        switch(color)
        {
            case "red":
                textCombo.color = Color.red;
                break;
            case "green":
                textCombo.color = Color.green;
                break;
            case "white":
                textCombo.color = Color.white;
                break;
        }
    }

    public void TranceStop()
    {
        nowTrance = false;
        textCombo.alpha = 1f;
    }
    
}
