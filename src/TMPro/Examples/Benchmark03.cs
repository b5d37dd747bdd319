/*
 * Creates NumberOfNPC objects at the origin, each showing a yellow "@" at font size 96. It uses
 * TextMeshPro components when SpawnType is 0 and legacy TextMesh components drawn with TheFont
 * otherwise.
 */
using UnityEngine;
using TMPro;


namespace TMPro.Examples
{
    public class Benchmark03 : MonoBehaviour
    {

        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {
        }

        void Start()
        {
            for (int i = 0; i < NumberOfNPC; i++)
            {
                // Any SpawnType other than 0 takes the TextMesh branch, which needs TheFont
                // assigned.
                if (SpawnType == 0)
                {
                    GameObject go = new GameObject();
                    // Every object is placed at the origin, so all of them overlap.
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshComponent = go.AddComponent<TextMeshPro>();
                    textMeshComponent.alignment = TextAlignmentOptions.Center;
                    textMeshComponent.fontSize = 96;
                    textMeshComponent.text = "@";
                    textMeshComponent.color = new Color32(255, 255, 0, 255);
                }
                else
                {
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMeshComponent = go.AddComponent<TextMesh>();
                    // The legacy text renderer draws glyphs from the font's texture, so its
                    // material is set to TheFont's material as well as assigning the font.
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
