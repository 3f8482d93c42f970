/*
 * Run once in the editor on Start, this flattens the attached terrain under road geometry. For
 * each heightmap sample it casts a ray straight down onto the Road layer. Where the ray hits,
 * getHeight turns the road's local height into a target height: it is lowered by OFFSET and raised
 * a little for each nearby sample that lies off the road, so the terrain slopes up to meet the
 * road edge. Samples with no road above them keep their height, and the whole grid is written back
 * at the end.
 */
using UnityEngine;

public class TerrainRoadLeveler : MonoBehaviour {

	/// <summary>
	/// Multiplies both neighbour weights in getHeight; with 0 there is no edge raise, so every road
	/// sample sits OFFSET below the road.
	/// </summary>
	public float INTERPOLATION_SCALE				= 1.0f;
	/// <summary>
	/// When true, halves the weight of the eight nearest neighbours only and leaves the outer ring
	/// unchanged.
	/// </summary>
	public bool DO_LOWER_AROUNT_ROAD				= false;	
	/// <summary>
	/// Subtracted in world units after getHeight and before normalizing, so it lowers every road
	/// sample by the same amount.
	/// </summary>
	public float HEIGHT_OFFSET						= 0.0f;
		
	/// <summary>
	/// Sinks each road sample below the hit point and is also the unit for every neighbour raise.
	/// </summary>
	private const float OFFSET						= 0.5f;

	/// <summary>
	/// Adds a second ring of eight samples two cells away, each weighted half as much as the inner
	/// ring at the default settings.
	/// </summary>
	public bool useExtendedWidth					= true;
	
