using UnityEngine;

/// <summary>
/// Provides methods to create several 3D primitive objects.
/// </summary>
public class PrimitivesUI
{
    /// <summary>
    /// Creates a quad mesh.
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns>Quad Mesh</returns>
    public static Mesh getQuad (float width, float height)
    {
        // Centres the quad on the origin, e.g. 10 by 4 spans -5..5 and -2..2.
        return getQuad (-width / 2, -height / 2, 0, width, height);
    }

    /// <summary>
    /// Creates a quad mesh.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns>Quad Mesh</returns>
    public static Mesh getQuad (float x, float y, float width, float height)
    {
        return getQuad (x, y, 0, width, height);
    }

    /// <summary>
    /// Creates a quad mesh.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <returns>Quad Mesh</returns>
    public static Mesh getQuad (float x, float y, float z, float width, float height)
    {
        // Vertex order is bottom-left, top-left, bottom-right, top-right. TextureUI and TileUI
        // rewrite the vertices by these indices, so the order must stay.
        Mesh mesh = new Mesh ();
        mesh.name = "Quad";

        Vector3[] vertices = new Vector3[4];
        Vector2[] uv = new Vector2[4];

        vertices [0] = new Vector3 (x, y, z);
        vertices [1] = new Vector3 (x, y + height, z);
        vertices [2] = new Vector3 (x + width, y, z);
        vertices [3] = new Vector3 (x + width, y + height, z);

        uv [0] = new Vector2 (0, 0);
        uv [1] = new Vector2 (0, 1);
        uv [2] = new Vector2 (1, 0);
        uv [3] = new Vector2 (1, 1);

        // Two triangles, 0-1-2 and 3-2-1, both wound the same way so the quad faces one side.
        int[] tris = new int[]{0, 1, 2, 3, 2, 1};
        Vector3[] normals = new Vector3[4];
        for (var i = 0; i < normals.Length; i++) {
            normals [i] = Vector3.forward;
        }

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = tris;
        mesh.normals = normals;
        mesh.RecalculateNormals ();

        return mesh;
    }

    /// <summary>
    /// Creates a grid (multiple quads) mesh.
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="cols"></param>
    /// <param name="rows"></param>
    /// <returns>Grid Mesh</returns>
    public static Mesh getGrid (float width, float height, int cols, int rows)
    {
        return getGrid (-width / 2, -height / 2, 0, width, height, cols, rows);
    }

    /// <summary>
    /// Creates a grid (multiple quads) mesh.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="cols"></param>
    /// <param name="rows"></param>
    /// <returns>Grid Mesh</returns>
    public static Mesh getGrid (float x, float y, float width, float height, int cols, int rows)
    {
        return getGrid (x, y, 0, width, height, cols, rows);
    }

    /// <summary>
    /// Creates a grid (multiple quads) mesh.
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="cols"></param>
    /// <param name="rows"></param>
    /// <returns>Grid Mesh</returns>
    public static Mesh getGrid (float x, float y, float z, float width, float height, int cols, int rows)
    {
        // Every cell owns 4 vertices, so cols*rows*4 must stay within the mesh's default 16-bit
        // index range (65535). cols and rows must be at least 1: zero gives an empty mesh and a
        // negative count throws.
        int len = cols * rows;
        int j = len * 4;

        float cellWidth = width / cols;
        float cellHeight = height / rows;

        float uvCellWidth = 1f / cols;
        float uvCellHeight = 1f / rows;

        Mesh mesh = new Mesh ();
        mesh.name = "Grid";

        Vector3[] vertices = new Vector3[j];
        int[] tris = new int[len * 6];
        Vector2[] uv = new Vector2[j];
        Vector3[] normals = new Vector3[j];


        for (int x2 = 0; x2 < cols; x2++) {
            float vertexX = x + x2 * width / cols;
            float uvColX = (float)x2 / cols;

            for (int y2 = 0; y2 < rows; y2++) {
                float vertexY = y + y2 * height / rows;
                // Cells are stored row by row from the bottom, e.g. with cols 3 the cell at x2 1,
                // y2 1 starts at vertex (1*3+1)*4 = 16.
                int i = (y2 * cols + x2) * 4;

                // Unlike getQuad, index 1 here is bottom-right and 2 is top-left.
                vertices [i] = new Vector3 (vertexX, vertexY, z);
                vertices [i + 1] = new Vector3 (vertexX + cellWidth, vertexY, z);
                vertices [i + 2] = new Vector3 (vertexX, vertexY + cellHeight, z);
                vertices [i + 3] = new Vector3 (vertexX + cellWidth, vertexY + cellHeight, z);

                // Each cell gets its own slice of the texture, so the grid shows one copy of the
                // image across all cells, not one per cell.
                float uvRowY = (float)y2 / rows;
                uv [i] = new Vector2 (uvColX, uvRowY);
                uv [i + 1] = new Vector2 (uvColX + uvCellWidth, uvRowY);
                uv [i + 2] = new Vector2 (uvColX, uvRowY + uvCellHeight);
                uv [i + 3] = new Vector2 (uvColX + uvCellWidth, uvRowY + uvCellHeight);

                // Same cell index as i, times 6 indices per cell, e.g. 24 for the cell above.
                int t = (y2 * cols + x2) * 6;

                // Triangles i, i+2, i+1 and i+1, i+2, i+3 wind like getQuad's, so both meshes face
                // the same side.
                tris [t] = i;
                tris [t + 1] = i + 2;
                tris [t + 2] = i + 1;
                tris [t + 3] = i + 1;
                tris [t + 4] = i + 2;
                tris [t + 5] = i + 3;
            }
        }

        for (int i = 0; i < j; i++) {
            normals [i] = Vector3.forward;
        }

        mesh.vertices = vertices;
        mesh.uv = uv;
        mesh.triangles = tris;
        mesh.normals = normals;
        mesh.RecalculateNormals ();

        return mesh;
    }
}
