/*
 * Turns a pointer press into a held state: pressing sets isPress and fires onDown once, and
 * releasing clears it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GamePanel
{
    /// <summary>
    /// 按住型按钮：按下时调用 onDown 并保持 isPress，抬起或隐藏时松开（移动、攻击键用）。
    /// </summary>
    public class HoldBtn : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        [NonSerialized]
        public bool isPress;
        [NonSerialized]
        public Action onDown;

        public void OnPointerDown(PointerEventData eventData)
        {
            isPress = true;
            onDown();
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            isPress = false;
        }

        /// <summary>
        /// If the object is hidden while a finger is still down, no pointer-up would clear isPress,
        /// so it is cleared here; otherwise a movement or attack key could stay held.
        /// </summary>
        void OnDisable()
        {
            isPress = false;
        }
    }
}
