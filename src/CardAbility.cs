/*
 * Runs one card's special ability. It decides whether the ability may fire, applies instant
 * effects, and for targeted abilities highlights the candidates and then waits over several frames
 * for the picks. Awake caches the card's Info, and Start then calls SetUpAbility, which needs that
 * cached reference to read the card ID. ActivateAbility checks CanActivateAbility and then either
 * changes stats and flags at once, or sets waitingforTargets and the shared GameValues targeting
 * fields. Update polls GameValues.CurrentTargetsSelected until the ability's pick count is met,
 * then resets the shared targeting state and removes the highlights. Board access goes through the
 * five-slot per-side arrays of BoardCardPositionLibrary.StaticInstance.
 */
using UnityEngine;
using UnityEngine.UI;

public class CardAbility : MonoBehaviour {

	/// <summary>
	/// Only Inactive lets CanActivateAbility pass. Active marks the kept keyword abilities
	/// (unblockable, first strike, trample), and Used marks one-shot abilities and cards whose
	/// ability is NONE; both stop any further activation.
	/// </summary>
	public enum AbilityState{
		Inactive,
		Active,
		Used
	}

	/// <summary>
	/// Serialized reference used only by the abilities that change this card itself; the effects on
	/// other cards fetch UI_Card through GetComponent instead.
	/// </summary>
	[SerializeField]
	private UI_Card ui=null;

	/// <summary>
	/// Filled in Awake. Owner, PositionInField, stats and the card ID are read from it, so any
	/// method called before Awake would dereference null.
	/// </summary>
	private Info _refCardInfo;


	/// <summary>
	/// Stored as an int so it can be set in the Inspector, and exposed as
	/// GameConstants.EnumAbilities through AbilityID.
	/// </summary>
	[SerializeField]
	private int _abilityID=0;

	[SerializeField]
	public AbilityState _abilityState=AbilityState.Inactive;
	/// <summary>
	/// Set per card ID by SetUpAbility and added to stats by BUFF_ALL_ALLIES and BUFF_SELF; for IDs
	/// that SetUpAbility does not list, the serialized value stays as it is.
	/// </summary>
	[SerializeField]
	private int _atkBuffVal=0;
	[SerializeField]
	private int _defBuffVal=0;

	/// <summary>
	/// True from the moment a targeted ability starts until Update sees enough selections; while it
	/// is false, Update returns at once.
	/// </summary>
	private bool waitingforTargets;

	public AbilityState CardAbilityState
	{
		get{
			return _abilityState;
		}
		set{
			this._abilityState=value;
		}
	}

	/// <summary>
	/// A plain cast, so an int with no matching member lands in the default branches of the
	/// switches below.
	/// </summary>
	public GameConstants.EnumAbilities AbilityID
	{
		get{
			return (GameConstants.EnumAbilities)_abilityID;
		}
		set{
			_abilityID=(int)value;
		}
	}


	/// <summary>
	/// Runs before Start, so the cached Info is ready when SetUpAbility reads
	/// _refCardInfo.CardInfo.ID.
	/// </summary>
	void Awake()
	{
		_refCardInfo=GetComponent<Info>();
	}
	void Start()
	{
		SetUpAbility();
	}

	public bool IsAbilityInactive()
	{
		return _abilityState==AbilityState.Inactive;
	}
	public bool IsAbilityActive()
	{
		return _abilityState==AbilityState.Active;
	}
	public bool IsAbilityUsed()
	{
		return _abilityState==AbilityState.Used;
	}

	/// <summary>
	/// Both conditions must hold: the ability has not fired yet (state Inactive) and the board
	/// allows it right now.
	/// </summary>
	public bool CanActivateAbility()
	{
		return IsAbilityInactive() && CheckAbilityRestrictions();
	}


	public virtual void TriggerAbility()
	{
	}

