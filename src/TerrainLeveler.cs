/*
 * In the editor only, on Start, this replaces every height of the attached terrain with values
 * from the level curve. Each row shares one height, so the terrain becomes the curve's profile
 * extruded along the other axis.
 */
using UnityEngine;

public class TerrainLeveler : MonoBehaviour {

	public AnimationCurve level;

	public void Start()
	{
		if(Application.isEditor)
		{
			Debug.LogError("TerrainLeveler script is active! All terrain data will be overwritten!!!");

			Terrain terrain = GetComponent<Terrain>();
			TerrainData data = terrain.terrainData;
			
			float[,] heights = data.GetHeights(0,0,data.heightmapWidth, data.heightmapHeight);

			for (int i = 0; i < data.heightmapWidth; i++) 
			{
				for (int j = 0; j < data.heightmapHeight; j++) 
				{	
					// The curve is sampled at i over heightmapHeight: with 513 samples, row 256
					// reads level at about 0.499.
					heights[i,j] = level.Evaluate((float)i/(float)data.heightmapHeight);
				}
			}

			data.SetHeights(0,0,heights);
	        terrain.terrainData = data;
		}
	}
}
