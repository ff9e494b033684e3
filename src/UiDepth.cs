/*
 * Assigns draw order to UI panels: panel i's Canvas gets sortingOrder 2i and every Renderer under
 * it gets 2i+1. That way a panel's renderers draw above their own canvas and below the next panel.
 * The depth per panel is stored so renderers added later can get the same value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiDepth : MonoBehaviour {

    public static UiDepth self;

    public RectTransform[] panelRTFs;

    public Dictionary<RectTransform, int> panelRenderOrderDic = new Dictionary<RectTransform, int>();

    void Awake()
    {
        self = this;
    }

    void Start()
    {
        for (int i = 0; i < panelRTFs.Length; i++)
        {
            Canvas canvas = panelRTFs[i].GetComponent<Canvas>();
            if (panelRTFs[i].GetComponent<GraphicRaycaster>() == null)
            {
                panelRTFs[i].gameObject.AddComponent<GraphicRaycaster>();
            }
            // For example, index 2 gives canvas 4 and renderers 5, and index 3's canvas gets 6.
            canvas.sortingOrder = i * 2;
            Renderer[] renders = panelRTFs[i].GetComponentsInChildren<Renderer>(true);
            int renderDepth = i * 2 + 1;
            for (int j = 0; j < renders.Length; j++)
            {
                renders[j].sortingOrder = renderDepth;
            }

            // Add throws if the same panel appears twice in panelRTFs.
            panelRenderOrderDic.Add(panelRTFs[i], renderDepth);
        }
    }

    public void SetChangeRendersDepth(RectTransform panelRTF, Renderer[] renders)
    {
        // Throws if panelRTF is not in panelRTFs or if Start has not run yet.
        int renderDepth = panelRenderOrderDic[panelRTF];
        for (int j = 0; j < renders.Length; j++)
        {
            renders[j].sortingOrder = renderDepth;
        }
    }
}
