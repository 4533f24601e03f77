/*
 * Exit flow for the channeling scene. The ReturnButton on this object, or OnClick, opens a warning
 * pop-up. ExitChanelling stops image importing and loads the menu when no enemy has been defeated
 * yet, or enemy selection otherwise. HidePopup closes the warning.
 */
using UnityEngine;
using UnityEngine.UI;


//==========================================================================================================================================
public class ListenerBtnExitChanelling : MonoBehaviour 
{
    [SerializeField] private GameObject _popUpWarning;

    void Awake()
    {
        //---
        GetComponent<ReturnButton>().Return += OnClick;
    }

    public  void OnClick()
    {
        PersistentSFX.PlayStandardButtonSfx();
        _popUpWarning.SetActive(true);
    }
    public void ExitChanelling()
    {
        // Imports are stopped and cleared before the scene switch so they do not continue for a
        // scene being left.
        ImageImporter.StaticInstance.StopAndClearAll();
        if ( GameValues.LastEnemyDefeated == GameConstants.EnumEnemies.NONE)
        {
            ComSceneSwitch.GoMenuGameScene( gameObject );
        }
        else
        {
            ComSceneSwitch.GoSelectEnemyGameScene(gameObject);
        }
    }
    public void HidePopup()
    {
        _popUpWarning.SetActive(false);
    }
}
//==========================================================================================================================================
