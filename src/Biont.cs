/*
 * Base for game characters: shared state flags, an overridable hit entry point, and a shadow kept
 * on the ground under bodyCenterV3.
 */
using UnityEngine;

public class Biont : MonoBehaviour
{
	[System.NonSerialized]
	public Transform myTF;

	public AnimatorStateInfo curAnimatorStateInfo;

	[System.NonSerialized]
	public Vector3 bodyCenterV3;

	public Transform shadowTF;

	[System.NonSerialized]
	public bool isDead;

	[System.NonSerialized]
	public DeBuff curDebuffType;

	[System.NonSerialized]
	public bool isCollideGround;

	[System.NonSerialized]
	public bool isCollideWall;

	public virtual void SetReceiveAttack(int attack, Vector3 force)
	{
		// The short overload forwards the hit as non-critical, with a normal hurt effect and no
		// debuff.
		SetReceiveAttack(attack, force, false);
	}

	public virtual void SetReceiveAttack(int attack, Vector3 force, bool isCrit, hurtEffectType hurtType = hurtEffectType.Normal, DeBuff deBuff = DeBuff.Null)
	{
	}

	public void SetShadow()
	{
		if (shadowTF != null)
		{
			RaycastHit hitInfo;
			// Casts straight down up to 300 units against the scene layers. The 0.03 lift keeps
			// the shadow just above the hit surface, and a miss drops it to the ray's full length.
			if (Physics.Raycast(bodyCenterV3, -Vector3.up, out hitInfo, 300f, Data.self.sceneLayerMask))
			{
				shadowTF.position = hitInfo.point + Vector3.up * 0.03f;
			}
			else
			{
				shadowTF.position = bodyCenterV3 - Vector3.up * 300f;
			}
		}
	}
}
