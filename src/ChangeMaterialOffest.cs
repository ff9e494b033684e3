/*
 * Scrolls the renderer's main texture offset each frame by speed times Tool.deltaTime.
 */
using UnityEngine;

/// <summary>
/// 流光：启用时按 speed 滚动所在渲染器材质的贴图偏移（Player 按武器阶段开关它）。
/// </summary>
public class ChangeMaterialOffest : MonoBehaviour
{
    public Vector2 speed;
    private Renderer thisRenderer;

    void Awake()
    {
        thisRenderer = GetComponent<Renderer>();
    }

    void Update()
    {
        // Reading .material gives this renderer its own material instance, so other renderers
        // sharing the material do not scroll.
        thisRenderer.material.mainTextureOffset += speed * Tool.deltaTime;
    }
}
