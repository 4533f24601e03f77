/*
 * Holds the data of the current session in static properties: the logged-on user, a guest profile
 * request, classroom data and contest state. Many setters are protected, so only derived classes
 * can change those values. Login state depends on CurrentUserInfo alone. The obsolete properties
 * forward to its members, returning null and ignoring writes while no user is logged on.
 */
using System;
using System.Collections.Generic;
using DRAVIVIA;
using UnityEngine;

public abstract class SessionValues {
	
	public static int EntryIxmelioRequestId { get; protected set; }
	
	#region User session data
	public static ProfileClass CurrentUserInfo { get; protected set; }
	
	[Obsolete("Please use CurrentUserInfo.Profile instead")]
	public static Profile_BE CurrentProfile {
		get { return IsUserLoggedOn ? CurrentUserInfo.Profile : null; }
		private set { 
			if (IsUserLoggedOn) {
				CurrentUserInfo.Profile = value;
			} 
		}
	} 
	
	[Obsolete("Please use CurrentUserInfo.Assigments instead")]
	public static List<Assignment_x_profile_BE> CurrentAssignments { 
		get {
			return IsUserLoggedOn ? CurrentUserInfo.Assigments : null;
		}
		private set { 
			if (IsUserLoggedOn) {
				CurrentUserInfo.Assigments = value;
			}
		}
	}
	
	[Obsolete("Please use CurrentUserInfo.Cards instead")]
	public static List<Cards_unblocked_x_profile_BE> CardLibrary { 
		get {
			return IsUserLoggedOn ? CurrentUserInfo.Cards : null;
		}
		private set { 
			if (IsUserLoggedOn) {
				CurrentUserInfo.Cards = value;
			}
		}
	}
	
	[Obsolete("Please use CurrentUserInfo.Enemies instead")]
	public static List<Enemies_defeated_BE> DefeatedEnemies { 
		get {
			return IsUserLoggedOn ? CurrentUserInfo.Enemies : null;
		}
		private set { 
			if (IsUserLoggedOn) {
				CurrentUserInfo.Enemies = value;
			} 
		}
	}
	#endregion
	
	public static bool IsLogoAnimationPlayed { get; protected set; }

	public static bool IsUserLoggedOn {
		get {
			// A null CurrentUserInfo is the only sign that no session exists, and every login
			// check below depends on it.
			return CurrentUserInfo != null;
		}
	}
	public static bool IsGuestUser {
		get {
			// A profile id of -1 marks a guest. The session check comes first because this reads
			// the profile.
			return IsUserLoggedOn ? CurrentUserInfo.Profile.id == -1  : false;
		}
	}

	public static bool IsOfflineUser {
		get {
			// True only for a logged-on profile whose is_local field is 1; any other value, or no
			// session, gives false.
			return IsUserLoggedOn && CurrentUserInfo.Profile.is_local == 1;
		}
	}

	public static bool HasCompletedAssignments {
		get { 
			// True only when a session exists and CompletedIds holds at least one id; an empty
			// list gives false.
			return IsUserLoggedOn && CurrentUserInfo.CompletedIds.Count > 0; 
		}
	}
	
	public static string UserFullName {
		get {
			// Unlike the flags above, this has no login check, so CurrentUserInfo and its Profile
			// must already be set.
			return CurrentUserInfo.Profile.name + " " + CurrentUserInfo.Profile.last_name;
		}
	}
	
	public static ProfileClass GuestProfileRequest { get; set; }


	/// <summary>
	/// Classroom data lives in its own nested holder, and only derived classes can fill its lists.
	/// </summary>
	public abstract class ClassroomValues {
		public static Classroom_BE CurrentClassroomBE { get; protected set; }
		public static List<ClassroomSync.AssignmentInfo> AssignmentsToDonwload { get; protected set; }
		public static List<ClassroomSync.AssignmentInfo> FullAssignmentDownloadList { get; protected set; }
	}

	
	public abstract class ContestValues {
		
		#region Constants
		public const int CONTEST_ASSIGMENT_OFFSET = 1000000;
		public const float DEFAULT_CONTEST_DURATION = 2f;
		public const int CONTEST_ALLOW_MODE = 2;
		public const int TIMER_ALERT = 900;
		public const int INCOMPLETE_EXERCISE_DURATION = 0;
		public const string ADVENTURE_ASSIGNMENT_ITEM_TITLE = "Aventura Final";
		/// <summary>
		/// Example: a value of 120 returns "PM conseguidos: 120 pts".
		/// </summary>
		public static string ADVENTURE_ASSIGNMENT_ITEM_SUBTITLE(int points) { return "PM conseguidos: " + points + " pts"; }
		
		#endregion

		public enum ContestListMode { Upcoming, Finished }
		public static ContestListMode CurrentListMode { get; set; }
		
		#region SharedVariables
		public static List<Assignment_BE> CompleatedAssignments { get; set; }
		public static List<Assignment_BE> RemainingAssignments { get; set; }
		public static List<int> CompletedAssigmentsIds { get; set; }
		/// <summary>
		/// Para filtrar inscripciones a retos basado en los contests usa mejor FinishedContests, ya que las Inscripciones son solo un espejo
		/// </summary>
		public static List<Contest_BE> UpcomingContests { get; protected set; }
		public static List<Contest_x_profile_BE> FinishedContests { get; protected set; }
		public static ContestClass CurrentContestInfo { get; protected set; }
		public static int CurrentPartialPoints { get; protected set; }
		public static float CurrentPartialScore { get; protected set; }
		public static float CurrentBonusScore { get; protected set; }
		#endregion
	}
}
