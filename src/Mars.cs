/*
 * Drives the player model's Animator between an idle and a start pose through the ToStart bool.
 * Each frame it sets IsStartOver once the Start state has played 80 percent.
 */
using System;
using UnityEngine;

/// <summary>
/// 玩家动作处理
/// </summary>
public class Mars : Biont
{
    /// <summary>
    /// The last Mars to run Awake becomes the static instance.
    /// </summary>
    public static Mars self = null;
    private Animator _animator;

    public StateEnum curStateType;  
    [NonSerialized]
    public bool IsStartOver;
    [NonSerialized]
    public bool IsShowSword;

    void Awake()
    {
        self = this;
        myTF = transform;
        _animator = GetComponentInChildren<Animator>();
    }
 
    void Update()
    {
        SetCheckAnimState();
    }

    /// <summary>检查动画的状态</summary>
    private void SetCheckAnimState()
    {
        // curAnimatorStateInfo and myTF are not declared here and come from Biont.
        curAnimatorStateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        switch (curStateType)
        {
            case StateEnum.Start:
                // The name check keeps a previous state's normalizedTime from setting the flag
                // before the transition into Start finishes.
                if (!IsStartOver && curAnimatorStateInfo.normalizedTime >= 0.8f && curAnimatorStateInfo.IsName(StateEnum.Start.ToString()))
                {
                    IsStartOver = true;
                }
                break;
        }
    }

    /// <summary>设置动画参数</summary>
    private void SetAnimParam(StateEnum stateEnum)
    {
        switch (stateEnum)
        {
            case StateEnum.Start:
			_animator.SetBool("ToStart",true);
                break;
            case StateEnum.Idle:
			_animator.SetBool("ToStart",false);
                break;
        }
        curStateType = stateEnum;
    }

    public void PlayStart()
    {
        // Clearing the flag first lets callers poll IsStartOver to wait for the new start
        // animation.
        IsStartOver = false;
        SetAnimParam(StateEnum.Start);
    }

    public void PlayIdle()
    {
        IsStartOver = false;
        SetAnimParam(StateEnum.Idle);
    }

 
    public enum StateEnum
    {
        Idle=22,
        Start=23,


    }


}
