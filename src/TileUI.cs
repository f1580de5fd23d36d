/*
 * Draws one grid cell as a quad mesh and keeps its position as the cell's top-left corner.
 * createTile stores the id, size, corner, col and row, moves the object so that the centred quad's
 * corner lands on that point, and then builds the quad. The size setters then rewrite that quad's
 * four vertices in place. The position properties change only the stored corner and never move the
 * transform.
 */
using UnityEngine;

[DisallowMultipleComponent]
public class TileUI : MeshRendererUI
{
    private Texture2D _texture;
    private float _x, _y, _width, _height;
    private Rect _uvRect;

    protected override void Awake()
    {
        base.Awake();
    }

    public Texture2D texture
    {
        get { return _texture; }
        set
        {
            _texture = value;
            _material.mainTexture = _texture;
        }
    }

    #region PROPERTIES

    public int id { get; private set; }

    public int col { get; private set; }

    public int row { get; private set; }

    /// <summary>
    /// col and row of the tile (tile's position in the grid)
    /// </summary>
    public Vector2 gridPosition {
        get { return new Vector2(col, row); }
    }

    /// <summary>
    /// width and height of the tile
    /// </summary>
    public float width {
        get { return _width; }
        set {
            _width = value;
            setSize (_width, _height);
        }
    }
    public float height {
        get { return _height; }
        set {
            _height = value;
            setSize (_width, _height);
        }
    }
    public Vector2 size {
        get { return new Vector2 (_width, _height); }
        set {
            _width = value.x;
            _height = value.y;
            setSize (width, height);
        }
    }

    /// <summary>
    /// x and y local position of the tile
    /// </summary>
    public new float x {
        get { return _x; }
        set { _x = value; }
    }
    public new float y {
        get { return _y; }
        set { _y = value; }
    }

    public float left
    {
        get { return _x; }
        set { _x = value; }
    }
    public float top
    {
        get { return _y; }
        set { _y = value; }
    }
    public float right
    {
        get { return _x + _width; }
        set { _x = value - _width; }
    }
    public float bottom
    {
        // Y grows upward, so the bottom edge is the top minus the height.
        get { return _y - _height; }
        set { _y = value + _height; }
    }

    public Vector2 position {
        get { return new Vector2 (_x, _y); }
        set {
            _x = value.x;
            _y = value.y;
        }
    }

    #endregion

    #region METHODS

    /// <summary>
    /// Must run before the size setters, because setSize edits the mesh assigned here. _width and
    /// _height are stored before setPosition because it reads them. Example: with width 32, height
    /// 32 and corner (-128, 128), the centre is placed at (-112, 112).
    /// </summary>
    public void createTile (int id, float width, float height, float x, float y, int col, int row)
    {
        // Runs the initialization here if _filter is still unset, so that the mesh can be
        // assigned.
        if (_filter == null)
            Awake();

        this.id = id;
        _width = width;
        _height = height;
        _x = x;
        _y = y;

        this.col = col;
        this.row = row;

        setPosition(_x, _y);

        _filter.mesh = PrimitivesUI.getQuad(width, height);
    }

    /// <summary>
    /// Keeps the quad centred on the object. The vertex order matches getQuad (0 bottom-left, 1
    /// top-left, 2 bottom-right, 3 top-right), so its triangles stay valid.
    /// </summary>
    private void setSize (float width, float height)
    {
        float x = width / 2;
        float y = height / 2;

        Vector3[] vertices = _filter.sharedMesh.vertices;

        vertices [0].Set (-x, -y, 0);
        vertices [1].Set (-x, y, 0);
        vertices [2].Set (x, -y, 0);
        vertices [3].Set (x, y, 0);

        _filter.sharedMesh.vertices = vertices;
    }

    private void setPosition (float x, float y)
    {
        // Turns the top-left corner into the centre, because the quad is built around the origin.
        x = x + _width / 2;
        y = y - _height / 2;

        base.setPosition(x, y);
    }

    #endregion
}
