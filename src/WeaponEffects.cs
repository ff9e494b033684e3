/*
 * Switches two Inspector-assigned groups of effect objects on a weapon. The material group can be
 * toggled alone, and disabling the component turns both groups off.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponEffects : MonoBehaviour {

	public Transform[] MaterialEffects;//材质特效
	public Transform[] ParticleEffects;//粒子特效

	public void ShowMaterialEffects(bool IsShow)
	{
		for(int i = 0 ; i < MaterialEffects.Length ; i++){
			MaterialEffects [i].gameObject.SetActive (IsShow);
		}
	}
	public void ShowAllEffects(bool IsShow)
	{
		for(int i = 0 ; i < MaterialEffects.Length ; i++){
			MaterialEffects [i].gameObject.SetActive (IsShow);
		}
		for(int i = 0 ; i < ParticleEffects.Length ; i++){
			ParticleEffects [i].gameObject.SetActive (IsShow);
		}
	}

	void OnDisable()
	{
		ShowAllEffects (false);
	}
}
