/*
 * Builds this game's fixed table of card combos when the object starts and hands it to
 * CombosLibrary.SetCombosFernando, which keeps it in a static field.
 * CombosFunctions.CheckCombosInHand can then match such a table against a hand, and
 * GetStrongestCombo picks the matched entry with the highest Power. Every entry lists the card ids
 * it needs, a Power and a Tag. The order of entries matters, because it decides ties.
 */
using UnityEngine;

public class ComboListInit : MonoBehaviour {

	// Use this for initialization
	void Start () {

	    // Power grows with the cards used: 11 or 12 alone gives 10, and 13 to 15 alone give 2. A
	    // pair of 13 to 15 gives 5, 11 or 12 with one of 13 to 15 gives 13, 11 with 12 gives 20,
	    // and 11 and 12 plus one of 13 to 15 gives 25. A hand of 11, 12, 13 and 14 matches two 25
	    // entries. GetStrongestCombo only replaces on a strictly greater Power, so the earlier
	    // one, {11, 12, 13}, wins.
	    Combo[] fernandoCombos = new Combo[] {
            new Combo {
                // Power is the only value GetStrongestCombo compares. Tags must stay distinct,
                // because CheckCombosInHand uses Tag to skip combos it has already added.
                Power = 20,
                aCardIds = new int[] { 11, 12 },
                Owner = 4,
                Tag = "Combo Supremo"
            },
            new Combo {
                Power = 25,
                aCardIds = new int[] { 11, 12, 13 },
                Owner = 4,
                Tag = "Combo Supremo + +1/+1 a todos los aliados"
            },
            new Combo {
                Power = 25,
                aCardIds = new int[] { 11, 12, 14 },
                Owner = 4,
                Tag = "Combo Supremo + +2/-3 a un aliado por un turno"
            },
            new Combo {
                Power = 25,
                aCardIds = new int[] { 11, 12, 15 },
                Owner = 4,
                Tag = "Combo Supremo + +2/-1 a todos los aliados"
            },
            new Combo {
                Power = 5,
                aCardIds = new int[] { 13, 14 },
                Owner = 4,
                Tag = "Combo Simple 0"
            },
            new Combo {
                Power = 5,
                aCardIds = new int[] { 15, 14 },
                Owner = 4,
                Tag = "Combo Simple 1"
            },
            new Combo {
                Power = 5,
                aCardIds = new int[] { 13, 15 },
                Owner = 4,
                Tag = "Combo Simple 2"
            },
            new Combo {
                Power = 13,
                aCardIds = new int[] { 11, 13 },
                Owner = 4,
                Tag = "Combo Power++ 1"
            },
            new Combo {
                Power = 13,
                aCardIds = new int[] { 11, 14 },
                Owner = 4,
                Tag = "Combo Power++ 2"
            },
            new Combo {
                Power = 13,
                aCardIds = new int[] { 11, 15 },
                Owner = 4,
                Tag = "Combo Power++ 3"
            },
            new Combo {
                Power = 13,
                aCardIds = new int[] { 12, 13 },
                Owner = 4,
                Tag = "Combo Power++ 4"
            },
            new Combo {
                Power = 13,
                aCardIds = new int[] { 12, 14 },
                Owner = 4,
                Tag = "Combo Power++ 5"
            },
            new Combo {
                Power = 13,
                aCardIds = new int[] { 12, 15 },
                Owner = 4,
                Tag = "Combo Power++ 6"
            },
            new Combo {
                Power = 10,
                aCardIds = new int[] { 11 },
                Owner = 4,
                Tag = "Combo Power 1"
            },
            new Combo {
                Power = 10,
                aCardIds = new int[] { 12 },
                Owner = 4,
                Tag = "Combo Power 2"
            },
            new Combo {
                Power = 2,
                aCardIds = new int[] { 13 },
                Owner = 4,
                Tag = "Combo Power 3"
            },
            new Combo {
                Power = 2,
                aCardIds = new int[] { 14 },
                Owner = 4,
                Tag = "Combo Power 4 "
            },
            new Combo {
                Power = 2,
                aCardIds = new int[] { 15 },
                Owner = 4,
                Tag = "Combo Power 5"
            }
        };

        // Stores the array reference in a static field, so it outlives this component, and a later
        // call replaces it.
        CombosLibrary.SetCombosFernando(fernandoCombos, this);

	}
	


}
