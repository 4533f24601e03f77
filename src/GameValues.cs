using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Duel state kept in public statics. Every scene shares one copy, so values carry over between
/// duels unless something resets them.
/// </summary>
public abstract class GameValues
{
    protected GameValues()
    {
    }
    /// <summary>
    /// These fields have no reset here apart from the targeting ones cleared by ClearTargeting.
    /// </summary>
    public static EnumTurns CurrentTurn;
    public static int CardsExecAnimation;
    public static int CardsCombating;
    public static bool SpecialSummonAIisActivated;
    public static EnumTargetingType CurrentTargetingType;
    public static int TargetsTotalAmount;
    public static int CurrentTargetsSelected;
    /// <summary>
    /// Null until ClearTargeting first runs. CheckAbilitiesAndRemove reads Count on it and throws
    /// if it is called before then.
    /// </summary>
    public static List<CardsWithStateSetted> LCardWithStateSetted;

    /// <summary>
    /// Cantidad de veces que se ha presionado el botón de terminar turno del jugador
    /// </summary>
    public static int CurrentTurnNumber;

    /// <summary>
    /// Cantidad de personajes invocados por el jugador o la IA en el turno presente
    /// </summary>
    public static int CardsSummonedInCurrentTurn;

    /// <summary>
    /// Determina si el jugador o IA ya ha efectuado una acción de DRAW en el turno presente
    /// </summary>
    public static bool HasBeenDraw;

    /// <summary>
    /// Total de personajes invocados por el jugador o la IA por medio de DRAW en el turno presente
    /// </summary>
    public static int TotalCardsDrawInCurrentTurn;

    /// <summary>
    /// Cantidad de personajes invocados por el jugador o la IA por medio del efecto especial presente
    /// </summary>
    public static int CardsSummonedInCurrentTurnBySpecialAbility;

    /// <summary>
    /// Información de los personajes que está seleccionando para el casteo de su habilidad
    /// </summary>
    public static UI_Card CardTargeting;

    /// <summary>
    /// Determina si un duelo ya ha sido decidido y está terminado
    /// </summary>
    public static bool EndGameMode;

    public static string VideoName;
    public static bool ContestMode;
    public static List<bool> decksUnlocked;
    /// <summary>
    /// Indexed by (int)CurrentEnemy, as CommandInitGameValues fills it: one entry per enemy id.
    /// </summary>
    public static List<int> enemyCounterDefeats;

    /// <summary>
    /// Determina si el duelo está siendo reproducido en modo debug
    /// </summary>
    public static bool IsPlayingInDebug { get; protected set; }

    /// <summary>
    /// Determina si el duelo está siendo reproducido en el modo de duelo de tutorial
    /// </summary>
    public static bool IsPlayingTutorial { get { return CurrentEnemy == GameConstants.EnumEnemies.T_HAYDEN; } }

    /// <summary>
    /// Último enemigo al cual se le ha ganado
    /// </summary>
    public static GameConstants.EnumEnemies LastEnemyDefeated { get; protected set; }

    /// <summary>
    /// Enemigo actual al cual se desea ganar
    /// </summary>
    public static GameConstants.EnumEnemies CurrentEnemy { get; protected set; }

    /// <summary>
    /// Biblioteca de cartas del jugador (depende si el juego es de forma local o no)
    /// </summary>
    public static List<DRAVIVIA.Cards_unblocked_x_profile_BE> PlayerCards
    {
        // In contest mode the library comes from the contest adventure instead of the user's own
        // cards. The whole property chain for the active mode must be non-null.
        get { return ContestMode ? SessionValues.ContestValues.CurrentContestInfo.ContestAdventure.CardLibrary : SessionValues.CurrentUserInfo.Cards; }
    }
    
    /// <summary>
    /// Puntos de duelo del jugador
    /// </summary>
    public static int CurrentPlayerLifePoints { get; protected set; }

    /// <summary>
    /// Puntos de duelo del enemigo
    /// </summary>
    public static int CurrentAILifePoints { get; protected set; }

    /// <summary>
    /// Mazo del jugador (actual y dinámico)
    /// </summary>
    public static List<Info> PlayerDeck { get; protected set; }

    /// <summary>
    /// Mazo del enemigo (actual y dinámico)
    /// </summary>
    public static List<Info> AIDeck { get; protected set; }

    /// <summary>
    /// Mano del jugador
    /// </summary>
    public static RectTransform[] PlayerHand { get; protected set; }

    /// <summary>
    /// Mano del enemigo
    /// </summary>
    public static RectTransform[] AIHand { get; protected set; }

    /// <summary>
    /// Determina si el turno actual del jugador o enemigo está en primera vez (primer turno)
    /// </summary>
    public static bool IsFirstTimePlayerOrAITurn { get { return CurrentTurnNumber <= 2; } }

