using System;
using System.Globalization;
using System.Linq;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Vectrosity;

/// <summary>
/// The host's part: starts a scene, runs frames of 1/30 s, turns commands into touches, clicks and
/// keys, and prints what the screen shows.
/// </summary>
public static class Commands
{
    public const float FrameTime = 1f / 30f;

    public static void Start(string scene)
    {
        Scenes.Register();
        Host.LoadScene(scene);
        Host.Frame(FrameTime);
    }

    public static void Wait(float seconds)
    {
        for (float t = FrameTime / 2; t < seconds; t += FrameTime) Host.Frame(FrameTime);
    }

    private static Vector2 ScreenOf(Vector3 world)
    {
        return Camera.main.WorldToScreenPoint(world);
    }

    private static void Touch(Vector2 screen, bool down, bool held, bool up)
    {
        Host.Pointer(screen, down, held, up);
        Host.Frame(FrameTime);
    }

    // Press and release on board hex (q, r)
    public static void Tap(int q, int r)
    {
        Vector2 p = ScreenOf(new Hex(q, r).Position(true));
        Touch(p, true, true, false);
        Touch(p, false, false, true);
    }

    // Drags the shape of the slot so that its hex (0, 0) lies over board hex (q, r), and releases it
    public static void Drag(int slot, int q, int r)
    {
        Transform slotTransform = HexShapeSlotManager.instance.slots[slot];
        HexShapeSlotObject shape = SlotObject(slot);
        Touch(ScreenOf(slotTransform.position), true, true, false);
        Vector2 target = ScreenOf(new Hex(q, r).Position(true) + shape.centerOffset);
        Touch(target, false, true, false);
        Touch(target, false, false, true);
    }

    // The shape that the slot offers
    public static HexShapeSlotObject SlotObject(int slot)
    {
        return HexShapeSlotManager.instance.slots[slot].GetChild(0).GetComponent<HexShapeSlotObject>();
    }

    // Clicks the active Button, or flips the active Toggle, of that name; false when there is none to click
    public static bool Click(string name)
    {
        Selectable target = Host.objects.Where(g => g.name == name && g.activeInHierarchy)
            .Select(g => g.GetComponent<Selectable>()).FirstOrDefault(s => s != null && s.interactable);
        if (target == null) return false;
        if (target is Toggle) ((Toggle)target).isOn = !((Toggle)target).isOn;
        else ((Button)target).onClick.Invoke();
        // A second frame lets a scene that the click loads start
        Host.Frame(FrameTime);
        Host.Frame(FrameTime);
        return true;
    }

    public static void Key(KeyCode key)
    {
        Host.Key(key);
        Host.Frame(FrameTime);
    }

    // Runs one command line; returns a message when it is not understood or cannot be done
    public static string Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        int a, b, c;
        float seconds;
        KeyCode key;
        if (w.Length == 3 && w[0] == "tap" && int.TryParse(w[1], out a) && int.TryParse(w[2], out b)) Tap(a, b);
        else if (w.Length == 4 && w[0] == "drag" && int.TryParse(w[1], out a) && a >= 0 && a < 3 && int.TryParse(w[2], out b) && int.TryParse(w[3], out c)) Drag(a, b, c);
        else if (w.Length == 2 && w[0] == "click") { if (!Click(w[1])) return "nothing to click named " + w[1]; }
        else if (w.Length == 2 && w[0] == "key" && Enum.TryParse(w[1], out key)) Key(key);
        else if (w.Length == 2 && w[0] == "wait" && float.TryParse(w[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) Wait(seconds);
        else return "unknown command: " + line.Trim() + " (tap Q R, drag S Q R, click NAME, key NAME, wait SECONDS)";
        return null;
    }

    // What the screen shows: texts, the UI objects, the board, the slots and the borders
    public static string Show()
    {
        StringBuilder s = new StringBuilder("== " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ==\n");
        foreach (GameObject g in Host.objects.Where(g => g.activeInHierarchy))
        {
            TMP_Text text = g.GetComponent<TMP_Text>();
            TextMesh mesh = g.GetComponent<TextMesh>();
            if (text != null || mesh != null) s.Append(g.name + ": " + (text != null ? text.text : mesh.text).Replace("\n", " ").Trim() + "\n");
        }
        GameObject canvas = Host.objects.FirstOrDefault(g => g.name == "Canvas");
        if (canvas != null) s.Append("UI:" + Describe(canvas.transform) + "\n");
        HexMap map = HexMap.instance;
        if (map && map.hexTileStorage != null)
        {
            for (int r = map.range; r >= -map.range; r--)
            {
                int q0 = Math.Max(-map.range, -map.range - r);
                s.Append("R" + r.ToString("+0;-0;+0") + " Q" + q0.ToString("+0;-0;+0") + ": " + new string(' ', Math.Abs(r) * 2));
                for (int q = q0; q <= Math.Min(map.range, map.range - r); q++)
                {
                    HexTile tile = map.GetHexTile(q, r);
                    string mark = map.GetGhostTiles().Contains(tile) ? "+" : tile.GetGlow() ? "*" : " ";
                    s.Append((tile.GetGroup() == 0 ? "." : tile.GetGroup().ToString()) + mark + "  ");
                }
                s.Append("\n");
            }
            for (int i = 0; i < 3; i++)
            {
                HexShapeSlotObject slot = SlotObject(i);
                s.Append("slot " + i + ": " + string.Join(" ", slot.shape.hexes.Select(h => h.Q + "," + h.R + "=" + ((GroupedHex)h).group)) + "\n");
            }
            s.Append("borders: " + VectorLine.drawnLines.Count + "\n");
        }
        return s.ToString();
    }

    private static string Describe(Transform parent)
    {
        StringBuilder s = new StringBuilder();
        foreach (Transform child in parent)
        {
            if (!child.gameObject.activeSelf) continue;
            Toggle toggle = child.GetComponent<Toggle>();
            Image image = child.GetComponent<Image>();
            s.Append(" " + child.name);
            if (toggle != null) s.Append("[" + (toggle.isOn ? "on" : "off") + (toggle.interactable ? "" : ",locked") + "]");
            if (image != null && image.fillAmount < 1) s.Append("[fill " + image.fillAmount.ToString("0.00") + "]");
            s.Append(Describe(child));
        }
        return s.ToString();
    }
}
