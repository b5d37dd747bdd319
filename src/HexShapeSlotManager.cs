/*
 * Keeps three slots, taken from the first three children, each holding a draggable preview of a
 * HexShape. Previews are spawned at Start unless the saved session flag is set outside the
 * tutorial. A spawn draws a random shape from HexShapeDatabase, or a fixed shape with set groups
 * for the middle slot early in the tutorial. It then builds scaled-down copies of the map's hex
 * prefab under a slot object and records the shape in currentShapes until RemoveHexShape drops it.
 * Slot positions come from hexMapRange in Configurations and the screen aspect.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HexShapeSlotManager : MonoBehaviour
{
    public static HexShapeSlotManager instance;
    public GameObject hexShapeSlotPrefab;

    public bool minimizedShapes { get; private set; }
    public Transform[] slots = new Transform[3];
    /// <summary>
    /// Both spawn overloads add to this list; RemoveHexShape takes entries out by matching with
    /// Equals.
    /// </summary>
    [SerializeField] public List<HexShape> currentShapes = new List<HexShape>();

    void Awake()
    {
        instance = this;
        slots[0] = transform.GetChild(0);
        slots[1] = transform.GetChild(1);
        slots[2] = transform.GetChild(2);
    }

    void Start()
    {
        CalculateVerticalPosition();
        CalculateSlotSeperationDistances();

        // Session 1 skips the initial spawn; SceneManager.RestartScene sets it to 0, so a restart
        // spawns fresh shapes.
        if (PlayerPrefs.GetInt("Session") == 1 && !Configurations.instance.tutorial)
        {
            return;
        }

        for (int i = 0; i < 3; i++)
        {
            SpawnNewHexShape(i);
        }
    }

    private void CalculateVerticalPosition()
    {
        // Screen.height and Screen.width are ints, so the ratio truncates. With range 3 on
        // 1080x1920, 7*1920/1080 = 12, minus 3 gives 9, and the slots sit at y = -9. Range 0 uses
        // 5 in place of 2*range+1.
        float distanceToTop = ((Configurations.data.hexMapRange >= 1 ? Configurations.data.hexMapRange * 2 + 1 : 5) * Screen.height / Screen.width) - Configurations.data.hexMapRange;
        distanceToTop *= -1;
        transform.position = new Vector2(0, distanceToTop);
    }

    private void CalculateSlotSeperationDistances()
    {
        var transformLeft = transform.GetChild(0);
        var transformRight = transform.GetChild(2);

        // The outer slots sit range+1 units left and right of the middle slot, which keeps its
        // position: x = -4 and 4 for range 3.
        transformLeft.localPosition = new Vector3(-1 * (Configurations.data.hexMapRange + 1), 0);
        transformRight.localPosition = new Vector3(Configurations.data.hexMapRange + 1, 0);
    }


    public void SpawnNewHexShape(int slotIndex)
    {
        Vector2 center = Vector2.zero;
        HexShape shape;
        // Tutorial phases 0 and 1 force shape 1 into the middle slot with two hexes of group 4 and
        // two of group 3. The casts need its first four hexes to be GroupedHex.
        if (Configurations.instance.tutorial && HexMap.instance.GetTutorialPhase() < 2 && slotIndex == 1)
        {
            shape = HexShapeDatabase.instance.GetShape(1);
            ((GroupedHex)shape.hexes[0]).group = 4;
            ((GroupedHex)shape.hexes[1]).group = 4;
            ((GroupedHex)shape.hexes[2]).group = 3;
            ((GroupedHex)shape.hexes[3]).group = 3;
        }
        else
        {
            shape = HexShapeDatabase.instance.GetRandomShape();
        }
        currentShapes.Add(shape);
        foreach (var hex in shape.hexes)
        {
            center += hex.Position(true);
        }

        // Mean of the hex centres, used as the slot object's spawn offset and stored as
        // centerOffset.
        center /= shape.hexes.Count;

        var go = Instantiate(hexShapeSlotPrefab, slots[slotIndex].position + (Vector3)center, Quaternion.identity, slots[slotIndex]);

        // The foreach casts each element to GroupedHex, so a plain Hex in the list throws.
        foreach (GroupedHex hex in shape.hexes)
        {
            Vector2 smallHexPos = hex.Position(true);

            Vector2 spawnPos = (smallHexPos + (Vector2)slots[slotIndex].transform.position);

            var smallHex = Instantiate(HexMap.instance.hexPrefab, spawnPos, Quaternion.identity, go.transform);
            smallHex.GetComponent<HexTile>().SetGroup(hex.group, changeColorImmediately: true);
            // The preview hexes get no collider and draw on the DraggingHexes sorting layer at 90%
            // scale. Only the slot object's BoxCollider2D is left to take input.
            smallHex.GetComponent<PolygonCollider2D>().enabled = false;
            smallHex.layer = LayerMask.NameToLayer("Default");
            smallHex.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "DraggingHexes";
            smallHex.transform.GetChild(0).localScale = Vector3.one * 0.9f;
        }

        if (Configurations.instance.tutorial)
        {
            // In the tutorial only the middle slot stays clickable, and only while the phase is 0
            // or 1; from phase 2 on, all three colliders are off.
            if (HexMap.instance.GetTutorialPhase() > 1)
            {
                go.GetComponent<BoxCollider2D>().enabled = false;
            }
            else if (slotIndex != 1)
            {
                go.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        go.transform.localScale = new Vector2(.7f, .7f);
        // The children were placed around slot position + center. Moving the scaled object back
        // onto its slot puts the shape's centroid on the slot, with each hex 0.7 * (position -
        // center) away.
        go.transform.localPosition = Vector2.zero;
        go.GetComponent<HexShapeSlotObject>().shape = shape;
        go.GetComponent<HexShapeSlotObject>().shape.id = shape.id;
        go.GetComponent<HexShapeSlotObject>().centerOffset = center;
        go.GetComponent<HexShapeSlotObject>().slotIndex = slotIndex;
    }

    /// <summary>
    /// Same build as the other overload, but for a shape supplied by the caller and with no
    /// tutorial substitution.
    /// </summary>
    public void SpawnNewHexShape(int slotIndex, HexShape shape)
    {
        Vector2 center = Vector2.zero;
        currentShapes.Add(shape);
        foreach (var hex in shape.hexes)
        {
            Vector2 smallHexPos = hex.Position(true);
            center += smallHexPos;
        }

        center /= shape.hexes.Count;

        var go = Instantiate(hexShapeSlotPrefab, slots[slotIndex].position + (Vector3)center, Quaternion.identity, slots[slotIndex]);

        foreach (GroupedHex hex in shape.hexes)
        {
            Vector2 smallHexPos = hex.Position(true);
            Vector2 spawnPos = (smallHexPos + (Vector2)slots[slotIndex].transform.position);
            var smallHex = Instantiate(HexMap.instance.hexPrefab, spawnPos, Quaternion.identity, go.transform);
            smallHex.GetComponent<HexTile>().SetGroup(hex.group, changeColorImmediately: true);
            smallHex.GetComponent<PolygonCollider2D>().enabled = false;
            smallHex.layer = LayerMask.NameToLayer("Default");
            smallHex.transform.GetChild(0).GetComponent<SpriteRenderer>().sortingLayerName = "DraggingHexes";
            smallHex.transform.GetChild(0).localScale = Vector3.one * 0.9f;
        }

        if (Configurations.instance.tutorial)
        {
            if (HexMap.instance.GetTutorialPhase() > 1)
            {
                go.GetComponent<BoxCollider2D>().enabled = false;
            }
            else if (slotIndex != 1)
            {
                go.GetComponent<BoxCollider2D>().enabled = false;
            }
        }

        go.transform.localScale = new Vector2(.7f, .7f);
        go.transform.localPosition = Vector2.zero;
        go.GetComponent<HexShapeSlotObject>().shape = shape;
        go.GetComponent<HexShapeSlotObject>().shape.id = shape.id;
        go.GetComponent<HexShapeSlotObject>().centerOffset = center;
        go.GetComponent<HexShapeSlotObject>().slotIndex = slotIndex;
    }

    public void RemoveHexShape(HexShape old)
    {
        currentShapes.Remove(old);
    }

    /// <summary>
    /// If any slot holds a shape of more than three hexes, every slot object is scaled to 0.75 and
    /// minimizedShapes is set. Otherwise all go back to scale 1. Either way this replaces the 0.7
    /// scale set at spawn.
    /// </summary>
    void CheckShapeSizes()
    {
        foreach (var slot in slots)
        {
            if (slot.childCount > 0)
            {
                HexShape shape = slot.GetChild(0).GetComponent<HexShapeSlotObject>().shape;
                if (shape.hexes.Count > 3)
                {
                    foreach (var slot_ in slots)
                    {
                        if (slot_.childCount > 0)
                        { slot_.GetChild(0).localScale = new Vector2(0.75f, 0.75f); }

                    }
                    minimizedShapes = true;
                    return;
                }
            }
        }
        foreach (var slot_ in slots)
        {
            if (slot_.childCount > 0)
            { slot_.GetChild(0).localScale = Vector2.one; }
        }
        minimizedShapes = false;
    }

}
