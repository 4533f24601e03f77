/*
 * Static setters and initializers for the GameValues state used to start a duel: current and
 * last-defeated enemy, per-enemy deck unlocks and defeat counts, decks, hands, channeling points
 * and modes. InitializeGameValues derives these from SessionValues.CurrentUserInfo, while
 * ResetGameValues clears them back to empty. Most setters log through the private debug helper
 * only when ProjectValues.AllowDebugging is on, then overwrite one value. SetPlayingInDebug logs
 * every time and SelectAIToDuel never logs.
 */
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine;


public abstract class CommandInitGameValues : GameValues
{
    protected CommandInitGameValues() { }

    public static void SetPlayingInDebug(bool isInDebug, GameObject go = null)
    {
        debug("Setting IS IN DEBUG ", go);
        IsPlayingInDebug = isInDebug;
    }

    public static void InitializeGameValues()
    {
        int maxEnemyDefeatedId = -1;


        // A missing enemy list becomes an empty one, so the loops below can run and every enemy
        // then counts zero defeats.
        if (SessionValues.CurrentUserInfo.Enemies == null)
        {
            SessionValues.CurrentUserInfo.Enemies = new List<Enemies_defeated_BE>() { };
        }

        // Keeps the highest id_enemy with at least one defeat. Entries (0, 2 defeats), (3, 0
        // defeats) and (1, 1 defeat) give 1, because enemy 3 was never beaten. With no defeats the
        // value stays -1 and is cast to the enum as is.
        SessionValues.CurrentUserInfo.Enemies.ForEach(
            x =>
            {
                if (x.counter_defeats > 0 && x.id_enemy > maxEnemyDefeatedId)
                {
                    maxEnemyDefeatedId = x.id_enemy;
                }
            }
            );

        CurrentEnemy = GameConstants.EnumEnemies.NONE;
        LastEnemyDefeated = (GameConstants.EnumEnemies)maxEnemyDefeatedId;
        decksUnlocked = new List<bool>();
        enemyCounterDefeats = new List<int>();

        // Builds both lists in enemy-index order, so decksUnlocked[i] and enemyCounterDefeats[i]
        // describe GameConstants.Enemies[i].
        for (int i = 0; i < GameConstants.Enemies.Length; i++)
        {
            bool unlocked = SessionValues.CurrentUserInfo.IsDeckUnlock(i);
            decksUnlocked.Add(unlocked);
            if (ProjectValues.AllowDebugging)
                Debug.Log("Deck unlocked... " + unlocked);
       
            // Find returns the first entry with this id, so a duplicated id contributes only its
            // first counter; an enemy with no entry gets 0.
            Enemies_defeated_BE ObjectFounded = SessionValues.CurrentUserInfo.Enemies.Find(x => x.id_enemy == i);
            int counterDefeats = ObjectFounded == null ? 0 : ObjectFounded.counter_defeats;
            enemyCounterDefeats.Add(counterDefeats);
            if (ProjectValues.AllowDebugging)
                Debug.Log("Counter defeats... " + counterDefeats);
        }
    }

    public static void ResetGameValues()
    {
        CurrentEnemy = GameConstants.EnumEnemies.NONE;
        LastEnemyDefeated = GameConstants.EnumEnemies.NONE;
        // Fresh empty lists, so anything indexing them by enemy finds no entries until
        // InitializeGameValues runs again.
        decksUnlocked = new List<bool>();
        enemyCounterDefeats = new List<int>();
    }
    
    public static List<int> GetPlayerDeck()
    {
        List<int> deck = new List<int>();

        // Expands each owned card into counter_deck copies of its id: entries (id 5, count 2) and
        // (id 7, count 1) give [5, 5, 7]. A null PlayerCards list yields an empty deck.
        for (int i = 0; PlayerCards != null && i < PlayerCards.Count; i++)
        {
            for (int j = 0; j < PlayerCards[i].counter_deck; j++)
            {
                deck.Add(PlayerCards[i].id_card);
            }
        }
        return deck;
    }

    public static void SetLastEnemyDefeated(GameConstants.EnumEnemies eEnemy, GameObject go=null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug("lastEnemyDefeated " + eEnemy + " ", go);
        }
        LastEnemyDefeated = eEnemy;
    }

    public static void SetCurrentEnemy(GameConstants.EnumEnemies eEnemy, GameObject go=null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug("currentEnemy " + eEnemy + " ", go);
        }
        CurrentEnemy = eEnemy;
    }

    public static void SetPlayerDeck(List<Info> playerDeck, GameObject go = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug("player deck ", go);
        }
        PlayerDeck = playerDeck;
    }

    public static void SetAIDeck(List<Info> aIDeck, GameObject go = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug("AI deck ", go);
        }
        AIDeck = aIDeck;
    }

    public static void SetPlayerHandObjects(RectTransform[] aPlayerHand, GameObject go = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug("AI deck ", go);
        }
        PlayerHand = aPlayerHand;
    }

    public static void SetAIHandObjects(RectTransform[] aAIHand, GameObject go = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug("AI deck ", go);
        }
        AIHand = aAIHand;
    }

    /// <summary>
    /// The message is logged without the object name, since go is not passed on to debug.
    /// </summary>
    public static void SetChannelingPoints(int score, string debugMessage, GameObject go = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug(debugMessage);
        }
        ChannelingPoints = score;
    }

    /// <summary>
    /// Same assignment as SetCurrentEnemy but without any logging.
    /// </summary>
    public static void SelectAIToDuel(GameConstants.EnumEnemies targetEnemy)
    {
        CurrentEnemy = targetEnemy;
    }

    public static void SetCanalizationExercises(List<ExerciseClass> list, GameObject go = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug("Channeling Exercises", go);
        }
        LCanalizationExercises = list;
    }

    public static void SetContestMode(bool contestMode, GameObject go = null)
    {
        if (ProjectValues.AllowDebugging)
        {
            debug("Channeling Exercises", go);
        }
        ContestMode = contestMode;
    }

    private static void debug(string message, GameObject go = null)
    {
        string text = "***Set " + message + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
        if (go != null)
        {
            text += "___gameObject::: " + go.name;
        }
        Debug.Log(text);
    }
}
