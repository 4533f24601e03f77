/*
 * Chooses the scene's background track at start: the Hayden intro against T_HAYDEN and the
 * channeling training track otherwise, and nothing when no BackgroundMusic exists.
 */
using UnityEngine;

using UnityEngine.UI;


//==========================================================================================================================================
public class LoadBGMChanneling : MonoBehaviour 
{
    //[-----------------------------------------------------]
    void Start()
    {
        if( ProjectValues.AllowDebugging )
            Debug.Log( "Cargando la musica de la escena." );
        // The check comes before StaticInstance is used, so the scene still loads when no
        // background music object is present.
        if( BackgroundMusic.Exists )
        {
            if( GameValues.CurrentEnemy == GameConstants.EnumEnemies.T_HAYDEN )
            {
                BackgroundMusic.StaticInstance.ChangeBGM( EnumTracklist.IntroHayden );
            }
            else
            {
                BackgroundMusic.StaticInstance.ChangeBGM( EnumTracklist.EntrenamientoCanalizacion );
            }
        }
    }
}
//==========================================================================================================================================
