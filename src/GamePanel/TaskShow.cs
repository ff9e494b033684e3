/*
 * Tracks how many stars the player earns in a level. SetInit arms the checks and sets every task's
 * starting state. CheckHp, SetCheckDoubleHit and SetBeAttack are then called as events happen, and
 * each one only changes a task's isDone flag and its doneTF marker. FinishCheckTask freezes the
 * results. FinishCheck counts the stars.
 */
using System;
using UnityEngine;

namespace GamePanel
{
    /// <summary>
    /// 本章的星级任务：通关得一星，tasks 中每个保持到最后的任务再得一星（最多三星，胜利界面显示）。
    /// 任务的完成标记 doneTF 随任务状态显示。主角死亡时任务停止检测。
    /// </summary>
    public class TaskShow : MonoBehaviour
    {
        public enum TaskType
        {
            KeepHp,     //生命不低于 num（占最大生命的比例）
            DoubleHit,  //连击达到 num
            NoBeAttack  //被攻击不超过 num 次
        }

        [Serializable]
        public class Task
        {
            public TaskType taskType;
            public float num;
            public Transform doneTF;
            [NonSerialized]
            public bool isDone;
        }

        public Task[] tasks;

        [NonSerialized]
        public int starNum;
        /// <summary>
        /// Every update method returns early while this is false, so results stay frozen between
        /// FinishCheckTask or FinishCheck and the next SetInit.
        /// </summary>
        private bool isChecking;
        /// <summary>
        /// Counts hits taken since SetInit. It is shared by all NoBeAttack tasks, which compare it
        /// against their own limits.
        /// </summary>
        private int beAttackNum;

        /// <summary>
        /// 开始检测：连击任务待完成，其余任务先算作完成，失败后取消。
        /// </summary>
        public void SetInit()
        {
            isChecking = true;
            starNum = 0;
            beAttackNum = 0;
            for (int i = 0; i < tasks.Length; i++)
            {
                // KeepHp and NoBeAttack tasks start as met and can only be lost. DoubleHit starts
                // unmet and can only be gained.
                SetTaskDone(tasks[i], tasks[i].taskType != TaskType.DoubleHit);
            }
        }

        private void SetTaskDone(Task task, bool isDone)
        {
            task.isDone = isDone;
            task.doneTF.gameObject.SetActive(isDone);
        }

        public void CheckHp()
        {
            if (!isChecking)
            {
                return;
            }
            for (int i = 0; i < tasks.Length; i++)
            {
                // The division is done in float. For example, with curHp 40, maxHp 100 and num
                // 0.5, 0.4 < 0.5 fails the task. Nothing in this class sets a task back to done
                // once it has failed.
                if (tasks[i].taskType == TaskType.KeepHp && (float)Player.self.curHp / Player.self.maxHp < tasks[i].num)
                {
                    SetTaskDone(tasks[i], false);
                }
            }
        }

        public void SetCheckDoubleHit()
        {
            if (!isChecking)
            {
                return;
            }
            for (int i = 0; i < tasks.Length; i++)
            {
                // A combo task is completed once the best combo reaches num, for example 10 when
                // num is 10, and it stays completed even if the combo later breaks.
                if (tasks[i].taskType == TaskType.DoubleHit && Data.self.curMaxComboNum >= tasks[i].num)
                {
                    SetTaskDone(tasks[i], true);
                }
            }
        }

        public void SetBeAttack()
        {
            if (!isChecking)
            {
                return;
            }
            // The count goes up before the comparison. With num 2, the third hit makes beAttackNum
            // 3 > 2 and fails the task, while two hits keep it.
            beAttackNum++;
            for (int i = 0; i < tasks.Length; i++)
            {
                if (tasks[i].taskType == TaskType.NoBeAttack && beAttackNum > tasks[i].num)
                {
                    SetTaskDone(tasks[i], false);
                }
            }
        }

        /// <summary>
        /// 主角死亡：任务停止检测，复活后保持死亡时的结果。
        /// </summary>
        public void FinishCheckTask()
        {
            isChecking = false;
        }

        /// <summary>
        /// 结算星级：胜利得一星，每个完成的任务再得一星。
        /// </summary>
        public void FinishCheck(bool isWin)
        {
            isChecking = false;
            // With a win and two tasks still done, starNum becomes 1 + 2 = 3. With a loss, only
            // finished tasks count.
            starNum = isWin ? 1 : 0;
            for (int i = 0; i < tasks.Length; i++)
            {
                if (tasks[i].isDone)
                {
                    starNum++;
                }
            }
        }
    }
}
