using System.Collections.Generic;
using UnityEngine;

public class CombosFunctions{

    /// <summary>
    /// Returns each combo whose card ids all appear in the hand, at most once per Tag.
    /// </summary>
    public static List<Combo> CheckCombosInHand(Combo[] aCombo, List<Info> HandPCCards)
    {

        List<Combo> aCurrentCombos = new List<Combo>();
        int contCards;

        for (int i = 0; i < HandPCCards.Count; i++)
        {
            Debug.LogWarning("***CARTA EN MANO::: " + HandPCCards[i].CardInfo.Name + "___" + HandPCCards[i].CardInfo.ID);
        }

        for (int i = 0; i < aCombo.Length; i++) //COMBINACIONES
        {

            // Counts each id of the combo at most once, so a duplicate card in hand does not
            // count twice; e.g. two copies of card 11 do not satisfy combo {11, 12}.
            contCards = 0;
            for (int j = 0; j < aCombo[i].aCardIds.Length; j++) //CARTAS DE LA COMBINACIÓN
            {
                for (int k = 0; k < HandPCCards.Count; k++)
                {
                    if (HandPCCards[k].CardInfo.ID == aCombo[i].aCardIds[j]) //LA CARTA ESTÁ EN LA MANO DE LA PC?
                    {
                        contCards++;
                    }

                    // Checked inside the hand loop, so the combo is accepted as soon as the count
                    // reaches its length.
                    if (contCards == aCombo[i].aCardIds.Length) //PC TIENE SUFICIENTES CARTAS PARA ESTA COMBINACIÓN
                    {

                        bool agregarCombo = true;

                        for (int l = 0; l < aCurrentCombos.Count; l++)
                        {
                            // Dedup is by Tag, so two combos sharing a Tag keep only the first.
                            if (aCurrentCombos[l].Tag == aCombo[i].Tag)
                            {
                                agregarCombo = false;
                            }
                        }

                        if (agregarCombo)
                        {
                            aCurrentCombos.Add(aCombo[i]);
                        }

                    }

                    if (HandPCCards[k].CardInfo.ID == aCombo[i].aCardIds[j])
                    {
                        break;
                    }
                }
            }
        }

        for (int i = 0; i < aCurrentCombos.Count; i++)
        {
            Debug.LogWarning("===========>FINAAAL PC TIENE EL COMBO " + aCurrentCombos[i].Tag + "..." + i);
        }

        return aCurrentCombos;
    }

    /// <summary>
    /// Throws on an empty list because element 0 is read first; call only after CheckCombosInHand
    /// found something.
    /// </summary>
    public static Combo GetStrongestCombo(List<Combo> aCurrentCombos)
    {

        int CurrentPower = 0;
        Combo StrongestCombo = aCurrentCombos[0];

        for (int i = 0; i < aCurrentCombos.Count; i++)
        {
            // Strict greater-than keeps the earliest combo among equal powers; with any power at
            // or below 0 only, the first element is returned.
            if (aCurrentCombos[i].Power > CurrentPower)
            {
                CurrentPower = aCurrentCombos[i].Power;
                StrongestCombo = aCurrentCombos[i];
            }
        }

        return StrongestCombo;
    }



}
