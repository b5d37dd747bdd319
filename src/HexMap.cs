using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Owns the board. Tiles live in a square array of side range*2+1 addressed by row = R + range and
/// column = Q + range + min(0, R); slots outside the hexagon stay null.
/// </summary>
public class HexMap : MonoBehaviour
{
    // Singleton
    public static HexMap instance;

    // Variables
    public GameObject hexPrefab;
    public int range;

    [SerializeField]
    public Hex[,] hexStorage;
    [SerializeField]
    public HexTile[,] hexTileStorage;
    [SerializeField]
    private List<HexTile> ghostedTiles = new List<HexTile>();

    public Transform gameOverScreen;

    // Continue Playing
    private int continueChance = 1;

    // Reference to score controller object
    private ScoreManager scoreManager;

    // Combo
    private List<HexTile> lastInsertedHexShape = new List<HexTile>();

    // Tutorial
    [SerializeField]
    private int tutorialPhase = 0;

    public Transform tutorialPanel;
    private TMPro.TextMeshProUGUI tutorialText;

    public Transform tutorialHand;

    public Transform tutorialBlackMask;

    // Test
    private Vector2 testPoint;

    // Initializers
    private void Awake()
    {
        // Other classes reach the board through this static, so only one HexMap may be live; a
        // second Awake overwrites it.
        instance = this;

        // UI
        tutorialText = tutorialPanel.GetChild(0).GetComponent<TMPro.TextMeshProUGUI>();
    }

    private void Start()
    {
        // Range must be read before the storages are sized, and the board must exist before the
        // camera zoom, session restore or tutorial touch any tile.
        range = Configurations.data.hexMapRange;

        InitializeStorages();
        GenerateFlatTopHexagonMap();
        CameraSettings.instance.SetZoomByWidthOfHexMap(range);

        // Reference to score object
        scoreManager = GetComponent<ScoreManager>();

        // After board is initialized turn on the drag physic back on
        GameObject.FindGameObjectWithTag("Settings").GetComponent<DragController>().enabled = true;

        // Continue Playing Ability
        continueChance = 1;

        // Check for tutorial
        if (Configurations.instance.tutorial)
        {
            SetTutorialPhase(0);
        }
        else // Session Management
        {
            Configurations.LoadSession();

            // Session 1 means a saved game to resume; OnGameOver writes 0 so a finished game is
            // not restored.
            if (PlayerPrefs.GetInt("Session") == 1)
            {
                foreach (GroupedHex hex in Configurations.lastLoadedSession.hexesOnBoard)
                {
                    instance.InsertHex(hex);
                }

                // Set the score and continueChance
                ScoreManager.instance.scoreModel = Configurations.lastLoadedSession.lastScore;
                continueChance = Configurations.lastLoadedSession.continueChance;

                // Exactly three slots are refilled, so the saved avaliableShapes list must hold at
                // least three entries.
                for (int i = 0; i < 3; i++)
                {
                    HexShapeSlotManager.instance.SpawnNewHexShape(i, Configurations.lastLoadedSession.avaliableShapes[i]);
                }

                // Delayed by a second so restored tiles and slots are in place before the
                // game-over test runs.
                RequestCheckIfGameOver(1f);
            }
        }

        // Lastly Render the Border Items
        NeighborhoodEffectRenderer.RenderTheBorders();
    }

    void Update()
    {
        
    }

