/*
 * Lowers a CanvasGroup's alpha from StartAlpha to MinAlpha in fixed-step ticks after a Delay,
 * running only while IsTrigger is true and clearing it once MinAlpha is reached.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Script que reduce opacidad del componente
/// </summary>
[RequireComponent(typeof(CanvasGroup))]
public class FadeOut : MonoBehaviour {

    public float Delay;
    public float Duration;
    public float StartAlpha;
    public float MinAlpha;
    public bool IsTrigger;

    private CanvasGroup _canvas;
    private float _waitTimer;

    void Awake() { _canvas = gameObject.GetComponent<CanvasGroup>(); }
    void Start() {
        _waitTimer = Delay;
        // A range that would not fade downward resets to 1 to 0.
        if (StartAlpha <= MinAlpha) {
            StartAlpha = 1.0f;
            MinAlpha = 0.0f;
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
                if (_canvas.alpha > MinAlpha) {
                    // With Duration 0.5 and a 0.02 s tick this removes 0.04 per tick, clamped so
                    // alpha stops exactly at MinAlpha.
                    float subtraction = (1.0f / Duration) * Time.fixedDeltaTime;
                    _canvas.alpha = (_canvas.alpha - subtraction) < MinAlpha ? MinAlpha : _canvas.alpha - subtraction;
                } else {
                    IsTrigger = false;
                }
            }
        } else {
            // While idle the delay is re-armed, so each new trigger waits the full Delay again.
            _waitTimer = Delay;
        }
    }

    /// <summary>
    /// Hace que desaparezca de una sola vez
    /// </summary>
    public void Disappear() { _canvas.alpha = MinAlpha; }
}
