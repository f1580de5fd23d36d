using UnityEngine;

/// <summary>
/// UI texture. Represents a 3D quad with texture capacities.
/// Texture can be filled after resizing the quad (modifying its width and height)
/// or can be tiled by texture tiling and scale
/// </summary>
[ExecuteInEditMode]
public class TextureUI : MeshRendererUI
{
    public Texture2D _texture;
    public bool _lockHeight;
    public bool _keepRatio;
    public TextureMode _mode;
    public bool _autoTile;
    public float _width = 32;
    public float _height = 32;
    public Vector2 _tiling = Vector2.one;
    public Vector2 _offset = Vector2.zero;
    public float _tileScale = 1;

    public enum TextureMode
    {
        Filled,
        Tiled
    }

    /// <summary>
    /// With ExecuteInEditMode this also runs in the editor, where it rebuilds the mesh and
    /// reapplies the texture settings.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        // The 12 by 12 size is replaced at once by setSize in initTexture, which keeps the vertex
        // order getQuad produces.
        _filter.mesh = PrimitivesUI.getQuad(12, 12);

        // The texture setter also assigns the material texture and calls initTexture, so with a
        // texture set, initialisation runs twice.
        if (_texture != null)
            texture = _texture;

        initTexture();
    }

    #region TEXTURE CUSTOM GETTERS AND SETTERS

    /// <summary>
    /// Getter/Setter of the quad texture
    /// </summary>
    public Texture2D texture
    {
        get { return _texture; }
        set
        {
            _texture = value;
            _material.mainTexture = _texture;
            initTexture();
        }
    }

    /// <summary>
    /// Getter/Setter of the texture width
    /// </summary>
    public float width {
        get {
            return _width;
        }
        set {
            _width = value;
            // Resizing goes through setSize, which calls changeMode, so auto tiling is recomputed
            // for the new size.
            setSize (_width, _height);
        }
    }
    
    /// <summary>
    /// Getter/Setter of the texture height
    /// </summary>
    public float height {
        get {
            return _height;
        }
        set {
            _height = value;
            setSize (_width, _height);
        }
    }

    /// <summary>
    /// Getter/Setter of the texture width and height
    /// </summary>
    public Vector2 size
    {
        get { return new Vector2(_width, _height); }
        set
        {
            _width = value.x;
            _height = value.y;
            setSize(_width, _height);
        }
    }
    
    /// <summary>
    /// Getter/Setter of the texture mode (fit to quad size or tiling)
    /// </summary>
    public TextureMode mode {
        get {
            return _mode;
        }
        set {
            _mode = value;
            changeMode (value);
        }
    }

    /// <summary>
    /// Getter/Setter of the texture tiling
    /// </summary>
    public Vector2 tiling {
        get {
            // With auto tiling the material holds the computed value, so this can differ from the
            // value last assigned.
            if(_autoTile) return _material.GetTextureScale("_MainTex");
            else return _tiling;
        }
        set {
            _tiling = value;
            changeMode(_mode);
        }
    }

    /// <summary>
    /// Getter/Setter of the texture offset
    /// </summary>
    public Vector2 offset {
        get {
            return _offset;
        }
        set {
            _offset = value;
            setOffset (_offset);
        }
    }

    /// <summary>
    /// Getter/Setter of the texture tiling scale
    /// </summary>
    public float tileScale
    {
        get { return _tileScale; }
        set
        {
            _tileScale = value;
            changeMode(_mode);
        }
    }

    /// <summary>
    /// Getter/Setter of the texture automatic tiling, that is, tiling computed to match original pixel density of the texture
    /// </summary>
    public bool autoTile
    {
        get { return _autoTile; }
        set
        {
            _autoTile = value;
            changeMode(_mode);
        }
    }

    /// <summary>
    /// Quad material
    /// </summary>
    public Material material
    {
        get { return _material; }
    }

    /// <summary>
    /// Texture shader
    /// </summary>
    public Shader shader
    {
        get { return _material.shader; }
        set { _material.shader = value; }
    }

    /// <summary>
    /// Quad renderer component
    /// </summary>
    public MeshRenderer renderer
    {
        get { return _renderer; }
    }

    #endregion

    #region TEXTURE CUSTOM METHODS

    /// <summary>
    /// Inits the quad texture dimensions and mode
    /// </summary>
    void initTexture ()
    {
        // setSize already ends with changeMode, so the mode is applied twice here.
        setSize (_width, _height);
        changeMode (_mode);
    }

    /// <summary>
    /// Sets the texture dimensions
    /// </summary>
    /// <param name="width">texture width</param>
    /// <param name="height">texture height</param>
    private void setSize (float width, float height)
    {
        float x = width / 2;
        float y = height / 2;

        // The vertices property returns a copy, so the edited array has to be assigned back below.
        Vector3[] vertices = _filter.sharedMesh.vertices;

        // Uses getQuad's indices: 0 bottom-left, 1 top-left, 2 bottom-right, 3 top-right, centred
        // on the origin.
        vertices [0].Set (-x, -y, 0);
        vertices [1].Set (-x, y, 0);
        vertices [2].Set (x, -y, 0);
        vertices [3].Set (x, y, 0);

        _filter.sharedMesh.vertices = vertices;

        changeMode (_mode);
    }

    /// <summary>
    /// Modifies the texture tiling depending on the mode selected
    /// </summary>
    /// <param name="mode">texture mode</param>
    private void changeMode(TextureMode mode)
    {
        switch(mode)
        {
            // Filled ignores _tiling and _autoTile and stretches one copy of the texture over the
            // quad.
            case TextureMode.Filled:
                setTiling(Vector2.one, false);
            break;
            case TextureMode.Tiled:
                setTiling(_tiling, _autoTile);
            break;
        }
    }

    /// <summary>
    /// Sets the texture tiling
    /// if auto setting is enabled, computes the texture tiling to remain its original pixel density, so that the texture tile will show unscaled
    /// </summary>
    /// <param name="tiling">x and y tiling = horizontal and vertical replications of the texture</param>
    /// <param name="autoTile">if true, computes the tiling scale to match the original pixel density of the texture, so it shows unscaled in the quad</param>
    private void setTiling(Vector2 tiling, bool autoTile = false)
    {
        // Without a texture nothing is set and the material keeps its previous scale.
        if (_texture == null) return;

        if(autoTile)
        {
            // Keeps the texture's pixel density, e.g. a 256-wide quad with a 64-pixel texture
            // gives 4 repeats at tileScale 1 and 2 at tileScale 2. tileScale must not be zero.
            tiling.x = _width / (_texture.width * _tileScale);
            tiling.y = _height / (_texture.height * _tileScale);
        }

        _material.SetTextureScale("_MainTex", tiling);
    }

    /// <summary>
    /// Sets the texture offset
    /// </summary>
    /// <param name="offset">texture offset</param>
    private void setOffset (Vector2 offset)
    {
        _material.SetTextureOffset ("_MainTex", offset);
    }

    #endregion
}