	public void Start()
	{
		if(Application.isEditor)
		{
			Debug.LogError("TerrainRoadLeveler script is active! All terrain data will be altered!!!");

			Terrain terrain = GetComponent<Terrain>();
			TerrainData data = terrain.terrainData;

			// World size of one heightmap cell, e.g. 1000 wide over 513 samples (512 cells) is about
			// 1.95 units per cell.
			float terrainCellSizeX = data.size.x/(data.heightmapWidth - 1);
			float terrainCellSizeZ = data.size.z/(data.heightmapHeight - 1);

			float[,] heights = data.GetHeights(0, 0, data.heightmapWidth, data.heightmapHeight);
			
			// Index x steps along local z and y along local x, matching Unity's heights array,
			// whose first index is the z row.
			for (int x = 0; x < data.heightmapWidth; x++) 
			{
				for (int y = 0; y < data.heightmapHeight; y++) 
				{
					// The ray starts one unit above the terrain's top in local space, so road
					// geometry on or above the terrain lies below it.
					Vector3 crRayPos = transform.TransformPoint(new Vector3(y*terrainCellSizeX, data.size.y+1.0f, x*terrainCellSizeZ));

					RaycastHit hitInfo;
					// Only colliders on the Road layer count; on a miss this sample keeps the
					// height that was read.
					if(Physics.Raycast(crRayPos, Vector3.down, out hitInfo, data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
					{
						// Converting the hit into terrain-local space makes the height relative to
						// the terrain origin, which is the frame the heightmap uses.
						float localRoadHeight = transform.InverseTransformPoint(hitInfo.point).y - TerrainRoadLeveler.OFFSET;

						// Heights are stored as fractions of size.y: with size.y 600 and a target
						// of 119.5, the sample becomes about 0.199.
						heights[x,y] = (getHeight(data, localRoadHeight, terrainCellSizeX, terrainCellSizeZ, x,y) - HEIGHT_OFFSET)/data.size.y; // settings to normalized value;
					}
				}
			}

			// Changes reach the terrain only here, after every sample has been computed.
			data.SetHeights(0, 0, heights);
	        terrain.terrainData = data;
		}
	}

	/// <summary>
	/// Returns a local target height: the road height plus scale times OFFSET for each of the eight
	/// neighbours whose downward ray misses the Road layer, plus a smaller amount for each miss in
	/// the outer ring. With the defaults each inner miss adds 0.5/7, about 0.071. A sample with all
	/// eight neighbours off road rises about 0.571 and ends about 0.071 above the road.
	/// </summary>
	private float getHeight(TerrainData data, float localRoadHeight, float cellSizeX, float cellSizeZ, int x, int y)
	{	
		float scale = (1/7.0f);

		if(DO_LOWER_AROUNT_ROAD)
		{
			scale *= 0.5f;
		}

		scale *= INTERPOLATION_SCALE;

		// right

		Vector3 crRayPos = transform.TransformPoint(new Vector3((y+1)*cellSizeX, data.size.y+1.0f, x*cellSizeZ));
		// Neighbour rays at the grid edges land beyond the terrain; they count as misses unless
		// Road colliders lie there.
		if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
		{			
			localRoadHeight += scale*OFFSET;
		}

		// left

		crRayPos = transform.TransformPoint(new Vector3((y-1)*cellSizeX, data.size.y+1.0f, x*cellSizeZ));
		if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
		{
			localRoadHeight += scale*OFFSET;
		}

		// top

		crRayPos = transform.TransformPoint(new Vector3(y*cellSizeX, data.size.y+1.0f, (x+1)*cellSizeZ));
		if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
		{
			localRoadHeight += scale*OFFSET;
		}

		// bottom

		crRayPos = transform.TransformPoint(new Vector3(y*cellSizeX, data.size.y+1.0f, (x-1)*cellSizeZ));
		if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
		{
			localRoadHeight += scale*OFFSET;
		}


		// right-bottom
		
		crRayPos = transform.TransformPoint(new Vector3((y+1)*cellSizeX, data.size.y+1.0f, (x-1)*cellSizeZ));
		if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
		{
			localRoadHeight += scale*OFFSET;
		}
		
		// right-top

		crRayPos = transform.TransformPoint(new Vector3((y+1)*cellSizeX, data.size.y+1.0f, (x+1)*cellSizeZ));
		if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
		{
			localRoadHeight += scale*OFFSET;
		}
		
		// left-bottom

		crRayPos = transform.TransformPoint(new Vector3((y-1)*cellSizeX, data.size.y+1.0f, (x-1)*cellSizeZ));
		if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
		{
			localRoadHeight += scale*OFFSET;
		}

		// left-top

		crRayPos = transform.TransformPoint(new Vector3((y-1)*cellSizeX, data.size.y+1.0f, (x+1)*cellSizeZ));
		if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
		{
			localRoadHeight += scale*OFFSET;
		}

		// Each outer miss adds 0.5/14 times INTERPOLATION_SCALE, about 0.036 at the default, or up
		// to about 0.286 for all eight.
		if(useExtendedWidth)
		{
			float panelScale = (1/14.0f);

			panelScale *= INTERPOLATION_SCALE;

			// right-right

			crRayPos = transform.TransformPoint(new Vector3((y+2)*cellSizeX, data.size.y+1.0f, x*cellSizeZ));
			if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
			{			
				localRoadHeight += panelScale*OFFSET;
			}
			
			// left-left
			
			crRayPos = transform.TransformPoint(new Vector3((y-2)*cellSizeX, data.size.y+1.0f, x*cellSizeZ));
			if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
			{
				localRoadHeight += panelScale*OFFSET;
			}
			
			// top-top
			
			crRayPos = transform.TransformPoint(new Vector3(y*cellSizeX, data.size.y+1.0f, (x+2)*cellSizeZ));
			if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
			{
				localRoadHeight += panelScale*OFFSET;
			}
			
			// bottom-bottom
			
			crRayPos = transform.TransformPoint(new Vector3(y*cellSizeX, data.size.y+1.0f, (x-2)*cellSizeZ));
			if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
			{
				localRoadHeight += panelScale*OFFSET;
			}
			
			
			// right-right-bottom
			
			crRayPos = transform.TransformPoint(new Vector3((y+2)*cellSizeX, data.size.y+1.0f, (x-2)*cellSizeZ));
			if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
			{
				localRoadHeight += panelScale*OFFSET;
			}
			
			// right-right-top
			
			crRayPos = transform.TransformPoint(new Vector3((y+2)*cellSizeX, data.size.y+1.0f, (x+2)*cellSizeZ));
			if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
			{
				localRoadHeight += panelScale*OFFSET;
			}
			
			// left-left-bottom
			
			crRayPos = transform.TransformPoint(new Vector3((y-2)*cellSizeX, data.size.y+1.0f, (x-2)*cellSizeZ));
			if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
			{
				localRoadHeight += panelScale*OFFSET;
			}
			
			// left-left-top

			crRayPos = transform.TransformPoint(new Vector3((y-2)*cellSizeX, data.size.y+1.0f, (x+2)*cellSizeZ));
			if(!Physics.Raycast(crRayPos, Vector3.down,  data.size.y+1.0f, 1<<LayerMask.NameToLayer("Road")))
			{
				localRoadHeight += panelScale*OFFSET;
			}
		}

		return localRoadHeight;
	}
}
