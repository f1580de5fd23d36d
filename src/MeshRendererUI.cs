/*
 * Base for mesh-drawn UI elements. Awake takes the MeshFilter and MeshRenderer, hides them from
 * the inspector, turns off shadows and probes, and makes sure a material exists. It then applies
 * the serialized color, alpha and sorting through the property setters. Subclasses supply the mesh
 * and use _filter and _material after calling base.Awake.
 */
using UnityEngine;
using UnityEngine.Rendering;

[RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
[DisallowMultipleComponent]
public class MeshRendererUI : TransformUI
{
    /// <summary>
    /// Stays under the 65535 vertices that 16-bit mesh indices can address; GridUI checks its quad
    /// count against it.
    /// </summary>
    public static int MAX_VERTEX = 65000;

	public int _sortingOrder;

	protected MeshFilter _filter;
	protected MeshRenderer _renderer;
	protected Material _material;

    public Color _color = Color.white;
    public float _alpha = 1;
    public string _sortingLayer = "Default";

    protected virtual void Awake()
	{
		_filter = GetComponent<MeshFilter>();
        _filter.hideFlags = HideFlags.HideInInspector;

		_renderer = GetComponent<MeshRenderer>();
        _renderer.hideFlags = HideFlags.HideInInspector;
        _renderer.shadowCastingMode = ShadowCastingMode.Off;
        _renderer.receiveShadows = false;
        _renderer.useLightProbes = false;
        _renderer.reflectionProbeUsage = ReflectionProbeUsage.Off;

        if (_renderer.sharedMaterial == null)
        {
            // A renderer without a material gets its own unlit transparent one, so color and alpha
            // have a material to write.
            _material = new Material(Shader.Find("Unlit/Transparent Colored"));
            _material.name = "DefaultUIMaterial";
            _renderer.material = _material;
        }
        else
        {
            _material = _renderer.sharedMaterial;
        }

        // Runs the serialized values through the setters so that the material and renderer match
        // the inspector. Alpha goes first, so that color keeps the configured alpha.
        alpha = _alpha;
        color = _color;
        sortingLayer = _sortingLayer;
        sortingOrder = _sortingOrder;
	}

    protected virtual void OnDestroy()
	{
        // Restores the hidden components so they show in the inspector again once this one is
        // gone.
        _filter.hideFlags = HideFlags.None;
        _renderer.hideFlags = HideFlags.None;
    }

    public virtual Color color
    {
        get { return _color; }
        set { 
			_color = value;
			// A color carries its own alpha, so setting color also replaces alpha.
			_alpha = value.a;
			_material.SetColor("_Color", value); 
		}
    }

    public virtual float alpha
    {
        get { return _alpha; }
		set {
			// Clamped to 0..1, so setting 1.5 stores 1.
			_color.a = Mathf.Clamp01(value);
			_alpha = _color.a;
			_material.SetColor("_Color", _color);
		}
    }

    public virtual string sortingLayer
    {
        get { return _renderer.sortingLayerName; }
        set { 
            _sortingLayer = value;
            _renderer.sortingLayerName = _sortingLayer; 
        }
    }

    public virtual int sortingOrder
    {
        get { return _renderer.sortingOrder; }
        set { 
            _renderer.sortingOrder = value; 
        }
    }
}
