/*
 * Gives each active child a left padding that puts its contents on the edge of a circle. The
 * radius is half the pivot image's height, scaled by the parent's y scale. Canvases are updated
 * before reading rects and again after setting padding.
 */
using UnityEngine;
using UnityEngine.UI;

public class S_AppMenuButtons : MonoBehaviour {

    [SerializeField]
    private RectTransform _refPivotImg;

    // Use this for initialization
    void Start () {
        Repositioning ();
    }

    //Ajustes de posición para el horizontal group
    private void Repositioning () {
        Canvas.ForceUpdateCanvases ();

        float hCircle = _refPivotImg.rect.height * _refPivotImg.parent.GetComponent<RectTransform> ().localScale.y / 2;

        foreach (Transform itChild in transform) {
            if (itChild.gameObject.activeSelf) {
                float yButton = itChild.transform.localPosition.y;
                // This is the horizontal distance from the circle's centre at height y, the square
                // root of r squared minus y squared. For example, r = 100 and y = 60 give 80.
                float xParPadding = Mathf.Sqrt ( Mathf.Pow ( hCircle, 2 ) - Mathf.Pow ( yButton, 2 ) );
                Debug.Log ( hCircle + " " + yButton + " " + xParPadding );
                itChild.GetComponent<HorizontalLayoutGroup> ().padding = new RectOffset ( (int) xParPadding, 0, 0, 0 );

            }
        }
        Canvas.ForceUpdateCanvases ();
    }
}
