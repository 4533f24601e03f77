/*
 * An empty MonoBehaviour: it declares no fields, constants or methods.
 */
using UnityEngine;

public class NetworkConstants : MonoBehaviour {



}
