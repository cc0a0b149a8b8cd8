/*
 * Fades the alpha of tk2d sprites, SpriteRenderers, meshes, TextMeshes, UI Texts and Images found
 * under the target objects. OnEnable activates the targets and gathers their components into typed
 * arrays. For each component it records a start color and an end color in two parallel lists,
 * taking the alpha from the fade type. LateUpdate advances a timer and, after a delay, lerps every
 * component between its two colors, then calls EndSequence once the delay plus the fade time has
 * passed. UpdateColors walks the arrays in the same order OnEnable filled the lists, so that order
 * links them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class FadeEverything : SequentiableBehaviour {
    /// <summary>
    /// Alpha goes from start to end as follows: FADE_IN 0 to current, FADE_OUT current to 0,
    /// FADE_IN_ALPHA_ONE current to 1, FADE_IN_ZERO_TO_ONE 0 to 1, FADE_OUT_ONE_TO_ZERO 1 to 0; RGB
    /// stays as read.
    /// </summary>
    public enum FadeType {
        FADE_IN,
        FADE_OUT,
        FADE_IN_ALPHA_ONE,
        FADE_IN_ZERO_TO_ONE,
        FADE_OUT_ONE_TO_ZERO
    }

    public List<GameObject> _targets = new List<GameObject>();

    public float _fadeTime;
    public float _timeBeforeFade;
    public FadeType _fadeType;
    public bool _dontExecuteIfPaused;

    private tk2dBaseSprite[] _tk2dBaseSprites;
    private SpriteRenderer[] _spriteRenderers;
    private MeshFilter[] _meshFilters;
    private TextMesh[] _textMeshes;
    private Text[] _texts;
    private Image[] _images;
    /// <summary>
    /// Parallel to the component arrays in the order tk2d, SpriteRenderer, MeshFilter, TextMesh,
    /// Text, Image; entry i of both lists belongs to the same component.
    /// </summary>
    private List<Color> _initialColors = new List<Color>();
    private List<Color> _finalColors = new List<Color>();
    /// <summary>
    /// Seconds since the last enable, counting the _timeBeforeFade delay.
    /// </summary>
    private float _fadeTimer;

    void OnEnable() {
        _fadeTimer = 0;

        _tk2dBaseSprites = new tk2dBaseSprite[0];
        _spriteRenderers = new SpriteRenderer[0];
        _meshFilters = new MeshFilter[0];
        _textMeshes = new TextMesh[0];
        _texts = new Text[0];
        _images = new Image[0];

        // The two fixed-alpha types rebuild the lists; the others keep their old entries, which
        // are trimmed further down.
        if (ShouldResetBaseColors()) {
            _initialColors.Clear();
            _finalColors.Clear();
        }

        foreach (GameObject target in _targets) {
            // Targets are activated first because GetComponentsInChildren skips inactive objects
            // by default.
            target.SetActive(true);

            // Each target's components go before those of earlier targets; the order only has to
            // match what UpdateColors reads from these same arrays.
            _tk2dBaseSprites = target.GetComponentsInChildren<tk2dBaseSprite>().Concat(_tk2dBaseSprites).ToArray();
            _spriteRenderers = target.GetComponentsInChildren<SpriteRenderer>().Concat(_spriteRenderers).ToArray();
            _meshFilters = target.GetComponentsInChildren<MeshFilter>().Concat(_meshFilters).ToArray();
            _textMeshes = target.GetComponentsInChildren<TextMesh>().Concat(_textMeshes).ToArray();
            _texts = target.GetComponentsInChildren<Text>().Concat(_texts).ToArray();
            _images = target.GetComponentsInChildren<Image>().Concat(_images).ToArray();
        }

        // Meshes that also carry a tk2d sprite are dropped, so those objects are faded once,
        // through the sprite color.
        _meshFilters = _meshFilters.Where(p => p.GetComponent<tk2dBaseSprite>() == null).ToArray();

        foreach (tk2dBaseSprite sprite in _tk2dBaseSprites) {
            Color finalColor = sprite.color;
            finalColor.a = GetFinalAlpha(finalColor);
            _finalColors.Add(finalColor);

            Color initialColor = sprite.color;
            initialColor.a = GetInitialAlpha(initialColor);
            _initialColors.Add(initialColor);
        }

        foreach (SpriteRenderer spriteRenderer in _spriteRenderers) {
            Color finalColor = spriteRenderer.color;
            finalColor.a = GetFinalAlpha(finalColor);
            _finalColors.Add(finalColor);

            Color initialColor = spriteRenderer.color;
            initialColor.a = GetInitialAlpha(initialColor);
            _initialColors.Add(initialColor);
        }

        for (int i = 0; i < _meshFilters.Length; ++i) {
            // Only the first vertex color is sampled; a mesh with no vertex colors counts as white.
            Color meshColor = _meshFilters[i].mesh.colors.Length > 0 ? _meshFilters[i].mesh.colors[0] : Color.white;
            Color finalColor = meshColor;
            finalColor.a = GetFinalAlpha(finalColor);
            _finalColors.Add(finalColor);

            Color initialColor = meshColor;
            initialColor.a = GetInitialAlpha(initialColor);
            _initialColors.Add(initialColor);
        }

        foreach (TextMesh textMesh in _textMeshes) {
            Color finalColor = textMesh.color;
            finalColor.a = GetFinalAlpha(finalColor);
            _finalColors.Add(finalColor);

            Color initialColor = textMesh.color;
            initialColor.a = GetInitialAlpha(initialColor);
            _initialColors.Add(initialColor);
        }

        foreach (Text text in _texts) {
            Color finalColor = text.color;
            finalColor.a = GetFinalAlpha(finalColor);
            _finalColors.Add(finalColor);

            Color initialColor = text.color;
            initialColor.a = GetInitialAlpha(initialColor);
            _initialColors.Add(initialColor);
        }

        foreach (Image image in _images) {
            Color finalColor = image.color;
            finalColor.a = GetFinalAlpha(finalColor);
            _finalColors.Add(finalColor);

            Color initialColor = image.color;
            initialColor.a = GetInitialAlpha(initialColor);
            _initialColors.Add(initialColor);
        }

        // Colors read now were appended after any kept from an earlier enable; trimming to the
        // component count keeps the earlier ones, e.g. 3 components re-enabled give 6 entries cut
        // back to the first 3.
        if (!ShouldResetBaseColors()) {
            int componentCount = _tk2dBaseSprites.Length + _spriteRenderers.Length + _meshFilters.Length + _textMeshes.Length + _texts.Length + _images.Length;
            if (_initialColors.Count > componentCount) {
                _initialColors.RemoveRange(componentCount, _initialColors.Count - componentCount);
            }
            if (_finalColors.Count > componentCount) {
                _finalColors.RemoveRange(componentCount, _finalColors.Count - componentCount);
            }
        }

        // Corrects the initial alpha so it's not flashing white at the first frame
        UpdateColors(0.0f);
    }

    bool ShouldResetBaseColors() {
        switch (_fadeType) {
            case FadeType.FADE_IN_ZERO_TO_ONE:
            case FadeType.FADE_OUT_ONE_TO_ZERO:
                return true;
            default:
                return false;
        }
    }

    float GetInitialAlpha(Color baseColor) {
        switch (_fadeType) {
            case FadeType.FADE_IN:
            case FadeType.FADE_IN_ZERO_TO_ONE:
                return 0.0f;
            case FadeType.FADE_OUT_ONE_TO_ZERO:
                return 1.0f;
            default:
                return baseColor.a;
        }
    }

    float GetFinalAlpha(Color baseColor) {
        switch (_fadeType) {
            case FadeType.FADE_OUT:
            case FadeType.FADE_OUT_ONE_TO_ZERO:
                return 0.0f;
            case FadeType.FADE_IN_ALPHA_ONE:
            case FadeType.FADE_IN_ZERO_TO_ONE:
                return 1.0f;
            default:
                return baseColor.a;
        }
    }

    void Start () {
        UpdateColors(0.0f);
    }

    protected virtual void LateUpdate () {
        // Runs until the timer reaches delay plus fade time; every frame after that calls
        // EndSequence.
        if (_fadeTimer < _timeBeforeFade + _fadeTime) {
            _fadeTimer += Time.deltaTime;

            // With this flag set, a paused game (timeScale 0) jumps straight to the final colors
            // and completes the timer.
            if (_dontExecuteIfPaused && Time.timeScale <= 0.0f) {
                UpdateColors(1.0f);
                _fadeTimer = _timeBeforeFade + _fadeTime;
            }

            if (_fadeTimer > _timeBeforeFade) {
                // Example: delay 1, fade 2, timer 2 gives a factor of 0.5; a last frame that
                // overshoots gives more than 1, which Color.Lerp clamps to the end color.
                float factor = (_fadeTimer > _timeBeforeFade) ? (_fadeTimer - _timeBeforeFade) / _fadeTime : 0.0f;
                UpdateColors(factor);
            }
        }
        else {
            EndSequence();
        }
    }

    /// <summary>
    /// The index moves through the components in the same type order OnEnable used to fill the
    /// lists, so a new component type must be added to both methods in step.
    /// </summary>
    private void UpdateColors(float lerpValue) {
        int index = 0;
        foreach (tk2dBaseSprite sprite in _tk2dBaseSprites) {
            sprite.color = Color.Lerp(_initialColors[index], _finalColors[index], lerpValue);
            ++index;
        }

        foreach (SpriteRenderer spriteRenderer in _spriteRenderers) {
            spriteRenderer.color = Color.Lerp(_initialColors[index], _finalColors[index], lerpValue);
            ++index;
        }

        foreach (MeshFilter meshFilter in _meshFilters) {
            // The lerped color is converted to Color32, so each channel is stored as a byte from 0
            // to 255.
            Color32 colorToBe32 = Color.Lerp(_initialColors[index], _finalColors[index], lerpValue);

            Mesh mesh = meshFilter.mesh;
            if (mesh != null) {
                Vector3[] vertices = mesh.vertices;
                // Every vertex gets the same color, which replaces any per-vertex colors the mesh
                // had.
                Color32[] colorsToBe = new Color32[vertices.Length];
                for (int i = 0; i < vertices.Length; ++i) {
                    colorsToBe[i] = colorToBe32;
                }
                mesh.colors32 = colorsToBe;
            }
            ++index;
        }

        foreach (TextMesh textMesh in _textMeshes) {
            textMesh.color = Color.Lerp(_initialColors[index], _finalColors[index], lerpValue);
            ++index;
        }

        foreach (Text text in _texts) {
            text.color = Color.Lerp(_initialColors[index], _finalColors[index], lerpValue);
            ++index;
        }

        foreach (Image image in _images) {
            image.color = Color.Lerp(_initialColors[index], _finalColors[index], lerpValue);
            ++index;
        }
    }
}
