using UnityEngine;
using System.Collections.Generic;

[DisallowMultipleComponent]
public class TileGridUI : TransformUI
{
    public static int MAX_VERTEX = 65000;

    public Texture2D _texture;
    public Color _color = Color.white;
    public float _alpha = 1;
    public int _sortingOrder;

    private List<TileUI> _tiles = new List<TileUI>();
    private int _length;

    public float _width = 256;
    public float _height = 256;
    public int _cols = 8;
    public int _rows = 8;
    public float _cellWidth = 32;
    public float _cellHeight = 32;
    public string _sortingLayer = "Default";

    private void Awake () {
        createGrid ();

        // Alpha first: it writes the configured alpha into _color, which color then applies.
        alpha = _alpha;
        color = _color;
        sortingLayer = _sortingLayer;
        sortingOrder = _sortingOrder;
    }

    private void OnDestroy()
    {

    }

    #region PROPERTIES

    /// <summary>
    /// Size of the grid as a Vector2
    /// </summary>
    public Vector2 size {
        get {
            return new Vector2(_width, _height);
        }
    }

    /// <summary>
    /// Number of columns and rows
    /// Represented as a Vector2
    /// </summary>
    public Vector2 gridSize {
        get {
            return new Vector2(_cols, _rows);
        }
    }

    /// <summary>
    /// Color of the grid
    /// </summary>
    public Color color {
        get {
            return _color;
        }
        set {
            // The colour's alpha also replaces _alpha.
            _color = value;
            _alpha = value.a;
            setColor(_color);
        }
    }

    /// <summary>
    /// Alpha of the grid
    /// </summary>
    public float alpha
    {
        get
        {
            return _alpha;
        }
        set
        {
            // Alpha is clamped to 0..1 and written into the stored colour, so color and alpha stay
            // in step.
            _color.a = Mathf.Clamp01(value);
            _alpha = _color.a;
            setColor(_color);
        }
    }

    /// <summary>
    /// Sorting layer of the grid
    /// </summary>
    public string sortingLayer
    {
        get { return _sortingLayer; }
        set
        {
            _sortingLayer = value;
        }
    }

    /// <summary>
    /// Sorting order of the grid
    /// </summary>
    public int sortingOrder
    {
        get { return _sortingOrder; }
        set
        {
            _sortingOrder = value;
        }
    }

    /// <summary>
    /// Total number of tiles of the grid
    /// </summary>
    public int length
    {
        get { return _length; }
    }

    #endregion

    #region METHODS

    /// <summary>
    /// Tiles are only created when their count differs from cols*rows. A matching count means this
    /// does nothing, and a different one adds tiles to those already held.
    /// </summary>
    private void createGrid()
    {
        _length = _cols * _rows;

        if (_tiles.Count == _length)
            return;
        
        for (int i = 0; i < _length; i++)
        {
            // The index runs row by row from the top, e.g. with 8 columns tile 10 is column 2, row
            // 1.
            int x = i % _cols;
            int y = i / _cols;

            GameObject goTile = new GameObject();

            goTile.transform.SetParent(transform);

            goTile.transform.localScale = Vector3.one;
            goTile.name = "Tile" + x + ":" + y;

            TileUI tile = goTile.AddComponent<TileUI>();
            // Passes each tile's top-left corner with the grid centred on this object, e.g. width
            // 256 and cell 32 put column 2 at x -64 and row 1 at y 96. The grid is centred only
            // when cols*cellWidth equals width (8*32 = 256 by default).
            tile.createTile(i, _cellWidth, _cellHeight, x * _cellWidth - _width / 2, _height / 2 - y * _cellHeight, x, y);
            _tiles.Add(tile);
        }
    }

    private void setColor(Color color)
    {
        for (int i = 0; i < _tiles.Count; i++)
            _tiles[i].color = color;
    }

    #endregion
}