    // Draw the bounding sphere on the test point
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(testPoint, 0.5f);
    }

    // Generates a 2D square shaped array storage for both internal hex data and tile
    private void InitializeStorages()
    {
        // Range 3 - Index(0-6)
        int mapSize = range * 2 + 1;

        // For range 3 the side is 7, indices 0 to 6; corners of this square never hold a tile.
        hexStorage = new Hex[mapSize, mapSize];
        hexTileStorage = new HexTile[mapSize, mapSize];
    }

    // Clears the hex map
    public void ClearHexMap()
    {
        foreach (var hexTile in hexTileStorage)
        {
            if(hexTile != null)
            {
                hexTile.SetGroup(0, true);
                hexTile.EmptyHexTile();
            }
        }

        // Lastly Render the Border Items
        NeighborhoodEffectRenderer.RenderTheBorders();
    }

    // Generates a flat top hexagon shaped map using hexagon coordinates
    private void GenerateFlatTopHexagonMap()
    {
        // Axial hexagon bounds: for q, r runs over max(-range, -q-range) to min(range, -q+range).
        // With range 3 and q = 2 that is r = -3 to 1.
        for (int hq = -range; hq <= range; hq++)
        {
            int r1 = Mathf.Max(-range, -hq - range);
            int r2 = Mathf.Min(range, -hq + range);

            for (int hr = r1; hr <= r2; hr++)
            {
                // Generate the hex object
                Hex hex = new GroupedHex(hq, hr, -1);

                // Generate the tile with generated hex object
                GameObject instantiatedHex = Instantiate(hexPrefab, hex.Position(true), Quaternion.identity, transform);
                // Shrinks the visual child to 90% so neighbouring tiles show a gap.
                instantiatedHex.transform.GetChild(0).localScale = Vector3.one * 0.9f;

                instantiatedHex.GetComponent<HexTile>().SetHex(hex);

                // Store them for lookup
                hexStorage[hr + range, hq + range + Mathf.Min(0, hr)] = hex;
                hexTileStorage[hr + range, hq + range + Mathf.Min(0, hr)] = instantiatedHex.GetComponent<HexTile>();

                // Set group and name
                instantiatedHex.GetComponent<HexTile>().SetGroup(0, true);
                instantiatedHex.transform.name = hex.ToString();
            }
        }
    }

    // Get hex at a 2D board position
    public Hex GetHex(int column, int row)
    {
        // These bounds only reject indices outside the square; a coordinate in a corner of the
        // square returns the null placeholder, which callers treat as off the board.
        int _row = row + range;
        int _column = column + range + Mathf.Min(0, row);

        if (_row >= (range * 2 + 1) || _column >= (range * 2 + 1) || _row < 0 || _column < 0)
            return null;

        return hexStorage[_row, _column];
    }

    // Get Hextile by hex
    public HexTile GetHexTile(Hex hex)
    {
        int _row = hex.R + range;
        int _column = hex.Q + range + Mathf.Min(0, hex.R);

        if (_row >= (range * 2 + 1) || _column >= (range * 2 + 1) || _row < 0 || _column < 0)
            return null;

        return hexTileStorage[_row, _column];
    }

    // Get Hex Tile at a 2D board position
    public HexTile GetHexTile(int column, int row)
    {
        int _row = row + range;
        int _column = column + range + Mathf.Min(0, row);

        if (_row >= (range * 2 + 1) || _column >= (range * 2 + 1) || _row < 0 || _column < 0)
            return null;

        return hexTileStorage[_row, _column];
    }

    // Fill hex tile data
    public void InsertHex(GroupedHex groupedHex)
    {
        // Assumes the hex is on the board; an off-board hex returns null and FillHexTile throws.
        HexTile tile = instance.GetHexTile(groupedHex);

        tile.FillHexTile();
        tile.SetGroup(groupedHex.group, true);
    }

    // Generate projected grouped hex object on grid
    public void InsertShape(HexShape shape, HexTile targetTile)
    {
        // Clearing the last inserted shapes
        lastInsertedHexShape.Clear();

        // Evaluating if we can insert that shape
        foreach (var myHex in shape.hexes)
        {
            // First pass only checks, so a shape that overlaps a filled or off-board tile leaves
            // the board untouched.
            HexTile targetHexTile = GetHexTile(Hex.AddHex(targetTile.GetHex(), myHex));

            // Returning here leaves lastInsertedHexShape empty because it was cleared above.
            if (targetHexTile == null || targetHexTile.GetFilled())
                return;
        }

        // Insert shape if it's insertable
        foreach (GroupedHex myHex in shape.hexes)
        {
            HexTile targetHexTile = GetHexTile(Hex.AddHex(targetTile.GetHex(), myHex));

            targetHexTile.FillHexTile();
            // Passing false skips the border redraw per tile; callers redraw later.
            targetHexTile.SetGroup(myHex.group, false); // We don't want to render borders each time, we can render when it's game over

            // Add them to the newly inserted shape
            lastInsertedHexShape.Add(targetHexTile);
        }

        // Add score
        scoreManager.AddScoreWithoutCombo(shape.hexes.Count * Configurations.data.hexPlacementPoints);
    }

    // The same as the InsertShape() method only it returns boolean
    public bool InsertShapeBool(HexShape shape, HexTile targetTile)
    {
        // Clearing the last inserted shapes
        lastInsertedHexShape.Clear();

        // Evaluating if we can insert that shape
        foreach (var myHex in shape.hexes)
        {
            HexTile targetHexTile = GetHexTile(Hex.AddHex(targetTile.GetHex(), myHex));

            if (targetHexTile == null || targetHexTile.GetFilled())
                return false;
        }

        // Insert shape if it's insertable
        foreach (GroupedHex myHex in shape.hexes)
        {
            HexTile targetHexTile = GetHexTile(Hex.AddHex(targetTile.GetHex(), myHex));

            targetHexTile.FillHexTile();
            targetHexTile.SetGroup(myHex.group, false); // We don't want to render borders each time, we can render when it's game over

            // Add them to the newly inserted shape
            lastInsertedHexShape.Add(targetHexTile);
        }

        // Add score
        scoreManager.AddScoreWithoutCombo(shape.hexes.Count * Configurations.data.hexPlacementPoints);

        return true;
    }

    public bool IsShapeInsertable(HexShape shape, HexTile targetTile)
    {
        // Evaluating if we can insert that shape
        foreach (var myHex in shape.hexes)
        {
            HexTile targetHexTile = GetHexTile(Hex.AddHex(targetTile.GetHex(), myHex));

            if (targetHexTile == null || targetHexTile.GetFilled())
                return false;
        }

        return true;
    }

    public bool IfInsertShape(HexShape shape, HexTile targetTile)
    {
        // Evaluating if we can insert that shape
        foreach (var myHex in shape.hexes)
        {
            HexTile targetHexTile = GetHexTile(Hex.AddHex(targetTile.GetHex(), myHex));

            if (targetHexTile == null || targetHexTile.GetFilled())
                return false;
        }

        return true;
    }

    // Ghost the tiles
    public void DrawHexShapeGhost(HexShape shape, HexTile targetTile)
    {
        // Old ghosts are cleared before validating, so an invalid drop position shows no ghost at
        // all.
        ClearGhostTiles();

        // Evaluating if we can insert that shape
        foreach (var myHex in shape.hexes)
        {
            HexTile targetHexTile = GetHexTile(Hex.AddHex(targetTile.GetHex(), myHex));

            if (targetHexTile == null || targetHexTile.GetFilled())
                return;
        }

        // Insert shape if it's insertable
        foreach (GroupedHex myHex in shape.hexes)
        {
            HexTile targetHexTile = GetHexTile(Hex.AddHex(targetTile.GetHex(), myHex));
         
            targetHexTile.HighlightTile(myHex.group);
            ghostedTiles.Add(targetHexTile);
        }
    }

    public void DrawHexTileGhost(List<HexTile> hextiles)
    {
        
    }

    // Clears all the ghost tiles
    public void ClearGhostTiles()
    {
        if(ghostedTiles.Count > 0)
        {
            foreach (var tile in ghostedTiles)
            {
                tile.DehighlightTile();
            }

            ghostedTiles.Clear();
        }
    }

    // Search for adjacent same color hex tiles, use a jsut like Bredth-First Search algorithm
    public void ExplodeHexTile(HexTile root)
    {
        // Empty tiles never start a search.
        if (root.GetGroup() == 0) return; // no group

        Queue<HexTile> frontier = new Queue<HexTile>();
        // reached is a List, so Contains is linear and the search is quadratic in group size; fine
        // for boards of this size.
        List<HexTile> reached = new List<HexTile>();

        frontier.Enqueue(root);
        reached.Add(root);

        while (frontier.Count > 0)
        {
            HexTile currentTile = frontier.Dequeue();

            // For each direction
            for (int i = 0; i < 6; i++)
            {
                HexTile neighbor = HexMap.instance.GetHexTile(Hex.Neighbor(currentTile.GetHex(), i));

                // Is there a tile,
                // Has it been reached,
                // Is it filled,
                // Is it of same color
                if (neighbor != null && !reached.Contains(neighbor) && neighbor.GetFilled() && neighbor.GetGroup() == currentTile.GetGroup())
                {
                    frontier.Enqueue(neighbor);
                    reached.Add(neighbor);
                }

            }
        }

        // Explode when the group reaches the minimum adjacent hex count
        if (reached.Count >= Configurations.data.minAdjacentHexToExplosion)
        {
            // Increment the tutorial phase because user succeeded to explode a hex shape
            if (Configurations.instance.tutorial)
            {
                // Tutorial moves 2 to 3 after the first group and 4 to 5 after the second.
                if (HexMap.instance.GetTutorialPhase() == 2)
                {
                    HexMap.instance.SetTutorialPhase(3);
                }
                else if(HexMap.instance.GetTutorialPhase() == 4)
                {
                    HexMap.instance.SetTutorialPhase(5);
                }
            }


            int score = 0;
            int itemCounter = 0;

            // Empty each tile
            foreach (HexTile tile in reached)
            {
                itemCounter++;

                // Calculate score
                if (itemCounter > Configurations.data.minAdjacentHexToExplosion)
                {
                    score += Configurations.data.scoreIncrementPerHex * (itemCounter - Configurations.data.minAdjacentHexToExplosion);
                }

                // Emptying precedes SetGroup(0) so the tile ends empty with no colour.
                tile.EmptyHexTile();
                tile.SetGroup(0, true);
            }

            // Calculate final score and send it to score manager
            int finalScore = score + Configurations.data.baseScorePerHex * reached.Count;
            scoreManager.AddScore(finalScore);

            // Lastly Save the game when there is a explosion
            Configurations.SaveSession();
        }

        // Runs even when nothing exploded, so a failed tap still rechecks game over.
        RequestCheckIfGameOver();
    }

    // Get the group of a hex tile
    public List<HexTile> GetGroupOfHex(HexTile startHex)
    {
        Queue<HexTile> frontier = new Queue<HexTile>();
        List<HexTile> reached = new List<HexTile>();

        frontier.Enqueue(startHex);
        reached.Add(startHex);

        while (frontier.Count > 0)
        {
            HexTile currentTile = frontier.Dequeue();

            // For each direction
            for (int i = 0; i < 6; i++)
            {
                HexTile neighbor = HexMap.instance.GetHexTile(Hex.Neighbor(currentTile.GetHex(), i));

                // Is there a tile,
                // Has it been reached,
                // Is it filled,
                // Is it of same color
                if (neighbor != null && !reached.Contains(neighbor) && neighbor.GetFilled() && neighbor.GetGroup() == currentTile.GetGroup())
                {
                    frontier.Enqueue(neighbor);
                    reached.Add(neighbor);
                }

            }
        }

        // Unlike ExplodeHexTile this does not reject group 0, so an empty start tile gathers
        // adjoining empty tiles whose group is also 0.
        return reached;
    }

    // Check if explodable
    public bool CanExplode(HexTile root)
    {
        if (root.GetGroup() == 0) 
            return false; // no group

        Queue<HexTile> frontier = new Queue<HexTile>();
        List<HexTile> reached = new List<HexTile>();

        frontier.Enqueue(root);
        reached.Add(root);

        while (frontier.Count > 0)
        {
            HexTile currentTile = frontier.Dequeue();

            // For each direction
            for (int i = 0; i < 6; i++)
            {
                HexTile neighbor = HexMap.instance.GetHexTile(Hex.Neighbor(currentTile.GetHex(), i));

                // Is there a tile,
                // Has it been reached,
                // Is it filled,
                // Is it of same color
                if (neighbor != null && !reached.Contains(neighbor) && neighbor.GetFilled() && neighbor.GetGroup() == currentTile.GetGroup())
                {
                    frontier.Enqueue(neighbor);
                    reached.Add(neighbor);
                }

            }
        }

        // Return it's explodability
        return reached.Count >= Configurations.data.minAdjacentHexToExplosion;
    }

    // Glow neighbors
    public void GlowHexTiles(HexTile root)
    {
        Queue<HexTile> frontier = new Queue<HexTile>();
        List<HexTile> reached = new List<HexTile>();

        frontier.Enqueue(root);
        reached.Add(root);

        while (frontier.Count > 0)
        {
            HexTile currentTile = frontier.Dequeue();

            // For each direction
            for (int i = 0; i < 6; i++)
            {
                HexTile neighbor = HexMap.instance.GetHexTile(Hex.Neighbor(currentTile.GetHex(), i));

                // Is there a tile,
                // Has it been reached,
                // Is it filled,
                // Is it of same color
                if (neighbor != null && !reached.Contains(neighbor) && neighbor.GetFilled() && neighbor.GetGroup() == currentTile.GetGroup())
                {
                    frontier.Enqueue(neighbor);
                    reached.Add(neighbor);
                }

            }
        }

        // Glow when the group reaches the minimum adjacent hex count
        if (reached.Count >= Configurations.data.minAdjacentHexToExplosion)
        {

            // When first time glowing
            bool isThereAnyGlowStarted = false;
            foreach (HexTile tile in reached)
            {
                if (tile.GetGlowStarted())
                {
                    isThereAnyGlowStarted = true;
                    break;
                }
            }

            // If any tile in the group was already glowing, every tile is marked started too, so
            // the whole group shares one glow state.
            foreach (HexTile tile in reached)
            {
                if(isThereAnyGlowStarted)
                    tile.SetGlowStarted(true);

                tile.SetGlow(true);
            }
        }

        // Set glow false on to look better at the tutorial
        if(Configurations.instance.tutorial && tutorialPhase != 3)
        {
            foreach (var hex in GetGroupOfHex(GetHexTile(1, 0)))
            {
                hex.SetGlow(false);
            }
        }
    }

    // Get the tiles on the lotus explosion
    public List<HexTile> GetLotusHexTiles(HexTile center)
    {
        // Radius 1 gives the centre plus its six neighbours; off-board positions come back as null
        // entries.
        List<Hex> hexesInArea = Hex.HexArea(center.GetHex(), 1);
        List<HexTile> hexTilesInArea = new List<HexTile>();

        foreach (var hex in hexesInArea)
        {
            hexTilesInArea.Add(GetHexTile(hex));
        }

        return hexTilesInArea;
    }

    // Highlights the lotus area
    public void HighlightLotus(HexTile center)
    {
        List<HexTile> tilesInLotus = GetLotusHexTiles(center);

        foreach (var tile in tilesInLotus)
        {
            if (tile != null)
            {
                tile.SetColor(Color.red);
            }
        }
    }

    // Explodes the lotus area
    public void ExplodeLotus(HexTile center)
    {
        List<HexTile> hextilesInLotus = GetLotusHexTiles(center);

        int score = 0;
        int indexCounter = 0;

        foreach (var tile in hextilesInLotus)
        {
            // Bonus grows with the order tiles are cleared: the first adds 0, the second one
            // increment, and so on. Three cleared tiles with increment 5 and base 10 give 0+5+10 +
            // 30 = 45.
            if (tile != null && tile.GetGroup() != 0)
            {
                tile.EmptyHexTile();
                tile.SetGroup(0, true);
                score += Configurations.data.scoreIncrementPerHex * indexCounter;
                indexCounter++;
            }
        }

        // Calculate final score and send it to score manager
        int finalScore = score + Configurations.data.baseScorePerHex * indexCounter;
        scoreManager.AddScoreWithoutCombo(finalScore);

        // Lastly Save the game when there is a explosion
        Configurations.SaveSession();

        // Check if game over
        RequestCheckIfGameOver();

        // Render the borders
        NeighborhoodEffectRenderer.RenderTheBorders();
    }

    // Check if game over, overloads
    public void RequestCheckIfGameOver()
    {
        StartCoroutine(StartCheckIfGameOver());
    }

    public void RequestCheckIfGameOver(float waitSeconds)
    {
        StartCoroutine(StartCheckIfGameOver(waitSeconds));
    }

    // Check if the game is over
    IEnumerator StartCheckIfGameOver()
    {
        // Waits to the end of the frame so tile changes made this frame are seen.
        yield return new WaitForEndOfFrame();
        CheckIfGameOver();
    }

    IEnumerator StartCheckIfGameOver(float waitSeconds)
    {
        yield return new WaitForSeconds(waitSeconds);
        CheckIfGameOver();
    }

    /// <summary>
    /// Explodable groups are checked first, which also refreshes the glow on the board.
    /// </summary>
    bool CheckIfGameOver()
    {
        if (CheckIfAreThereExplodableGroups())
            return false;

        if (CheckIfAreThereInsertableShapes())
            return false;

        OnGameOver();
        return true;
    }

    // Check if there explodable groups and highlight them
    public bool CheckIfAreThereExplodableGroups()
    {
        // Game Over
        bool isThereExplodableGroups = false;

        // Foreach grouped hex tile, check if its group is large enough to explode
        // Highlight them
        foreach (var hexTile in hexTileStorage)
        {
            if (hexTile != null && hexTile.GetGroup() != 0)
            {
                // This runs a separate search from every coloured tile, so a group of n tiles is
                // searched n times.
                if (CanExplode(hexTile))
                {
                    // Highlight the group
                    GlowHexTiles(hexTile);
                    isThereExplodableGroups = true;
                }
                else
                {
                    // A tile in a group too small to explode has its glow switched off so stale
                    // highlights disappear.
                    hexTile.SetGlow(false);
                }
            }
        }

        // Otherwise there are not explodablegroups, make the neighborrhood offset background disappear
        if (!isThereExplodableGroups)
        {
            GlowEffectController.SetGlowOffset(0f);
        }

        return isThereExplodableGroups;
    }

    public bool CheckIfAreThereInsertableShapes()
    {
        // Game Over
        bool isThereInsertableTile = false;
        int insertableTileCount = 0;
        HexShape visualShape = null;

        foreach (HexShape shape in HexShapeSlotManager.instance.currentShapes)
        {
            // Foreach hex tile, if the this shape is insertable mark that shape as being insertable
            foreach (var hexTile in hexTileStorage)
            {
                // One fitting position is enough for a shape; break moves to the next shape.
                if (hexTile != null && IfInsertShape(shape, hexTile))
                {
                    isThereInsertableTile = true;
                    insertableTileCount++;
                    visualShape = shape;
                    break;
                }
            }
        }

        if (isThereInsertableTile)
        {
            // Shake the only insertable slot
            if (insertableTileCount == 1 && visualShape != null)
            {
                foreach (var hexShapeSlot in HexShapeSlotManager.instance.slots)
                {
                    if (hexShapeSlot.GetChild(0).GetComponent<HexShapeSlotObject>())
                    {
                        if (hexShapeSlot.GetChild(0).GetComponent<HexShapeSlotObject>().shape == visualShape)
                        {
                            hexShapeSlot.GetChild(0).GetComponent<HexShapeSlotObject>().StartShaking();
                        }
                    }
                }
            }

            return true;
        }

        return false;
    }

    // On Gameover succesfully
    void OnGameOver()
    {
        print("Game Over.");

        // Children under the second child of the game-over screen's parent are destroyed before
        // the screen is shown.
        foreach (Transform child in gameOverScreen.parent.GetChild(1))
        {
            Destroy(child.gameObject);
        }

        // Log the end of round event
        var roundParams = new Dictionary<string, object>();
        // Reported under the round-end event with the final score.
        roundParams["score"] = scoreManager.scoreModel.currentScore;
        string eventName = "end_of_round";
        Facebook.Unity.FB.LogAppEvent(eventName, parameters: roundParams);

        GameObject.FindGameObjectWithTag("Settings").GetComponent<DragController>().enabled = false;
        gameOverScreen.gameObject.SetActive(true);

        // Reset the saved session when game is over
        PlayerPrefs.SetInt("Session", 0);
    }

    public void OnContinuePlaying()
    {
        // Decremented without a floor; callers compare GetContinueChance to decide whether the
        // offer is shown.
        continueChance--;

        // Check for largest group and save the group model as a sample then delete that group
        // Also the color of the group is not important, save the color also and make new shape with it
        Dictionary<List<HexTile>, int> groups = new Dictionary<List<HexTile>, int>();
        foreach (var hextile in hexTileStorage)
        {
            if (hextile != null && hextile.GetGroup() > 0)
            {
                var nGroup = GetGroupOfHex(hextile);

                // Sort the group
                groups.Add(nGroup, nGroup.Count);
            }
        }

        // Find the largest group
        int largestGroupCount = 0;
        int largestGroupColorID = 0;
        foreach (var nGroup in groups.Keys)
        {
            if (largestGroupCount < nGroup.Count)
            {
                largestGroupCount = nGroup.Count;
                // On equal sizes the first group met keeps the colour.
                largestGroupColorID = nGroup[0].GetGroup();
            }
        }

        // Destroy all the shapes in the slots
        foreach (Transform slot in HexShapeSlotManager.instance.slots)
        {
            // Assumes every slot still has a child holding a HexShapeSlotObject; an empty slot
            // throws here.
            HexShapeSlotObject slotObject = slot.GetChild(0).GetComponent<HexShapeSlotObject>();

            HexShapeSlotManager.instance.RemoveHexShape(slotObject.shape);
            Destroy(slot.GetChild(0).gameObject);
        }

        // If there are more than 5 same color hex
        // Generate shapes consisting of the largest group color
        if (largestGroupCount >= 5)
        {
            // Generate single hex shapes with largest group color
            HexShape modifiedShape = HexShapeDatabase.instance.GetShape(0);

            for (int i = 0; i < 3; i++)
            {
                (modifiedShape.hexes[0] as GroupedHex).group = largestGroupColorID;
                HexShapeSlotManager.instance.SpawnNewHexShape(i, modifiedShape);
            }
        }
        else // Everything went so bad, generate single random color hex shapes
        {
            for (int i = 0; i < 3; i++)
            {
                // Fetched per slot so each can get its own random colour.
                HexShape modifiedShape = HexShapeDatabase.instance.GetShape(0);
                (modifiedShape.hexes[0] as GroupedHex).group = HexColorDatabase.instance.GetRandomColor().groupNo;
                HexShapeSlotManager.instance.SpawnNewHexShape(i, modifiedShape);
            }
        }

        // Reenable the drag sequence
        GameObject.FindGameObjectWithTag("Settings").GetComponent<DragController>().enabled = true;

        // Update the game
        Configurations.SaveSession();
    }

    // Returns the ghosted tiles' group
    public List<HexTile> GetGhostTiles()
    {
        return ghostedTiles;
    }

    public List<HexTile> GetLastInsertedHexShape()
    {
        return lastInsertedHexShape;
    }

    #region Tutorial
    public void SetTutorialPhase(int phase)
    {
        tutorialPhase = phase;

        // Tutorial Starter Text
        if (tutorialPhase == 0)
        {
            SetTutorialScene();

            // Reveal the hand
            tutorialHand.gameObject.SetActive(true);
            // Hand slides between fixed screen points chosen for the tutorial layout.
            tutorialHand.GetComponent<TutorialHand>().SlideAnimation(new Vector2(22f, -547f), new Vector2(-9f, -37f));
        }

        // Exploding red group
        if(tutorialPhase == 2)
        {
            tutorialPanel.gameObject.SetActive(true);
            tutorialText.text = "Group " + Configurations.data.minAdjacentHexToExplosion + " or more same color hexes and tap on them to explode.\n\nMore hexes in group means more score!\n";

            // Reveal the hand
            tutorialHand.GetComponent<TutorialHand>().BounceAnimation(new Vector2(-135f, -15f));

            // Darken the background
            tutorialBlackMask.gameObject.SetActive(true);
            tutorialBlackMask.GetComponent<TutorialBlackMask>().SetMask(0);

            // Delay the ability to explode
            foreach (var hexTile in GetGroupOfHex(instance.GetHexTile(-4, 0)))
            {
                hexTile.GetComponent<PolygonCollider2D>().enabled = false;
            }

            foreach (var hexTile in GetGroupOfHex(instance.GetHexTile(1, 0)))
            {
                hexTile.GetComponent<PolygonCollider2D>().enabled = false;
            }

            // Disable the slots
            HexShapeSlotManager.instance.slots[1].GetChild(0).GetComponent<BoxCollider2D>().enabled = false;

            // Delay explosion
            StartCoroutine(DelayTheUserInteractionOfTiles(GetGroupOfHex(instance.GetHexTile(-4, 0)), 2f));
        }

        // Combo Explosion
        if(tutorialPhase == 3)
        {
            // Slows time to a tenth for the combo message; waits below multiply by timeScale so
            // they keep roughly their real-time length while slowed.
            Time.timeScale = 0.1f;

            tutorialHand.GetComponent<TutorialHand>().enabled = false;

            tutorialText.text = "Nice! You activated the combo!\n";

            // Darken the background
            tutorialBlackMask.gameObject.SetActive(true);
            tutorialBlackMask.GetComponent<TutorialBlackMask>().SetMask(1);

            // Advances to phase 4 after this delay.
            StartCoroutine(WaitAndSetTutorialPhase(3f * Time.timeScale, 4));
        }

        // Exploding green group
        if(tutorialPhase == 4)
        {
            tutorialHand.GetComponent<TutorialHand>().enabled = true;

            Time.timeScale = 0.1f;

            tutorialText.text = "When combo is active each group gives you a bigger score multiplier!\n";

            // Reveal the hand
            tutorialHand.GetComponent<TutorialHand>().BounceAnimation(new Vector2(129f, -127f));

            // Darken the background
            tutorialBlackMask.gameObject.SetActive(true);
            tutorialBlackMask.GetComponent<TutorialBlackMask>().SetMask(2);

            StartCoroutine(DelayTheUserInteractionOfTiles(GetGroupOfHex(instance.GetHexTile(1, 0)), 2f));

        }

        if(tutorialPhase == 5)
        {
            tutorialHand.gameObject.SetActive(false);

            tutorialBlackMask.gameObject.SetActive(false);

            Time.timeScale = 1f;

            // Reset the tiles
            foreach (var hextile in hexTileStorage)
            {
                if (hextile != null)
                { 
                    // Clears only the filled flag, not colours, undoing the blanket fill set up
                    // for the tutorial.
                    hextile.SetFilled(false);
                }
            }

            tutorialText.text = "Now, it's your turn.\n\nEnjoy!\n";

            Destroy(tutorialPanel.gameObject, 2f);

            // Enable the slots
            HexShapeSlotManager.instance.slots[0].GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            HexShapeSlotManager.instance.slots[1].GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
            HexShapeSlotManager.instance.slots[2].GetChild(0).GetComponent<BoxCollider2D>().enabled = true;

            // Completed the tutorial, no more shake asurance
            Configurations.instance.tutorial = false;
            PlayerPrefs.SetInt("Tutorial", 0);
        }
    }

    // Disable the tiles and make a delay to reactivate those tiles
    IEnumerator DelayTheUserInteractionOfTiles(List<HexTile> tiles, float seconds)
    {
        // Scaled by timeScale so the wait stays near the given real seconds while time is slowed.
        yield return new WaitForSeconds(seconds * Time.timeScale);

        foreach (var tile in tiles)
        {
            tile.GetComponent<PolygonCollider2D>().enabled = true;
            tile.SetGlow(true);
        }
    }

    public int GetTutorialPhase()
    {
        return this.tutorialPhase;
    }

    /// <summary>
    /// Builds a fixed board: group 3 (red) and group 4 (green), eight tiles each, using positions
    /// valid for a range of at least 4.
    /// </summary>
    public void SetTutorialScene()
    {
        // Red group
        GetHexTile(-4, 0).FillHexTile();
        GetHexTile(-4, 0).SetGroup(3, true);

        GetHexTile(-4, 1).FillHexTile();
        GetHexTile(-4, 1).SetGroup(3, true);

        GetHexTile(-4, 2).FillHexTile();
        GetHexTile(-4, 2).SetGroup(3, true);

        GetHexTile(-3, 0).FillHexTile();
        GetHexTile(-3, 0).SetGroup(3, true);

        GetHexTile(-3, 1).FillHexTile();
        GetHexTile(-3, 1).SetGroup(3, true);

        GetHexTile(-3, 2).FillHexTile();
        GetHexTile(-3, 2).SetGroup(3, true);

        GetHexTile(-2, 1).FillHexTile();
        GetHexTile(-2, 1).SetGroup(3, true);

        GetHexTile(-2, 0).FillHexTile();
        GetHexTile(-2, 0).SetGroup(3, true);

        // Green Group
        GetHexTile(1, 0).FillHexTile();
        GetHexTile(1, 0).SetGroup(4, true);

        GetHexTile(2, 0).FillHexTile();
        GetHexTile(2, 0).SetGroup(4, true);

        GetHexTile(3, 0).FillHexTile();
        GetHexTile(3, 0).SetGroup(4, true);

        GetHexTile(2, -1).FillHexTile();
        GetHexTile(2, -1).SetGroup(4, true);

        GetHexTile(3, -2).FillHexTile();
        GetHexTile(3, -2).SetGroup(4, true);

        GetHexTile(3, -1).FillHexTile();
        GetHexTile(3, -1).SetGroup(4, true);

        GetHexTile(4, -2).FillHexTile();
        GetHexTile(4, -2).SetGroup(4, true);

        GetHexTile(4, -1).FillHexTile();
        GetHexTile(4, -1).SetGroup(4, true);

        // Make all tutorial shapes filled
        foreach (var hextile in hexTileStorage)
        {
            if (hextile != null)
            {
                hextile.SetFilled(true);
            }
        }

        // Ghost shape
        GetHexTile(-2, 2).SetGlow(true, Color.white);
        GetHexTile(-1, 1).SetGlow(true, Color.white);
        GetHexTile(0, 0).SetGlow(true, Color.white);
        GetHexTile(1, -1).SetGlow(true, Color.white);

        // Disable fill opitons of these tiles
        GetHexTile(-2, 2).SetFilled(false);
        GetHexTile(-1, 1).SetFilled(false);
        GetHexTile(0, 0).SetFilled(false);
        GetHexTile(1, -1).SetFilled(false);
    }

    IEnumerator WaitAndSetTutorialPhase(float seconds, int phase)
    {
        yield return new WaitForSeconds(seconds);
        SetTutorialPhase(phase);
    }
    #endregion

    public int GetContinueChance()
    {
        return this.continueChance;
    }
}
