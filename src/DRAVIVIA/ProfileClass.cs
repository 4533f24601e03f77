/*
 * Holds one user's profile together with their assignments, defeated enemies, unlocked cards and
 * completed assignment ids. It converts that data from two server JSON formats and from the older
 * ZALDARO profile, and back into per-table JSON for upload. ProjectValues.UseServer2016 decides
 * which format pair runs. Cards exist twice: as the Cards list and as JSON text in
 * Profile.cards_unblocked. The constructors parse that text and SerializeCards writes it back.
 * Deck unlocks are bits in Profile.deck_unblocked, and each assignment's exercise results are JSON
 * text in exercise_state, written by SerializeExercises and expanded again by
 * DeserializeExercises.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace DRAVIVIA
{
    /// <summary>
    /// Contiene toda la informacion del usuario obtenida del servidor y 
    /// ayuda a separar y especificar la informacion requerida.
    /// </summary>
    public class ProfileClass
    {
        /// <summary>
        /// Gives every list an empty instance and a fresh Profile_BE, so object initializers and
        /// the ZALDARO converter can call Add on Assigments without null checks.
        /// </summary>
        public ProfileClass()
        {
            Profile = new Profile_BE();
            Assigments = new List<Assignment_x_profile_BE>();
            Enemies = new List<Enemies_defeated_BE>();
            Cards = new List<Cards_unblocked_x_profile_BE>();

            CompletedIds = new List<int>();
            ClassroomAssignments = new List<Assignment_x_classroom_BE>();
        }

        public ProfileClass(Profile_BE profile, List<Assignment_x_profile_BE> assignments, List<Enemies_defeated_BE> enemies, List<int> completedIds)
        {
            // Profile must be set before GetDeserializedCards runs, because that method reads
            // Profile.cards_unblocked, Profile.id and Profile.created.
            Profile = profile;
            Assigments = assignments;
            Enemies = enemies;
            Cards = GetDeserializedCards();
            // A null, empty or empty-array card string yields zero cards, so a default library is
            // built for this profile id and written back. A count from 1 to 59 is repaired in
            // place and reserialized. A count of 60 or more is kept exactly as parsed.
            if (Cards.Count == 0)
            {
                if (ProjectValues.AllowDebugging) { Debug.Log(CN + "... No se encontraron cartas, creando libreria por defecto..."); }
                Cards = ComSessionValues.GenerateDefaultCardLibrary(Profile.id);
                SerializeCards();
            }
            else if (Cards.Count < 60)
            {
                if (ProjectValues.AllowDebugging) { Debug.Log(CN + "... Libreria inconsistente, iniciando proceso de reconstruccion..."); }
                ComSessionValues.CheckCardLibraryConsistencyAndFix(Cards);
                SerializeCards();
            }


            CompletedIds = completedIds;
            // This overload receives no classroom data, so an empty list is used.
            ClassroomAssignments = new List<Assignment_x_classroom_BE>();
        }

        /// <summary>
        /// Same card loading and repair as the previous constructor, but classroom assignments come
        /// from the caller.
        /// </summary>
        public ProfileClass(Profile_BE profile, List<Assignment_x_profile_BE> assignments, List<Enemies_defeated_BE> enemies, List<int> completedIds, List<Assignment_x_classroom_BE> classroomAssignments)
        {
            Profile = profile;
            Assigments = assignments;
            Enemies = enemies;
            Cards = GetDeserializedCards();
            if (Cards.Count == 0)
            {
                if (ProjectValues.AllowDebugging) { Debug.Log(CN + "... No se encontraron cartas, creando libreria por defecto..."); }
                Cards = ComSessionValues.GenerateDefaultCardLibrary(Profile.id);
                SerializeCards();
            }
            else if (Cards.Count < 60)
            {
                if (ProjectValues.AllowDebugging) { Debug.Log(CN + "... Libreria inconsistente, iniciando proceso de reconstruccion..."); }
                ComSessionValues.CheckCardLibraryConsistencyAndFix(Cards);
                SerializeCards();
            }

            CompletedIds = completedIds;
            ClassroomAssignments = classroomAssignments;
        }

        /// <summary>
        /// Compares only Profile's scalar fields, in a fixed order, and returns false at the first
        /// mismatch after logging that field's name. Lists and the token are not compared, but card
        /// differences still show up through the cards_unblocked string. Timestamps must match
        /// exactly.
        /// </summary>
        public bool CompareProfile(ProfileClass other)
         {
            Debug.Log("Verificación de JSONResponse...");
            if (Profile.id != other.Profile.id)                 { Debug.Log("Fallo id");            return false; }
            if (Profile.name != other.Profile.name)             { Debug.Log("Fallo en name");       return false; }
            if (Profile.last_name != other.Profile.last_name)   { Debug.Log("Fallo en last_name");  return false; }
            if (Profile.nickname != other.Profile.nickname)     { Debug.Log("Fallo en nickname");   return false; }
            if (Profile.gender != other.Profile.gender)         { Debug.Log("Fallo en gender");     return false; }
            if (Profile.grade != other.Profile.grade)           { Debug.Log("Fallo en grade");      return false; }
            if (Profile.gold != other.Profile.gold)             { Debug.Log("Fallo en gold");       return false; }
            
            if (Profile.created != other.Profile.created)
            {
                Debug.Log("Current: " + Profile.created + " | Analize: " + other.Profile.created);
                Debug.Log("Fallo en created");
                return false;
            }
            if (Profile.modified != other.Profile.modified)
            {
                Debug.Log("Current: " + Profile.modified + " | Analize: " + other.Profile.modified);
                Debug.Log("Fallo modified");
                return false;
            }
            if (Profile.total_time != other.Profile.total_time)
            {
                Debug.Log("Current: " + Profile.total_time + " | Analize: " + other.Profile.total_time);
                Debug.Log("Fallos total_time");
                return false;
            }
            if (Profile.cont_sessions != other.Profile.cont_sessions)
            {
                Debug.Log("Current: " + Profile.cont_sessions + " | Analize: " + other.Profile.cont_sessions);
                Debug.Log("Fallos cont_sessions");
                return false;
            }
            if (Profile.cards_unblocked != other.Profile.cards_unblocked)
            {
                Debug.Log("Current: " + Profile.cards_unblocked + " | Analize: " + other.Profile.cards_unblocked);
                Debug.Log("Fallo en cards_unblocked");
                return false;
            }
            if (Profile.deck_unblocked != other.Profile.deck_unblocked)
            {
                Debug.Log("Current: " + Profile.deck_unblocked + " | Analize: " + other.Profile.deck_unblocked);
                Debug.Log("Fallo en deck_unblocked");
                return false;
            }
            return true;
        }


        /// <summary>
        /// Cards and Profile.cards_unblocked carry the same data; only the string travels with
        /// Profile when exported, so the two must be kept in step via SerializeCards.
        /// </summary>
        public Profile_BE Profile { get; set; }

        public List<Assignment_x_profile_BE> Assigments { get; set; }

        public List<Assignment_x_classroom_BE> ClassroomAssignments { get; set; }

        public List<Enemies_defeated_BE> Enemies { get; set; }

        public List<int> CompletedIds { get; set; }

        /// <summary>
        /// In this class only FromServer2017 assigns it.
        /// </summary>
        public string ProfileToken { get; set; }

        public List<Cards_unblocked_x_profile_BE> Cards { get; set; }

        public bool IsAventureCompleted
        {
            // True when the enemies list holds the FINAL enemy with at least one defeat; a zero
            // counter does not count.
            get { return Enemies.Exists(x => x.id_enemy == (int)GameConstants.FINAL && x.counter_defeats > 0); }
             
        }

        public bool HasFirstTraining
        {
            // Reads bit 0 of deck_unblocked; the other bits are left to the per-enemy unlock
            // checks.
            get { return (Profile.deck_unblocked & 1) == 1; }
            // Clears bit 0 with a shift pair, then sets it from value, keeping the other bits.
            // Example: 6 (binary 110) set to true gives (3 << 1) | 1 = 7.
            set { Profile.deck_unblocked = ((Profile.deck_unblocked >> 1) << 1) | (value ? 1 : 0); }

        }

        /// <summary>
        /// Writes each card into a JSON array and stores the text in Profile.cards_unblocked. Call
        /// it after any change to Cards, or the stored string goes stale.
        /// </summary>
        public void SerializeCards()
        {
            JSONObject card_array = new JSONObject(JSONObject.Type.ARRAY);
            for(int i = 0; i < Cards.Count; i++)
            {
                card_array.Add(Cards[i]);
            }
            Profile.cards_unblocked = card_array.ToString();
        }

        public List<Cards_unblocked_x_profile_BE> GetDeserializedCards()
        {
            List<Cards_unblocked_x_profile_BE> cards = new List<Cards_unblocked_x_profile_BE>();
            // Returns an empty list rather than null, which the constructors treat as needing a
            // default library.
            if (string.IsNullOrEmpty(Profile.cards_unblocked)) { return cards; }
            SimpleJSON.JSONNode cards_node = SimpleJSON.JSON.Parse(Profile.cards_unblocked);

            if (cards_node.IsNull) { return cards; }
            // Each element is read by position: index 0 is id_card, 1 is counter_unblocks and 2 is
            // counter_deck. id_profile and created are taken from Profile, and int.Parse throws on
            // a non-numeric entry.
            for (int i = 0; i < cards_node.Count; i++)
            {
                cards.Add(new Cards_unblocked_x_profile_BE()
                {
                    id_card = int.Parse(cards_node[i][0]),
                    id_profile = Profile.id,
                    counter_unblocks = int.Parse(cards_node[i][1]),
                    counter_deck = int.Parse(cards_node[i][2]),
                    created = Profile.created
                });
            }

            // Sorts ascending by id_card; for example, ids 7, 2, 5 become 2, 5, 7.
            cards.Sort(
                (a, b) =>
                {
                    return a.id_card - b.id_card;
                }
            );

            return cards;
        }


        /// <summary>
        /// Desbloqueamos deck en especifico anadiendo un bit al integer
        /// </summary>
        /// <param name="enemy">Enemigo cuyo deck se desbloquea</param>
        public void UnlockDeck(int enemy)
        {
            // The bit arithmetic belongs to the entry in GameConstants.Enemies at this index; this
            // method only stores the returned mask.
            Profile.deck_unblocked = GameConstants.Enemies[enemy].UnlockDeck(Profile.deck_unblocked);
            // Stamps the change with the synced clock, so CompareProfile will see a different
            // modified value afterwards.
            Profile.modified = SessionTracker.StaticInstance.SyncPlusAppTime;
        }

        public void UnlockDeck(GameConstants.EnumEnemies enemy)
        {
            UnlockDeck((int)enemy);
        }

        public bool IsDeckUnlock(int enemyId)
        {
            // Casts to the enum only for the other overload to cast it back to int as the table
            // index.
            return IsDeckUnlock((GameConstants.EnumEnemies)enemyId);
        }

        public bool IsDeckUnlock(GameConstants.EnumEnemies enemy)
        {
            return GameConstants.Enemies[(int)enemy].CheckUnlock(Profile.deck_unblocked);
        }

        /// <summary>
        /// Returns the serialized values of the exercises list provided.
        /// </summary>
        /// <param name="list">List detaied in</param>
        /// <returns>String with the values of the list serilaized</returns>
        public static string SerializeExercises(List<ZALDARO.Exercise_x_profile_BE> list)
        {
            // Reads the older ZALDARO exercise type, which keeps status as three separate flags.
            JSONObject exercises = new JSONObject(JSONObject.Type.ARRAY);
            for (int i = 0; i < list.Count; i++)
            {
                JSONObject exerXprof = new JSONObject(JSONObject.Type.OBJECT);
                exerXprof.Add(list[i].Id_exercise);
                // Status priority is Incomplete, then Incorrect, then Correct. If no flag equals
                // 1, the entry holds only the exercise id.
                if (list[i].Incomplete == 1) { exerXprof.Add((int)AppConstants.EnumExerciseStatus.Incomplete); }
                else if (list[i].Incorrect == 1) { exerXprof.Add((int)AppConstants.EnumExerciseStatus.Incorrect); }
                else if (list[i].Correct == 1) { exerXprof.Add((int)AppConstants.EnumExerciseStatus.Correct); }

                exercises.Add(exerXprof);
            }
            return exercises.ToString();
        }

        public static string SerializeExercises(List<Exercise_x_profile_BE> list)
        {
            list.AddRange(list);
            // Groups by id_exercise and keeps the first entry of each group, in order of first
            // appearance, so each exercise appears once.
            list = list.
                GroupBy(exer => exer.id_exercise).
                Select(exer => exer.First()).
                ToList();

            JSONObject exercises = new JSONObject(JSONObject.Type.ARRAY);
            for (int i = 0; i < list.Count; i++)
            {
                JSONObject exerXprof = new JSONObject(JSONObject.Type.OBJECT);
                exerXprof.Add(list[i].id_exercise);
                // Each element is positional: [id_exercise, status, timeSpent], matching what
                // DeserializeExercises reads by index.
                exerXprof.Add((int)list[i].status);
                exerXprof.Add(list[i].timeSpent);
                exercises.Add(exerXprof);
            }
            return exercises.ToString();
        }

        public static List<Exercise_x_profile_BE> DeserializeExercises(string serializedInfo, int profileId, int assignmentId, DateTime created)
        {
            // Reads only positions 0 and 1 of each element. Profile, assignment and created come
            // from the arguments, so every exercise shares the assignment's timestamp.
            JSONObject exercises = new JSONObject(serializedInfo, false);
            List<Exercise_x_profile_BE> exerList = new List<Exercise_x_profile_BE>();
            for (int i = 0; i < exercises.Count; i++)
            {
                exerList.Add(
                    new Exercise_x_profile_BE()
                    {
                        id_profile = profileId,
                        id_assignment = assignmentId,
                        id_exercise = int.Parse(exercises[i][0].ToString()),
                        status = (AppConstants.EnumExerciseStatus)(int.Parse(exercises[i][1].ToString())),
                        created = created
                    }
                );
            }
            return exerList;
        }

        /// <summary>
        /// Serializa la info sobre cuales decks estan activos para el juego
        /// </summary>
        /// <param name="deckInfo">Lista con la informacion de los decks completos</param>
        /// <returns>Entero que contiene la informacion serializada</returns>
        public static int SerializeUnlockDeck(List<int> deckInfo)
        {
            int result = 0;
            for (int i = 0; i < deckInfo.Count; i++)
            {
                // Sets bit i when entry i equals 1; any other value leaves the bit clear. Example:
                // [1, 0, 1] gives 1 + 4 = 5.
                result += (deckInfo[i] == 1) ? 1 << i : 0;
            }
            return result;
        }

        public static List<int> GetCompletedIds(List<Assignment_x_profile_BE> asgmXprof)
        {
            // Only assignments at exactly 100 count. Ids are distinct, in order of first
            // appearance; for example, completed rows for ids 3, 5, 3 give [3, 5].
            return new List<int>(
                asgmXprof.FindAll((Assignment_x_profile_BE x) => x.completed == 100)
                .ConvertAll<int>((Assignment_x_profile_BE x) => x.id_assignment)
                .Distinct());
        }

        #region converters
        /// <summary>
        /// Permite la conversion de un perfil en el formato anterior (ZALDARO) al formato actual.
        /// </summary>
        public static implicit operator ProfileClass(ZALDARO.ProfileClass orig)
        {
            // Starts from the parameterless constructor so Assigments is an empty list ready for
            // the runs built below.
            ProfileClass output = new ProfileClass();

            output.Profile = orig.Profile;
            output.Cards = orig.Cards.ConvertAll<Cards_unblocked_x_profile_BE>(x => x);
            // Converted cards are written into Profile.cards_unblocked, since this path skips the
            // constructors that parse it.
            output.SerializeCards();
            output.Enemies = orig.Enemies.ConvertAll<Enemies_defeated_BE>(x => x);
            // Bit i of the mask comes from the enemy at index i of the old list, so list order
            // decides which bit each deck uses.
            output.Profile.deck_unblocked = SerializeUnlockDeck(orig.Enemies.ConvertAll<int>(x => x.Deck_Unlocked));

            // Sorting by Id keeps each attempt's exercises next to each other, so consecutive runs
            // can be cut into assignments.
            orig.Exercises.Sort((a, b) => a.Id.CompareTo(b.Id));
            for (int i = 0; i < orig.Exercises.Count; )
            {
                int asgmId = orig.Exercises[i].Id_assignment;
                int j = 0;
                // The number of exercises the assignment has locally caps how long a run may grow;
                // zero removes the cap.
                int exCountOnAsgm = new DRAVIVIA.DaoExercise().dbo_Select_ByAssignmentId(asgmId).Count;
                List<int> registeredExer = new List<int>(exCountOnAsgm);
                // A run ends when the assignment changes, an exercise id repeats, or the cap is
                // reached. Example: cap 3 and ids 10, 11, 12, 10, 11 give runs [10, 11, 12] and
                // [10, 11].
                while ((i + j < orig.Exercises.Count)
                    && (orig.Exercises[i + j].Id_assignment == asgmId)
                    && !registeredExer.Contains(orig.Exercises[i + j].Id_exercise)
                    && (exCountOnAsgm == 0 || j < exCountOnAsgm))
                {
                    registeredExer.Add(orig.Exercises[i + j].Id_exercise);
                    j++;
                }
                // When exCountOnAsgm is zero, the run is not limited by count, so j is at least 1.
                List<ZALDARO.Exercise_x_profile_BE> exer = orig.Exercises.GetRange(i, j);

                // Uses integer division on the share of exercises with a correct flag; for
                // example, 2 correct out of 3 gives 66.
                int completedPercentage = (exer.Count(x => x.Correct > 0) * 100) / exer.Count;
                DateTime lastExerCreation = exer.Last().Created;
                DateTime asgmCreated;
                // A fully correct run takes the date of an old assignment row for the same id
                // created strictly within 10 seconds of its last exercise. Otherwise it uses that
                // exercise's date.
                if (completedPercentage == 100)
                {
                    ZALDARO.Assignment_x_profile_BE asgKeyAsgmx = orig.Assigments.Find(
                                    (assXProf) => assXProf.Id_assignment == asgmId &&
                                                  assXProf.Created < lastExerCreation.AddSeconds(10) &&
                                                  assXProf.Created > lastExerCreation.AddSeconds(-10)
                                                 );
                    if (asgKeyAsgmx != null)
                        asgmCreated = asgKeyAsgmx.Created;
                    else
                        asgmCreated = lastExerCreation;
                }
                else
                    asgmCreated = lastExerCreation;

                // Each run becomes one assignment row, with its exercises packed into
                // exercise_state.
                output.Assigments.Add(new Assignment_x_profile_BE()
                {
                    id_profile = orig.Profile.Id,
                    id_assignment = asgmId,
                    completed = completedPercentage,
                    created = asgmCreated,
                    exercise_state = SerializeExercises(exer)
                });
                // Advances past the run; j is at least 1, so the loop always progresses.
                i += j;
            }

            return output;
        }

        /// <summary>
        /// Permite la conversion de un JSONNode a un ProfileInfo
        /// </summary>
        public static implicit operator ProfileClass(SimpleJSON.JSONNode node)
        {
            if (ProjectValues.UseServer2016)
                return FromServer2016(node);
            else
                return FromServer2017(node);
        }

        private static ProfileClass FromServer2017(SimpleJSON.JSONNode node)
        {
            try
            {
                // Relies on an implicit conversion from the node to Profile_BE; a null result
                // makes the method return null.
                Profile_BE profile_info = node;
                if (profile_info != null)
                {
                    // Exercise results stay inside each assignment's exercise_state; this format
                    // has no separate card or exercise arrays.
                    List<Assignment_x_profile_BE> assignments = node["assignment_x_profile"].ToList().ConvertAll<Assignment_x_profile_BE>(x => x);
                    List<Enemies_defeated_BE> enemies = node["enemies_defeated_x_profile"].ToList().ConvertAll<Enemies_defeated_BE>(x => x);

                    // Enemies pass through GetCompletedSortedEnemyList first, and completed ids
                    // are derived from the same assignment list.
                    ProfileClass output = new ProfileClass(profile_info, assignments, ComSessionValues.GetCompletedSortedEnemyList(profile_info.id, enemies), GetCompletedIds(assignments));
                    output.ProfileToken = node["token"].Value;

                    return output;
                }
                else
                    return null;
            }
            catch (System.Exception e)
            {
                // Any parse or conversion error is logged only when debugging is allowed, and null
                // is returned either way.
                if (ProjectValues.AllowDebugging) { Debug.LogError(CN + "...ERROR al convertir the JSON a ProfileInfo: " + e); }
                return null;
            }
        }

        private static ProfileClass FromServer2016(SimpleJSON.JSONNode node)
        {
            try
            {
                // No null check here; a failure anywhere in the try block is caught below and
                // yields null.
                Profile_BE profile_info = node;
                List<Assignment_x_profile_BE> assignments = node["assignment_x_profile"].ToList().ConvertAll<Assignment_x_profile_BE>(x => x);
                List<Enemies_defeated_BE> enemies = node["enemies_defeated_x_profile"].ToList().ConvertAll<Enemies_defeated_BE>(x => x);
                List<Cards_unblocked_x_profile_BE> cards = node["cards_unblocked_x_profile"].ToList().ConvertAll<Cards_unblocked_x_profile_BE>(x => x);

                // The initializer runs the parameterless constructor, so CompletedIds and
                // ClassroomAssignments stay empty, no card repair runs and ProfileToken is not
                // set.
                ProfileClass output = new ProfileClass()
                {
                    Profile = profile_info,
                    Assigments = assignments,
                    Enemies = enemies,
                    Cards = cards,
                };
                output.SerializeCards();

                // Each enemy's deck_Unblocked value becomes one bit, by array position; for
                // example, values 0, 1, 1 give 6.
                List<int> deckComplete = new List<int>(node["enemies_defeated_x_profile"].Children.Select((x) => x["deck_Unblocked"].AsInt));
                output.Profile.deck_unblocked = SerializeUnlockDeck(deckComplete);
                return output;
            }
            catch (System.Exception e)
            {
                if (ProjectValues.AllowDebugging) { Debug.LogError(CN + "...ERROR al convertir the JSON a ProfileInfo: " + e); }
                return null;
            }
        }

        #endregion

        #region SerializeTables

        /// <summary>
        /// Esta funcion permite la separación de la info para su serialización por tablas
        /// </summary>
        public static void ToServerTables(ProfileClass userInfo, out JSONObject profile, out JSONObject assignments, out JSONObject enemies, out JSONObject cards, out JSONObject exercises)
        {
            // The same switch as the JSONNode conversion, so upload and download use matching
            // formats.
            if (ProjectValues.UseServer2016)
                ToServerTables2016(userInfo, out profile, out assignments, out enemies, out cards, out exercises);
            else
                ToServerTables2017(userInfo, out profile, out assignments, out enemies, out cards, out exercises);
        }

        /// <summary>
        /// Separa las diferentes tablas a serializar en diferentes parametros.
        /// La separacion se hace para hacer más eficiente el envio de información
        /// a la API para BD.
        /// </summary>
        /// <param name="userInfo">Objeto en donde se guarda la info. del usuario.</param>
        /// <param name="profile">Variable en donde se guardara el profile</param>
        /// <param name="assignments">Variable en donde se guardaran las asignaciones</param>
        /// <param name="enemies">Variable en donde se guardaran los enemigos derrotados</param>
        /// <param name="cards">Variable en donde se guardaran las cartas en el deck</param>
        /// <param name="exercises">Variable en donde se guardaran los Exercisesr</param>
        private static void ToServerTables2017( ProfileClass userInfo, out JSONObject profile, out JSONObject assignments, out JSONObject enemies, out JSONObject cards, out JSONObject exercises)
        {
            // The profile goes as a one-element array; cards travel inside it as cards_unblocked.
            profile = new JSONObject(JSONObject.Type.ARRAY);
            profile.Add(userInfo.Profile);

            assignments = new JSONObject(JSONObject.Type.ARRAY);
            foreach (Assignment_x_profile_BE x in userInfo.Assigments) { assignments.Add(x); }

            enemies = new JSONObject(JSONObject.Type.ARRAY);
            // Only enemies with at least one defeat are sent, each with 0 passed to ToServerJSON.
            List<Enemies_defeated_BE> filteredEnemies = userInfo.Enemies.FindAll(x => x.counter_defeats > 0);
            foreach (Enemies_defeated_BE x in filteredEnemies)
            {
                enemies.Add(x.ToServerJSON(0));
            }

            // This format sends no separate cards or exercises, so callers get null for both and
            // must handle it.
            cards = null;
            exercises = null;
        }

        private static void ToServerTables2016(ProfileClass userInfo, out JSONObject jProfile, out JSONObject jAssignments, out JSONObject jEnemies, out JSONObject jCards, out JSONObject jExercises)
        {
            //separacion de los datos por tabla
            jProfile = new JSONObject(JSONObject.Type.ARRAY);
            jProfile.Add(userInfo.Profile);

            jAssignments = new JSONObject(JSONObject.Type.ARRAY);
            // Only assignments at exactly 100 percent are sent in this format.
            List<Assignment_x_profile_BE> asgmToSend = userInfo.Assigments.FindAll(x => x.completed == 100);
            foreach (Assignment_x_profile_BE x in asgmToSend) { jAssignments.Add(x); }

            jEnemies = new JSONObject(JSONObject.Type.ARRAY);
            foreach (Enemies_defeated_BE x in userInfo.Enemies)
            {
                // Every enemy is sent, with its deck flag (1 or 0) read from the deck_unblocked
                // bits.
                jEnemies.Add(x.ToServerJSON((userInfo.IsDeckUnlock(x.id_enemy) ? 1 : 0)));
            }

            jCards = new JSONObject(JSONObject.Type.ARRAY);
            foreach (Cards_unblocked_x_profile_BE x in userInfo.Cards) { jCards.Add(x); }

            jExercises = new JSONObject(JSONObject.Type.ARRAY);
            List<Exercise_x_profile_BE> serviceInfo = new List<Exercise_x_profile_BE>();
            // Exercises are expanded from every assignment's exercise_state, not only the
            // completed ones sent above.
            foreach (Assignment_x_profile_BE asmXprf in userInfo.Assigments)
            {
                serviceInfo.AddRange(DeserializeExercises(asmXprf.exercise_state, asmXprf.id_profile, asmXprf.id_assignment, asmXprf.created));
            }
            foreach (Exercise_x_profile_BE x in serviceInfo) { jExercises.Add(x); }
        }

        #endregion

        /// <summary>
        /// Treats two assignment rows as equal when they share id_assignment, whatever their
        /// profile, date or progress; the hash uses the same field to stay consistent.
        /// </summary>
        private class AsgmComparer : IEqualityComparer<Assignment_x_profile_BE>
        {
            public bool Equals(Assignment_x_profile_BE x, Assignment_x_profile_BE y)
            {
                return x.id_assignment == y.id_assignment;
            }

            public int GetHashCode(Assignment_x_profile_BE codeh)
            {
                return codeh.id_assignment.GetHashCode();
            }
        }

        /// <summary>
        /// A prefix for this class's debug messages.
        /// </summary>
        private static readonly string CN = OMUtilities.DebugClassNameLabel<ProfileClass>(0, null);
    }
}
