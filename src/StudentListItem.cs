/*
 * Relays a toggle's value change to the ToggleChanged subscribers, and does nothing when there are
 * none.
 */
using System;
using static AppConstants;
using DRAVIVIA;
using UnityEngine;
using UnityEngine.UI;

class StudentListItem : MonoBehaviour {

    public void OnToggleChanged(bool isOn) {
        if (this.ToggleChanged != null) {
            this.ToggleChanged(isOn);
        }
    }
    public event Action<bool> ToggleChanged;

}
