/*
 * A pooled coin pickup: touching the player layer adds num coins through Player.SetAddCoin and
 * deactivates the coin. A magnet calls SetCoinMove, which marks the coin as staying. After
 * stayTime, Update moves it toward the player's body center each frame.
 */
using System;
using UnityEngine;

/// <summary>
/// 金币/银币：主角碰到时加 num 个金币（Player.SetAddCoin）后隐藏（回到对象池）。
/// 磁铁吸取时 SetCoinMove 先停留 stayTime 秒，再飞向主角。
/// </summary>
public class Coin : MonoBehaviour
{
    public enum CoinEnum
    {
        GoldCoin,
        SilverCoin
    }

    public CoinEnum _coinEnum;
    public int num = 1;             //拾取时增加的金币数
    public float moveSpeed = 20f;   //飞向主角的速度
    public float stayTime = 0.1f;   //被吸取后飞出前的停留时间

    [NonSerialized]
    public bool IsCanCoinMove;      //正在飞向主角
    [NonSerialized]
    public bool stayForMove;        //已被吸取，停留后飞向主角

    private Transform thisTF;

    void Awake()
    {
        thisTF = transform;
    }

    void OnEnable()
    {
        // Pooled coins are reused, so both flags are cleared on each enable.
        IsCanCoinMove = false;
        stayForMove = false;
    }

    void Update()
    {
        if (IsCanCoinMove)
        {
            // MoveTowards never overshoots the target, and its step is capped at moveSpeed per
            // second.
            thisTF.position = Vector3.MoveTowards(thisTF.position, Player.self.bodyCenterV3, moveSpeed * Tool.deltaTime);
        }
    }

    /// <summary>
    /// 被磁铁吸取：停留 stayTime 秒后飞向主角。
    /// </summary>
    public void SetCoinMove()
    {
        // Ignores repeat calls while the coin is staying or flying, so only one timer runs.
        if (IsCanCoinMove || stayForMove)
        {
            return;
        }
        stayForMove = true;
        // When the stayTime callback runs, the coin switches from staying to flying.
        Tool.SetCoroutine(this, () =>
        {
            stayForMove = false;
            IsCanCoinMove = true;
        }, stayTime);
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == Data.self.playerLayer)
        {
            Player.self.SetAddCoin(num);
            gameObject.SetActive(false);
        }
    }
}
