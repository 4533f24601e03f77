/*
 * Shows the end-of-match panel and applies what the result changes. Show takes one of three paths.
 * A win over F_HAYDEN while neither end-game nor contest mode is on jumps to a video scene
 * instead. Contest matches report the result through SendContestProgress and reveal a continue
 * button once that completes. Other matches play a sound and show a tip, and on a win grant coins
 * and record progress through writeNewData; outside debug play they then start the session sync
 * coroutine.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using ZalnoRex;

[RequireComponent(typeof(Image))]
public class EndGamePanelDisplay : MonoBehaviour {

    [SerializeField] private Image _imgCharacter;
    [SerializeField] private Text _txtCoinReward;
    [SerializeField] private Image _imgCoinReward;
    [SerializeField] private Text _txtTipWin;
    [SerializeField] private Text _txtTipLose;
    [SerializeField] private Button _btnContestContinueWin;
    [SerializeField] private Button _btnContestContinueLose;
    [SerializeField] private Color _bgColorHayden;
    [SerializeField] private Image _imgBackground;

    /// <summary>
    /// Guards writeNewData so the reward and defeat count are applied at most once per component;
    /// it is reset only in Awake.
    /// </summary>
    bool _givingReward;

    void Awake() {
        _givingReward = false;
    }

	/// <summary>
	/// In contest mode the coin text and both tips stay hidden, since the contest path of Show
	/// never fills them.
	/// </summary>
	void Start() {
	    if(GameValues.ContestMode) {
            _txtCoinReward.gameObject.SetActive(false);
            _txtTipLose.gameObject.SetActive(false);
            _txtTipWin.gameObject.SetActive(false);
        }
	}

	public void Show(bool playerWins) {

        // EndGameMode is set before the scene switch, so while it stays true a Hayden win takes
        // the normal path below, where a win resets it to false.
        if (playerWins && GameValues.CurrentEnemy == GameConstants.EnumEnemies.F_HAYDEN && !GameValues.EndGameMode && !GameValues.ContestMode) {
            GameValues.VideoName = "Oraculo_Final";
            GameValues.EndGameMode = true;
            ComSceneSwitch.GoVideoGameScene();
            return;
        }

        gameObject.SetActive(true);

        if(GameValues.CurrentEnemy == GameConstants.EnumEnemies.F_HAYDEN) {
            _imgBackground.color = _bgColorHayden;
        }

        _imgCharacter.sprite = SpriteLib.Game.GetEndGameScreen(playerWins, GameValues.CurrentEnemy);

        // Contest results skip the local reward, tips and session sync. The sound and the continue
        // buttons appear only inside the completion callback, which for a win runs after the
        // progress send finishes.
        if(GameValues.ContestMode) {
            ZalnoRexs.Contest.LogEnemyResult(playerWins);

            if(playerWins) {
                SendContestProgress(playerWins, () => {
                    if(ProjectValues.AllowDebugging) {
                        Debug.Log("JUGADOR GANO");
                    }
                    PersistentSFX.PlayNotificationSfx(PersistentSFX.SFX.INT_27);
                    _btnContestContinueWin.gameObject.SetActive(true);
                    _btnContestContinueLose.gameObject.SetActive(false);
                });
            } else {
                SendContestProgress(playerWins, () => {
                    if(ProjectValues.AllowDebugging) {
                        Debug.Log("JUGADOR PERDIO");
                    }
                    PersistentSFX.PlayNotificationSfx(PersistentSFX.SFX.INT_29);
                    _btnContestContinueWin.gameObject.SetActive(false);
                    _btnContestContinueLose.gameObject.SetActive(true);
                });
            }
            return;
        }

        if(playerWins) {
            if(ProjectValues.AllowDebugging) {
                Debug.Log("JUGADOR GANO");
            }
            PersistentSFX.PlayNotificationSfx(PersistentSFX.SFX.INT_27);

            // Debug play still shows sounds and tips but writes no defeats, gold or progress.
            if(! GameValues.IsPlayingInDebug) {
                writeNewData();
            }

            _txtTipWin.text = GameConstants.Messages.GetResultTip(playerWins, GameValues.CurrentEnemy);
            _txtTipWin.gameObject.SetActive(true);

            GameValues.EndGameMode = false;
        } else {
            if(ProjectValues.AllowDebugging) {
                Debug.Log("JUGADOR PERDIO");
            }
            PersistentSFX.PlayNotificationSfx(PersistentSFX.SFX.INT_29);

            // A loss hides both the coin image and the coin text, so no reward is shown.
            _imgCoinReward.gameObject.SetActive(false);
            _txtTipLose.text = GameConstants.Messages.GetResultTip(playerWins, GameValues.CurrentEnemy);

            _txtCoinReward.gameObject.SetActive(false);
            _txtTipLose.gameObject.SetActive(true);
        }
        
        if(! GameValues.IsPlayingInDebug) {
            StartCoroutine(ComSessionValues.OnGameEnded_Sync());
        }
	}

    /// <summary>
    /// Increments the current enemy's defeat counter, then computes the reward from that enemy's
    /// counter_defeats as read after the increment call, shows it and adds it as gold. Enemy enum
    /// values index Enemies from one, so an enemy whose value is 3 reads Enemies[2].
    /// </summary>
    private void writeNewData() {
        if(_givingReward) {
            return;
        }
        _givingReward = true;

        int curEnemy = (int)GameValues.CurrentEnemy;

        //Agrego nuevo valor al contador de duelos del jugador:
        ComSessionValues.AddEnemyDefeats(curEnemy);
        if(ProjectValues.AllowDebugging) {
            Debug.Log(SessionValues.CurrentUserInfo.Profile.ToString());
        }

        if(ProjectValues.AllowDebugging) {
            Debug.Log("Juego concluido con: " + SessionValues.CurrentUserInfo.Enemies[curEnemy - 1].ToString());
        }

        //Mostrar y entregar recompensa en monedas
        int coinReward = BoardGameObjects.StaticInstance.CalculateReward(SessionValues.CurrentUserInfo.Enemies[curEnemy - 1].counter_defeats);
        _txtCoinReward.text = coinReward.ToString();
        _txtCoinReward.gameObject.SetActive(true);
        ComSessionValues.IncreaseCurrentGold(coinReward);
        
        // The enum comparison lets LastEnemyDefeated only move forward; a rematch against an
        // earlier enemy leaves it unchanged.
        if(GameValues.CurrentEnemy > GameValues.LastEnemyDefeated) {
            CommandInitGameValues.SetLastEnemyDefeated(GameValues.CurrentEnemy, gameObject);

            if(ProjectValues.AllowDebugging) {
                Debug.Log("ULTIMO VENCIDO::: " + GameValues.LastEnemyDefeated);
            }
        }
    }

    /// <summary>
    /// Reports a contest result and then calls onSendComplete. In debug play nothing is sent: a win
    /// bumps the local LastEnemyDefeated, and the method switches scene directly without calling
    /// onSendComplete.
    /// </summary>
    public void SendContestProgress(bool playerWins, Action onSendComplete) {
        if(GameValues.IsPlayingInDebug) {
            Debug.LogError("DANGER! Playing in DEBUG. If you see this message outside of DEBUG Mode, then you are screwed.");
            
            if (playerWins) {
                SessionValues.ContestValues.CurrentContestInfo.LastEnemyDefeated++;
            }

            if(SessionValues.ContestValues.CurrentContestInfo.IsAdventureComplete) {
                ComSceneSwitch.GoContestAssignmentScene();
            } else {
                ComSceneSwitch.GoContestEditDeckScene();
            }
            return;
        }

        // Only wins are sent, and WaitForSendData stays true until the completion handler runs.
        // The attempts key joins the contest id and the enemy name; for example, contest 12
        // against F_HAYDEN gives "12_attempts_F_HAYDEN". The key is deleted once the send
        // completes.
        if (playerWins) {
            ContestController.WaitForSendData = true;
            string keyName = SessionValues.ContestValues.CurrentContestInfo.ContestProfile.id_contest + "_attempts_" + GameValues.CurrentEnemy.ToString();
            int attemptsCount = PlayerPrefs.GetInt(keyName, 0);

            StartCoroutine(PopupContestMessage.TryTaskWhileConnectionError(
                (Action<EnumErrorTypes> x) => { return ComSessionValues.ComContestValues.FinishCurrentEnemy(playerWins, GameValues.ChannelingPoints, attemptsCount, x); },
                (error) => {
                    ContestController.WaitForSendData = false;
                    if(ProjectValues.AllowDebugging) {
                        Debug.Log("SendContestProgress - Envio de progreso en Aventura completado. Enemigo: " + GameValues.CurrentEnemy.ToString() + " - Intentos contados: " + attemptsCount);
                    }
                    PlayerPrefs.DeleteKey(keyName);
                    PlayerPrefs.Save();

                    onSendComplete();
                },
                "Has perdido conexión.\nPor favor, no cierres el aplicativo",
                "Volver a conectar"
            ));
        } else {
            // A loss sends nothing and leaves the attempts key in place, and the callback runs at
            // once.
            ContestController.WaitForSendData = false;
            onSendComplete();
        }
        
    }
}
