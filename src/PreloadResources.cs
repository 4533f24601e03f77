/*
 * Preloads the sprites and sounds a match needs and remembers which resource paths it loaded so
 * they can be unloaded together later. The loads run inside a StartLoad/EndLoad session. Only
 * resources that were not already cached, and that are fetched through late loading, are recorded.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class PreloadResources : ResourcesLibrary
{
    /// <summary>
    /// Accumulated paths from every preload since the last UnloadResources; null when nothing is
    /// stored.
    /// </summary>
    private static string[] _preloadedResources;

    /// <summary>
    /// Covers the enemy's art and music track, then both the player deck and the deck of
    /// GameValues.CurrentEnemy. For each card it loads the field and open sprites plus the summon
    /// and ability sounds.
    /// </summary>
    public static void PreloadEnemyResources(GameConstants.EnumEnemies enemy)
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(ResourcesLibrary.CN + "Preloading enemy resources...");

        ResourcesLibrary.StartLoad();

        SpriteLib.Game.GetCardBack(enemy);
        SpriteLib.Game.GetFieldBG(enemy);
        SpriteLib.Game.GetEnemyAvatar(enemy);

        SoundLib.Game.GetBGM(SoundLib.Game.GetTrackFromEnemy(enemy));

        List<int> playerDeck = CommandInitGameValues.GetPlayerDeck();
        for (int i = 0; i < playerDeck.Count; ++i)
        {
            SpriteLib.Game.GetCardOnField(playerDeck[i]);
            SpriteLib.Game.GetCardOpen(playerDeck[i]);
            
            SoundLib.Game.OnSummon(playerDeck[i]);
            SoundLib.Game.OnAbility(playerDeck[i], true);
        }

        List<int> enemyCards = GameConstants.Enemies[(int)GameValues.CurrentEnemy].Deck;
        for (int i = 0; i < enemyCards.Count; ++i)
        {
            SpriteLib.Game.GetCardOnField(enemyCards[i]);
            SpriteLib.Game.GetCardOpen(enemyCards[i]);

            SoundLib.Game.OnSummon(enemyCards[i]);
            SoundLib.Game.OnAbility(enemyCards[i], true);
        }

        // Almacenar lista junto a la anterior
        string[] lateList = ResourcesLibrary.EndLoad();

        // New paths are appended to earlier ones. Example: 3 stored paths plus 5 new ones give an
        // array of 8, with the old 3 first.
        string[] prevList = _preloadedResources ?? new string[0];
        _preloadedResources = new string[prevList.Length + lateList.Length];
        prevList.CopyTo(_preloadedResources, 0);
        lateList.CopyTo(_preloadedResources, prevList.Length);
    }

    /// <summary>
    /// Unloads every stored path and clears the list, so a second call does nothing.
    /// </summary>
    public static void UnloadResources()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(ResourcesLibrary.CN + "Unload preloaded resources...");

        if (_preloadedResources != null)
        {
            Unload(_preloadedResources);
            _preloadedResources = null;
        }
    }

}
