/*
 * Fits a 750 by 1334 reference layout to any screen by setting the camera's orthographic size and
 * its viewport rect, so the scene keeps its proportions and the spare space becomes margins. It
 * runs once in Awake, and on every frame when isUpdate is set.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScreenResizer : MonoBehaviour
{
    private Camera cam;
    [SerializeField]private bool isUpdate;  // インスペクタで調整できます
    [SerializeField] private float width = 750;    // 基準解像度
    [SerializeField] private float height = 1334;   // 基準解像度
    private float pixelPerUnit = 1f; // 1 Unity unit あたりの pixel
    private void Awake()
    {
        ScreenResize();
    }
    private void ScreenResize()
    {
        float windowAspect = (float)Screen.height / Screen.width;//可変
        float Aspect = height / width;//基準解像度
        cam = GetComponent<Camera>();

        // 基準解像度の縦サイズからカメラのorthographicSizeを算出
        cam.orthographicSize = height / 2 / pixelPerUnit;
        // 背景などにも同じ比率を適応できるようにRectプロパティで調整
        if (Aspect > windowAspect)
        {
            // 基準解像度を80%縮小にした場合、左右の余白はそれぞれ10%になる
            float esY = height / Screen.height;
            // Example for a wider 1536x2048 screen: esY = 1334/2048 ≈ 0.651, esX =
            // 750/(1536·0.651) ≈ 0.75, so the view is 75% wide with a 12.5% margin on each side.
            float esX = width / (Screen.width * esY);
            cam.rect = new Rect((1 - esX) / 2, 0, esX, 1);
        }
        else
        {
            // 基準解像度を80%縮小にした場合、上下の余白はそれぞれ10%になる
            float esX = width / Screen.width;
            // Example for a taller 1125x2436 screen: esX = 750/1125 ≈ 0.667, esY =
            // 1334/(2436·0.667) ≈ 0.821, so the view is centered with a band of about 8.9% above
            // and below.
            float esY = height / (Screen.height * esX);
            cam.rect = new Rect(0, (1 - esY) / 2, 1, esY);
        }
    }

    void Update()
    {
        if (isUpdate) ScreenResize();   // インスペクタで調整できます
    }
}
