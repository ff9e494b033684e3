/*
 * Shows reward rows after a sweep. Each showSendAchieve turns on one row, using the achieveType
 * value as the index into items and nums, so both arrays must follow that enum's order.
 * hideAchieve closes the whole panel after showTime seconds of real time. Rows stay on until the
 * panel is enabled again, so several rewards can show at once.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 获得物品提示（扫荡奖励）：每种物品一行（按 achieveType 排列：金币、钻石、宠物口粮），
/// showSendAchieve 显示一行及数量，hideAchieve 在 showTime 秒后收起。
/// </summary>
public class AchievePanel : MonoBehaviour
{
    public GameObject[] items;
    public Text[] nums;
    public float showTime;

    void OnEnable()
    {
        for (int i = 0; i < items.Length; i++)
        {
            items[i].SetActive(false);
        }
    }

    public void showSendAchieve(achieveType type, int num)
    {
        // Cancels a pending hide, so a new reward is not closed by an earlier hideAchieve.
        StopAllCoroutines();
        // The panel is enabled before the row because enabling runs OnEnable, which hides every
        // row.
        gameObject.SetActive(true);
        items[(int)type].SetActive(true);
        nums[(int)type].text = "+" + num;
    }

    public void hideAchieve()
    {
        StartCoroutine(HideLater());
    }

    IEnumerator HideLater()
    {
        // Real-time wait, so the timer still runs while timeScale is zero.
        yield return new WaitForSecondsRealtime(showTime);
        gameObject.SetActive(false);
    }
}