    /// <summary>
    /// Puntos de canalización
    /// </summary>
    public static int ChannelingPoints { get; protected set; }

    /// <summary>
    /// Lista de ejercicios para el duelo basado en canalización (para un duelo cargado, son los ejercicios del combate actual)
    /// </summary>
    public static List<ExerciseClass> LCanalizationExercises { get; protected set; }

    /// <summary>
    /// Dice si el enemigo actual ya ha sido derrotado
    /// </summary>
    public static bool CurrentEnemyIsAlreadyDefeated { get { return enemyCounterDefeats[(int)CurrentEnemy] > 0; } }

    /// <summary>
    /// Limpia el target y sus cantidades, (usado al momento de invocar una carta con habilidad y STAT = range)
    /// </summary>
    public static void ClearTargeting()
    {
        // Resets the targeting type and both counters to zero.
        CurrentTargetingType = EnumTargetingType.None;
        TargetsTotalAmount = 0;
        CurrentTargetsSelected = 0;
        // Replaces the buff list with a new empty one. Buffs still pending are dropped without
        // being reverted by CheckAbilitiesAndRemove.
        LCardWithStateSetted = new List<CardsWithStateSetted>();
    }

    /// <summary>
    /// Checkea si una habilidad de una carta debe seguir activa o no (al paso de los turnos)
    /// </summary>
    public static void CheckAbilitiesAndRemove()
    {
        // Meant to run once per turn number. Expiry is matched by equality, so a turn on which
        // this is not called lets that turn's buffs stay active for good.
        for (int i = 0; i < LCardWithStateSetted.Count; i++)
        {
            // A state ends on turn TurnOfActivation + Duration - 1. For example, activated on turn
            // 3 with Duration 2, it ends when CurrentTurnNumber is 4. With Duration 1 it ends on
            // the activation turn itself.
            if (!LCardWithStateSetted[i].finished && LCardWithStateSetted[i].TurnOfActivation + LCardWithStateSetted[i].Duration - 1 == GameValues.CurrentTurnNumber)
            {
                // Only Buff states are reverted. Any other state type is just marked finished with
                // no stat change.
                EnumCardStateTypes currentStateType = LCardWithStateSetted[i].StateType;
                switch (currentStateType)
                {
                    case EnumCardStateTypes.Buff:
                        // The stat marker is cleared and attack goes back to AttackInitial, which
                        // drops any other attack changes made meanwhile.
                        LCardWithStateSetted[i].Card.CardStat = Info.Stat.none;
                        LCardWithStateSetted[i].Card.Attack = LCardWithStateSetted[i].Card.AttackInitial;
                        // Resistance is only lowered, never raised. Damage taken while the buff
                        // was active stays, but extra resistance above the activation value is
                        // removed. For example, activation at 3 with resistance now 5 gives 3,
                        // while resistance now 2 stays 2.
                        if (LCardWithStateSetted[i].DefenseWhenActivated < LCardWithStateSetted[i].Card.Resistance)
                            LCardWithStateSetted[i].Card.Resistance = LCardWithStateSetted[i].DefenseWhenActivated;
                        // Redraws the card so the reverted values show. This needs a UI_Card
                        // component on the card's GameObject.
                        LCardWithStateSetted[i].Card.gameObject.GetComponent<UI_Card>().DisplayInfo();
                        break;
                }
                // Expired entries are kept and flagged rather than removed, so the list only grows
                // until ClearTargeting replaces it.
                LCardWithStateSetted[i].finished = true;
            }
        }
    }

    /// <summary>
    /// Static field initialiser. It is set once per app domain, not per duel.
    /// </summary>
    public static bool TutorialGuideActivated = false;
}

/// <summary>
/// One timed state applied to a card, with the turn it started, how many turns it lasts and the
/// defence to restore.
/// </summary>
public sealed class CardsWithStateSetted
{
    public int TurnOfActivation;
    public int Duration;
    public EnumCardStateTypes StateType;
    public Info Card;
    public bool finished;
    /// <summary>
    /// La defensa de la carta al momento de activar la habilidad
    /// </summary>
    public int DefenseWhenActivated;

    /// <summary>
    /// defenseWhenActivated defaults to 0. With 0, expiry sets any positive Resistance to 0,
    /// because the check only compares against this value.
    /// </summary>
    public CardsWithStateSetted(int currentTurn, int duration, EnumCardStateTypes stateType, Info card, int defenseWhenActivated = 0)
    {
        finished = false;
        TurnOfActivation = currentTurn;
        Duration = duration;
        StateType = stateType;
        Card = card;
        DefenseWhenActivated = defenseWhenActivated;
    }
}
