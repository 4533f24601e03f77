/*
 * Builds one AnswerItem per alternative, splits the items between one or two containers, and keeps
 * a single selection. Item clicks and input changes come back here, update SelectedAnswerItem and
 * are passed on as ItemClicked with the answer id. AddAlternatives must run before the other
 * methods, since it creates the item list they walk.
 */
using System;
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Esta clase crea los items hijos segun la lista de alternativas que se les pase
/// </summary>
public class AnswerContent : MonoBehaviour
{
	
	#region INSPECTOR FIELDS

	[Header("Object References")]
	[SerializeField]
	private GameObject _refRealContainer;
	[Tooltip("En caso el UI tenga doble contenerdor, la mitad de los controles eran en el primero y la mitad en este. Si esta referencia esta vacia, solo se usa la primera.")]
	[SerializeField]
	private GameObject _refRealContainerOptional;

	[Header("Prefabs References")]
	[SerializeField]
	private GameObject _prefAnswerItemGO;
	
	#endregion
	
	#region PRIVATE FIELDS
	
	private List<AnswerItem> _ansItems;

	#endregion
	
	#region EVENTS
	
	public event Action<int> ItemClicked;
	protected void OnItemCliked(int ansId)
	{
		if (ItemClicked != null)
		{
			ItemClicked(ansId);
		}
	}
	
	#endregion
	
	public AnswerItem SelectedAnswerItem { get; private set;}
	
	public void AddAlternatives(List<Alternative_BE> alternatives, int guiMode, bool hideResult = false)
	{
		_ansItems = new List<AnswerItem>();
		
		var count = 0;
		// This is the first container's share, rounded up. With 5 alternatives, 5/2 + 5%2 = 2 + 1
		// = 3 go to the first container and the last 2 go to the optional one.
		var max = alternatives.Count/2 + alternatives.Count%2;
		
		foreach (var ans in alternatives)
		{
			AnswerItem ansItem = Instantiate(_prefAnswerItemGO).GetComponent<AnswerItem>();
			ansItem.Clicked += AnswerItemClicked;
			ansItem.ValueChanged += AnwerItemValueChanged;
			// Alternatives pass no expected text, and is_correct counts as correct only when it is
			// above zero.
			ansItem.SetValues(ans.id, ans.description, ans.graphic, string.Empty, ans.is_correct>0, guiMode, hideResult);
			
			if(_refRealContainerOptional == null || count < max)
			{
				// Passing false keeps the prefab's local layout instead of its world position.
				ansItem.transform.SetParent(_refRealContainer.transform, false);
			}
			else
			{
				ansItem.transform.SetParent(_refRealContainerOptional.transform, false);
			}
			count++;

			_ansItems.Add(ansItem);
		}
		
	}
	
	public void AnswerItemClicked(int id)
	{
		// The item whose id matches becomes Selected and every other item becomes Unselected, so
		// only one stays highlighted. If no id matches, SelectedAnswerItem keeps its previous
		// value.
		_ansItems.ForEach(x => 
		                  {
			if(x.Id == id)
			{
				x.SetState(AnswerItem.ItemState.Selected);
				SelectedAnswerItem = x;
			}
			else
			{
				x.SetState(AnswerItem.ItemState.Unselected);
			}
		});
		
		OnItemCliked(id);
	}
	
	public void AnwerItemValueChanged(int id)
	{
		// Find returns null when no item has this id, so SelectedAnswerItem can become null here.
		SelectedAnswerItem = _ansItems.Find(x => x.Id == id);
		OnItemCliked(id);
	}
	
	/// <summary>
	/// Sirve para el caso de un BonusExercise para bloquear los botones de respuesta cuando se completan respuestas para completar la siguiente
	/// </summary>
	/// <param name="interactable"></param>
	public void SetAllItemsInteractable(bool interactable)
	{
		_ansItems.ForEach(x => 
		                  {
			x.SetInteractable(interactable);
		});
	}

}
