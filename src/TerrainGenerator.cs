using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Ferr2D_Path), typeof(Ferr2DT_PathTerrain))]
public class TerrainGenerator : MonoBehaviour {

    Ferr2DT_PathTerrain terrain;
    public List<GameObject> coralsActive;
    public int vertCount = 10;
    public float vertSpacing = 2.0f, heightVariance = 4.0f;

    private void Start()
    {
        terrain = GetComponent<Ferr2DT_PathTerrain>();
        BuildTerrain();
    }

    private void BuildTerrain()
    {
        // First third steps right while rising, middle third steps down while drifting right, last
        // third steps left while rising.
        Vector2 pos;
        float x = 0.0f, y = 0.0f;

        terrain.ClearPoints();

        //Vertices for the line
        //We should add our vertices after clearing the existing ones.
        for (int i = 0; i < vertCount; i++)
        {
            // Integer division: with vertCount 10, points 0 to 3 take the first branch, 4 to 6 the
            // second and 7 to 9 the third.
            if(i <= vertCount/3)
            {
                x += vertSpacing;
                y += Random.Range(0.0f, heightVariance);
                pos = new Vector2(x, y);
                terrain.AddPoint(pos);
            }
            else if (i <= vertCount / 3 * 2)
            {
                x += Random.Range(0.0f, heightVariance);
                y -= vertSpacing;
                pos = new Vector2(x, y);
                terrain.AddPoint(pos);
            }
            else if(i <= vertCount)
            {
                x -= vertSpacing;
                y += Random.Range(0.0f, heightVariance);
                pos = new Vector2(x, y);
                terrain.AddPoint(pos);
            }
            
            
        }

        //We need to rebuild the terrain to automatically generate the terrain mesh
        //and line edges (that are stored as array of Vector2).
        terrain.Build();

        // The collider is rebuilt last so it matches the newly built path.
        terrain.RecreateCollider();
    }
}
