using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using UnityEngine;




/// <summary>
/// Datos relacionados con evaluar una prueba unitaria
/// </summary>
public class AUTest
{
    /// <summary>
    /// Contructor 
    /// </summary>
    /// <param name="name">Nombre del test</param>
    /// <param name="test">Test a aplicar</param>
    public AUTest(string name, Func<AUTResult> test)
    {
        // Tests start inactive and unresolved; they run only after something sets Active to true.
        this.Name = name;
        this.Test = test;
        this.CoroutineTest = null;
        this.Active = false;
        this.IsRuning = false;
        this.Result = AUTResult.None;
    }

    /// <summary>
    /// Contructor
    /// </summary>
    /// <param name="name">Nombre del test</param>
    /// <param name="coroutineTest">Test de corrutina a aplicar</param>
    public AUTest(string name, Func<Action<AUTResult>, IEnumerator> coroutineTest)
    {
        this.Name = name;
        this.Test = null;
        this.CoroutineTest = coroutineTest;
        this.Active = false;
        this.IsRuning = false;
        this.Result = AUTResult.None;
    }

    /// <summary>
    /// Contructor
    /// </summary>
    /// <param name="coroutineTest">Test de corrutina a aplicar</param>
    public AUTest(Func<Action<AUTResult>, IEnumerator> coroutineTest)
    {
        // Uses the delegate's method name; for a lambda this is the compiler-generated method
        // name.
        this.Name = coroutineTest.Method.Name;
        this.Test = null;
        this.CoroutineTest = coroutineTest;
        this.Active = false;
        this.IsRuning = false;
        this.Result = AUTResult.None;
    }


    /// <summary>
    /// Nombre de la prueba
    /// </summary>
    public string Name { get; private set; }

    /// <summary>
    /// Función con la prueba unitaria a realizar
    /// </summary>
    public Func<AUTResult> Test { get; private set; }

    /// <summary>
    /// Función con corrutina a evaluar como prueba
    /// </summary>
    public Func<Action<AUTResult>, IEnumerator> CoroutineTest { get; private set; }

    /// <summary>
    /// Indica si la prueba está en curso
    /// </summary>
    public bool IsRuning { get; private set; }

    /// <summary>
    /// Resultado final de la prueba
    /// </summary>
    public AUTResult Result { get; private set; }

    /// <summary>
    /// Indica si el test se realiza o no
    /// </summary>
    public bool Active { set; get; }

    /// <summary>
    /// Indica si la prueba cumple con las condiciones para ser ejecutada
    /// </summary>
    public bool IsRunnable
    {
        get
        {
            // A test runs at most once per pass: after it gets a result it stays unrunnable until
            // Clear resets it.
            return this.Active && !this.IsRuning && this.Result == AUTResult.None;
        }
    }

    /// <summary>
    /// Indica si el test ha concluido, independientemente de su resultado
    /// </summary>
    public bool IsFinish
    {
        get
        {
            // An inactive test counts as finished, so waiting on it never blocks.
            return !this.Active || this.Result != AUTResult.None;
        }
    }

    /// <summary>
    /// Indica si el test evalua corrutinas
    /// </summary>
    public bool IsCoroutineTest
    {
        get
        {
            return this.CoroutineTest != null;
        }
    }

    /// <summary>
    /// Ejecuta el test sin encolar la corrutina (bloqueante)
    /// </summary>
    public void Run()
    {
        // Calls Test directly, so using this on a coroutine-only test throws on a null delegate;
        // an exception also leaves IsRuning set to true.
        this.IsRuning = true;
        this.Result = this.Test();
        this.IsRuning = false;
    }

    /// <summary>
    /// Corre el test como corrutina encolada al proceso actual del repoductor de unity coroutine
    /// </summary>
    /// <param name="behavior">Comportamiento de unity que almacena la corrutina</param>
    public void Run(MonoBehaviour behavior)
    {
        this.IsRuning = true;
        // If the coroutine never invokes the callback, IsRuning stays true and Result stays None,
        // and the test is never rerun in the same pass.
        behavior.StartCoroutine(this.CoroutineTest((x) =>
        {
            this.Result = x;
            this.IsRuning = false;
        }));
    }

    /// <summary>
    /// Permite correr las pruebas de corrutina de forma sincona dentro de otra corrutina
    /// </summary>
    /// <returns>Corrutina enlazable por yield</returns>
    public IEnumerator RunSync()
    {
        this.IsRuning = true;
        // Yields the nested enumerator so the caller waits for the coroutine to finish, not only
        // for the callback to fire.
        yield return this.CoroutineTest((x) =>
        {
            this.Result = x;
            this.IsRuning = false;
        });
    }

    /// <summary>
    /// Borra el resultado almacenado
    /// </summary>
    public void Clear()
    {
        // IsRuning is not reset here, so a test left running keeps failing IsRunnable after a
        // clear.
        this.Result = AUTResult.None;
    }


    /// <summary>
    /// Crea una matriz de test desde las corrutinas recibidas
    /// </summary>
    /// <param name="coroutineTest">Lista d corrutinas</param>
    /// <returns>Matriz de AUTest</returns>
    public static AUTest[] CreateTestArray(params Func<Action<AUTResult>, IEnumerator>[] coroutineTest)
    {
        // Null delegates become null entries at the same positions, so indexes line up with the
        // arguments.
        return coroutineTest.Select(item => item != null ? new AUTest(item) : null).ToArray();
    }
}
