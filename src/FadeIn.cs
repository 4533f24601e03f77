/*
 * Raises a CanvasGroup's alpha from StartAlpha to MaxAlpha on the physics tick once IsTrigger is
 * set and Delay seconds have passed, then clears IsTrigger itself.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script que incrementa la opacidad del componente 
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class FadeIn : MonoBehaviour {

    public float Delay;
    public float Duration;
    public float StartAlpha;
    public float MaxAlpha;
    public bool IsTrigger;

    private CanvasGroup _canvas;
    private float _waitTimer;

    void Awake() { _canvas = gameObject.GetComponent<CanvasGroup>(); }
    void Start() {
        _waitTimer = Delay;
        // An empty or reversed range falls back to 0 to 1.
        if (StartAlpha >= MaxAlpha) {
            StartAlpha = 0.0f;
            MaxAlpha = 1.0f;
        }

        if (Duration == 0) Duration = 0.001f;

        _canvas.alpha = StartAlpha;
    }

    void Update() { }

    void FixedUpdate() {
        if (IsTrigger) {
            if (_waitTimer > 0) {
                _waitTimer -= Time.fixedDeltaTime;
            } else {
                if (_canvas.alpha < MaxAlpha) {
                    // The rate is full opacity per Duration. With Duration 2 and a 0.02 s tick
                    // this adds 0.01, so 0 to 1 takes 100 ticks, and a 0.5 to 1 range takes half
                    // as long.
                    float addition = (1.0f / Duration) * Time.fixedDeltaTime;
                    _canvas.alpha = (_canvas.alpha + addition) > MaxAlpha ? MaxAlpha : _canvas.alpha + addition;
                } else {
                    IsTrigger = false;
                }
            }
        } else {
            _waitTimer = Delay;
        }
    }

    /// <summary>
    /// Hace aparecer el componente de una sola vez
    /// </summary>
    public void Appear() { _canvas.alpha = MaxAlpha; }
}
