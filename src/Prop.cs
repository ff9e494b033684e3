/*
 * A trigger pickup: on contact with the player layer it calls the matching Player method once,
 * then hides itself.
 */
using UnityEngine;

/// <summary>
/// 关卡里的道具：主角碰到时得到它的效果（磁铁、银币变金币、护盾、按最大生命的比例回血）后隐藏。
/// </summary>
public class Prop : MonoBehaviour
{
    public enum PropType
    {
        Magnet,
        ConvertCoin,
        Shield,
        RecoverHp
    }

    public PropType propType;
    public float recoverHpMultiple = 0.2f;  //回血：最大生命的比例

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer != Data.self.playerLayer)
        {
            return;
        }
        switch (propType)
        {
            case PropType.Magnet:
                Player.self.SetMagnetBuff();
                break;
            case PropType.ConvertCoin:
                Player.self.SetConvertCoinBuff();
                break;
            case PropType.Shield:
                Player.self.SetShieldBuff();
                break;
            case PropType.RecoverHp:
                Player.self.SetRecoverHp(recoverHpMultiple);
                break;
        }
        // Hiding the pickup ensures it cannot fire twice. Other colliders leave it untouched.
        gameObject.SetActive(false);
    }
}
