/*
 * On Awake, picks the GridLayoutGroup template that matches ProjectValues.AspectRatio and copies
 * its layout settings onto the grid on this object and every grid below it. GetCorrectGrid maps
 * each of the five aspect-ratio values to its serialized field. SetupGridLayout then pairs the
 * grids here with the template's grids by index and copies padding, cell size, spacing, start
 * corner and axis, alignment and constraint. Nothing is changed when no template matches.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 
/// This script automates the grid layout settings of a container object
/// regarding the current device aspect ratio (16:10, 16:9, 5:3, 4:3 and 128:75) and
/// rewrites those parameters into the new location
/// 
/// </summary>
[RequireComponent ( typeof ( GridLayoutGroup ) )]
public class GridResizeRectTransform : MonoBehaviour {

    #region[Fields]
    [SerializeField] private GridLayoutGroup grid_16_10;
    [SerializeField] private GridLayoutGroup grid_16_9;
    [SerializeField] private GridLayoutGroup grid_5_3;
    [SerializeField] private GridLayoutGroup grid_4_3;
    [SerializeField] private GridLayoutGroup grid_128_75;
    #endregion[Fields]

    #region[Methods]
    void Awake () {
        SetupGridLayout ();
    }

    private void SetupGridLayout () {
        GridLayoutGroup targetSetup = GetCorrectGrid ( ProjectValues.AspectRatio );

        // This is null when the aspect ratio is none of the five cases, or when the matching field
        // was left unassigned, so the authored layout stays as it is.
        if (targetSetup == null) { return; }

        // Passing true includes inactive children. Each array starts with the root's own grid,
        // which RequireComponent guarantees here, and then lists the descendants depth-first.
        GridLayoutGroup[] currGrid = GetComponentsInChildren<GridLayoutGroup> ( true );
        GridLayoutGroup[] lastGrid = targetSetup.GetComponentsInChildren<GridLayoutGroup> ( true );

        Debug.Log ( "grid lenght...." + currGrid.Length );
        Debug.Log ( "grid lenght new...." + lastGrid.Length );
        // The i-th grid here takes the i-th template grid's settings. The template hierarchy must
        // therefore hold at least as many grids, in the same order.
        for (int i = 0 ; i < currGrid.Length ; i++) {
            if (currGrid[i] != null) {
                currGrid[i].padding = lastGrid[i].padding;
                currGrid[i].cellSize = lastGrid[i].cellSize;
                currGrid[i].spacing = lastGrid[i].spacing;
                currGrid[i].startCorner = lastGrid[i].startCorner;
                currGrid[i].startAxis = lastGrid[i].startAxis;
                currGrid[i].childAlignment = lastGrid[i].childAlignment;
                currGrid[i].constraint = lastGrid[i].constraint;
                currGrid[i].constraintCount = lastGrid[i].constraintCount;
            }
        }
    }

    private GridLayoutGroup GetCorrectGrid ( EnumAspectRatios eAspectRatio ) {
        switch (eAspectRatio) {
            case EnumAspectRatios._16_10:
            return this.grid_16_10;
            case EnumAspectRatios._16_9:
            return this.grid_16_9;
            case EnumAspectRatios._5_3:
            return this.grid_5_3;
            case EnumAspectRatios._4_3:
            return this.grid_4_3;
            case EnumAspectRatios._128_75:
            return this.grid_128_75;
        }
        return null;
    }
    #endregion[Methods]
}
