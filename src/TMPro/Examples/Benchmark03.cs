/*
 * Creates NumberOfNPC text objects at the origin when the scene starts, each showing a yellow "@"
 * at size 96. A SpawnType of 0 adds a TextMeshPro component; any other value adds a legacy
 * TextMesh built from TheFont.
 */
using UnityEngine;

namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0; // 0 TMP, 1 TM
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }

        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    GameObject textGameObject = new GameObject();
                    textGameObject.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshComponent = textGameObject.AddComponent<TextMeshPro>();
                    textMeshComponent.alignment = TextAlignmentOptions.Center;
                    textMeshComponent.fontSize = 96;
                    textMeshComponent.text = "@";
                    textMeshComponent.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject textGameObject = new GameObject();
                    textGameObject.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMeshComponent = textGameObject.AddComponent<TextMesh>();
                    // A legacy TextMesh draws with its font's material, so both the renderer's
                    // sharedMaterial and the font are taken from TheFont, which must be assigned
                    // for this branch.
                    textMeshComponent.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMeshComponent.font = TheFont;
                    textMeshComponent.anchor = TextAnchor.MiddleCenter;
                    textMeshComponent.fontSize = 96;
                    textMeshComponent.color = new Color32(255, 255, 0, 255);
                    textMeshComponent.text = "@";
                }
            }
        }
    }
}
