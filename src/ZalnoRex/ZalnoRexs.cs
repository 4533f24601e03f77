/*
 * Static analytics logger. ActivateAnalytics sets the flag, and when it is true sets up the log
 * file through CustomLogger. SendLog drops every message while the flag is false. Nested Profile
 * and Contest classes write session, contest, assignment-section, adventure-section and fight
 * events. Contest keeps static start times, durations and per-enemy counts between calls. The
 * start calls must come first: LogContestStart creates the counts, and each section's start
 * records the time its end subtracts.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ZalnoRex
{
    public class ZalnoRexs
    {
        #region CONSTANTS
        public const string DEFAULT_LOG_TITLE = "ZalnoRexs";
        #endregion


        public static bool AllowAnalytics { get; set; }

        #region INITIALIZATION
        /// <summary>
        /// Each call with true runs InitializeLog again and replaces LogFilePath. A call with false
        /// only clears the flag.
        /// </summary>
        public static void ActivateAnalytics(bool mustActivateAnalytics)
        {
            AllowAnalytics = mustActivateAnalytics;
            if(AllowAnalytics)
            {
                InitializeLog();
            }
        }
        #endregion

        #region PROFILE LOG
        public static class Profile
        {
            public static void LogProfileLogIn()
            {
                SendLog("Iniciada sesión con perfil, id=" + SessionValues.CurrentUserInfo.Profile.id + " name=" + SessionValues.CurrentUserInfo.Profile.name);
            }
            public static void LogProfileLogOut()
            {
                SendLog("Cerrada sesión del perfil actual");
            }
        }
        #endregion

        #region CONTEST
        public static class Contest
        {
            #region GAME LOGIC
            public static void LogContestStart()
            {
                // A fresh table per contest drops earlier counts. 6 is only an initial capacity.
                // Before the first contest the table is null, so results are not counted.
                enemyResults = new Dictionary<GameConstants.EnumEnemies, int>(6);
                SendLog("Iniciado concurso,  id=" + SessionValues.ContestValues.CurrentContestInfo.ContestProfile.id_contest + " name=" + SessionValues.ContestValues.CurrentContestInfo.ContestProfile.name);
            }
            #endregion
            #region ASSIGNMENTS
            private static System.DateTime asgmStart;
            private static System.TimeSpan asgmDuration;
            public static void LogAsgmStart()
            {
                // Durations are differences of two SafeNow readings; readings 750 seconds apart
                // log 00:12:30.
                asgmStart = SessionTracker.SafeNow;
                SendLog("Iniciada sección tomos de concurso");
            }
            public static void LogAssignmentCompletition(int asgmId, float score, float bonus)
            {
                SendLog("Puntaje de Tomo enviado, id=" + asgmId + " puntajeBase=" + score + " bonus=" + bonus);
            }
            public static void LogAsgmEnd()
            {
                System.DateTime now = SessionTracker.SafeNow;
                asgmDuration = now - asgmStart;
                SendLog("Finalizada sección tomos de concurso");
                SendLog("Duración de sección tomos de concurso, " + asgmDuration);
            }
            #endregion
            #region ADVENTURE
            private static System.DateTime gameStart;
            private static System.TimeSpan gameDuration;
            public static void LogGameStart()
            {
                gameStart = SessionTracker.SafeNow;
                SendLog("Iniciada sección aventura de concurso");
            }
            public static void LogGameEndByEnemyDefeat()
            {
                // Both wrappers only choose the reason text written by LogGameEnd.
                LogGameEnd(true);
            }
            public static void LogGameEndByTimeEnded()
            {
                LogGameEnd(false);
            }
            static void LogGameEnd(bool isbyEnemyDefeat)
            {
                System.DateTime gameEnd = SessionTracker.SafeNow;
                gameDuration = gameEnd - gameStart;
                SendLog("Finalizada sección aventura de concurso por " + (isbyEnemyDefeat?"derrotados los enemigos":"tiempo de finalizado"));
                if (enemyResults != null)
                {
                    foreach (KeyValuePair<GameConstants.EnumEnemies, int> pair in enemyResults)
                        SendLog("Número de enfrentamientos a " + pair.Key + ", " + pair.Value);
                }
                SendLog("Duración de sección aventura de concurso, " + gameDuration);
                // Adds the latest assignment and adventure durations, so 00:12:30 and 00:20:00 log
                // 00:32:30. The static asgmDuration keeps its last value if this contest's
                // assignment section never ended.
                SendLog("Duración total de concurso, " + (asgmDuration+gameDuration));
            }
            #endregion
            #region FIGHT
            private static Dictionary<GameConstants.EnumEnemies,int> enemyResults;
            public static void LogEnemyAttempt()
            {
                // NONE means no current enemy, and the event is skipped.
                if (GameValues.CurrentEnemy == GameConstants.EnumEnemies.NONE) return;
                SendLog("Intento de Enemigo, " + GameValues.CurrentEnemy);
            }

            public static void LogEnemyResult(bool playerWins)
            {
                if (GameValues.CurrentEnemy == GameConstants.EnumEnemies.NONE) return;
                if (enemyResults != null)
                {
                    // The first result for an enemy adds it at 0 and then counts 1. Wins and
                    // losses both count.
                    if (!enemyResults.ContainsKey(GameValues.CurrentEnemy))
                        enemyResults.Add(GameValues.CurrentEnemy,0);
                    enemyResults[GameValues.CurrentEnemy]++;
                }
                SendLog("Resultado de Enemigo, "+ (playerWins?"Victoria":"Derrota"));
            }
            #endregion
        }
        #endregion

        #region LOGGING METHODS
        #region LOGGING PROPERTIES
        static string LogFilePath { get; set; }
        #endregion

        public static void SendLog(string value)
        {
            // Checked on each call, so events sent before activation are dropped, not kept for
            // later.
            if (!AllowAnalytics) return;
            Log(value);
        }

        static void InitializeLog()
        {
            // File output is switched on before the file is created, and Log reuses the stored
            // path for every entry.
            CustomLogger.AllowSendToFile = true;
            LogFilePath = CustomLogger.CreateAndInitializeStandardLogFile(DEFAULT_LOG_TITLE);
        }

        static void Log(string reg)
        {
            CustomLogger.Log(reg, LogFilePath, true);
        }

        /// <summary>
        /// Writes two sample entries directly through Log, but only while analytics is allowed.
        /// </summary>
        static void TestLog()
        {
            if (!AllowAnalytics) return;
            Log("Este es un registro de prueba.");
            Log("Este es un segundo registro de prueba.");
        }
        #endregion
    }
}
