/*
 * Drives one tile's sprite colour. SetGroup picks the base colour, and the highlight methods tint
 * empty tiles with translucent colours. While glow is set and the tile is not highlighted, Update
 * blends the base colour toward glowColor using the value shared through GlowEffectController.
 * Group 0 resets the tile to its grey, smaller empty look.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class HexTile : MonoBehaviour {
    [Header ("UI References")]
    public TextMeshPro text;

    [SerializeField] private bool filled;

    [SerializeField] private bool glow;
    private static float glowOffset = 0;

    [SerializeField] private bool highlighted;
    [SerializeField] private int group;
    [SerializeField] private Color color;
    [SerializeField] private Color glowColor;

    [SerializeField] Hex hex;

    private SpriteRenderer renderer;

    private bool glowStarted;
    private float glowValue;

    private void Awake () {
        // Colour, sorting order and scale changes all go to the first child, not to this object.
        renderer = transform.GetChild(0).GetComponent<SpriteRenderer>();
    }

    private void Start () {

    }

    private void Update () {
        glowValue = GlowEffectController.GetValue();

        if(glow && !highlighted) {
            // On the first glowing frame this only sets the shared offset and marks the glow as
            // started, so blending begins on the next frame.
            if (!glowStarted) {
                GlowEffectController.SetGlowOffset();
                glowStarted = true;
            } else {
                // The blend always starts from the stored base colour, so a factor of 0 shows
                // color and a factor of 1 shows glowColor.
                SetColor(Color.Lerp(color, glowColor, GlowEffectController.GetValue()));
            }
        }
    }

    private void OnMouseEnter () {
        
    }

    private void OnMouseOver () {
        
    }

    private void OnMouseExit () {
        
    }

    public void SetHex (Hex hex) {
        this.hex = hex;
    }

    public Hex GetHex () {
        return hex;
    }

    public void SetColor (Color c) {
        renderer.color = c;
    }

    public Color GetColor () {
        return this.color;
    }

    public int GetGroup() {
        return group;
    }

    public void SetGlow(bool glow) {
        // This overload resets glowColor to black, so a later glow fades toward black. Turning the
        // glow off restores the base colour at once, which the two-argument overload does not do.
        this.glowColor = Color.black;
        this.glow = glow;
        if (!glow) {
            SetColor(this.color);
        }
    }

    public bool GetGlow () {
        return this.glow;
    }

    public void SetGlow (bool glow, Color glowColor) {
        this.glowColor = glowColor;
        this.glow = glow;
    }

    /// <summary>
    /// Both branches clear glow, glowStarted and highlighted, so a regrouped tile starts its glow
    /// from the beginning.
    /// </summary>
    public void SetGroup(int groupNo, bool changeColorImmediately) { // 0 means no group
        if(groupNo == 0) {
            this.glow = false;
            this.glowStarted = false;
            this.highlighted = false;
            this.group = groupNo;
            // Group 0 uses the same 80/255 grey as DehighlightTile, sorts behind at -20 and
            // shrinks the child to 0.9.
            this.color = new Color (80f / 255, 80f / 255, 80f / 255, 1);
            SetColor (this.color);
            renderer.sortingOrder = -20;
            transform.GetChild (0).localScale = Vector3.one * 0.9f;
        } else {
            this.glow = false;
            this.glowStarted = false;
            this.group = groupNo;
            this.highlighted = false;
            this.color = HexColorDatabase.instance.GetColor(groupNo);
            if (changeColorImmediately) {
                SetColor(this.color);
            } else {
                // The colour is applied through a coroutine 0.17 s later, while the fields above
                // change at once.
                RequestSetColorLater(0.17f, this.color);
            }
            transform.GetChild(0).localScale = Vector3.one;
        }
    }

    public bool GetFilled () {
        return filled;
    }

    public void SetFilled (bool filled) {
        this.filled = filled;
    }

    public void FillHexTile () {
        filled = true;
        renderer.sortingOrder = -20;
    }

    public void EmptyHexTile () {
        filled = false;
        GetComponent<HexTileAnimation>().Play("Empty");
    }

    public void HighlightTile () {
        // Highlights only change empty tiles; filled tiles keep their colour.
        if (!filled) {
            SetColor (new Color (255f / 255, 255f / 255, 255f / 255, 0.5f));
        }
    }

    public void HighlightTile (Color c) {
        if (!filled) {
            // Multiplying colours works per component, so c keeps its RGB and its alpha is halved;
            // an alpha of 1 becomes 0.5.
            SetColor (c * new Color (255f / 255, 255f / 255, 255f / 255, 0.5f));
        }
    }

    public void HighlightTile(int group) {
        if (!filled) {
            // Only this overload sets highlighted, which pauses the glow blend in Update until
            // DehighlightTile or SetGroup clears it.
            SetColor (HexColorDatabase.instance.GetColor(group) * new Color (255f / 255, 255f / 255, 255f / 255, 0.3f));
            this.highlighted = true;
        }
    }

    public void DehighlightTile () {
        if (!filled) {
            // This restores the empty grey, not this.color, so a grouped tile must get its colour
            // back through SetGroup or SetColor.
            SetColor (new Color (80f / 255, 80f / 255, 80f / 255, 1));
            this.highlighted = false;
        }
    }

    public void RequestSetColorLater (float seconds, Color c) {
        StartCoroutine (SetColorLater (seconds, c));
    }

    /// <summary>
    /// The coroutine runs on this component, so disabling or destroying the tile before the delay
    /// ends stops it.
    /// </summary>
    private IEnumerator SetColorLater (float seconds, Color c) {
        yield return new WaitForSeconds (seconds);
        SetColor (c);
    }

    public void SetGlowStarted (bool b) {
        this.glowStarted = b;
    }

    public bool GetGlowStarted () {
        return this.glowStarted;
    }
}
