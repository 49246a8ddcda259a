/*
 * Keeps the in-game task list in step with TaskManager. Start subscribes UpdateTasks to the
 * task-changed event and caches each row's parent and its state flags. UpdateTasks writes each
 * open task's remaining amount and lays the rows out left to right with wrapping. When a task
 * reaches zero, UpdateTasks marks the row solved, plays a sound and starts IE_AnimTaskEnd. That
 * coroutine sweeps a particle effect across the text, then retires and blanks the row, and calls
 * UpdateTasks again once no row is still animating.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

namespace TimeManagerEngine
{
    public class TasksPanel : MonoBehaviour
    {
        public tk2dSpriteCollectionData taskIconsAtlas;
        public tk2dTextMesh[] tasks;
        public tk2dBaseSprite[] tasksIcons;
        public ParticleSystem[] tasksEndEffect;
        private GameObject[] tasksParent;
        private bool[] isTaskAnimate;
        private bool[] isTaskFinished;

        /// <summary>
        /// Layout in the parent's local space: the first row sits at (-720, 90), rows are separated
        /// by an 80-unit gap, a wrapped line moves 45 down, and wrapping happens past x = 800.
        /// </summary>
        private Vector3 startTaskPos = new Vector3(-720, 90, 0);
        private Vector3 currTaskPos = Vector3.zero;
        private float offCol = 80.0f;
        private float offRow = -45.0f;
        private float maxPosX = 800.0f;

        private int taskTotalAmount;
        private Bounds textBoundsPrev = new Bounds();
        private Bounds textBoundsCurr = new Bounds();

        private int i;

        /// <summary>
        /// UpdateTasks indexes the arrays built here, so this must run before the first
        /// task-changed event.
        /// </summary>
        private void Start()
        {
            TaskManager.Instance.event_taskChanged += UpdateTasks;

            tasksParent = new GameObject[tasks.Length];
            isTaskFinished = new bool[tasks.Length];
            isTaskAnimate = new bool[tasks.Length];

            for (i = 0; i < tasks.Length; ++i)
            {
                tasksParent[i] = tasks[i].transform.parent.gameObject;
                isTaskFinished[i] = false;
                isTaskAnimate[i] = false;
            }
        }

        private void UpdateTasks()
        {
            // The loop follows TaskManager's task count, so tasks, tasksIcons, tasksEndEffect and
            // the flag arrays need at least that many entries.
            for (i = 0; i < TaskManager.Instance.taskType.Length; ++i)
            {
                if (!isTaskFinished[i] && TaskManager.Instance.taskType[i] != 0)
                {
                    // The remaining amount is clamped at 0: with 5 required and 7 held it is 0,
                    // which takes the completion branch.
                    taskTotalAmount = Mathf.Max(0, TaskManager.Instance.taskAmount[i] - TaskManager.Instance.taskHaveAmount[i]);
                    if (taskTotalAmount > 0)
                    {
                        tasks[i].text = "^c620F" + LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i])) + "^c00DF (" + taskTotalAmount.ToString() + ")";
                    }
                    else if (!isTaskAnimate[i])
                    {

                        // Completion runs once per row: isTaskAnimate blocks repeats while the
                        // effect plays, and isTaskFinished excludes the row afterwards. Setting
                        // taskAmount to 0 writes back into TaskManager.
                        tasksIcons[i].SetSprite(taskIconsAtlas, "task_solved");
                        tasks[i].text = "^c440F" + LocalizationManager.GetLocalizedString(GameConsts.TaskToString(TaskManager.Instance.taskType[i])) + " (" + taskTotalAmount.ToString() + ")";
                        TaskManager.I.taskAmount[i] = 0;
                        isTaskAnimate[i] = true;
                        StartCoroutine(IE_AnimTaskEnd(i));
                        AudioManager.I.PlaySound(AudioClipId.sound_task_completed);
                    }
                    tasks[i].Commit();

                    // The row is placed after Commit, so the width estimate uses the new text.
                    UpdateTaskPosition(i);
                }
                else
                {
                    // Finished rows and rows with no task are hidden; the next row then adds their
                    // width but no gap.
                    tasksParent[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Each row is placed after the previous row's position plus its estimated text width, so
        /// rows must be updated in index order. Example: the previous row at x = -720 and 300 wide,
        /// and active, gives x = -340; if the current text is 1200 wide, -340 + 1200 &gt; 800, so
        /// the row wraps to x = -720, 45 lower.
        /// </summary>
        private void UpdateTaskPosition(int index)
        {
            if (index == 0)
            {
                tasksParent[index].transform.localPosition = startTaskPos;
                return;
            }

            textBoundsPrev = tasks[index - 1].GetEstimatedMeshBoundsForString(tasks[index - 1].text);
            textBoundsCurr = tasks[index].GetEstimatedMeshBoundsForString(tasks[index].text);
            currTaskPos = tasksParent[index - 1].transform.localPosition;
            currTaskPos.x += textBoundsPrev.size.x;
            if (tasksParent[index - 1].activeSelf)
            {
                currTaskPos.x += offCol;
            }

            if ((currTaskPos.x + textBoundsCurr.size.x) > maxPosX)
            {
                currTaskPos.x = startTaskPos.x;
                currTaskPos.y += offRow;
            }
            tasksParent[index].transform.localPosition = currTaskPos;
        }

        /// <summary>
        /// The effect moves 300 units per unit of GUI time from the text's left edge to its right
        /// edge and back. Stop is called on the way back, and the loop ends once the system stops
        /// playing.
        /// </summary>
        private IEnumerator IE_AnimTaskEnd(int index)
        {
            Bounds textBounds = tasks[index].GetEstimatedMeshBoundsForString(tasks[index].text);
            Vector3 startEffectPos = tasks[index].transform.localPosition;
            Vector3 endEffectPos = startEffectPos;
            endEffectPos.x += textBounds.size.x;

            Vector3 effectPos = startEffectPos;
            effectPos.z = tasksEndEffect[index].transform.localPosition.z;
            

            float moveEffectSpeed = 300.0f;
            float dir = 1.0f;

            tasksEndEffect[index].gameObject.SetActive(true);
            tasksEndEffect[index].Play();
            while (tasksEndEffect[index].isPlaying)
            {
                effectPos.x += dir * moveEffectSpeed * AppTimer.Instance.guiDTime;
                if (dir > 0.0f && (effectPos.x > endEffectPos.x))
                {
                    effectPos.x = endEffectPos.x;
                    dir *= -1.0f;
                }
                else if (dir < 0.0f && (effectPos.x < startEffectPos.x))
                {
                    effectPos.x = startEffectPos.x;
                    dir *= -1.0f;

                    tasksEndEffect[index].Stop();
                }
                tasksEndEffect[index].transform.localPosition = effectPos;
                yield return 0;
            }
            // The text is blanked so the row measures as empty in later layouts.
            isTaskFinished[index] = true;
            isTaskAnimate[index] = false;
            tasks[index].text = string.Empty;
            tasks[index].Commit();

            // Only the last animation to finish triggers the refresh, so rows that finish together
            // are laid out once.
            bool isNeedUpdate = true;
            foreach (var isTaskAnim in isTaskAnimate)
            {
                if (isTaskAnim)
                {
                    isNeedUpdate = false;
                    break;
                }
            }
            
            if (isNeedUpdate)
            {
                UpdateTasks();
            }
        }
    }
}
