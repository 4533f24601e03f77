using UnityEngine;

/// <summary>
/// Runtime state of one card or player avatar. Attack and Resistance are the live values; the base
/// values come from the DB_CardInfo copied in SetUpInfo.
/// </summary>
public class Info : MonoBehaviour
{
    [Header("Card Data")]
    public int IdGame = 0;
    public EnumTurns Owner;
    public TypeCard CardType;
    [Header("Card Status")]
    public int Attack;
    public int Resistance;

    /// <summary>
    /// Player entries skip SetUpInfo and Awake's location reset, so most card getters need CardType
    /// Card.
    /// </summary>
    public enum TypeCard
    {
        Card,
        Player
    }

    public enum Location
    {
        Deck,
        Hand,
        Field,
        Graveyard
    }

    public enum Situation
    {
        Attacking,
        Defending
    }

    public enum Stat
    {
        /// <summary>
        /// none must stay first so a fresh or default Stat reads as no status.
        /// </summary>
        none,       // Notar que none = 0
        frozen,
        trample,
        firstStrike,
        inmunity,
        unblockable,
        dead
    }

    public Stat CardStat;
    public Location CardLocation;
    public bool IsTargeteable = false;

    [Header("Card In Hand")]
    public int PositionInHand;

    [Header("Card In Field")]
    public int PositionInField;

    [Header("Card Abilities Active")]
    public bool HasInmunity;
    public bool HasFirstStrike;
    public bool HasUnblockable;
    public bool HasTrample;

    private DB_CardInfo _cardInfo;

    public GameObject CardObject
    {
        get { return gameObject; }
    }

    public DB_CardInfo CardInfo
    {
        get { return _cardInfo; }
    }

    /// <summary>
    /// Reads _cardInfo without a null check, so it throws until SetUpInfo has run on a card.
    /// </summary>
    public int AttackInitial
    {
        get { return _cardInfo.AttackPoints; }
    }

    public int DefenseInitial
    {
        get { return _cardInfo.DefensePoints; }
    }

    public Sprite InteractionSprite
    {
        get { return _cardInfo.OpenColorSize; }
    }

    public string CardName
    {
        // Only name getter that tolerates missing info, which lets ToString run on player entries.
        get { return _cardInfo == null ? string.Empty : _cardInfo.Name; }
    }

    public string Description
    {
        get { return _cardInfo.Description; }
    }

    public string GetCardAttack()
    {
        return Attack + string.Empty;
    }

    public string GetCardDefense()
    {
        return Resistance + string.Empty;
    }

    /// <summary>
    /// Player entries keep their serialized location; every card starts in the deck.
    /// </summary>
    private void Awake()
    {
        IsTargeteable = false;
        if (CardType == TypeCard.Player)
        {
            return;
        }
        // Set the card to On Deck location
        CardLocation = Location.Deck;
    }

    /// <summary>
    ///     Tells if the information is empty
    /// </summary>
    public bool IsEmpty()
    {
        return _cardInfo == null;
    }

    /// <summary>
    ///     Tells if the card is dead
    /// </summary>
    public bool IsDead()
    {
        return CardStat == Stat.dead;
    }

    /// <summary>
    ///     Tells if the card can atack
    /// </summary>
    public bool CanAttack()
    {
        // A card with no info can never attack, whatever its status.
        return !(CardStat == Stat.frozen || IsEmpty());
    }

    /// <summary>
    ///     Tells if the card is frozen
    /// </summary>
    public bool IsFrozen()
    {
        return CardStat == Stat.frozen;
    }

    /// <summary>
    ///     Tells if the card it's on field
    /// </summary>
    public bool IsCardOnField()
    {
        return CardLocation == Location.Field;
    }

    /// <summary>
    ///     Tells if the card attack is lower than base
    /// </summary>
    public bool AttackLowerThanBase()
    {
        // Throws if SetUpInfo has not run.
        return Attack < _cardInfo.AttackPoints;
    }

    /// <summary>
    ///     Tells if the card defense is lower than base
    /// </summary>
    public bool DefenseLowerThanBase()
    {
        return Resistance < _cardInfo.DefensePoints;
    }

    /// <summary>
    ///     Tells if the card has ability
    /// </summary>
    public bool HasAbility
    {
        get
        {
            return (_cardInfo.Ability != GameConstants.EnumAbilities.NONE);
        }
    }

    /// <summary>
    /// Must run before the base-value getters; re-running it resets all buffs and damage to base
    /// values.
    /// </summary>
    public void SetUpInfo()
    {
        if (CardType == TypeCard.Player)
        {
            return;
        }
        // Make a local copy of the card info
        _cardInfo = GetComponent<DB_CardInfo>();
        // Copy the buff/debuff values to BE parameter
        Attack = _cardInfo.AttackPoints;
        Resistance = _cardInfo.DefensePoints;
    }

    /// <summary>
    /// Rich-text color by owner: green player, red AI, blue for anything else.
    /// </summary>
    public override string ToString()
    {
        switch (Owner)
        {
            case EnumTurns.Player:
                return "<color=green>" + CardName + "</color>";

            case EnumTurns.AI:
                return "<color=red>" + CardName + "</color>";

            default:
                return "<color=blue>" + CardName + "</color>";

        }
    }
}
