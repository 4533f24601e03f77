/*
 * Drives the profile screens through their UI as coroutine tests, and each test reports one
 * AUTResult through its onReturn callback. A test finds controls with GameObject.Find or
 * FindObjectOfType, writes input text and invokes button or toggle events directly. It then waits
 * fixed times, or for a scene or popup condition, before checking the active scene or the popup
 * text. Most tests first check the starting scene and report Incomplete, without touching
 * anything, when it is wrong. The shared helpers chain sub-tests and stop at the first failure,
 * and the fixed test names let the Select tests find profiles that the Create tests made earlier.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A bunch of unit tests built around the profiles scene and its logic
/// </summary>
public class UTProfiles
{
    #region Auxiliary static fields for testing.
    /// <summary>
    /// Name that TestFields_Create gives the profile it creates in online mode; SelectProfileOnline
    /// later searches the profile list for this name, ignoring case.
    /// </summary>
    private static readonly string TestNameOnline = "PedrOn";
    /// <summary>
    /// Offline counterpart of TestNameOnline, written by TestFields_Create when online is false and
    /// looked up by SelectProfileOffline.
    /// </summary>
    private static readonly string TestNameOffline = "PedrOff";
    /// <summary>
    /// Last name used both by the full creation run in TestFields_Create and by the
    /// incomplete-field cases that fill only the last name or both names.
    /// </summary>
    private static readonly string TestLastName = "Escamoso";
    /// <summary>
    /// Chooses which gender button the full creation run in TestFields_Create presses; since it is
    /// a constant true, that run always presses the male button.
    /// </summary>
    private static readonly bool TestIsMale = true;
    #endregion

    #region Common profiles testing

    /// <summary>
    /// Tries to leave the profiles screen and cancels the confirmation
    /// </summary>
    /// <param name="onReturn"></param>
    /// <returns></returns>
    public static IEnumerator AlmostExitFromProfile(Action<AUTResult> onReturn)
    {
        // Runs only from the profiles scene; anywhere else it reports Incomplete and ends before
        // clicking anything.
        if (SceneManager.GetActiveScene().name != "M_03a_ProfilePlaystore")
        {
            onReturn(AUTResult.Incomplete);
            yield break;
        }

        // Presses the header's return control, which should bring up the confirmation popup that
        // the next step answers.
        UnityEngine.Object.FindObjectOfType<HeaderManager>().ReturnManager.OnClick();

        yield return new WaitForSeconds(0.5f);

        // The half-second wait before this gives the popup time to appear, so Cancel acts on a
        // shown confirmation.
        PopupConfirmation.StaticInstance.Cancel();

        yield return new WaitForSeconds(0.5f);

        // Passes only if cancelling left the profiles scene active and the confirmation popup is
        // no longer shown; staying in the scene with the popup still open counts as Incorrect.
        AUTResult result = (SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore" && !PopupConfirmation.IsShow) ? AUTResult.Correct : AUTResult.Incorrect;
        onReturn(result);
    }

    /// <summary>
    /// Exits correctly
    /// </summary>
    /// <param name="onReturn"></param>
    /// <returns></returns>
    public static IEnumerator ExitFromProfile(Action<AUTResult> onReturn)
    {
        if (SceneManager.GetActiveScene().name != "M_03a_ProfilePlaystore")
        {
            onReturn(AUTResult.Incomplete);
            yield break;
        }

        UnityEngine.Object.FindObjectOfType<HeaderManager>().ReturnManager.OnClick();

        yield return new WaitForSeconds(0.5f);

        // Same steps as AlmostExitFromProfile, except that the confirmation is accepted.
        PopupConfirmation.StaticInstance.Agree();

        yield return new WaitForSeconds(0.5f);

        // Reports Correct without checking which scene became active, so a caller that needs the
        // scene to have changed must check it itself.
        onReturn(AUTResult.Correct);
    }

    /// <summary>
    /// Exits correctly
    /// </summary>
    /// <param name="onReturn"></param>
    /// <returns></returns>
    public static IEnumerator HeaderReturnExitScene(Action<AUTResult> onReturn, string inSceneName, string outSceneName)
    {
        // Exit check shared by ExitLoadProfile and ExitCreateProfile: inSceneName is the scene the
        // test must start in, and outSceneName is the scene the return button must lead to.
        if (SceneManager.GetActiveScene().name != inSceneName)
        {
            onReturn(AUTResult.Incomplete);
            yield break;
        }

        yield return new WaitForSeconds(0.5f);
        // Uses whichever ReturnButton FindObjectOfType returns, not HeaderManager as the profile
        // exits above do; the waits on both sides let the screen settle and the scene change.
        UnityEngine.Object.FindObjectOfType<ReturnButton>().OnClick();
        yield return new WaitForSeconds(0.5f);

        // For example, ExitLoadProfile passes M_05_LoadExtProfile and M_03a_ProfilePlaystore, so
        // it is Correct only when pressing return lands on the profiles scene.
        AUTResult result = SceneManager.GetActiveScene().name == outSceneName ? AUTResult.Correct : AUTResult.Incorrect;
        onReturn?.Invoke(result);
    }

    /// <summary>
    /// Selects the online profile “Pedron". activity complete
    /// </summary>
    /// <param name="onReturn"></param>
    /// <returns></returns>
    public static IEnumerator CourTest_SelectProfile_Online(Action<AUTResult> onReturn)
    {
        // This test has no scene guard: it waits with no time limit until the profiles scene is
        // active, instead of reporting Incomplete.
        yield return new WaitUntil(() => { return SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore"; } );

        // The profile items are read as the direct children of ProfilesContainer; if that object
        // is not found, the test reports Error.
        GameObject buttonSpecialProfile = GameObject.Find("ProfilesContainer");

        if (buttonSpecialProfile != null)
        {
            foreach (Transform profItem in buttonSpecialProfile.transform)
            {
                // Matches the exact, case-sensitive name Pedron and clicks only the first match;
                // if no child matches, nothing is clicked.
                if (profItem.GetComponent<ProfileItem>().Profile.name == "Pedron")
                {
                    profItem.GetComponent<ProfileItem>().Click();
                    break;
                }
            }
        }
        else
        {
            onReturn(AUTResult.Error);
            yield break;
        }

        // Waits with no limit for the app menu scene, so the coroutine finishes and reports
        // Correct only once that scene is active.
        yield return new WaitUntil(() => { return SceneManager.GetActiveScene().name == "M_06_AppMenu"; });
        onReturn(AUTResult.Correct);
    }

    /// <summary>
    /// Selects the offline profile "Pedroff". Activity incomplete.
    /// </summary>
    /// <param name="onReturn"></param>
    /// <returns></returns>
    public static IEnumerator CourTest_SelectProfile_Offline(Action<AUTResult> onReturn)
    {
        yield return new WaitUntil(() => { return SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore"; });

        GameObject buttonSpecialProfile = GameObject.Find("ProfilesContainer");

        if (buttonSpecialProfile != null)
        {
            foreach (Transform profItem in buttonSpecialProfile.transform)
            {
                // Same flow as CourTest_SelectProfile_Online, but it matches the exact name
                // Pedroff.
                if (profItem.GetComponent<ProfileItem>().Profile.name == "Pedroff")
                {
                    profItem.GetComponent<ProfileItem>().Click();
                    break;
                }
            }
        }
        else
        {
            onReturn(AUTResult.Error);
            yield break;
        }

        yield return new WaitUntil(() => { return SceneManager.GetActiveScene().name == "M_06_AppMenu"; });
        onReturn(AUTResult.Correct);
    }

    /// <summary>
    /// Realiza las pruebas unitarias para cargar un perfil.
    /// </summary>
    public abstract class Load
    {
        #region Lannevex profiles

        /// <summary>
        /// Enters a fixed code on the ID entry scene and passes if submitting it leads to the
        /// profiles scene.
        /// </summary>
        public static IEnumerator LoadIDN(Action<AUTResult> onReturn)
        {
            // Wait a bit untill the object we need is set
            yield return new WaitUntil(() => { return SceneManager.GetActiveScene().name == "M_03b_ProfileIxmelio"; });
            // The input field and the enter button are each awaited, since either may appear after
            // the scene itself is active.
            yield return new WaitUntil(() => { return GameObject.Find("InputFieldIDN") != null; });
            yield return new WaitUntil(() => { return GameObject.Find("ButtonEnterIDN") != null; });

            // Writes the fixed code into the field; the half-second pause that follows lets the UI
            // take the change before the button is pressed.
            GameObject.Find("InputFieldIDN").GetComponent<InputField>().text = "80808011";

            yield return new WaitForSeconds(0.5f);
            GameObject.Find("ButtonEnterIDN").GetComponent<Button>().onClick.Invoke();
            // The result is judged once, 1.5 seconds after the click; a slower change to the
            // profiles scene counts as Incorrect.
            yield return new WaitForSeconds(1.5f);

            if (SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore") // Profiles scene
                onReturn(AUTResult.Correct);
            else
                onReturn(AUTResult.Incorrect);
        }

        /// <summary>
        /// Presses the specific button 13 times, writes the password, opens the script settings, inputs "localhost", "8086", presses enter and presses agree
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator EnterAndLoadSecretSettings(Action<AUTResult> onReturn)
        {
            //Solicita que la vista activa sea Modo Lannevex(formulario ingreso código CICEP)
            yield return new WaitUntil(() => { return SceneManager.GetActiveScene().name == "M_03b_ProfileIxmelio"; });

            //Solicita que el botón, especialmente el botón SecretButton, aparezca en pantalla
            yield return new WaitUntil(() => { return GameObject.Find("SecretButton") != null; });

            // The button is looked up once and reused for every press below.
            Button buttonToPress = GameObject.Find("SecretButton").GetComponent<Button>();

            //Aprieta el botón 13 veces para dejar espacio de ingreso a menú de configuración
            for (int i = 0; i < 13; i++)
            {
                // All 13 presses happen in the same frame, with no wait between them.
                buttonToPress.onClick.Invoke();
            }

            //Espera medio segundo para dejar que se abra el menú de configuración
            yield return new WaitForSeconds(0.5f);
            // The password is written only after HiddenMenu is active in the hierarchy.
            yield return new WaitUntil(() => { return GameObject.Find("HiddenMenu").activeInHierarchy == true; });

            // Writes the password string into InputFieldPassword; half a second later
            // ButtonEnterPassword submits it.
            GameObject.Find("InputFieldPassword").GetComponent<InputField>().text = "<HIDDEN_MENU_PASSWORD>";
            yield return new WaitForSeconds(0.5f);
            GameObject.Find("ButtonEnterPassword").GetComponent<Button>().onClick.Invoke();

            yield return new WaitForSeconds(0.5f);
            // The test goes on only once UrlShow is active, then presses ButtonChange to reach the
            // UrlConfig panel awaited below.
            yield return new WaitUntil(() => { return GameObject.Find("UrlShow").activeInHierarchy == true; });
            GameObject.Find("ButtonChange").GetComponent<Button>().onClick.Invoke();

            //********** Sección de prueba de configuración de URL

            yield return new WaitUntil(() => { return GameObject.Find("UrlConfig").activeInHierarchy == true; });

            //Cambia URL y el Puerto (8086)
            GameObject.Find("InputField_Url").GetComponent<InputField>().text = "localhost";
            // Both values are plain text in the input fields; ButtonTryConnection then tries them.
            GameObject.Find("InputField_Port").GetComponent<InputField>().text = "8086";

            yield return new WaitForSeconds(0.5f);
            GameObject.Find("ButtonTryConnection").GetComponent<Button>().onClick.Invoke();

            // Waits for a PopupMessage clone to appear, then a further 1.2 seconds before reading
            // txtMessage.
            yield return new WaitUntil(() => { return GameObject.Find("PopupMessage(Clone)") != null; });

            yield return new WaitForSeconds(1.2f);

            // Only the exact text Conexión exitosa counts as success; any other message reports
            // Incorrect and the settings are not saved.
            if (GameObject.Find("txtMessage").GetComponent<Text>().text == "Conexión exitosa")
            {
                //aprieta en aceptar y luego activa el botón de guardar, así cambia los cambios permanente después de que el test se haya terminado.

                yield return new WaitForSeconds(0.5f);
                GameObject.Find("btnAgree").GetComponent<Button>().onClick.Invoke();
                yield return new WaitForSeconds(0.5f);
                GameObject.Find("ButtonSetUrl").GetComponent<Button>().onClick.Invoke();

                // The result is reported before the final two-second wait, so the callback runs
                // while this coroutine is still pending; an outer yield on it resumes only after
                // that wait.
                onReturn(AUTResult.Correct);
                yield return new WaitForSeconds(2f);
            }
            else
            {
                // The connection popup is not dismissed on this path.
                onReturn(AUTResult.Incorrect);
                yield break;
            }
        }

        #endregion

        #region Testing for Load profile

        /// <summary>
        /// Moves to the load profile screen
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator EnterLoadProfile(Action<AUTResult> onReturn)
        {
            if (SceneManager.GetActiveScene().name != "M_03a_ProfilePlaystore")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            string buttonName = "BtnLoadProfile";

            // Clicks BtnLoadProfile, which must exist and carry a Button component.
            GameObject.Find(buttonName).GetComponent<Button>().onClick.Invoke();

            // Passes OMUtilities.WaitWhileOrTime the condition that the profiles scene is still
            // active, together with a value of 0.5 seconds, before the scene is checked.
            yield return OMUtilities.WaitWhileOrTime(() => { return SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore"; }, 0.5f);

            // Correct only when M_05_LoadExtProfile is then active; still being on the profiles
            // scene, or on any other scene, counts as Incorrect.
            AUTResult result = SceneManager.GetActiveScene().name == "M_05_LoadExtProfile" ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// Exits correctly
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator ExitLoadProfile(Action<AUTResult> onReturn)
        {
            // Yielding the shared coroutine runs it to completion with this caller's onReturn, so
            // the result comes straight from HeaderReturnExitScene.
            yield return HeaderReturnExitScene(onReturn, "M_05_LoadExtProfile", "M_03a_ProfilePlaystore");
        }

        /// <summary>
        /// Runs one load attempt: it fills the classroom and user code fields, presses load, waits
        /// for the resulting popup and compares its message with expectedMessage. Callers pass a
        /// lambda that stores the result in a local variable, which they read after the nested
        /// yield returns.
        /// </summary>
        private static IEnumerator TestFields_Load(Action<AUTResult> onReturn, InputField classroomCode, InputField userCode, Button buttonLoad, string classcode, string usercode, string expectedMessage)
        {
            classroomCode.text = classcode;
            userCode.text = usercode;
            yield return new WaitForSeconds(0.5f);
            buttonLoad.onClick.Invoke();
            // Waits with no time limit until a PopupMessage exists, is active and shows a message
            // other than Cargando..., so the loading text is passed over and only the final
            // message is compared.
            yield return new WaitUntil(() => { return PopupMessage.Exists && PopupMessage.StaticInstance.isActiveAndEnabled && PopupMessage.StaticInstance.Message != "Cargando..."; });
            AUTResult success = PopupMessage.StaticInstance.Message == expectedMessage ? AUTResult.Correct : AUTResult.Incorrect;
            yield return new WaitForSeconds(0.5f);
            // The popup is dismissed only when the message matched; on a mismatch it stays
            // showing, and every caller stops its chain at that point.
            if(success == AUTResult.Correct) PopupMessage.StaticInstance.Agree();
            yield return new WaitForSeconds(0.5f);
            // onReturn may be null here, in which case the result is dropped.
            if(onReturn != null) onReturn(success);
        }

        /// <summary>
        /// Tests load with incomplete fields
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator VerifyIncompleteFields(Action<AUTResult> onReturn)
        {
            if (SceneManager.GetActiveScene().name != "M_05_LoadExtProfile")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            InputField classroomCode = GameObject.Find("imgInputClassroomCode").GetComponent<InputField>();
            InputField userCode = GameObject.Find("imgInputUserCode").GetComponent<InputField>();
            Button buttonLoad = GameObject.Find("ButtonGoldRectangle").GetComponent<Button>();

            // A missing component on any of the three looked-up objects reports Incomplete before
            // any field is changed.
            if (classroomCode == null || userCode == null || buttonLoad == null)
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            AUTResult success = AUTResult.Correct;
            // Three cases run in order: both codes empty, only the classroom code empty, then only
            // the user code empty, and each expects the same prompt. A later case runs only while
            // success is still Correct.
            yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, string.Empty, string.Empty, "Ingresa los datos solicitados");
            if (success == AUTResult.Correct) yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, string.Empty, "QWEQWEQWE", "Ingresa los datos solicitados");
            if (success == AUTResult.Correct) yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, "EWQEWQEWQ", string.Empty, "Ingresa los datos solicitados");

            // For example, if the second case shows another message, success becomes Incorrect,
            // the third case is skipped and the test reports Incorrect.
            AUTResult result = success == AUTResult.Correct ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// Tests load with wrong IDs
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator VerifyLoadErrors(Action<AUTResult> onReturn)
        {
            if (SceneManager.GetActiveScene().name != "M_05_LoadExtProfile")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            InputField classroomCode = GameObject.Find("imgInputClassroomCode").GetComponent<InputField>();
            InputField userCode = GameObject.Find("imgInputUserCode").GetComponent<InputField>();
            Button buttonLoad = GameObject.Find("ButtonGoldRectangle").GetComponent<Button>();

            if (classroomCode == null || userCode == null || buttonLoad == null)
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            AUTResult success = AUTResult.Correct;
            // Six classroom and user code pairs are tried, and each is expected to be rejected
            // with the same error message; as in VerifyIncompleteFields, the chain stops at the
            // first pair whose popup text differs.
            yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, "EWQEWQEWQ", "STBRMX", "¡Oh, no! ¡Estos datos no son correctos!");
            if (success == AUTResult.Correct) yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, "UNBKP", "QWEQWEQWE", "¡Oh, no! ¡Estos datos no son correctos!");
            if (success == AUTResult.Correct) yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, "86NGM", "STBRMX", "¡Oh, no! ¡Estos datos no son correctos!");
            if (success == AUTResult.Correct) yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, "UNBKP", "SEZ5VQ", "¡Oh, no! ¡Estos datos no son correctos!");
            if (success == AUTResult.Correct) yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, "X20U6", "STBRMX", "¡Oh, no! ¡Estos datos no son correctos!");
            if (success == AUTResult.Correct) yield return TestFields_Load((x) => success = x, classroomCode, userCode, buttonLoad, "26076", "STBRMX", "¡Oh, no! ¡Estos datos no son correctos!");

            AUTResult result = success == AUTResult.Correct ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// Tests downloading a profile that doesn't exist yet in this installation.
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator DownloadProfile_NoExist(Action<AUTResult> onReturn, string validTestUserCode, string validTestClassCode)
        {
            // Expects the success message shown when the profile is loaded for the first time.
            yield return DownloadProfile(onReturn, DownloadProfileCase.NoExist, validTestUserCode, validTestClassCode);
        }

        /// <summary>
        /// Tests downloading a profile that already exists in this installation.
        /// </summary>
        /// <param name="onReturn"></param>
        /// <param name="profileCode"></param>
        /// <param name="classroomCode"></param>
        /// <returns></returns>
        public static IEnumerator DownloadProfile_Exist(Action<AUTResult> onReturn, string profileCode, string classroomCode)
        {
            // Same inputs as DownloadProfile_NoExist, but it expects the message saying the data
            // was already loaded.
            yield return DownloadProfile(onReturn, DownloadProfileCase.Exist, profileCode, classroomCode);
        }

        /// <summary>
        /// Shared body of both download tests: it writes classroomCode and profileCode into the
        /// classroom and user fields, presses load once and picks the expected popup text from
        /// _case.
        /// </summary>
        private static IEnumerator DownloadProfile(Action<AUTResult> onReturn, DownloadProfileCase _case, string profileCode, string classroomCode)
        {
            if (SceneManager.GetActiveScene().name != "M_05_LoadExtProfile")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            InputField inpProfile = GameObject.Find("imgInputUserCode").GetComponent<InputField>();
            InputField inpClassroom = GameObject.Find("imgInputClassroomCode").GetComponent<InputField>();
            Button btnLoad = GameObject.Find("ButtonGoldRectangle").GetComponent<Button>();

            if (inpClassroom == null || inpProfile == null || btnLoad == null)
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            AUTResult success = AUTResult.Correct;

            // Exactly one load attempt runs; the two cases differ only in which message counts as
            // success.
            switch (_case)
            {
                case DownloadProfileCase.NoExist:
                    yield return TestFields_Load((x) => success = x, inpClassroom, inpProfile, btnLoad, classroomCode, profileCode, "¡Tus datos fueron cargados correctamente!");
                    break;

                case DownloadProfileCase.Exist:
                    yield return TestFields_Load((x) => success = x, inpClassroom, inpProfile, btnLoad, classroomCode, profileCode, "¡Tu datos ya estaban cargados!");
                    break;
            }

            AUTResult result = success == AUTResult.Correct ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// Tells DownloadProfile which confirmation message to expect.
        /// </summary>
        private enum DownloadProfileCase
        {
            NoExist, Exist
        }

        #endregion
    }
    #endregion

    #region Testing for create profile
    /// <summary>
    /// Realiza todas las pruebas unitarias para crear un perfil.
    /// </summary>
    public abstract class Create
    {
        #region Create profile

        /// <summary>
        /// Moves to the create profile screen
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator EnterCreateProfile(Action<AUTResult> onReturn)
        {
            if (SceneManager.GetActiveScene().name != "M_03a_ProfilePlaystore")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            // A missing Button component on BtnCreateProfile reports Incomplete before anything is
            // clicked.
            Button btnCreate = GameObject.Find("BtnCreateProfile").GetComponent<Button>();
            if (btnCreate == null)
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            btnCreate.onClick.Invoke();
            // Same scene-change wait as EnterLoadProfile; the test passes only if M_04_CreateUser
            // is active afterwards.
            yield return OMUtilities.WaitWhileOrTime(() => { return SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore"; }, 0.5f);

            AUTResult result = SceneManager.GetActiveScene().name == "M_04_CreateUser" ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// Exits correctly
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator ExitCreateProfile(Action<AUTResult> onReturn)
        {
            yield return HeaderReturnExitScene(onReturn, "M_04_CreateUser", "M_03a_ProfilePlaystore");
        }

        /// <summary>
        /// Runs either the incomplete-field checks or one full creation, depending on mode; online
        /// picks the test name, the mode toggle and whether a screenshot is taken in the full
        /// creation.
        /// </summary>
        private static IEnumerator TestFields_Create(Action<AUTResult> onReturn, VerificationMode mode, bool online = true)
        {
            if (SceneManager.GetActiveScene().name != "M_04_CreateUser")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            // Get gameobjects
            InputField inpName = GameObject.Find("Name").GetComponentInChildren<InputField>();
            InputField inpLastName = GameObject.Find("LastName").GetComponentInChildren<InputField>();
            Button btnMale = GameObject.Find("btnToggleMale").GetComponent<Button>();
            Button btnFemale = GameObject.Find("btnToggleFemale").GetComponent<Button>();
            Button btnCreate = GameObject.Find("btnCreateUser").GetComponent<Button>();

            if (inpName == null || inpLastName == null || btnCreate == null || btnMale == null || btnFemale == null)
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            // Test name with different fields
            AUTResult success = AUTResult.Correct;
            // Bundles the five controls, in the order name field, last-name field, male button,
            // female button, create button, so that a single argument carries them all to
            // HelperTestFields.
            Tuple<InputField, InputField, Button, Button, Button> gameObjects = new Tuple<InputField, InputField, Button, Button, Button>(inpName, inpLastName, btnMale, btnFemale, btnCreate);

            switch (mode)
            {
                // Cases run in this order: both names empty, only the first name, only the last
                // name, both names with no gender pressed, no names with male pressed, then no
                // names with female pressed; all expect the same prompt and the chain stops at the
                // first mismatch.
                case VerificationMode.Incompletes:
                    // Test incomplete fields
                    yield return HelperTestFields(gameObjects, string.Empty, string.Empty, false, false, "Ingresa los datos solicitados", (x) => success = x);
                    if (success == AUTResult.Correct) yield return HelperTestFields(gameObjects, TestNameOnline, string.Empty, false, false, "Ingresa los datos solicitados", (x) => success = x);
                    if (success == AUTResult.Correct) yield return HelperTestFields(gameObjects, string.Empty, TestLastName, false, false, "Ingresa los datos solicitados", (x) => success = x);
                    // The gender buttons are pressed only in the last two cases, so the four cases
                    // up to here run without any gender press from this method.
                    if (success == AUTResult.Correct) yield return HelperTestFields(gameObjects, TestNameOnline, TestLastName, false, false, "Ingresa los datos solicitados", (x) => success = x);
                    if (success == AUTResult.Correct) yield return HelperTestFields(gameObjects, string.Empty, string.Empty, true, false, "Ingresa los datos solicitados", (x) => success = x);
                    // The male press from the previous case is not undone, so this case runs after
                    // both gender buttons have been pressed once.
                    if (success == AUTResult.Correct) yield return HelperTestFields(gameObjects, string.Empty, string.Empty, false, true, "Ingresa los datos solicitados", (x) => success = x);
                    break;

                case VerificationMode.Correct:
                    // Get game object
                    GameObject selectorScreen = UnityEngine.Object.FindObjectOfType<CreateUserManager>().ProfileModeSelection;

                    // Fills in the online or offline test name and the shared last name, then
                    // presses the gender button chosen by TestIsMale.
                    inpName.text = online ? TestNameOnline : TestNameOffline;
                    inpLastName.text = TestLastName;
                    if(TestIsMale)
                        btnMale.onClick.Invoke();
                    else
                        btnFemale.onClick.Invoke();
                    yield return new WaitForSeconds(0.5f);
                    gameObjects.V5.onClick.Invoke();
                    yield return new WaitForSeconds(0.5f);

                    // Test mode selector functioning correctly
                    success = selectorScreen.activeInHierarchy ? AUTResult.Correct : AUTResult.Incorrect;
                    // The mode selection screen, taken from CreateUserManager before the create
                    // press, must be active half a second after the press; otherwise the test
                    // reports Incorrect.
                    if (success == AUTResult.Correct)
                    {
                        // Finds rdbOnlineMode or rdbOfflineMode under the selector screen, chosen
                        // by the online flag.
                        Toggle toggle = selectorScreen.transform.Find(online ? "rdbOnlineMode" : "rdbOfflineMode").GetComponent<Toggle>();
                        // Invoking onValueChanged with true calls the toggle's listeners as if it
                        // had been switched on; this branch does not set isOn itself.
                        toggle.onValueChanged.Invoke(true);
                        // A screenshot is requested only for the online creation.
                        if (online) yield return AUTInterface.SolicitateScreenshot();
                        yield return new WaitForSeconds(0.5f);
                        selectorScreen.transform.Find("btnContinue").GetComponent<Button>().onClick.Invoke();
                        // Waits with no time limit for the profiles scene after continuing, so
                        // success is set to Correct only once that scene is reached.
                        yield return new WaitUntil(() => { return SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore"; });
                        success = AUTResult.Correct;
                    }
                    break;
            }

            AUTResult result = success == AUTResult.Correct ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// Runs one create attempt with the given names and gender presses, then waits for the
        /// final popup and compares its message with expectedMessage, as TestFields_Load does on
        /// the load screen. The text fields are overwritten on each call, but earlier gender
        /// presses are not undone.
        /// </summary>
        private static IEnumerator HelperTestFields(Tuple<InputField, InputField, Button, Button, Button> gameObjects, string name, string lastName, bool clickMale, bool clickFemale, string expectedMessage, Action<AUTResult> onReturn)
        {
            gameObjects.V1.text = name;
            gameObjects.V2.text = lastName;
            if (clickMale) gameObjects.V3.onClick.Invoke();
            if (clickFemale) gameObjects.V4.onClick.Invoke();
            yield return new WaitForSeconds(0.5f);
            gameObjects.V5.onClick.Invoke();
            // Same unbounded popup wait as TestFields_Load, skipping the Cargando... message.
            yield return new WaitUntil(() => { return PopupMessage.Exists && PopupMessage.StaticInstance.isActiveAndEnabled && PopupMessage.StaticInstance.Message != "Cargando..."; });
            AUTResult success = PopupMessage.StaticInstance.Message == expectedMessage ? AUTResult.Correct : AUTResult.Incorrect;
            yield return new WaitForSeconds(0.5f);
            // As with loading, a popup whose message does not match is left open.
            if(success == AUTResult.Correct)  PopupMessage.StaticInstance.Agree();
            yield return new WaitForSeconds(0.5f);
            if(onReturn != null) onReturn(success);
        }

        /// <summary>
        /// Tests create profile with incomplete fields
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator VerifyIncompleteFields(Action<AUTResult> onReturn)
        {
            // Runs the six incomplete-field cases of TestFields_Create.
            yield return TestFields_Create(onReturn, VerificationMode.Incompletes);
        }

        /// <summary>
        /// Tests create profile with all fields, online
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator CreateProfileOnline(Action<AUTResult> onReturn)
        {
            // Creates the TestNameOnline profile in online mode; online defaults to true.
            yield return TestFields_Create(onReturn, VerificationMode.Correct);
        }

        /// <summary>
        /// Tests creating a profile with all fields, offline
        /// </summary>
        /// <param name="onReturn"></param>
        /// <returns></returns>
        public static IEnumerator CreateProfileOffline(Action<AUTResult> onReturn)
        {
            // Creates the TestNameOffline profile in offline mode.
            yield return TestFields_Create(onReturn, VerificationMode.Correct, false);
        }

        /// <summary>
        /// Creates a profile
        /// </summary>
        /// <param name="onReturn"></param>
        /// <param name="profileName"></param>
        /// <param name="profileLastName"></param>
        /// <param name="isMale"></param>
        /// <param name="online"></param>
        /// <returns></returns>
        public static IEnumerator CreateProfile(Action<AUTResult> onReturn, string profileName, string profileLastName, bool isMale, bool online = true)
        {
            //controlador de escena. para que funciona y saber en verdad que esta en la escena de creación de perfil
            if (SceneManager.GetActiveScene().name != "M_04_CreateUser")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            //busca los objetos del menú vertical donde creará el usuario.
            InputField inpName = GameObject.Find("Name").GetComponentInChildren<InputField>();
            InputField inpLastName = GameObject.Find("LastName").GetComponentInChildren<InputField>();
            Button btnMale = GameObject.Find("btnToggleMale").GetComponent<Button>();
            Button btnFemale = GameObject.Find("btnToggleFemale").GetComponent<Button>();
            Button btnCreate = GameObject.Find("btnCreateUser").GetComponent<Button>();

            //En caso de que alguno de esos botones e inputs querido a usar no estúvieran dentro del controlador de escena, el test le avisa que no está en el sitio indicado.
            if (inpName == null || inpLastName == null || btnCreate == null || btnMale == null || btnFemale == null)
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            AUTResult success = AUTResult.Correct;

            // Unlike CreateProfileOnline, the names and gender here come from the caller.
            inpName.text = profileName;
            inpLastName.text = profileLastName;

            if (isMale)
                btnMale.onClick.Invoke();
            else
                btnFemale.onClick.Invoke();

            yield return new WaitForSeconds(0.5f);
            // The create press comes half a second after the fields and gender are set, and the
            // selector screen is checked half a second after the press.
            btnCreate.onClick.Invoke();
            yield return new WaitForSeconds(0.5f);

            // Obtiene el gameobject del selector de modo de conexión durante la creación del perfil.
            GameObject selectorScreen = GameObject.FindObjectOfType<CreateUserManager>().ProfileModeSelection;
            //Checa que el selector de modo esté activo.
            success = selectorScreen.activeInHierarchy ? AUTResult.Correct : AUTResult.Incorrect;
            // If the mode selector is not active, the toggle steps are skipped and the test
            // reports Incorrect.
            if (success == AUTResult.Correct)
            {
                Toggle toggle = selectorScreen.transform.Find(online ? "rdbOnlineMode" : "rdbOfflineMode").GetComponent<Toggle>();
                toggle.onValueChanged.Invoke(true);
                // Besides the listener call above, setting isOn also puts the toggle itself into
                // the on state.
                toggle.isOn = true;
                if (online)
                    yield return AUTInterface.SolicitateScreenshot();
                yield return new WaitForSeconds(0.5f);
                selectorScreen.transform.Find("btnContinue").GetComponent<Button>().onClick.Invoke();

                // Passes WaitWhileOrTime the condition that the creation scene is still active,
                // together with a value of 5 seconds; afterwards the test is Correct only if the
                // profiles scene is active.
                yield return OMUtilities.WaitWhileOrTime(() => { return SceneManager.GetActiveScene().name == "M_04_CreateUser"; }, 5f);
                success = SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore" ? AUTResult.Correct : AUTResult.Incorrect;
            }

            AUTResult result = success == AUTResult.Correct ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// Chooses which branch TestFields_Create takes.
        /// </summary>
        private enum VerificationMode
        {
            Incompletes, Correct
        }

        #endregion

    }
    #endregion

    /// <summary>
    /// Selection tests that run from the profiles scene: each clicks an item in the profile list
    /// and expects the app menu scene.
    /// </summary>
    public abstract class Select
    {
        #region Select profiles
        public static IEnumerator SelectProfileOnline(Action<AUTResult> onReturn)
        {
            yield return SelectProfile(onReturn, AppConstants.EnumProfileMode.ONLINE);
        }

        public static IEnumerator SelectProfileOffline(Action<AUTResult> onReturn)
        {
            yield return SelectProfile(onReturn, AppConstants.EnumProfileMode.OFFLINE);
        }

        /// <summary>
        /// Looks up TestNameOnline or TestNameOffline, so these tests expect a profile that
        /// CreateProfileOnline or CreateProfileOffline made earlier; with no match, nothing is
        /// clicked.
        /// </summary>
        private static IEnumerator SelectProfile(Action<AUTResult> onReturn, AppConstants.EnumProfileMode mode)
        {
            if (SceneManager.GetActiveScene().name != "M_03a_ProfilePlaystore")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            AUTResult success = AUTResult.Correct;
            // Stays null only for a mode other than ONLINE or OFFLINE, which neither public entry
            // point passes.
            string profileName = null;

            switch (mode)
            {
                case AppConstants.EnumProfileMode.ONLINE:
                    profileName = TestNameOnline;
                    break;

                case AppConstants.EnumProfileMode.OFFLINE:
                    profileName = TestNameOffline;
                    break;
            }

            // Get profile
            Transform list = GameObject.Find("ProfileList/StdVertScrollList/List").transform;
            // Iterating a Transform yields its children as object, hence the casts; names are
            // compared in upper case, so PedrOn matches a profile stored as PEDRON, and only the
            // first match is clicked.
            foreach (var profilePrefab in list)
            {
                   if (((Transform)profilePrefab).GetComponent<ProfileItem>().Profile.name.ToUpper() == profileName.ToUpper())
                    {
                        ((Transform)profilePrefab).GetComponent<Button>().onClick.Invoke();
                        break;
                    }
                
               
            }

            // The scene is checked after a fixed 2.5-second wait rather than on a condition, so a
            // slower switch counts as Incorrect.
            yield return new WaitForSeconds(2.5f);

            // In online mode the screenshot is taken before the scene check.
            if (mode == AppConstants.EnumProfileMode.ONLINE)
            {
                yield return AUTInterface.SolicitateScreenshot();
            }

            success = SceneManager.GetActiveScene().name == "M_06_AppMenu" ? AUTResult.Correct : AUTResult.Incorrect;

            AUTResult result = success == AUTResult.Correct ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// When profileCode is not null, it is matched against each profile's nickname and takes
        /// precedence; otherwise profileName is matched against the name, so profileName must not
        /// be null when profileCode is. Both comparisons ignore case.
        /// </summary>
        public static IEnumerator SelectProfileByCodeOrName(Action<AUTResult> onReturn, string profileCode, string profileName)
        {
            if (SceneManager.GetActiveScene().name != "M_03a_ProfilePlaystore")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            AUTResult success = AUTResult.Correct;

            // Get profile code
            Transform list = GameObject.Find("ProfileList/StdVertScrollList/List").transform;
            foreach (var profilePrefab in list)
            {
                bool found = false;
                if (profileCode != null) found = ((Transform)profilePrefab).GetComponent<ProfileItem>().Profile.nickname.ToUpper() == profileCode.ToUpper();
                else found = ((Transform)profilePrefab).GetComponent<ProfileItem>().Profile.name.ToUpper() == profileName.ToUpper();

                if (found)
                {
                    ((Transform)profilePrefab).GetComponent<Button>().onClick.Invoke();
                    break;
                }
            }

            // Passes WaitWhileOrTime the condition that the profiles scene is still active,
            // together with a value of 5 seconds, before the scene is checked.
            yield return OMUtilities.WaitWhileOrTime(() => { return SceneManager.GetActiveScene().name == "M_03a_ProfilePlaystore"; }, 5f);

            success = SceneManager.GetActiveScene().name == "M_06_AppMenu" ? AUTResult.Correct : AUTResult.Incorrect;
            // On success, a further six seconds pass before the result is reported, so the caller
            // resumes only after the menu has been open that long.
            if (success == AUTResult.Correct) yield return new WaitForSeconds(6f);

            AUTResult result = success == AUTResult.Correct ? AUTResult.Correct : AUTResult.Incorrect;
            onReturn(result);
        }

        /// <summary>
        /// Clicks a loaded profile item without checking its name or code.
        /// </summary>
        public static IEnumerator SelectLoadedProfileIxmelio(Action<AUTResult> onReturn)
        {
            if (SceneManager.GetActiveScene().name != "M_03a_ProfilePlaystore")
            {
                onReturn(AUTResult.Incomplete);
                yield break;
            }

            // Waits with no time limit for an object named ProfileListItem(Clone); if several
            // exist, the click goes to whichever one GameObject.Find returns.
            yield return new WaitUntil(() => { return GameObject.Find("ProfileListItem(Clone)") != null; });
            GameObject.Find("ProfileListItem(Clone)").GetComponent<Button>().onClick.Invoke();
            // After a fixed 2.5-second wait, the test passes only if the app menu scene is active.
            yield return new WaitForSeconds(2.5f);

            if (SceneManager.GetActiveScene().name == "M_06_AppMenu")
                onReturn(AUTResult.Correct);
            else
                onReturn(AUTResult.Incorrect);
        }
        #endregion
    }
}
