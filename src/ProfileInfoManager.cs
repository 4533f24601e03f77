/*
 * Connects a profile icon and a progress popup, taken from the first and second children, to the
 * current user in the session; clicking the icon opens the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ProfileInfoManager : MonoBehaviour
{
    private static readonly string CN = OMUtilities.DebugClassNameLabel<ProfileInfoManager>();

    [Header("Object references")]
    ProfileInfoIcon _refProfileIcon;
    PopupProfileProgress _refProfileProgress;
    void Awake()
    {
        _refProfileIcon = transform.GetChild(0).GetComponent<ProfileInfoIcon>();
        _refProfileProgress = transform.GetChild(1).GetComponent<PopupProfileProgress>();

        // The icon gets only the Profile, while the popup receives the whole CurrentUserInfo.
        _refProfileIcon.Click += _refProfileIcon_Click;
        _refProfileIcon.Profile = SessionValues.CurrentUserInfo.Profile;

        _refProfileProgress.UserInfo = SessionValues.CurrentUserInfo;
    }

    private void _refProfileIcon_Click()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Clic en icono de perfil.");

        _refProfileProgress.Show();
    }

    void Start()
    {

    }

    public void RefreshUI()
    {
        if (ProjectValues.AllowDebugging)
            Debug.Log(CN + "Refrescando UI.");

        if (this != null)
        {

        }
        else if (ProjectValues.AllowDebugging)
            Debug.LogWarning(CN + "La información nesesaria no a sido establecida.");
    }
}
