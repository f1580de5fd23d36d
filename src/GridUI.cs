/*
 * Builds a mesh of cols x rows quads, four vertices each, and exposes each quad as a Cell whose UV
 * rectangle can be read or set, so each cell can show its own part of the texture. The Grid behind
 * the cell field turns a linear index or a column-row pair into a Cell, flipping rows when the
 * origin is TopLeft. Changing gridSize rebuilds the mesh and cells; changing size only moves
 * existing vertices.
 */
using UnityEngine;
using System.Collections.Generic;

[DisallowMultipleComponent]
[ExecuteInEditMode]
public class GridUI : MeshRendererUI
{
    public enum Origin
    {
        BottomLeft,
        TopLeft
    }

    /// <summary>
    /// Keeps only its id and reads the parent's columns and mesh on each access, so its answers
    /// follow later changes to the grid.
    /// </summary>
    public class Cell
    {
        private int _id;
        private GridUI _parent;

        public Cell(int id, GridUI parent)
        {
            _id = id;
            _parent = parent;
        }

        public int id
        {
            get { return _id; }
        }

        public int gridX
        {
            // Ids run row by row from the mesh's first row; with 8 columns, id 10 is gridX 2,
            // gridY 1.
            get { return _id % _parent._cols; }
        }

        public int gridY
        {
            get { return _id / _parent._cols; }
        }

        public Vector2 gridPosition
        {
            get { return new Vector2(_id % _parent._cols, _id / _parent._cols); }
        }

        public Vector4 uvRect
        {
            get
            {
                var uvs = _parent._filter.mesh.uv;
                int index = _id * 4;

                // Corners 0 and 3 are opposite, so their UVs give the rectangle as (x, y) and (z,
                // w), matching how the setter writes them.
                return new Vector4(uvs[index].x, uvs[index].y, uvs[index + 3].x, uvs[index + 3].y);
            }

            set
            {
                // Mesh.uv returns a copy of the array, so the edited copy has to be assigned back
                // for the change to show.
                var uvs = _parent._filter.sharedMesh.uv;
                int index = _id * 4;

                // Corner order is 0 (x,y), 1 (z,y), 2 (x,w), 3 (z,w), the same order in which
                // resizeGrid lays out each quad's vertices.
                uvs[index] = new Vector2(value.x, value.y);
                uvs[index + 1] = new Vector2(value.z, value.y);
                uvs[index + 2] = new Vector2(value.x, value.w);
                uvs[index + 3] = new Vector2(value.z, value.w);

                _parent._filter.sharedMesh.uv = uvs;
            }
        }
    }

    public class Grid
    {
        private GridUI _parent;
        private List<Cell> _cells;

        public Grid(GridUI parent)
        {
            _parent = parent;
        }

        public Cell this[int index]
        {
            get
            {
                if (index >= _parent._length)
                {
                    throw new System.IndexOutOfRangeException("Index is out of Range!");
                }
                
                // With TopLeft, index 0 is the top-left cell: in an 8x8 grid, index 2 maps to
                // stored cell 58.
                index = getIndex(index);

                return _parent._cells[index];
            }
        }

        public Cell this[int gx, int gy]
        {
            get
            {
                if (_parent._origin == Origin.TopLeft)
                {
                    // Flips the row for TopLeft; in an 8-row grid, gy 0 becomes stored row 7.
                    gy = _parent._rows - (gy + 1);
                }

                int index = gy * _parent._cols + gx;

                if (index >= _parent._length)
                {
                    throw new System.IndexOutOfRangeException("Index is out of Range!");
                }

                return _parent._cells[index];
            }
        }

        private int getIndex(int index)
        {
            if (_parent._origin == Origin.TopLeft)
            {
                int gridX = index % _parent._cols;
                int gridY = _parent._rows - ((index / _parent._cols) + 1);

                return gridY * _parent._cols + gridX;
            }

            return index;
        }
    }
	
    public Texture2D _texture;
    public Origin _origin;

    public Grid cell;

    private int _length;

    /// <summary>
    /// base.Awake must run first, since createGrid and the texture setter use the filter and
    /// material it fetches.
    /// </summary>
    protected override void Awake()
	{
		base.Awake();

        cell = new Grid(this);

        createGrid();

        if ( _texture != null )
        {
            texture = _texture;
        }
    }

    private void Start()
    {
        if (Application.isPlaying)
        {
            cell[2].uvRect = new Vector4(0.0f, 0.0f, 1.0f, 1.0f);
        }
    }

    public float _width = 256;
    public float _height = 256;
    public int _cols = 8;
    public int _rows = 8;
    public float _cellWidth = 32;
    public float _cellHeight = 32;

    private List<Cell> _cells = new List<Cell>();

    public Texture2D texture
    {
        get { return _texture; }
        set {
            _texture = value;
            _material.mainTexture = _texture;
        }
    }

    public Vector2 size
    {
        get { return new Vector2(_width, _height); }
        set
        {
            _width = value.x;
            _height = value.y;

            resizeGrid();
        }
    }

    public Vector2 gridSize
    {
        get { return new Vector2(_cols, _rows); }
        set {
            // Checked before the fields change, so a size that is too large throws and leaves the
            // grid as it was; 128 x 128 cells need 65536 vertices and fail against 65000.
            if (value.x*value.y*4 > MeshRendererUI.MAX_VERTEX)
                throw new System.Exception("Vertex in Mesh Overload (Max "+MeshRendererUI.MAX_VERTEX+")!");

            _cols = (int) value.x;
            _rows = (int) value.y;

            createGrid();
        }
    }

    public int length { get { return _length; } }
        
    private void createGrid()
    {
        _length = (_cols * _rows);
        
		// The mesh of an earlier build is freed before it is replaced.
		if (_filter.sharedMesh != null) DestroyImmediate(_filter.sharedMesh);
		_filter.mesh = PrimitivesUI.getGrid( _width, _height, _cols, _rows );
        // The cell list is rebuilt from scratch in id order, one Cell per quad.
        _cells.Clear();

        for(int i = 0; i < _length; i ++)
        {
            _cells.Add( new Cell(i, this) );
        }
    }

    private void resizeGrid()
    {
        // Only positions are recomputed; UVs and each vertex's z are kept, so cell textures
        // survive a resize.
        var vertices = _filter.sharedMesh.vertices;

        float defaultCellWidth = _width / _cols;
        float defaultCellHeight = _height / _rows;

        int index;
        
        float cx;
        float cy;

        float z;

        for ( int i = 0; i < _cols; i ++ )
        {
            // Positions step by the quad size _width/_cols from the centred origin, so the cells
            // fill the new size. Example: _width 256 with 8 columns gives cx -128, -96 and so on.
            cx = (defaultCellWidth * i) - (_width / 2);

            for ( int j = 0; j < _rows; j ++ )
            {
                cy = (defaultCellHeight * j) - (_height / 2);

                // Vertex block for column i, row j; with 8 columns, cell (2, 1) starts at vertex
                // (1 * 8 + 2) * 4 = 40.
                index = ( j * _cols + i ) * 4;
                z = vertices[index].z;

                vertices[index].Set(cx, cy, z);
                vertices[index + 1].Set(cx + defaultCellWidth, cy, z);
                vertices[index + 2].Set(cx, cy + defaultCellHeight, z);
                vertices[index + 3].Set(cx + defaultCellWidth, cy + defaultCellHeight, z);
            }
        }

        _filter.sharedMesh.vertices = vertices;
        _filter.sharedMesh.RecalculateNormals();
    }
}
