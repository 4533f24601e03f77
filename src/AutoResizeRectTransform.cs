using UnityEngine;

/// <summary>
/// 
/// This script automates the positions and sizes of transforms of a container object
/// regarding the current device aspect ratio (16:10, 16:9, 5:3, 4:3 and 128:75) and
/// rewrites those parameters into the new location
/// 
/// </summary>
public class AutoResizeRectTransform : MonoBehaviour {

    #region[Fields]
    [SerializeField]
    protected RectTransform rt_16_10;
    [SerializeField]
    protected RectTransform rt_16_9;
    [SerializeField]
    protected RectTransform rt_5_3;
    [SerializeField]
    protected RectTransform rt_4_3;
    [SerializeField]
    protected RectTransform rt_128_75;
    [SerializeField]
    protected bool AllowChildResize;
    #endregion[Fields]

    #region[Methods]
    void Awake () {
        SetupRectTransform ();
    }

    protected void SetupRectTransform () {
        // Picks the reference layout for the current aspect ratio; the matching serialized field
        // must be assigned.
        RectTransform targetRectTransf = getCorrectRT ( ProjectValues.AspectRatio );

        if (!AllowChildResize) {
            RectTransform thisRT = 
                GetComponent<RectTransform> ();
            thisRT.localPosition = targetRectTransf.localPosition;
            thisRT.sizeDelta = targetRectTransf.sizeDelta;
        } else { 
            // Obtenemos un array de rect transforms del GO Actual
            // Obtenemos la RectTransform de target
            RectTransform[] currRTArr = GetComponentsInChildren<RectTransform>(true);
            RectTransform[] targetRTArr =
                targetRectTransf.gameObject.GetComponentsInChildren<RectTransform> (true);

            // Leemos la información de la Target y la sustituimos en la actual.
            for (int i = 0 ; i < currRTArr.Length ; i++) {
                currRTArr[i].localPosition = targetRTArr[i].localPosition;
                currRTArr[i].sizeDelta = targetRTArr[i].sizeDelta;
            }
        }
    }
    #endregion[Methods]

    #region[Auxiliar Methods]
    private RectTransform getCorrectRT ( EnumAspectRatios eAspectRatio ) {
        switch (eAspectRatio) {
            case EnumAspectRatios._16_10:
            return this.rt_16_10;
            case EnumAspectRatios._16_9:
            return this.rt_16_9;
            case EnumAspectRatios._5_3:
            return this.rt_5_3;
            case EnumAspectRatios._4_3:
            return this.rt_4_3;
            case EnumAspectRatios._128_75:
            return this.rt_128_75;
        }
        // Fallback for unlisted ratios.
        return new RectTransform ();
    }
    #endregion[Auxiliar Methods]
}
