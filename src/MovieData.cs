/*
 * Survives scene loads, keeps the screen awake, starts loading LoadUI asynchronously and plays an
 * intro video full-screen. A first-play flag in PlayerPrefs decides the mode: the first run hides
 * controls, later runs let a tap cancel.
 */
using System;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;


/// <summary>
/// 从该脚本开始加载
/// </summary>
public class MovieData : MonoBehaviour
{
    [NonSerialized] public ObscuredBool saveIsFirstPlay;//第一次

    #region 生命周期

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        // Loading comes before the coroutine because playMovie reads the flag.
        SetLoadData();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        StartCoroutine(playMovie());
    }

    IEnumerator playMovie()
    {
        Application.LoadLevelAsync("LoadUI");
        yield return new WaitForSeconds(1);//必须得有，取消之后Android没有视频播。
        if(saveIsFirstPlay)
        {
            // The flag is saved before the video starts, so the no-controls mode applies on the
            // first run only.
            saveIsFirstPlay = false;
            SetSaveData();
            Handheld.PlayFullScreenMovie("GuoBao.mp4", Color.black, FullScreenMovieControlMode.Hidden);
        }
        else
        Handheld.PlayFullScreenMovie("GuoBao.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
    }



    #endregion

   

    #region 读写数据

    public void SetSaveData()
    {
        PlayerPrefs.SetInt("saveIsFirstPlay", saveIsFirstPlay ? 1 : 0);
    }

    public void SetLoadData()
    {
        // A missing key defaults to 1, so a fresh install counts as first play.
        saveIsFirstPlay = PlayerPrefs.GetInt("saveIsFirstPlay", 1) == 1;

    }

    #endregion
}
