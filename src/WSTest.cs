/*
 * Exposes classroom, profile and assignment test values and a set of boolean switches in the Unity
 * inspector, grouped under two headers.
 */
using UnityEngine;

public class WSTest : MonoBehaviour {

    #region EDITOR

    [Header("Test Params")]
    [SerializeField] private string ClassroomCode;
    [SerializeField] private int ClassroomId;
    [SerializeField] private string ProfileCode;
    [SerializeField] private int ProfileId;
    [SerializeField] private int AssignmentId;

    [Header("Test Functions")]
    [SerializeField] private bool GetAssignmentsIds;
    [SerializeField] private bool GetClassroomAssignment;
    [SerializeField] private bool AssociateClassroom;
    [SerializeField] private bool GetClassroom;
    [SerializeField] private bool GetClassroomProfile;

    #endregion
}
