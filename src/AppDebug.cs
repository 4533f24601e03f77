using UnityEngine;

/* 
 * Script padre con las variables comunes entre todos los debugs.
 */
public class AppDebug : MonoBehaviour 
{
	/* Propiedades privadas visibles desde el inspector. */	
	/* **************************** */
	[SerializeField] private bool _allowDebugging;  // Booleano que regula si se muestran por consola los Debug.logs.
	/* **************************** */

	/* Métodos de la clase principal */
	/* **************************** */
	void Awake()
	{
		Destroy(this.gameObject);
	}
	/* **************************** */
}
