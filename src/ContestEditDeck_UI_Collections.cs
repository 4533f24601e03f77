using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ContestEditDeck_UI_Collections : MonoBehaviour {

	[Header("Unlock Animations")]
	[SerializeField]
	private AnimationClip[] _unlockStartsOnClips;
	[SerializeField]
	private AnimationClip[] _unlockFromPreviousClips;

	[SerializeField]
	private Animation[] _lockAnimations;

	[SerializeField]
	private Animation _cardLibAnimations;

	[Header("Collection Objects")]
	[SerializeField]
	private GameObject[] _refCollectionBlocks;
	[SerializeField]
	private GameObject[] _refCollectionLocks;

	[Header("Other References")]
	[SerializeField]
	private ScrollRect _refScrollRect;

	/// <summary>
	/// LastCollectionUnlocked and LastEnemyDefeated are used as collection indexes; collections up
	/// to the first are shown open without animation.
	/// </summary>
	void Start(){
		this._unlockStartsOnClips = UnlockAnimationsLib.StaticInstance.GetUSOAnimations();
		this._unlockFromPreviousClips = UnlockAnimationsLib.StaticInstance.GetUFPAnimations();

		//El jugador evita re-animar colecciones anteriores
		//Se remueven los candados que ya estaban desbloqueados en cuanto todo carga con la base de datos
		for(int i = 0; i <= SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked; ++i){
			if(_refCollectionLocks[i] != null){
				_refCollectionLocks[i].SetActive(false);
			}
		}

		// Animations play only when enemies were beaten past the last collection already revealed.
		if (SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked >= SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated)
			return;
		//Se realizan las animaciones de las nuevas cartas y sus candados (En desorden, nuevas y arriba)
		StartCoroutine (UnlockCollections ());
	}

	public void AddCardToCollection(int index, GameObject card){
		card.transform.SetParent(_refCollectionBlocks[index].gameObject.transform);
		//Si aún existe el candado, el candado se pone arriba de las cartas
		if(_refCollectionLocks[index] != null && _refCollectionLocks[index].activeSelf){
			_refCollectionLocks[index].transform.SetAsLastSibling();
		}
	}

	IEnumerator UnlockCollections(){
		_refScrollRect.enabled = false;
		_cardLibAnimations.enabled = true;
		// The counter is raised before the first clip is chosen, so the first animated collection
		// is the one after the last one already unlocked.
		SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked ++;
		//Recorro la lista para mostrar cada candado y la colección desbloqueada
		//Aquí comenzaría a animar hasta juzgador
		_cardLibAnimations.clip = this._unlockStartsOnClips [SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked];

		if (_cardLibAnimations.clip != null) {
			_cardLibAnimations.Play ();
			yield return new WaitForSeconds(_cardLibAnimations.clip.length);
		}

		if (_lockAnimations [SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked] != null) {
			_lockAnimations [SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked].Play ();
			yield return new WaitForSeconds (_lockAnimations [SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked].clip.length);
			_lockAnimations[SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked].gameObject.SetActive (false);
		}

		// Each later collection up to LastEnemyDefeated uses the unlock-from-previous clip; for
		// example, last unlocked 1 and enemy 4 plays the starts-on clip for 2, then the clips for
		// 3 and 4.
		for (int i = SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked + 1; i < SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated + 1; i++) {
			_cardLibAnimations.clip = this._unlockFromPreviousClips [i];

			if (_cardLibAnimations.clip != null) {
				_cardLibAnimations.Play ();
				yield return new WaitForSeconds(_cardLibAnimations.clip.length);
			}

			if (_lockAnimations [i] != null) {
				_lockAnimations [i].Play ();
				yield return new WaitForSeconds (_lockAnimations [i].clip.length);
				_lockAnimations[i].gameObject.SetActive (false);
			}
		}
		
		// Saves progress so the same collections are not animated again; scrolling is locked until
		// then.
		SessionValues.ContestValues.CurrentContestInfo.LastCollectionUnlocked = SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated;
		_refScrollRect.enabled = true;
	}
}
