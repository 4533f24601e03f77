/*
 * Relays ExecAnim calls to the avatar, applying its pending damage.
 */
using UnityEngine;

public class AvatarAnimListener : MonoBehaviour {
    [SerializeField]
    private AvatarTargetableDisplayAndDamage avatar;

    void ExecAnim(){
		avatar.ApplyDirectDamage();
	}
}
