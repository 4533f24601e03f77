/*
 * Presents one card's Info values on the board and applies combat and direct damage to it. Stat
 * texts and buff, debuff and ability overlays mirror the Info fields, and ability overlays go
 * through OverlayFade so their animations are counted. Damage is staged in two steps:
 * ShowCombatAnimation or DirectDamageStateShow stores the amounts and starts an overlay, and
 * ApplyCombatDamage or ApplyDirectDamage later subtracts them. A card whose resistance reaches
 * zero is marked dead, added to its owner's graveyard count and moved to that graveyard with a
 * callback for the owner's combat state.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Card : MonoBehaviour
{
    [SerializeField] private Info _cardLogic;
    private bool _cardEntombed = false;

    [SerializeField] private Text _attackText;
    [SerializeField] private Text _resistanceText;

    [SerializeField] private GameObject _attackBuffedOverlay;
    [SerializeField] private GameObject _attackDebuffedOverlay;
    [SerializeField] private GameObject _resistanceBuffedOverlay;
    [SerializeField] private GameObject _resistanceDebuffedOverlay;

    [SerializeField] private GameObject _attackTopOverlay;
    [SerializeField] private GameObject _attackBottomOverlay;

    [SerializeField] private GameObject _firstStrikeBuffOverlay;
    [SerializeField] private GameObject _unblockableBuffOverlay;
    [SerializeField] private GameObject _trampleBuffOverlay;
    [SerializeField] private GameObject _inmunityBuffOverlay;

    [SerializeField] private GameObject _targeteableOverlay;
    [SerializeField] private GameObject _frozenOverlay;
    [SerializeField] private GameObject _dealDamageTopOverlay;
    [SerializeField] private GameObject _dealDamageBottomOverlay;

    public AudioSource _summonAudio;
    public AudioSource _abilityAudio;

    /// <summary>
    /// Damage amounts held between the show step and the apply step; each show call overwrites the
    /// previous values.
    /// </summary>
    private int _directDamagePointsToCard = 0;
    private int _combatDamagePointsToCard = 0;
    private int _combatDamagePointsToPlayer = 0;
    private int _combatDamagePointsToAI = 0;

    public void DisplayInfo()
    {
        _attackText.text = _cardLogic.GetCardAttack();
        _resistanceText.text = _cardLogic.GetCardDefense();

        // Unlike CheckIfCardGoToGraveyard, this path sends the card to the graveyard without
        // hiding any ability overlays.
        if (_cardLogic.Resistance <= 0)
        {
            moveCardToGraveyard();
        }
    }

    public void UpdateInfo()
    {
        _attackText.text = _cardLogic.GetCardAttack();
        _resistanceText.text = _cardLogic.GetCardDefense();

        // Only lowered stats switch an overlay on; a stat back at or above base leaves any overlay
        // as it was.
        if (_cardLogic.AttackLowerThanBase())
        {
            ShowDebuffAttackState();
        }

        if (_cardLogic.DefenseLowerThanBase())
        {
            ShowDebuffDefenseState();
        }
    }

    /// <summary>
    /// Before the move, the trample and first-strike overlays are hidden if those abilities are
    /// set, and targetability is cleared.
    /// </summary>
    public void CheckIfCardGoToGraveyard()
    {
        if (_cardLogic.Resistance <= 0)
        {
            if (_cardLogic.HasTrample)
            {
                TrampleStateHide();
            }

            if (_cardLogic.HasFirstStrike)
            {
                FirstStrikeStateHide();
            }

            if (_cardLogic.IsTargeteable)
            {
                _cardLogic.IsTargeteable = false;
                TargetableStateHide();
            }

            moveCardToGraveyard();
        }
    }

    private void moveCardToGraveyard()
    {
        // Plays the movement sound with code 24 before the card leaves.
        playCardMovementAudio(24);
        CardMovement moveCard = GetComponent<CardMovement>();
        // The card is marked as in the graveyard and dead before it starts moving, so checks made
        // during the movement already see it there.
        _cardLogic.CardLocation = Info.Location.Graveyard;
        _cardLogic.CardStat = Info.Stat.dead;

        if (_cardLogic.Owner == EnumTurns.AI)
        {
            BoardGameObjects.StaticInstance.AICardsInGraveyard++;
            Callback callback = new Callback(EnumGameState.CombatAI, Callback.EnumStateCallbackFunctions.CardMovementToGraveyardCallback);
            moveCard.StartMovement(BoardCardPositionLibrary.StaticInstance.AIGraveyard.position, callback);
        }
        else
        {
            BoardGameObjects.StaticInstance.PlayerCardsInGraveyard++;
            Callback callback = new Callback(EnumGameState.CombatPlayer, Callback.EnumStateCallbackFunctions.CardMovementToGraveyardCallback);
            moveCard.StartMovement(BoardCardPositionLibrary.StaticInstance.PlayerGraveyard.position, callback);
        }

        // As the last sibling the card is drawn above the other cards under the same parent while
        // it travels.
        transform.SetAsLastSibling();
    }

    public void ShowBuffAttackState()
    {
        _attackBuffedOverlay.SetActive(true);
        _attackDebuffedOverlay.SetActive(false);
    }

    public void ShowDebuffAttackState()
    {
        _attackBuffedOverlay.SetActive(false);
        _attackDebuffedOverlay.SetActive(true);
    }

    public void HideAttackBuffState()
    {
        _attackBuffedOverlay.SetActive(false);
        _attackDebuffedOverlay.SetActive(false);
    }

    public void ShowBuffDefenseState()
    {
        _resistanceBuffedOverlay.SetActive(true);
        _resistanceDebuffedOverlay.SetActive(false);
    }

    public void ShowDebuffDefenseState()
    {
        _resistanceBuffedOverlay.SetActive(false);
        _resistanceDebuffedOverlay.SetActive(true);
    }

    public void HideDefenseBuffState()
    {
        _resistanceBuffedOverlay.SetActive(false);
        _resistanceDebuffedOverlay.SetActive(false);
    }

    public void ShowFrozenState()
    {
        _frozenOverlay.GetComponent<OverlayFade>().Appear();
    }

    public void HideFrozenState()
    {
        _frozenOverlay.GetComponent<OverlayFade>().Dissappear();
    }

    public void TargetStateShow()
    {
        _targeteableOverlay.SetActive(true);
    }

    public void TargetableStateHide()
    {
        _targeteableOverlay.SetActive(false);
    }

    public void FirstStrikeStateShow()
    {
        _firstStrikeBuffOverlay.GetComponent<OverlayFade>().Appear();
    }

    public void FirstStrikeStateHide()
    {
        _firstStrikeBuffOverlay.GetComponent<OverlayFade>().Dissappear();
    }

    public void UnblockableStateShow()
    {
        _unblockableBuffOverlay.GetComponent<OverlayFade>().Appear();
    }

    public void UnblockableStateHide()
    {
        _unblockableBuffOverlay.GetComponent<OverlayFade>().Dissappear();
    }

    public void InmunityStateShow()
    {
        _inmunityBuffOverlay.GetComponent<OverlayFade>().Appear();
    }

    public void InmunityStateHide()
    {
        _inmunityBuffOverlay.GetComponent<OverlayFade>().Dissappear();
    }

    public void TrampleStateShow()
    {
        _trampleBuffOverlay.GetComponent<OverlayFade>().Appear();
    }

    public void TrampleStateHide()
    {
        _trampleBuffOverlay.GetComponent<OverlayFade>().Dissappear();
    }

    public void ShowCombatAnimation(int damage, int toAI, int toPlayer)
    {
        // The amounts are kept until ApplyCombatDamage; the player's card plays the bottom attack
        // overlay and the AI's card the top one.
        _combatDamagePointsToCard = damage;
        _combatDamagePointsToAI = toAI;
        _combatDamagePointsToPlayer = toPlayer;

        if (_cardLogic.Owner == EnumTurns.Player)
        {
            _attackBottomOverlay.GetComponent<OverlayFade>().Appear();
        }

        if (_cardLogic.Owner == EnumTurns.AI)
        {
            _attackTopOverlay.GetComponent<OverlayFade>().Appear();
        }
    }

    public void ApplyCombatDamage()
    {
        // Resistance is clamped at 0: resistance 2 hit for 5 ends at 0, not -3.
        _cardLogic.Resistance -= _combatDamagePointsToCard;
        if (_cardLogic.Resistance < 0)
        {
            _cardLogic.Resistance = 0;
        }

        // Avatar damage stored on a card is applied only when that card's owner has the turn. On
        // the AI turn, an AI card holding 3 for the player takes 3 player life, while a player
        // card's stored avatar damage is ignored.
        if (_cardLogic.Owner == EnumTurns.AI && GameValues.CurrentTurn == EnumTurns.AI)
        {
            ApplyAvatarCombatDamage();
        }

        if (_cardLogic.Owner == EnumTurns.Player && GameValues.CurrentTurn == EnumTurns.Player)
        {
            ApplyAvatarCombatDamage();
        }

        // A card with no resistance left also loses its attack, so UpdateInfo then shows both
        // debuff overlays when its base values are above 0.
        if (_cardLogic.Resistance == 0)
        {
            _cardLogic.Attack = 0;
        }

        UpdateInfo();
    }

    private void ApplyAvatarCombatDamage()
    {
        if (_combatDamagePointsToAI != 0)
        {
            CommandGameValues.ReduceAILifePoints(_combatDamagePointsToAI, "makeDirectDamageToAI ");
        }

        if (_combatDamagePointsToPlayer != 0)
        {
            CommandGameValues.ReducePlayerLifePoints(_combatDamagePointsToPlayer, "makeDirectDamageToPLayer ");
        }
    }

    public void ApplyDirectDamage()
    {
        // Immunity absorbs the whole hit: it is used up and its overlay hidden, and no resistance
        // is lost.
        if (_cardLogic.HasInmunity)
        {
            _cardLogic.HasInmunity = false;
            InmunityStateHide();
        }
        else
        {
            // Resistance drops one point at a time, checking the graveyard each step; with damage
            // 3 and resistance 1 the card dies on the first step and the rest is not applied.
            for (int i = 0; i < _directDamagePointsToCard; i++)
            {
                _cardLogic.Resistance--;
                UpdateInfo();
                CheckIfCardGoToGraveyard();
                if (_cardLogic.Resistance <= 0)
                {
                    break;
                }
            }

            // The top damage overlay is switched off only once no targets remain selected.
            if (GameValues.CurrentTargetsSelected == 0)
            {
                _dealDamageTopOverlay.SetActive(false);
            }

            // Both fields are cleaned and repositioned after every resolved hit, whichever side's
            // card took it.
            BoardCardPositionLibrary.StaticInstance.CleanFieldPlayerMemory();
            BoardCardPositionLibrary.StaticInstance.CleanFieldAIMemory();
            BoardCardPositionLibrary.StaticInstance.RepositionFieldPlayerAfterBattle();
            BoardCardPositionLibrary.StaticInstance.RepositionFieldAIAfterBattle();
        }
    }

    public void DirectDamageStateShow(int damage)
    {
        // The button stays disabled until OverlayFade.endDirectDamageAnimation re-enables it and
        // applies the stored damage.
        gameObject.GetComponent<Button>().interactable = false;
        _directDamagePointsToCard = damage;

        if (_cardLogic.Owner == EnumTurns.AI)
        {
            _dealDamageTopOverlay.GetComponent<OverlayFade>().Appear();
        }
        else
        {
            _dealDamageBottomOverlay.GetComponent<OverlayFade>().Appear();
        }
    }

    public void TriggerSummonAudio()
    {
        // The summon clip is chosen from the card's database ID.
        _summonAudio.clip = SoundLib.Game.OnSummon(_cardLogic.CardInfo.ID);
        _summonAudio.Play();
    }

    public void TriggerAbilityAudio()
    {
        _abilityAudio.clip = SoundLib.Game.OnAbility(_cardLogic.CardInfo.ID, false);
        _abilityAudio.Play();
    }

    public void playCardMovementAudio(int typeOfMove)
    {
        // Reuses the summon AudioSource of the UI_Card on the Info's object, so a movement sound
        // cuts off a summon sound still playing on that source.
        _cardLogic.gameObject.GetComponent<UI_Card>()._summonAudio.clip = SoundLib.UI.ButtonSound(typeOfMove);
        _cardLogic.gameObject.GetComponent<UI_Card>()._summonAudio.Play();
    }
}
