/*
 * Wraps the Image component that RequireComponent guarantees on the same object. Sprite and color
 * pass straight through, and alpha can be changed on its own.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class Image2D : RectTransform2D {
    
    protected Image _image;
    
    #region MonoBehaviour
    protected override void Awake() {
        base.Awake();
        _image = GetComponent<Image>();
    }
    #endregion

    #region Getters, Setters
    public Sprite sprite {
        get {
            return _image.sprite;
        }
        set {
            _image.sprite = value;
        }
    }
    
    public Color color {
        get {
            return _image.color;
        }
        set {
            _image.color = value;
        }
    }
    
    public float alpha {
        get {
            return _image.color.a;
        }
        set {
            // Color is a struct, so the copy is edited and then assigned back; assigning
            // _image.color.a directly would not compile.
            Color color = _image.color;
            color.a = value;
            _image.color = color;
        }
    }
    #endregion
}
