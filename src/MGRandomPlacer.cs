/*
 * A plain class that places objects on a grid of square cells centred on the origin. It skips
 * cells too close to the player and gives each object a different random free cell. Each call to
 * Place clears the previous result first. The chosen points are recorded in positions and in
 * cells. When calcOnly is set, the points are recorded but the objects are not moved.
 */
using System.Collections.Generic;
using UnityEngine;

public class MGRandomPlacer
{
    public List<Transform> objects;
    public float minDistanceToPlayer = 3f;

    public Vector2 screenSize = new Vector2(6f, 12f);
    public float cellWidth = 3f;

    Dictionary<Vector2, Transform> cells = new Dictionary<Vector2, Transform>();
    public Dictionary<Transform, Vector2> positions = new Dictionary<Transform, Vector2>();

    int rows;
    int cols;
    
    public void Place(bool calcOnly = false)
    {
        cells.Clear();
        positions.Clear();
        // For example, screenSize (6, 12) with cellWidth 3 gives 4 rows and 2 columns. The keys
        // then have x in {-3, 0} and y in {-6, -3, 0, 3}, which are the lower-left corners of the
        // cells.
        rows = Mathf.RoundToInt(screenSize.y / cellWidth);
        cols = Mathf.RoundToInt(screenSize.x / cellWidth);

        float cutX = (cols * cellWidth) / 2f;
        float cutY = (rows * cellWidth) / 2f;
        
        for (int r = 0; r < rows; r++)
        {
            for (int c = 0; c < cols; c++)
            {
                cells.Add(new Vector2(c * cellWidth - cutX, r * cellWidth - cutY), null);
            }
        }

        List<Vector2> availCells = new List<Vector2>(cells.Keys);
        Vector2 playerPos = PlayerController.Instance.transform.position;
        List<Vector2> removed = new List<Vector2>();
        foreach (Vector2 avail in availCells)
        {
            // The squared distance is compared with minDistanceToPlayer as it stands. With 3, the
            // cells excluded are those within about 1.73 units.
            if ((playerPos - avail).sqrMagnitude < minDistanceToPlayer)
            {
                removed.Add(avail);
            }
        }

        foreach (Vector2 remove in removed)
        {
            availCells.Remove(remove);
        }

        foreach (Transform obj in objects)
        {
            // Each chosen cell is removed from the list, so no two objects share one. There must
            // be at least as many free cells as objects.
            Vector2 pos = availCells.GetRandomElement();
            if (!calcOnly)
                obj.position = pos;
            positions.Add(obj, pos);
            cells[pos] = obj;
            availCells.Remove(pos);
        }
    }
}
