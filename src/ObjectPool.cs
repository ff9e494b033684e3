/*
 * Pools clones per prefab. SetSpawn reuses an inactive clone or instantiates one and registers it
 * in Pool.spawned. Pool.SetRecycleOrDestroy uses that registry to decide whether to hide an object
 * for reuse or destroy it. SetHideAll hides every live clone at once.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 对象池（Data.objectPool 用于关卡里的特效、金币、怪物，Data.uiPool 用于界面上的飘字）：
/// 按预制体记下生成过的克隆体，隐藏了的克隆体下次生成同一预制体时重复使用
/// </summary>
public class ObjectPool : MonoBehaviour
{
    /// <summary>
    /// Keyed by prefab asset. Entries are never removed, and destroyed clones are pruned lazily.
    /// </summary>
    private Dictionary<GameObject, List<GameObject>> clones = new Dictionary<GameObject, List<GameObject>>();

    /// <summary>
    /// 生成 prefab 的一个克隆体：有隐藏的就重用，没有就新建；放到 position、rotation 后显示出来。
    /// 给了 parent 就挂在 parent 下；没给时挂在池下，跨关卡保留重用；
    /// isSceneObj 为 true 的关卡物体（怪物、金币、机关特效）不挂池下，留在当前场景里，随场景卸载销毁。
    /// </summary>
    public GameObject SetSpawn(GameObject prefab, Vector3 position, Quaternion rotation, Transform parent = null, bool isSceneObj = false)
    {
        List<GameObject> list;
        if (!clones.TryGetValue(prefab, out list))
        {
            list = new List<GameObject>();
            clones.Add(prefab, list);
        }
        // 随场景或父物体一起销毁了的克隆体不再记
        list.RemoveAll(clone => clone == null);

        // Any inactive clone counts as free, so a clone hidden by any code, not only by recycling,
        // may be handed out again.
        GameObject obj = list.Find(clone => !clone.activeSelf);
        if (obj == null)
        {
            obj = (GameObject)Instantiate(prefab, position, rotation);
            list.Add(obj);
            // Registering here is what lets SetRecycleOrDestroy hide this clone instead of
            // destroying it.
            Pool.spawned.Add(obj);
        }
        if (parent == null && !isSceneObj)
        {
            parent = transform;
        }
        // The parent change keeps world position, and position and rotation are then set
        // explicitly, so reused clones land exactly at the requested pose.
        obj.transform.SetParent(parent, true);
        obj.transform.position = position;
        obj.transform.rotation = rotation;
        obj.SetActive(true);
        return obj;
    }

    /// <summary>
    /// 隐藏这个池生成过的所有克隆体（离开关卡时调用）
    /// </summary>
    public void SetHideAll()
    {
        foreach (List<GameObject> list in clones.Values)
        {
            list.RemoveAll(clone => clone == null);
            foreach (GameObject clone in list)
            {
                clone.SetActive(false);
            }
        }
    }
}

/// <summary>
/// 回收：对象池生成的物体隐藏起来等待重用，不是对象池生成的直接销毁
/// </summary>
public static class Pool
{
    /// <summary>所有对象池生成过的克隆体</summary>
    internal static HashSet<GameObject> spawned = new HashSet<GameObject>();

    public static void SetRecycleOrDestroy(GameObject obj)
    {
        // Objects not in the pool registry, such as objects placed in the scene, are destroyed.
        if (spawned.Contains(obj))
        {
            obj.SetActive(false);
        }
        else
        {
            Object.Destroy(obj);
        }
    }
}
