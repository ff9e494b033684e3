/*
 * Advances the particle system by unscaled real time, but only while the game is paused; at normal
 * speed it plays as usual.
 */
using UnityEngine;

/// <summary>
/// 暂停时（Time.timeScale 为 0）让所在粒子按真实时间继续播放，用于暂停中弹出的界面特效。
/// </summary>
public class ParticleIgnoreTimeScale : MonoBehaviour
{
    private ParticleSystem thisParticle;

    void Awake()
    {
        thisParticle = GetComponent<ParticleSystem>();
    }

    void Update()
    {
        if (Time.timeScale == 0)
        {
            // Uses withChildren true and restart false, so child systems advance too and playback
            // continues instead of restarting.
            thisParticle.Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
