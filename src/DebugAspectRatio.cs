using UnityEngine;

// Script para debug que utilizamos con el objeto Fitter. 
public class DebugAspectRatio : MonoBehaviour {

	public bool testing;

	public EnumAspectRatios eAspectRatio;	// Aspect ratio que se quiere previsualizar.

	// Use this for initialization
	void Awake () 
	{
		if(testing)
		{
			ComProjectValues.SetAspectRatio(eAspectRatio, gameObject);
		}
		else{
			this.enabled = false;
		}
	}
}