	/// <summary>
	/// Counts the cards on the owner's field and on the opponent's field, seen from the owner's
	/// side, then applies one rule per ability. For example, PUMP_WHEN_ALONE passes with one card
	/// on its owner's field and fails with two.
	/// </summary>
	public virtual bool CheckAbilityRestrictions()
	{
		bool valor;

		int numCardsOnField;

		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			numCardsOnField=BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.Player);
		}else{
			numCardsOnField=BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.AI);
		}


		int oppNumCardsOnField;
		
		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			oppNumCardsOnField=BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.AI);
		}else{
			oppNumCardsOnField=BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.Player);
		}


		switch(AbilityID)
		{
			case GameConstants.EnumAbilities.SPECIAL_SUMMON:

			valor=true;
			
			// Five is the field capacity used throughout, so a full field leaves no slot to summon
			// into.
			if(numCardsOnField==5)
			{
				valor=false;
			}

			return valor;
			case GameConstants.EnumAbilities.TARGET_FREEZE_UP_TO_TWO:
			case GameConstants.EnumAbilities.FREEZE_ALL_NEARBY:
			case GameConstants.EnumAbilities.FREEZE_ONE_TARGET:
			// The freeze abilities need at least one opposing card on the field, or there would be
			// nothing to freeze or target.
			if(oppNumCardsOnField>0)
			{
				valor=true;
			}else{

				valor=false;
			}
			return valor;

			case GameConstants.EnumAbilities.PUMP_WHEN_ALONE:
			if(numCardsOnField==1)
			{
				valor=true;
			}else{
				valor=false;
			}

			return valor;

			case GameConstants.EnumAbilities.BUFF_ALL_ALLIES:
			case GameConstants.EnumAbilities.TARGET_ONETURN_BUFFALLY:
			case GameConstants.EnumAbilities.TARGET_INMUNITY_TO_ALLY:
			case GameConstants.EnumAbilities.INMUNITY_TO_NEARBY_ALLIES:

			// The ally abilities need at least two cards on the owner's field.
			if(numCardsOnField>1)
			{
				valor=true;
			}else{
				valor=false;
			}

			return valor;
			// Abilities not listed here have no board restriction.
			default:
			return true;
		}
	}



	/// <summary>
	/// Undoes setTargetableEnemyField: it removes the highlight and clears IsTargeteable on each
	/// occupied opponent field slot, with the opponent chosen relative to this card's owner.
	/// </summary>
	private void cleanTargetablesFromEnemyField()
	{

		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].GetComponent<UI_Card>().TargetableStateHide();
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].IsTargeteable=false;
				}
			}
		}else{

			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].GetComponent<UI_Card>().TargetableStateHide();
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].IsTargeteable=false;
				}
			}
		}
	}

	/// <summary>
	/// Same as the enemy version but for the owner's own field; it undoes
	/// setTargetableFriendlyFieldWithoutThisCard.
	/// </summary>
	private void cleanTargetablesFromFriendlyField()
	{

		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].GetComponent<UI_Card>().TargetableStateHide();
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].IsTargeteable=false;
				}
			}
		}else{
			
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].GetComponent<UI_Card>().TargetableStateHide();
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].IsTargeteable=false;
				}
			}
		}
	}

	/// <summary>
	/// Clears the highlight and targetability on the owner's five hand slots, undoing
	/// setTargetableFriendlyHand.
	/// </summary>
	private void cleanTargetablesFromHands()
	{
		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i].GetComponent<UI_Card>().TargetableStateHide();
					BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i].IsTargeteable=false;
				}
			}
		}else{
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i].GetComponent<UI_Card>().TargetableStateHide();

					BoardCardPositionLibrary.StaticInstance.aHandAIInfo[i].IsTargeteable=false;

				}
			}
		}
	}


	/// <summary>
	/// Hides the highlight on both avatars whatever the owner, because setTargetableEnemyAvatar may
	/// have lit either one.
	/// </summary>
	private void cleanTargetablesFromAvatars()
	{
		BoardGameObjects.StaticInstance.AITarget.TargetableStateHide();
		BoardGameObjects.StaticInstance.PlayerTarget.TargetableStateHide();
	}

	/// <summary>
	/// Polled every frame. Each branch checks whether its ability has reached its pick count. When
	/// it has, it marks the ability Used, sets CurrentTargetsSelected to zero and
	/// CurrentTargetingType to None, so the next targeting starts clean, clears exactly the
	/// highlights its ability set, and stops waiting.
	/// </summary>
	public void Update()
	{
		if(!waitingforTargets)
		{
			return;
		}
		// A single pick finishes a one-target freeze.
		if(AbilityID==GameConstants.EnumAbilities.FREEZE_ONE_TARGET && GameValues.CurrentTargetsSelected==1)
		{
			this._abilityState=AbilityState.Used;

			GameValues.CurrentTargetsSelected=0;
			GameValues.CurrentTargetingType=EnumTargetingType.None;
			cleanTargetablesFromEnemyField();

			waitingforTargets=false;
		}

		// The debug line logs the current selection count on every frame while this ability waits.
		if(AbilityID==GameConstants.EnumAbilities.TARGET_FREEZE_UP_TO_TWO)
		{
			Debug.Log("Objetivos Seleccionados: "+GameValues.CurrentTargetsSelected);
			// One pick is enough only when the opponent has exactly one card on the field;
			// otherwise the ability waits for a second pick. With three opposing cards and one
			// pick it keeps waiting, and the second pick ends it in the branch below.
			if(GameValues.CurrentTargetsSelected==1)
			{
				int cantCardsField=0;
				if(_refCardInfo.Owner==EnumTurns.Player)
				{
					cantCardsField=BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.AI);
				}else{
					cantCardsField=BoardCardPositionLibrary.StaticInstance.NCardsInField(EnumTurns.Player);
				}


				if(cantCardsField==1)
				{
					this._abilityState=AbilityState.Used;
					
					GameValues.CurrentTargetsSelected=0;
					GameValues.CurrentTargetingType=EnumTargetingType.None;
					cleanTargetablesFromEnemyField();
					
					waitingforTargets=false;
				}
			}

			if(GameValues.CurrentTargetsSelected==2)
			{
				this._abilityState=AbilityState.Used;
				
				GameValues.CurrentTargetsSelected=0;
				GameValues.CurrentTargetingType=EnumTargetingType.None;
				cleanTargetablesFromEnemyField();
				
				waitingforTargets=false;
			}
		}


		// The summon chooses from the hand, so the hand highlights are cleared rather than the
		// field highlights.
		if(AbilityID==GameConstants.EnumAbilities.SPECIAL_SUMMON && GameValues.CurrentTargetsSelected==1)
		{
			this._abilityState=AbilityState.Used;
			
			GameValues.CurrentTargetsSelected=0;
			GameValues.CurrentTargetingType=EnumTargetingType.None;
			cleanTargetablesFromHands();
			
			waitingforTargets=false;
		}


		// Damage may target an avatar as well, so the avatar highlights are cleared along with the
		// enemy field.
		if(AbilityID==GameConstants.EnumAbilities.DEAL_DAMAGE_ONE_TARGET && GameValues.CurrentTargetsSelected==1)
		{
			this._abilityState=AbilityState.Used;
			
			GameValues.CurrentTargetsSelected=0;
			GameValues.CurrentTargetingType=EnumTargetingType.None;
			cleanTargetablesFromEnemyField();
			cleanTargetablesFromAvatars();
			
			waitingforTargets=false;
		}


		// Done when the picks equal TargetsTotalAmount, which ActivateAbility set to the card's
		// Attack; with Attack 3, the ability ends on the third pick.
		if(AbilityID==GameConstants.EnumAbilities.SPREAD_DAMAGE && GameValues.CurrentTargetsSelected==GameValues.TargetsTotalAmount)
		{
			this._abilityState=AbilityState.Used;
			
			GameValues.CurrentTargetsSelected=0;
			GameValues.CurrentTargetingType=EnumTargetingType.None;
			cleanTargetablesFromEnemyField();
			cleanTargetablesFromAvatars();
			
			waitingforTargets=false;
		}

		// TargetsTotalAmount is 1 for this ability, so one ally pick ends it.
		if(AbilityID==GameConstants.EnumAbilities.TARGET_ONETURN_BUFFALLY && GameValues.CurrentTargetsSelected==GameValues.TargetsTotalAmount)
		{
			this._abilityState=AbilityState.Used;
			
			GameValues.CurrentTargetsSelected=0;
			GameValues.CurrentTargetingType=EnumTargetingType.None;
			cleanTargetablesFromFriendlyField();
			
			waitingforTargets=false;
		}


		if(AbilityID==GameConstants.EnumAbilities.TARGET_INMUNITY_TO_ALLY && GameValues.CurrentTargetsSelected==1)
		{
			this._abilityState=AbilityState.Used;
			
			GameValues.CurrentTargetsSelected=0;
			GameValues.CurrentTargetingType=EnumTargetingType.None;
			cleanTargetablesFromFriendlyField();
			
			waitingforTargets=false;
		}

	}

	/// <summary>
	/// Changes only the avatar's highlight; unlike the field helpers, it sets no IsTargeteable
	/// flag.
	/// </summary>
	private void setTargetableEnemyAvatar()
	{
		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			BoardGameObjects.StaticInstance.AITarget.TargetableStateShow();
		}else{
			BoardGameObjects.StaticInstance.PlayerTarget.TargetableStateShow();
		}
	}

	/// <summary>
	/// Highlights every occupied slot on the owner's field except the one whose PositionInField
	/// equals position, so the card cannot pick itself. Only a Player owner is handled; both
	/// callers return earlier for an AI owner.
	/// </summary>
	private void setTargetableFriendlyFieldWithoutThisCard(int position)
	{
		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i]!=null && BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].PositionInField!=position)
				{
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].GetComponent<UI_Card>().TargetStateShow();
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].IsTargeteable=true;
				}
			}
		}
	}

	/// <summary>
	/// Highlights each occupied slot on the opponent's side and marks it targetable, so the
	/// selection code can accept it.
	/// </summary>
	private void setTargetableEnemyField()
	{
		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].GetComponent<UI_Card>().TargetStateShow();
					BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].IsTargeteable=true;
				}
			}
		}else{
			
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].GetComponent<UI_Card>().TargetStateShow();
					BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].IsTargeteable=true;
				}
			}
		}
	}

	/// <summary>
	/// Highlights the owner's hand for a summon pick; an AI owner gets nothing, and SPECIAL_SUMMON
	/// returns before calling this for AI.
	/// </summary>
	private void setTargetableFriendlyHand()
	{
		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			for(int i=0;i<5;i++)
			{
				if(BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i]!=null)
				{
					BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i].GetComponent<UI_Card>().TargetStateShow();
					BoardCardPositionLibrary.StaticInstance.aHandPlayerInfo[i].IsTargeteable=true;
				}
			}
		}else{

		}
	}

	/// <summary>
	/// Freezes the opponent cards in this card's slot and in the slots next to it, with the
	/// neighbour indices bounded to 0..4. From slot 0 this reaches slots 0 and 1, and from slot 2
	/// slots 1, 2 and 3. The centre index is not checked, so PositionInField must already be 0..4.
	/// Each frozen card is also logged in GameValues.LCardWithStateSetted along with the current
	/// turn number.
	/// </summary>
	private void getFrontThreeCardsAndFreeze()
	{
		CardsWithStateSetted cardFrozenCreated;
		if(_refCardInfo.Owner==EnumTurns.Player)
		{
			if(_refCardInfo.PositionInField-1>=0 && BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField-1]!=null)
			{
				BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField-1].CardStat=Info.Stat.frozen;
				BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField-1].GetComponent<UI_Card>().ShowFrozenState();
				
				cardFrozenCreated=new CardsWithStateSetted(GameValues.CurrentTurnNumber,2,EnumCardStateTypes.Frozen,BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField-1],0);
				GameValues.LCardWithStateSetted.Add(cardFrozenCreated);
			}
			if(BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField]!=null)
			{
				BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField].CardStat=Info.Stat.frozen;
				BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField].GetComponent<UI_Card>().ShowFrozenState();
				
				cardFrozenCreated=new CardsWithStateSetted(GameValues.CurrentTurnNumber,2,EnumCardStateTypes.Frozen,BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField],0);
				GameValues.LCardWithStateSetted.Add(cardFrozenCreated);
			}
			if(_refCardInfo.PositionInField+1<=4 && BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField+1]!=null)
			{
				BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField+1].CardStat=Info.Stat.frozen;
				BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField+1].GetComponent<UI_Card>().ShowFrozenState();
				
				cardFrozenCreated=new CardsWithStateSetted(GameValues.CurrentTurnNumber,2,EnumCardStateTypes.Frozen,BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[_refCardInfo.PositionInField+1],0);
				GameValues.LCardWithStateSetted.Add(cardFrozenCreated);
			}
		}else{
			if(_refCardInfo.PositionInField-1>=0 && BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField-1]!=null)
			{
				BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField-1].CardStat=Info.Stat.frozen;
				BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField-1].GetComponent<UI_Card>().ShowFrozenState();
				
				cardFrozenCreated=new CardsWithStateSetted(GameValues.CurrentTurnNumber,2,EnumCardStateTypes.Frozen,BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField-1],0);
				GameValues.LCardWithStateSetted.Add(cardFrozenCreated);
			}
			if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField]!=null)
			{
				BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField].CardStat=Info.Stat.frozen;
				BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField].GetComponent<UI_Card>().ShowFrozenState();
				
				cardFrozenCreated=new CardsWithStateSetted(GameValues.CurrentTurnNumber,2,EnumCardStateTypes.Frozen,BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField],0);
				GameValues.LCardWithStateSetted.Add(cardFrozenCreated);
			}
			if(_refCardInfo.PositionInField+1<=4 && BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField+1]!=null)
			{
				BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField+1].CardStat=Info.Stat.frozen;
				BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField+1].GetComponent<UI_Card>().ShowFrozenState();
				
				cardFrozenCreated=new CardsWithStateSetted(GameValues.CurrentTurnNumber,2,EnumCardStateTypes.Frozen,BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[_refCardInfo.PositionInField+1],0);
				GameValues.LCardWithStateSetted.Add(cardFrozenCreated);
			}
		}
	}

	/// <summary>
	/// Returns with only a log line when CanActivateAbility fails. Otherwise it sets the selection
	/// count to zero so that Update counts only the new picks, decides between audio and targeting
	/// registration, and then applies the effect for this AbilityID.
	/// </summary>
	public virtual void ActivateAbility()
	{
		if(!CanActivateAbility())
		{
			Debug.Log("Couldn't activate the ability");
			return;
		}

		GameValues.CurrentTargetsSelected=0;

		bool condition=false;
		switch(AbilityID)
		{
		case GameConstants.EnumAbilities.FREEZE_ONE_TARGET:
		case GameConstants.EnumAbilities.DEAL_DAMAGE_ONE_TARGET:
		case GameConstants.EnumAbilities.SPREAD_DAMAGE:
		case GameConstants.EnumAbilities.SPECIAL_SUMMON:
		case GameConstants.EnumAbilities.TARGET_ONETURN_BUFFALLY:
		case GameConstants.EnumAbilities.TARGET_FREEZE_UP_TO_TWO:
		case GameConstants.EnumAbilities.TARGET_INMUNITY_TO_ALLY:
			// Only targeted abilities on the Player's turn register this card as
			// GameValues.CardTargeting; untargeted abilities, and any ability on the AI's turn,
			// play the trigger audio at once instead.
			if(GameValues.CurrentTurn==EnumTurns.Player)
			{
				condition=true;
			}

			break;
		}

		if(!condition)
		{
			GetComponent<Info>().gameObject.GetComponent<UI_Card>().TriggerAbilityAudio();
		}else{
			GameValues.CardTargeting=gameObject.GetComponent<UI_Card>();
		}

		switch(AbilityID)
		{
		// Doubles both stats outright, so a 3/4 card becomes 6/8.
		case GameConstants.EnumAbilities.PUMP_WHEN_ALONE:
			ui.ShowBuffAttackState();
			ui.ShowBuffDefenseState();
			_refCardInfo.Attack*=2;
			_refCardInfo.Resistance*=2;
			this._abilityState=AbilityState.Used;
			ui.UpdateInfo();
			break;

		// Adds the buff values to each occupied slot on the owner's field except this card's own
		// slot; with card ID 53's +3/+3, a 2/2 ally becomes 5/5.
		case GameConstants.EnumAbilities.BUFF_ALL_ALLIES:
			if(_refCardInfo.Owner==EnumTurns.Player)
			{
				for(int i=0;i<5;i++)
				{
					if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i]!=null && i!=_refCardInfo.PositionInField)
					{
						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].GetComponent<UI_Card>().ShowBuffAttackState();
						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].GetComponent<UI_Card>().ShowBuffDefenseState();

						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].Attack+=_atkBuffVal;
						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].Resistance+=_defBuffVal;
						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[i].GetComponent<UI_Card>().UpdateInfo();
					}
				}
			}


			if(_refCardInfo.Owner==EnumTurns.AI)
			{
				for(int i=0;i<5;i++)
				{
					if(BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i]!=null && i!=_refCardInfo.PositionInField)
					{
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].GetComponent<UI_Card>().ShowBuffAttackState();
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].GetComponent<UI_Card>().ShowBuffDefenseState();
						
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].Attack+=_atkBuffVal;
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].Resistance+=_defBuffVal;
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[i].GetComponent<UI_Card>().UpdateInfo();
					}
				}
			}

			this._abilityState=AbilityState.Used;
			break;
		case GameConstants.EnumAbilities.BUFF_SELF:
			ui.ShowBuffDefenseState();
			ui.ShowBuffAttackState();
			_refCardInfo.Attack+=_atkBuffVal;
			_refCardInfo.Resistance+=_defBuffVal;
			ui.UpdateInfo();
			this._abilityState=AbilityState.Used;
			break;

		// Grants immunity to the owner's cards directly left and right of this one, with bounds
		// 0..4; from slot 2 this covers slots 1 and 3, and from slot 0 only slot 1.
		case GameConstants.EnumAbilities.INMUNITY_TO_NEARBY_ALLIES:
			int position=_refCardInfo.PositionInField;
			

			int cardInLeft=position-1;
			int cardInRigth=position+1;
			if(_refCardInfo.Owner==EnumTurns.Player)
			{
				if(cardInLeft>=0)
				{
					if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[cardInLeft]!=null)
					{
						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[cardInLeft].HasInmunity=true;
						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[cardInLeft].GetComponent<UI_Card>().InmunityStateShow();
					}
				}
				if(cardInRigth<=4)
				{
					if(BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[cardInRigth]!=null)
					{
						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[cardInRigth].HasInmunity=true;
						BoardCardPositionLibrary.StaticInstance.aFieldPlayerInfo[cardInRigth].GetComponent<UI_Card>().InmunityStateShow();
					}
				}
			}else if(_refCardInfo.Owner==EnumTurns.AI)
			{
				if(cardInLeft>=0)
				{
					if(BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[cardInLeft]!=null)
					{
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[cardInLeft].HasInmunity=true;
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[cardInLeft].GetComponent<UI_Card>().InmunityStateShow();
					}
				}
				if(cardInRigth<=4)
				{
					if(BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[cardInRigth]!=null)
					{
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[cardInRigth].HasInmunity=true;
						BoardCardPositionLibrary.StaticInstance.aFieldAIInfo[cardInRigth].GetComponent<UI_Card>().InmunityStateShow();
					}
				}
			}
			this._abilityState=AbilityState.Used;
			break;

		// The keyword abilities set Active instead of Used; either state makes CanActivateAbility
		// fail later, so the flag is set only once.
		case GameConstants.EnumAbilities.UNBLOCKABLE:
			_refCardInfo.HasUnblockable=true;
			ui.UnblockableStateShow();
			this._abilityState=AbilityState.Active;
			break;
		case GameConstants.EnumAbilities.FIRST_STRIKE:
			_refCardInfo.HasFirstStrike=true;
			ui.FirstStrikeStateShow();
			this._abilityState=AbilityState.Active;
			break;
		case GameConstants.EnumAbilities.TRAMPLE:
			_refCardInfo.HasTrample=true;
			ui.TrampleStateShow();
			this._abilityState=AbilityState.Active;
			break;
		case GameConstants.EnumAbilities.INMUNITY:
			_refCardInfo.HasInmunity=true;
			ui.InmunityStateShow();
			this._abilityState=AbilityState.Used;
			break;
		// The state becomes Used before the AI check, so an AI-owned card spends the ability
		// without any targeting; a Player-owned card goes on to highlight targets, and Update
		// completes the selection.
		case GameConstants.EnumAbilities.FREEZE_ONE_TARGET:
			this._abilityState=AbilityState.Used;

			if(_refCardInfo.Owner==EnumTurns.AI)
			{
				return;
			}
			waitingforTargets=true;
			GameValues.CurrentTargetingType=EnumTargetingType.FreezeOneCard;
			GameValues.TargetsTotalAmount=1;
			setTargetableEnemyField();
			break;
		case GameConstants.EnumAbilities.TARGET_FREEZE_UP_TO_TWO:
			// Like FREEZE_ONE_TARGET, the AI owner returns early; otherwise this highlights
			// the opponent field and waits for picks.
			this._abilityState=AbilityState.Used;

			if(_refCardInfo.Owner==EnumTurns.AI)
			{
				return;
			}
			waitingforTargets=true;
			// Two is the most that can be picked; Update may finish after one pick when only one
			// opposing card is on the field.
			GameValues.CurrentTargetingType=EnumTargetingType.FreezeTwoCard;
			GameValues.TargetsTotalAmount=2;
			setTargetableEnemyField();
			break;
		// There is no early return for AI here: the freeze is applied at once by board position,
		// with no picks.
		case GameConstants.EnumAbilities.FREEZE_ALL_NEARBY:
			this._abilityState=AbilityState.Used;

			Debug.Log("AQUIII carta:::: "+_refCardInfo.PositionInField);
			waitingforTargets=true;
			getFrontThreeCardsAndFreeze();
			break;
		case GameConstants.EnumAbilities.SPECIAL_SUMMON:
			this.CardAbilityState=AbilityState.Used;

			if(_refCardInfo.Owner==EnumTurns.AI)
			{
				return;
			}
			// RallyAlly targeting with one pick, chosen from the owner's hand instead of the
			// field.
			waitingforTargets=true;
			GameValues.CurrentTargetingType=EnumTargetingType.RallyAlly;
			GameValues.TargetsTotalAmount=1;
			setTargetableFriendlyHand();
			break;
		case GameConstants.EnumAbilities.DEAL_DAMAGE_ONE_TARGET:
			this.CardAbilityState=AbilityState.Used;

			if(_refCardInfo.Owner==EnumTurns.AI)
			{
				return;
			}
			waitingforTargets=true;
			GameValues.CurrentTargetingType=EnumTargetingType.DealDamage;
			GameValues.TargetsTotalAmount=1;
			setTargetableEnemyField();
			setTargetableEnemyAvatar();
			break;
		// The number of picks equals the card's Attack. With Attack 0, the next Update sees zero
		// selected equal to zero needed and ends the ability without any pick.
		case GameConstants.EnumAbilities.SPREAD_DAMAGE:
			this.CardAbilityState=AbilityState.Used;

			if(_refCardInfo.Owner==EnumTurns.AI)
			{
				return;
			}
			waitingforTargets=true;
			GameValues.CurrentTargetingType=EnumTargetingType.SpreadDamage;
			GameValues.TargetsTotalAmount=_refCardInfo.Attack;
			setTargetableEnemyField();
			setTargetableEnemyAvatar();
			break;
		case GameConstants.EnumAbilities.TARGET_ONETURN_BUFFALLY:
			this.CardAbilityState=AbilityState.Used;
			
			if(_refCardInfo.Owner==EnumTurns.AI)
			{
				return;
			}
			waitingforTargets=true;
			GameValues.CurrentTargetingType=EnumTargetingType.OneTurnBuff;
			GameValues.TargetsTotalAmount=1;
			setTargetableFriendlyFieldWithoutThisCard(_refCardInfo.PositionInField);
			break;
		case GameConstants.EnumAbilities.TARGET_INMUNITY_TO_ALLY:
			this.CardAbilityState=AbilityState.Used;
			
			if(_refCardInfo.Owner==EnumTurns.AI)
			{
				return;
			}
			waitingforTargets=true;
			GameValues.CurrentTargetingType=EnumTargetingType.InmunityToAlly;
			GameValues.TargetsTotalAmount=1;
			setTargetableFriendlyFieldWithoutThisCard(_refCardInfo.PositionInField);
			break;
		}
	}

	/// <summary>
	/// A card whose ability is NONE is marked Used, so CanActivateAbility never passes for it.
	/// Other cards get buff values chosen by card ID, and these override any values set in the
	/// Inspector.
	/// </summary>
	public void SetUpAbility()
	{
		if(AbilityID==GameConstants.EnumAbilities.NONE)
		{
			this._abilityState=AbilityState.Used;
			return;
		}

		switch(_refCardInfo.CardInfo.ID)
		{
		case 13:
		case 15:
		case 3:
			this._atkBuffVal=1;
			this._defBuffVal=1;
			break;
		case 53:
			this._atkBuffVal=3;
			this._defBuffVal=3;
			break;
		case 45:
			this._atkBuffVal=2;
			this._defBuffVal=2;
			break;
		case 14:
			this._atkBuffVal=2;
			this._defBuffVal=3;
			break;
		// The values may be negative: with a buff ability, a 3/4 card would become 5/2.
		case 44:
			this._atkBuffVal=2;
			this._defBuffVal=-2;
			break;
		}
	}

}
