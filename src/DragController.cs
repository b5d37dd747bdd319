using UnityEngine;

/// <summary>
/// Turns touches into moves: drags a shape from a slot onto the board and drops it there, or taps
/// a tile to explode its group (or the lotus area while the booster is on).
/// </summary>
public class DragController : MonoBehaviour
{
    public static DragController instance;

    private HexShapeSlotObject draggedObject;
    private HexTile targetTile;
    private Vector3 textAnimationPosition;

    void Awake()
    {
        instance = this;
    }

    void Update()
    {
        Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0))
        {
            OnPress(point);
        }
        else if (draggedObject != null && Input.GetMouseButton(0))
        {
            OnDrag(point);
        }
        else if (draggedObject != null && Input.GetMouseButtonUp(0))
        {
            OnDrop();
        }
    }

    // A press on a slot's shape starts a drag; a press on a board tile explodes there
    private void OnPress(Vector2 point)
    {
        HexShapeSlotObject slotObject = FindAt<HexShapeSlotObject>(point);
        if (slotObject != null)
        {
            draggedObject = slotObject;
            draggedObject.SetShakable(false);
            return;
        }

        HexTile tile = FindAt<HexTile>(point);
        if (tile == null)
            return;

        textAnimationPosition = tile.transform.position;
        if (LotusController.instance.IsLotusBoosterActive())
        {
            ScoreManager.instance.SpendCoin(LotusController.instance.requiredCoinAmount);
            HexMap.instance.ExplodeLotus(tile);
        }
        else
        {
            HexMap.instance.ExplodeHexTile(tile);
            NeighborhoodEffectRenderer.RenderTheBorders();
        }
    }

    // The shape follows the pointer at full size and shows its ghost on the tiles under it
    private void OnDrag(Vector2 point)
    {
        draggedObject.transform.position = point;
        draggedObject.transform.localScale = Vector3.one;

        targetTile = FindAt<HexTile>(point - draggedObject.centerOffset);
        if (targetTile != null)
        {
            HexMap.instance.DrawHexShapeGhost(draggedObject.shape, targetTile);
        }
        else
        {
            HexMap.instance.ClearGhostTiles();
        }
    }

    // Places the shape when it fits and refills its slot; otherwise it goes back to its slot
    private void OnDrop()
    {
        HexMap.instance.ClearGhostTiles();

        if (targetTile != null)
        {
            textAnimationPosition = targetTile.transform.position;
        }

        if (targetTile != null && HexMap.instance.InsertShapeBool(draggedObject.shape, targetTile))
        {
            HexShapeSlotManager.instance.RemoveHexShape(draggedObject.shape);
            draggedObject.MoveToLocation(targetTile.transform.position + (Vector3)draggedObject.centerOffset);

            if (Configurations.instance.tutorial && HexMap.instance.GetTutorialPhase() < 2)
            {
                HexMap.instance.SetTutorialPhase(2);
            }

            // The dropped object leaves its slot, so that the slot's child 0 is the shape it offers
            draggedObject.transform.SetParent(null);
            HexShapeSlotManager.instance.SpawnNewHexShape(draggedObject.slotIndex);
            NeighborhoodEffectRenderer.RenderTheBorders();
            Configurations.SaveSession();
            HexMap.instance.RequestCheckIfGameOver();
        }
        else
        {
            draggedObject.transform.localPosition = Vector3.zero;
            draggedObject.transform.localScale = new Vector3(.7f, .7f, 1f);
            draggedObject.SetShakable(true);
        }

        draggedObject = null;
        targetTile = null;
    }

    // The first enabled collider under the point whose object has a T
    private T FindAt<T>(Vector2 point) where T : Component
    {
        foreach (Collider2D hit in Physics2D.OverlapPointAll(point))
        {
            T found = hit.GetComponent<T>();
            if (found != null)
                return found;
        }
        return null;
    }

    public Vector3 GetTextAnimationPosition()
    {
        return textAnimationPosition;
    }
}
