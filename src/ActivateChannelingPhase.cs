/*
 * On start, hides whichever of the board, top bar and bottom bar are assigned, skipping unassigned
 * ones, then deactivates its own game object.
 */
using UnityEngine;

public class ActivateChannelingPhase : MonoBehaviour {

    [SerializeField] private GameObject _board;
    [SerializeField] private GameObject _topBar;
    [SerializeField] private GameObject _bottomBar;

    void Start () {
        if (					   	    this._board != null) {
			   					     this._board.SetActive (false);
		}
        if (						     this._topBar != null) {
			   					      this._topBar.SetActive (false);
		}
        if (					      this._bottomBar != null) {
			   					       this._bottomBar.SetActive (false);
		}
		this.gameObject.SetActive (false);
	}

}
