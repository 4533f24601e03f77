using UnityEngine;

/// <summary>
/// Holds per-aspect-ratio unlock clip sets; the last instance to wake becomes StaticInstance.
/// </summary>
public class UnlockAnimationsLib : MonoBehaviour {
	public static UnlockAnimationsLib StaticInstance;

	//Animaciones de desbloqueo de colecciones intermedias, NO La primera (Seccion_01), ni la última (juzgador)
	//USO = Unlock Starts On
	//UFP = Unlock From Previous
	//Referencias de los recursos de animaciones que se activarán al desbloquear las nuevas cartas
	[Header("Animations for 16:10")]
	public AnimationClip[] USO_Animations_For_16_10;
	public AnimationClip[] UFP_Animations_For_16_10;

	[Header("Animations for 16:9")]
	public AnimationClip[] USO_Animations_For_16_9;
	public AnimationClip[] UFP_Animations_For_16_9;

	[Header("Animations for 4:3")]
	public AnimationClip[] USO_Animations_For_4_3;
	public AnimationClip[] UFP_Animations_For_4_3;

	[Header("Animations for 5:3")]
	public AnimationClip[] USO_Animations_For_5_3;
	public AnimationClip[] UFP_Animations_For_5_3;

	[Header("Animations for 128:75")]
	public AnimationClip[] USO_Animations_For_128_75;
	public AnimationClip[] UFP_Animations_For_128_75;

	void Awake(){
		StaticInstance = this;
	}

	/// <summary>
	/// Any ratio without its own case, 16:10 included, gets the 16:10 set.
	/// </summary>
	public AnimationClip[] GetUFPAnimations(){
		switch(ProjectValues.AspectRatio){
		case EnumAspectRatios._16_9:
			return UFP_Animations_For_16_9;
		case EnumAspectRatios._4_3:
			return UFP_Animations_For_4_3;
		case EnumAspectRatios._5_3:
			return UFP_Animations_For_5_3;
		case EnumAspectRatios._128_75:
			return UFP_Animations_For_128_75;
		default:
			return UFP_Animations_For_16_10;
		}
	}

	public AnimationClip[] GetUSOAnimations(){
		switch(ProjectValues.AspectRatio){
		case EnumAspectRatios._16_9:
			return USO_Animations_For_16_9;
		case EnumAspectRatios._4_3:
			return USO_Animations_For_4_3;
		case EnumAspectRatios._5_3:
			return USO_Animations_For_5_3;
		case EnumAspectRatios._128_75:
			return USO_Animations_For_128_75;
		default:
			return USO_Animations_For_16_10;
		}
	}
}
