/*
 * Downloads a data update through Unity's WWW cache, keyed by version, and tracks the outcome in
 * isDownload. It records the downloaded version in save data so the update is not requested again.
 * The object stays active only while a download runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
/// <summary>
/// 更新下载
/// </summary>
public class UpdateGame : MonoBehaviour
{
    [SerializeField]
    public WWW downloadWWW;
    [NonSerialized]
    public IsDownload isDownload;
    void OnEnable()
    {
        isDownload = IsDownload.unDownload;
    }

    void Update()
    {
        // Polls for a failure while the coroutine is still waiting; deactivating the object also
        // stops StartUpdate.
        if (downloadWWW != null && downloadWWW.error != null)
        {
            downloadWWW = null;
            gameObject.SetActive(false);
            isDownload = IsDownload.fail;
        }
    }

    public bool GetIsNeedDataUpdate(int chapterI)
    {
        // True only when build.isWWW is set, chapterI is at least minNeedUpdateChapterI, and the
        // saved version is older than the target.
        return Data.self.build.isWWW && chapterI >= Data.self.minNeedUpdateChapterI && Data.self.saveUpdateVersion < Data.self.willUpdateVersion;
    }

    public void SetDataUpdate()
    {
        if (downloadWWW == null)
        {
            // Activated first because a coroutine cannot start on an inactive object.
            gameObject.SetActive(true);
            StartCoroutine(StartUpdate());
        }
        else
        {
            // A second request during a download only shows progress, e.g. a progress of 0.456
            // shows 45%.
            UiMgr.Self.tipPanel.SetTip("更新包正在下载中,已下载" + ((int)(downloadWWW.progress * 100)).ToString() + "%");
        }
    }

    IEnumerator StartUpdate()
    {                                                                                               
        downloadWWW = WWW.LoadFromCacheOrDownload(Data.self.UpdateAddress, Data.self.willUpdateVersion);
        yield return downloadWWW;
        if (downloadWWW.error == null)
        {
            // Saving the new version makes GetIsNeedDataUpdate return false afterwards.
            Data.self.saveUpdateVersion = Data.self.willUpdateVersion;
            isDownload = IsDownload.success;
            Data.self.SetSaveData();
        }
        else
        {
            isDownload = IsDownload.fail;
        }

        downloadWWW = null;
        gameObject.SetActive(false);
    }
}
