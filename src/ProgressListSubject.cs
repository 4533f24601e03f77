/*
 * One subject section in a progress list. AddToList buffers assignment names, SetValues sets the
 * title and icon, and GenerateAssignmentList creates one row per buffered name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ProgressListSubject : MonoBehaviour
{    
    [Header("Reference objects")]
    [SerializeField]
    private Text _refTitleText = null;
    [SerializeField]
    private Image _refTitleIcon = null;
    [SerializeField]
    private GameObject _refAssignmentList = null;

    [Header("Reference Prefabs")]
    [SerializeField]
    private GameObject _prefAssignmentItem = null;

    private List<string> _assignmentList = new List<string>();
    
    public void AddToList(string assignmentName)
    {
        _assignmentList.Add(assignmentName);
    }

    public void SetValues(string title,Sprite icon)
    {
        _refTitleText.text = title;
        _refTitleIcon.sprite = icon;
    }

    /// <summary>
    /// The buffer is never cleared, so a second call adds the same rows again under the list.
    /// </summary>
    public void GenerateAssignmentList()
    {
        for (int i=0; i < _assignmentList.Count;i++)
        {
            GameObject asi = GameObject.Instantiate(_prefAssignmentItem);
            asi.GetComponent<ProgressListAssignment>().SetText(_assignmentList[i]);
            // Parented with false so the row keeps its prefab local layout.
            asi.transform.SetParent(_refAssignmentList.transform,false);
        }
    }
}
