/*
 * Caches its Transform and holds an optional launch velocity for monsters spawned here.
 */
using System;
using UnityEngine;

/// <summary>
/// 怪物生成点：无尽模式在此处生成怪物，ForceV3 不为零时给新怪物一个初速度（例如从门里跳出）。
/// </summary>
public class SpawnPoint : MonoBehaviour
{
    [NonSerialized]
    public Transform ThisTF;
    public Vector3 ForceV3;

    void Awake()
    {
        ThisTF = transform;
    }
}
