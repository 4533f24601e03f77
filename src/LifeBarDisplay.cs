/*
 * Animates a life bar toward new point totals. SetPoints updates the label at once and queues the
 * amount lost. Update starts SetLifeBar on the head of the queue whenever no animation is running,
 * and the entry is dequeued only after the fill has moved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameConstants;

[RequireComponent(typeof(Image))]
public class LifeBarDisplay : MonoBehaviour {

	[SerializeField] private Image _imgComponent;
	[SerializeField] private Text _labelPoints;
    [Tooltip("Time the animation should last. Stronger hits should make larger steps in each update of the bar.")]
    public float TimeForAnyHit = 1f;

    #region Debugging
    private static readonly string CN = OMUtilities.DebugClassNameLabel<LifeBarDisplay>();
    #endregion
    
    private int _currentLifePoints;
    private bool _runningUpdate;
    private List<int> _damageRecieved;

    void Awake() {
        _damageRecieved = new List<int>();
        _runningUpdate = false;
        // Starting at 20 queues a zero difference, so the first Update runs one animation that
        // moves nothing.
        _currentLifePoints = 20;
        SetPoints(_currentLifePoints);
    }

    void Update() {
        if (_damageRecieved.Count > 0 && !_runningUpdate) {
            StartCoroutine(SetLifeBar(_damageRecieved[0]));
        }
    }

	public void SetPoints(int points) {
        // While an animation runs and more than two amounts are queued, the new loss is added to
        // the second entry instead of growing the queue.
        if (_runningUpdate && _damageRecieved.Count > 2) {
            if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + " ...Adding damage to queue: " + _damageRecieved[1]);
            }
			_damageRecieved[1] += _currentLifePoints - points;
        } else {
			if (ProjectValues.AllowDebugging) {
                Debug.Log(CN + " ...Creating damage on the queue.");
			}
            _damageRecieved.Add(_currentLifePoints - points);
        }
        _currentLifePoints = points;
		
		_labelPoints.text = points.ToString();
	}

    IEnumerator SetLifeBar(int pointsToReduce) {
        _runningUpdate = true;

        float timeElapsed = 0;
        // The fill drops by pointsToReduce/20 in total. With TimeForAnyHit 1 and a 5-point hit,
        // lifeStep is 0.25 per second, so about one second of fixed steps removes a quarter of the
        // bar. A negative amount raises the fill.
        float lifeStep = pointsToReduce / (20f * TimeForAnyHit);
        if (ProjectValues.AllowDebugging) {
            Debug.Log(CN + " ...Calculated LifeStep: " + lifeStep);
        }
        while (timeElapsed < TimeForAnyHit)
        {
			timeElapsed += Time.fixedDeltaTime;
            _imgComponent.fillAmount -= lifeStep * Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }
        _damageRecieved.RemoveAt(0);
        _runningUpdate = false;
    }

}
