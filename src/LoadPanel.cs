/*
 * Shows the panel, waits for the asynchronous scene load to finish, then hides it.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 加载界面：切换场景时显示，场景载入完成后隐藏。由调用者的 StartCoroutine 运行。
/// </summary>
public class LoadPanel : MonoBehaviour
{
    public IEnumerator StartLoadScene(string sceneName)
    {
        gameObject.SetActive(true);
        yield return Application.LoadLevelAsync(sceneName);
        gameObject.SetActive(false);
    }
}
