using UnityEngine;
using System.Collections.Generic;
using static AppConstants;
using DRAVIVIA;
using GardaTro;

/// <summary>
/// Clase que hereda de DebugProfile y que define la configuración de debug en el DeckEditor.
/// </summary>
public class DebugDeckEditor : DebugProfile
{

	[Header ("UI Parameters")]
	public EnumAspectRatios eAspectRatio;	// aspect ratio a visualizar. General Parameter

	[Header("Enemies Parameters")]
	public GameConstants.EnumEnemies LastEnemyUnlocked;
	public GameConstants.EnumEnemies LastEnemyDefeated;

	[Header("Card Library Parameters")]
	public int[] CounterUnblocks;
	public int[] CounterDeck;

	/// <summary>
	/// Método Awake de Unity.
	/// </summary>
	void Awake()
	{
		UnityEngine.Debug.LogError ("DANGER! - Debug en EditDeck se quedó activado.");
		//Seteo de válores para iniciar la escena.

		List<Cards_unblocked_x_profile_BE> cards = new List<Cards_unblocked_x_profile_BE>();
		for (int ui = 0; ui < CounterUnblocks.UnsafeLength(); ui++) {
			// Cards with zero unlocks are skipped.
			if (CounterUnblocks [ui] == 0) {
				continue;
			}
			var card = new DRAVIVIA.Cards_unblocked_x_profile_BE ();
			card.counter_unblocks = CounterUnblocks [ui];
			card.counter_deck = CounterDeck [ui];
			card.id_card = ui + 1;

			cards.Add (card);

		}

		// The setter is called once, with the list of all unlocked cards.
		if (cards.Count > 0) {
			ComSessionValues.SetCardsUnblockedForProfile (cards, gameObject);
		}
	}
		
}
