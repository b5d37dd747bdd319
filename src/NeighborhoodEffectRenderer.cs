using System.Collections.Generic;
using UnityEngine;
using Vectrosity;

/// <summary>
/// Draws the region borders with Vectrosity. Edges between hexes of the same group get a faint
/// line, and edges between different groups get a dark one.
/// </summary>
public class NeighborhoodEffectRenderer : MonoBehaviour {

	private static Dictionary<Hex, List<int>> neighborhoodInfo = new Dictionary<Hex, List<int>>();
	private static Dictionary<GroupedHex, List<int>> sameNeighborhoodInfo = new Dictionary<GroupedHex, List<int>>();
	private static List<VectorLine> currentBorders = new List<VectorLine>();
	public int lineCount = 100;
	public float radius = 3f;

	public static void RenderTheBorders(){
		neighborhoodInfo.Clear();
		sameNeighborhoodInfo.Clear();
		// Lines from the previous draw are destroyed first, so calling this again does not stack
		// borders.
		VectorLine.Destroy(currentBorders);
		currentBorders.Clear();
		VectorLine.canvas.renderMode = RenderMode.ScreenSpaceOverlay;

		HexTile tileToTrack;

		HexTile[,] hexTileStorage = HexMap.instance.hexTileStorage;//Store the hex tiles on variable so we don't have to repeatedly call it

		int hexRows = hexTileStorage.GetLength(0);
		int hexCols = hexTileStorage.GetLength(1);

		for(int x = 0; x < hexRows; x++){
			for(int y = 0; y < hexCols; y++){
				tileToTrack = hexTileStorage[x, y];
				if(tileToTrack == null)
					continue;
				// Group 0 tiles are skipped, so they get no borders of their own.
				if(tileToTrack.GetGroup() == 0)
					continue;
				
				List<int> tempNeighDir = new List<int>();
				List<int> tempSameNeighbor = new List<int>();
				//Temporarily store the directions of the hexes with differences in neighborhoods and whose neighbors have same groups

				for(int dir = 0; dir < 6; dir++){
					HexTile neighbor = HexMap.instance.GetHexTile(Hex.Neighbor(tileToTrack.GetHex(), dir));
					if(neighbor == null)
						continue;

					if(neighbor.GetGroup() != tileToTrack.GetGroup())
						tempNeighDir.Add(dir);

					if(neighbor.GetGroup() == tileToTrack.GetGroup())
						tempSameNeighbor.Add(dir);
				}

				if(tempSameNeighbor.Count > 0){
					// Dictionary.Add throws on a duplicate key, so each tile must give a distinct
					// key within one pass.
					sameNeighborhoodInfo.Add(GroupedHex.ConvertHexToGroupedHex(tileToTrack.GetHex(), tileToTrack.GetGroup()),tempSameNeighbor);//Collect the hexes and their corresponding directions where they are adjacent to same grouped neighbors
				}

				if(tempNeighDir.Count > 0){
					neighborhoodInfo.Add(tileToTrack.GetHex(), tempNeighDir);//Collect the hexes and their corresponding directions where neighbors aren't in same neighborhood
				}
			}
		}



		//Start creating and drawing borders for hexes with same groups
		foreach(KeyValuePair<GroupedHex, List<int>> entry in sameNeighborhoodInfo){
			foreach(int direction in entry.Value){
				int corner = DirectionToCorner(direction);
				List<Vector3> pointsToDraw = new List<Vector3>();
				// The edge that faces the neighbour in a given direction runs from that corner to
				// the next one, wrapping with % 6, so corner 5 joins corner 0.
				pointsToDraw.Add(Hex.GetHexCorner(entry.Key, corner));
				pointsToDraw.Add(Hex.GetHexCorner(entry.Key, (corner + 1) % 6));
				VectorLine myLine = new VectorLine("Border", pointsToDraw, 8f);
				myLine.capLength = 0f;
				myLine.color = new Color(0, 0, 0, 0.05f);
				myLine.Draw();
				currentBorders.Add(myLine);
			}
		}

		//Start creating and drawing borders for hexes with different groups
		foreach(KeyValuePair<Hex, List<int>> entry in neighborhoodInfo){
			foreach(int direction in entry.Value){
				int corner = DirectionToCorner(direction);
				List<Vector3> pointsToDraw = new List<Vector3>();
				pointsToDraw.Add(Hex.GetHexCorner(entry.Key, corner));
				pointsToDraw.Add(Hex.GetHexCorner(entry.Key, (corner + 1) % 6));
				VectorLine myLine = new VectorLine("Border", pointsToDraw, 8f);
				myLine.capLength = 2f;
				myLine.color = new Color(41f/255f, 41f/255f, 41f/255f);
				myLine.Draw();
				currentBorders.Add(myLine);
			}
		}

		VectorLine.SetCanvasCamera(Camera.main);
		VectorLine.canvas.sortingLayerName = "Borders";
	}

	/// <summary>
	/// Direction indices run in the opposite order to corner indices. Direction 0 maps to corner 5,
	/// and direction 5 maps to corner 0.
	/// </summary>
	private static int DirectionToCorner(int direction){
		return 5 - direction;
	}

	void Update () {
		if(Input.GetKeyDown(KeyCode.X)){
		   	RenderTheBorders();
		}
	}		
}
