/*
 * Runs scene tests against shared game singletons. Each instance points
 * Application.persistentDataPath at its own temporary folder, resets the time scale and sends
 * Console output into a buffer; Dispose restores the console and deletes the folder. Tests search
 * that buffer for logged sounds, events and ads. The static helpers read and edit the board, the
 * slots and UI objects through the scene singletons, so a scene must be started before they are
 * used.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the example's scenes in a temporary data folder and reads and sets up the board.
/// </summary>
public abstract class GameTest : IDisposable
{
    private readonly string dataPath = Path.Combine(Path.GetTempPath(), "hexgame-tests-" + Guid.NewGuid());
    private readonly TextWriter console = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Application.persistentDataPath = dataPath;
        Time.timeScale = 1f;
        Console.SetOut(output);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        // The recursive delete removes files the test saved, such as session.dat.
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }

    protected static HexMap Map { get { return HexMap.instance; } }
    protected static ScoreManager Score { get { return ScoreManager.instance; } }

    protected static void StartGame()
    {
        // A zero Tutorial pref starts Game without the tutorial; only the tutorial test leaves the
        // pref unset.
        PlayerPrefs.SetInt("Tutorial", 0);
        Commands.Start("Game");
    }

    protected static HexTile Tile(int q, int r) { return Map.GetHexTile(q, r); }

    protected static void Fill(int group, params int[] qr)
    {
        // qr holds q,r pairs; an odd count reads past the end and throws.
        for (int i = 0; i < qr.Length; i += 2) Map.InsertHex(new GroupedHex(qr[i], qr[i + 1], group));
    }

    // Fills every tile but the given ones, no two neighbours of one colour
    protected static void FillBoardExcept(params int[] qr)
    {
        foreach (HexTile tile in Map.hexTileStorage)
        {
            Hex h = tile == null ? null : tile.GetHex();
            bool skip = false;
            for (int i = 0; h != null && i < qr.Length; i += 2) skip |= h.Q == qr[i] && h.R == qr[i + 1];
            // C# % keeps the sign, so adding 5 and taking %5 again keeps colours in 1..5 for
            // negative coordinates: (-4,0) gives -4, then 1, then colour 2. Each neighbour step
            // changes q+2r by 1 or 2, never a multiple of 5, so neighbours always differ.
            if (h != null && !skip) Fill(((h.Q + 2 * h.R) % 5 + 5) % 5 + 1, h.Q, h.R);
        }
    }

    // Replaces the slot's shape with a copy of database shape id in one colour
    protected static void PutShape(int slot, int id, int group)
    {
        PutShape(slot, HexShape.Clone(HexShapeDatabase.instance.shapes[id], group));
    }

    protected static void PutShape(int slot, HexShape shape)
    {
        HexShapeSlotObject old = Commands.SlotObject(slot);
        HexShapeSlotManager.instance.RemoveHexShape(old.shape);
        UnityEngine.Object.Destroy(old.gameObject);
        HexShapeSlotManager.instance.SpawnNewHexShape(slot, shape);
        Host.Frame(Commands.FrameTime);
    }

    protected static GameObject Find(string name) { return Host.objects.FirstOrDefault(g => g.name == name); }

    protected static bool Shown(string name) { GameObject g = Find(name); return g != null && g.activeInHierarchy; }

    /// <summary>
    /// Find returns null for an unknown name, so Shown gives false for it while TextOf throws.
    /// </summary>
    protected static string TextOf(string name) { return Find(name).GetComponent<TMPro.TMP_Text>().text; }

    protected static int Group(int q, int r) { return Tile(q, r).GetGroup(); }
}
