using UnityEngine;

/// <summary>
/// Stat bonus for one Type; value at a level is presumably numBase plus numAddWithLevel per level.
/// </summary>
[System.Serializable]
public class Buff {
	/// <summary>
	/// 最大生命值 攻击力 暴击率 防御力
	/// </summary>
	public enum Type
	{
		MaxHp, Attack, Critical, Defense
	}
	public Type type;
	/// <summary>
	/// 基础数值
	/// </summary>
	public float numBase;
	/// <summary>
	/// 每升一级增加数值
	/// </summary>
	public float numAddWithLevel;
}
