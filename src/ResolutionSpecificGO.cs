/*
 * Destroys this object in Awake unless its aspect ratio matches ProjectValues.AspectRatio. A
 * matching object marked for repositioning is deactivated in Start.
 */
using UnityEngine;

public class ResolutionSpecificGO : MonoBehaviour {

    #region[Fields and Props]
    [SerializeField] private bool _usedAsRepositionObject;
    [SerializeField] private EnumAspectRatios _aspectRatio;
    #endregion[Fields and Props]

    //Use this for initialization
    private void Awake () {

        if (_aspectRatio != ProjectValues.AspectRatio) {
            Destroy ( gameObject );
            return;
        }
    }

    // Use this for initialization
    private void Start () {
        if (_usedAsRepositionObject) {
            gameObject.SetActive ( false );
            return;
        }
    }
}
