using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Proceso de ejecución de prueba unitaria automátic
/// </summary>
public class AUTProcess
{
    /// <summary>
    /// Indica si se encuentra de proceso de AUT en ejecucion
    /// </summary>
    public bool IsRunning { get; private set; }

    /// <summary>
    /// Indica si la prueba unitaria se ejecuta en secuencia
    /// </summary>
    public bool RunInSequence { set; get; }

    /// <summary>
    /// Indica si se debe detener la prueba en el primer error
    /// </summary>
    public bool StopOnFirstFail { set; get; }

    /// <summary>
    /// Indica si la prueba se debe ejecutar al iniciar
    /// </summary>
    public bool RunAllOnStart { set; get; }
    #region eventos
    /// <summary>
    /// Notifica que el proceso de AUT ha inciado
    /// </summary>
    public event Action<int> AUTStart;
    /// <summary>
    /// Raises the start event with the number of active tests; with no subscribers nothing happens.
    /// </summary>
    public void OnAUTStart(int testLength)
    {
        if (AUTStart != null)
        {
            AUTStart(testLength);
        }
    }

    /// <summary>
    /// Informa del progreso en la ejecucion de pruebas de un grupo
    /// </summary>
    public event Action<AUTest, int> AUTProgress;
    /// <summary>
    /// The index is the test's position within its own group, not across all groups, so it repeats
    /// from 0 for each group.
    /// </summary>
    public void OnAUTProgress(AUTest test, int index)
    {
        if (AUTProgress != null)
        {
            AUTProgress(test, index);
        }
    }

    /// <summary>
    /// Notifica que se ha terminado el bucle de prueba
    /// </summary>
    public event Action AUTEnd;
    public void OnAUTEnd()
    {
        if (AUTEnd != null)
        {
            AUTEnd();
        }
    }
    #endregion
    /// <summary>
    /// Corrutina de bucle de pruebas automaticas
    /// </summary>
    /// <param name="testGroups">Lista de grupos de pruebas</param>
    /// <param name="behavior">Referencia al MonoBehaviour que ejecuta las pruebas</param>
    /// <returns></returns>
    public IEnumerator RunAutoUnitTest(List<Tuple<Type, AUTest[]>> testGroups, MonoBehaviour behavior)
    {
        // IsRunning stays true until the whole coroutine ends; if the coroutine is stopped midway
        // it is never reset and later runs are refused.
        this.IsRunning = true;
        // Counts non-null active tests, including ones that already hold a result and will be
        // skipped as not runnable.
        OnAUTStart(testGroups.Sum(testGroup => testGroup == null ? 0 : testGroup.V2.Count(aut => aut != null && aut.Active))); //Indica que ha iniciado y cuántos test se están evaluando.
        bool stopRun = false;
        foreach (Tuple<Type, AUTest[]> testgroup in testGroups)
        {
            // A null group is logged and skipped rather than ending the run.
            if(testgroup != null)
            {
                for (int i = 0; i < testgroup.V2.Length; i++) //Recore cada grupo testigroup. Cada grupo testigroup.V2 es una matriz de AUTest
                {
                    AUTest test = testgroup.V2[i]; //Indexa cada Test
                    if (test == null)
                    {
                        continue;
                    }
                    // Tests that are inactive, already running or already holding a result are
                    // skipped without a progress event.
                    if (test.IsRunnable)
                    {//Determina si el test está activo, no está en curso y si no se ha dado un resultado.
                        if (test.IsCoroutineTest)
                        { //El test será considerado una corrutina siempre y cuando la propiedad CoroutineTest defina un valor
                            if (RunInSequence)
                            { //Si la evaluación de cada cerrutina debe correr en serie...
                                // Sequential coroutine tests are nested in this coroutine, so the
                                // next test starts only after this one's enumerator ends.
                                yield return test.RunSync();
                            }
                            else {
                                // In parallel mode the coroutine is started on the behaviour and
                                // not awaited, so its Result is usually still None when progress
                                // is reported just below.
                                test.Run(behavior);
                            }
                        }
                        else {
                            // A plain test runs to completion inside Run, so in parallel mode its
                            // result is already set when progress is reported.
                            test.Run();
                            if (RunInSequence) 
                            {
                                // A plain test with no result set stays unfinished while active,
                                // and this wait never ends.
                                yield return new WaitUntil(() => test.IsFinish);
                            }
                        }

                        // Stopping on failure applies only in sequence mode, because in parallel
                        // mode results are not known yet; any result other than Correct counts as
                        // a failure.
                        if (RunInSequence && StopOnFirstFail && test.Result != AUTResult.Correct) //Si se evalúan en secuencia y si se debe detener el test en el primer fallo...
                        {
                            stopRun = true;
                        }
                        // Progress is reported before the break, so the failing test is still
                        // logged.
                        OnAUTProgress(test, i); //Reporta el progreso del test cuyo indice es i, incluyendo el resultado de la evaluación.
                    }
                    if(stopRun) { break; } //Detiene el cilco FOR si se ha detenido el bucle.
                }

            }else
            {
                Debug.LogError("Se ha encontrado un grupo de AUT vacio.");
            }
            // Ends the outer loop too, so no later groups run after a stop.
            if (stopRun) { break; } //Detiene el cilco FOREACH si se ha detenido el bucle.
        }

        // The end event fires even when the run stopped early or every group was empty.
        OnAUTEnd(); //Indica el fin de la ejecución de pruebas.

        this.IsRunning = false;
    }

    /// <summary>
    /// Nombre de la clase
    /// </summary>
    public static readonly string CN = OMUtilities.DebugClassNameLabel<AUTProcess>(0, null);

    /// <summary>
    /// Recoge todas las subclases de IUTProvider y llama la funcion <see cref="IUTProvider.GetTests()"/> que devuelve todos los test automaticos que poseen cadauna de estas subclases.
    /// </summary>
    /// <returns>La lista contiene el <see cref="Type"/> de la subclase y sus <see cref="AUTest"/> correspondientes. </returns>
    public static List<Tuple<Type, AUTest[]>> CollectAllAUTestFromIUTProvider()
    {
        //Toma todos los ensamblados, filtra y se queda solo con lo que sea una subclase de IUTProvider
        IEnumerable<Type> filteredTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(s => s.GetTypes())
            .Where(p => typeof(UTProviders.IUTProvider).IsAssignableFrom(p));

        //Crea una lista para guardar todos los tests
        List<Tuple<Type, AUTest[]>> res = new List<Tuple<Type, AUTest[]>>();
        //Por cada tipo coleccionado, añade su tupla de inf
        foreach (var tclass in filteredTypes)
        {
            // The interface itself matches IsAssignableFrom and is excluded here; abstract
            // implementers are not, and CreateInstance would throw on them.
            if (tclass != typeof(UTProviders.IUTProvider))
            {
                // Each provider needs a public parameterless constructor; the result array may
                // contain null entries, which the runner skips.
                res.Add(new Tuple<Type, AUTest[]>(tclass, (Activator.CreateInstance(tclass) as UTProviders.IUTProvider).GetTests()));
            }
        }

        return res;
    }
}
