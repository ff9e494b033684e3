using UnityEngine;

/// <summary>
/// 高速受伤 黄炸 重击 重击血溅爆炸 血
/// </summary>
[System.Serializable]
public class HurtEffect {
    /// <summary>
    /// Type of hit this entry serves; effects holds the objects used for it.
    /// </summary>
    public hurtEffectType hurtType;
    public GameObject[] effects;
}
