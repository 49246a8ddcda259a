/*
 * Moves a game object along a path from the scene's path graph and animates it, as the shared base
 * for walking units, chests and gremlins. GetPathToPoint builds a path that starts at the object's
 * actual position. StartRunToObject then runs it through the RunToObject coroutine, one run at a
 * time. Along the way the coroutine handles portals, cableways and closed ferns, and it turns the
 * model to face each leg. PlayAnimation picks a clip name and its speed through virtual hooks that
 * subclasses override. SetPause and ContinueRunAnimation steer a run in progress through two
 * shared flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace TimeManagerEngine
{
    public class BaseMoveableObject : BaseObject
    {
        /// <summary>
        /// Added to every path point position, so moving objects run at depth z = 200 rather than
        /// at the graph's own z.
        /// </summary>
        public static readonly Vector3 WorkersLayer = new Vector3(0f, 0f, 200f);
        protected static readonly float RunSpeed = 500f;
        protected static readonly float DefaultAnimatorSpeed = 1.75f;

        [Header("BaseMoveableObject Fields")]
        public Transform modelTransfrom;
        public GameObject modelShadow;
        public Animator animator;

        protected IEnumerator curRunCoroutine;
        protected PathInfo curPath = new PathInfo();
        [HideInInspector]
        public BaseObject target;
        
        protected bool isRunPaused;
        protected bool isRunContinued;

        /// <summary>
        /// Per-frame run speed in world units per second: units scale 500 by the movement boost (a
        /// coefficient of 1.2 gives 600), chests and gremlins run at 250, and any other object runs
        /// at 500.
        /// </summary>
        protected float curRunSpeed
        {
            get
            {
                if (this is Unit)
                {
                    return RunSpeed * BoostsManager.I.MovementSpeedCoeff;
                }
                else if (this is Chest)
                {
                    return RunSpeed * 0.5f;
                }
                else if (this is Gremlin)
                {
                    return RunSpeed * 0.5f;
                }
                else
                {
                    return RunSpeed;
                }
            }
        }

        protected virtual PathInfo GetPathToObject(BaseObject obj)
        {
            return GetPathToPoint(obj.ObjectPathPoint);
        }

        /// <summary>
        /// Replaces the graph node the object is registered at with a point at its real transform
        /// position (ID -1, z taken from the next node), so the run starts where the object stands
        /// instead of snapping back to the node; this relies on the calculated path holding at
        /// least two points.
        /// </summary>
        protected virtual PathInfo GetPathToPoint(PathPoint point)
        {
            PathInfo path = PathGraph.I.CalculatePath(ObjectPathPoint, point, false);
            path.RemoveAt(0);
            PathPoint curPoint = new PathPoint();
            curPoint.PointID = -1;
            var objectPosition = transform.position;
            objectPosition.z = path[0].PointPosition.z;
            curPoint.PointPosition = objectPosition;
            path.Insert(0, curPoint);
            return path;
        }
        /// <summary>
        /// Stops any run already in progress before starting the new one, so only one RunToObject
        /// drives the transform; the stopped run's callback is not invoked.
        /// </summary>
        protected void StartRunToObject(Action callback, PathInfo path, BaseObject obj)
        {
            if (curRunCoroutine != null) { StopCoroutine(curRunCoroutine); }
            curRunCoroutine = RunToObject(callback, path, obj);
            StartCoroutine(curRunCoroutine);
        }

        /// <summary>
        /// Walks the path leg by leg at curRunSpeed scaled by game delta time, and handles portal,
        /// cableway and fern points as it reaches them. At the end it snaps to the last point,
        /// faces obj if one is given, and then invokes callback. It expects path[0] to be the start
        /// position, as GetPathToPoint produces.
        /// </summary>
        protected IEnumerator RunToObject(Action callback, PathInfo path, BaseObject obj)
        {
            Vector3 direction = Vector3.zero;
            Vector3 endPos = Vector3.zero;
            Vector3 nextPos = Vector3.zero;
            bool isNextPnt = true;

            // запоминаем последнюю точку назначения (просто для красоты)
            PlayAnimation(ActionType.Act_None);
            path = new PathInfo(path);
            // The final destination on the workers layer; the loop below runs until the transform
            // reaches it.
            endPos = path[path.Count - 1].PointPosition + WorkersLayer;
            float curDistance = Vector3.Distance(transform.position, path[1].PointPosition + WorkersLayer);
            float distanceFromFirstPoint = Vector3.Distance(path[0].PointPosition + WorkersLayer, path[1].PointPosition + WorkersLayer);

            // объект уже находится в точке path[0], пропускаем её
            if (path[0].PointID != -1) { ObjectPathPoint = path[0]; }
            // The start point has been used; from here path[0] is always the next point to reach.
            path.RemoveAt(0);

            isNextPnt = true;
            // Unity's Vector3 inequality tolerates tiny differences, but the run normally ends
            // through the break below once the path is empty.
            while (transform.position != endPos)
            {
                yield return new WaitForEndOfFrame();
                while (isRunPaused)
                {
                    yield return new WaitForEndOfFrame();
                }
                // The flag stays set until the run completes, so while it is set the run animation
                // is restarted each frame after a pause.
                if (isRunContinued)
                {
                    PlayAnimation(ActionType.Act_None);
                }

                // если объект достиг следующей точки назначения, определяем его новое направление и скорость движения
                if (isNextPnt)
                {
                    isNextPnt = false;
                    // если объект прошел через портал (следующий за текущим объект тоже портал), то он телепортируется к этому следующему порталу
                    if (path.Count > 0)
                    {
                        if (path.Count > 1)
                        {
                            // An activated portal point followed by a non-portal point marks the
                            // exit side: the portal moves the object, and the portal point is
                            // dropped so the next leg starts from there.
                            if (path[0].IsActivatedPortalPoint && !path[1].IsActivatedPortalPoint)
                            {
                                Portal portal = path[0].PointObjects.FirstOrDefault(x => x.IsPortal) as Portal;
                                if (portal != null)
                                {
                                    portal.HandleMoveableObjectEnteredOtherPortal(this);
                                    path.RemoveAt(0);
                                }
                            }

                            // Count is checked again because the portal branch may have just
                            // removed a point.
                            if (path.Count > 1 && path[0].IsRepairedCablewayPoint && !path[1].IsRepairedCablewayPoint)
                            {
                                Cableway cableway = path[0].PointObjects.FirstOrDefault(x => x.IsCableway) as Cableway;
                                if (cableway != null)
                                {
                                    cableway.HandleMoveableObjectEnteredOtherPortal(this);
                                    path.RemoveAt(0);
                                }
                            }
                        }

                        // cheking for fern
                        if (path[0].IsObstaclePoint)
                        {
                            // A closed fern blocks the way: a fireman opens it at once, while any
                            // other object idles with the run paused until CheckObstacleRemoved
                            // sees the fern open.
                            Obstacle fern = path[0].PointObjects.Find(obstacle => obstacle.ObjectType == ObjectType.Obst_Fern01) as Obstacle;
                            if (fern && !fern.IsOpened)
                            {
                                if (this is Fireman)
                                {
                                    fern.FernOpened();
                                }
                                else
                                {
                                    PlayAnimation(ActionType.Act_None, "idle");
                                    isRunPaused = true;
                                    yield return StartCoroutine(CheckObstacleRemoved(fern));
                                }
                               
                            }
                        }


                        // устанавливаем новое направление для текущей точки назначения движения
                        nextPos = path[0].PointPosition + WorkersLayer;
                        direction = nextPos - transform.position;
                        // мстанавливаем текущую точку пути объекта
                        if (path[0].PointID != -1) { ObjectPathPoint = path[0]; }

                        direction.Normalize();
                        path.RemoveAt(0);

                        // устанавливаем угол поворова модели объекта в зависимости от направления его движения
                        float angle = Mathf.Acos(Vector3.Dot(direction, Vector3.up)) * Mathf.Rad2Deg;
                        if (direction.x < 0f)
                        {
                            angle *= -1f;
                        }
                        modelTransfrom.localEulerAngles = new Vector3(0f, angle, 0f);
                    }
                    else
                    {
                        // With no points left, the object is placed exactly on the destination,
                        // because the stepping below overshoots each point by up to one frame's
                        // movement.
                        SetPosition(endPos);
                        if (obj != null)
                        {
                            LookAt(obj.transform.position);
                        }
                        break;
                    }
                }

                // обновляем позицию объекта с учетом дельта-времени и скорости движения
                SetPosition(transform.position + direction * curRunSpeed * AppTimer.I.gameDTime);

                // определяем, достиг ли объект достиг очередной точки назначения (если да - переходим к следующей точке)
                if ((direction.x > 0f && (transform.position.x > nextPos.x)) ||
                    (direction.x < 0f && (transform.position.x < nextPos.x)) ||
                    (direction.y > 0f && (transform.position.y > nextPos.y)) ||
                    (direction.y < 0f && (transform.position.y < nextPos.y)) ||
                    (Mathf.Approximately(direction.x, 0f) && Mathf.Approximately(direction.y, 0f)))
                {
                    // A point counts as reached once the position passes it on x or y in the
                    // travel direction; for example, moving right toward x = 100 from 98 with a
                    // step of 5 gives 103, and the overshoot is carried into the next leg's
                    // direction.
                    isNextPnt = true;
                }
            }

            // The callback runs before ObjectPathPoint is moved to obj's node and before the
            // continue flag is cleared.
            if (callback != null)
            { 
                callback();
            }
            if (obj != null && obj.ObjectPathPoint.PointID != -1) { ObjectPathPoint = obj.ObjectPathPoint; }
            isRunContinued = false;
        }

        /// <summary>
        /// Polls once per frame until the obstacle is opened, then lifts the pause that RunToObject
        /// set and restarts the run animation.
        /// </summary>
        private IEnumerator CheckObstacleRemoved(Obstacle targetObstacle)
        {
            while (!targetObstacle.IsOpened)
            {
                yield return null;
            }
            isRunPaused = false;
            PlayAnimation(ActionType.Act_None);
        }

        protected void LookAt(Vector3 pos)
        {
            Vector3 direction = pos;
            // The target is put on the workers layer before the direction is taken, so depth
            // differences do not tilt the computed angle.
            direction.z = WorkersLayer.z;
            direction -= transform.position;

            direction.Normalize();
            float angle = Mathf.Acos(Vector3.Dot(direction, Vector3.up)) * Mathf.Rad2Deg;
            if (direction.x < 0f)
            {
                angle *= -1f;
            }
            modelTransfrom.localEulerAngles = new Vector3(0f, angle, 0f);
        }

        protected virtual void SetPosition(Vector3 pos)
        {
            transform.position = pos;
        }

        protected virtual void PlayAnimation(ActionType action, string animName = null)
        {
            // Props are reset first because GetAnimationNameAndEnableObjects switches on the ones
            // the new clip needs.
            ResetAnimationRelatedObjects();

            // вычисляем название анимации или берем его из параметра (для точного определения надо смотреть animation state machine)
            animName = GetAnimationNameAndEnableObjects(action, animName);

            // вычисляем скорость анимации
            animator.speed = GetAnimationSpeed(animName);

            // проигрываем анимацию
            animator.Play(animName);

            CallSoundAccordingToAnimation(animName);
        }

        protected virtual void CallSoundAccordingToAnimation(string animName)
        {
        }

        public float GetAnimationSpeed(string animName)
        {
            // The hash matches an AnimatorStateInfo.fullPathHash only for states on the animator's
            // base layer.
            return GetAnimationSpeed(Animator.StringToHash($"Base Layer.{animName}"));
        }

        public float GetAnimationSpeed(AnimatorStateInfo anim)
        {
            return GetAnimationSpeed(anim.fullPathHash);
        }

        /// <summary>
        /// Units run at 1.75 times the movement boost and work at 1.75 times the work boost, and
        /// their idle stays at 1.75; every other object plays all clips at 1.75.
        /// </summary>
        public virtual float GetAnimationSpeed(int animNameHash)
        {
            if (this is Unit)
            {
                if (animNameHash == Animator.StringToHash("Base Layer.Run"))
                {
                    return DefaultAnimatorSpeed * BoostsManager.I.MovementSpeedCoeff;
                }
                else if (animNameHash != Animator.StringToHash("Base Layer.idle"))
                {
                    return DefaultAnimatorSpeed * BoostsManager.I.WorkSpeedCoeff;
                }
            }
            return DefaultAnimatorSpeed;
        }

        protected virtual void ResetAnimationRelatedObjects()
        {
        }

        /// <summary>
        /// With no explicit name, every action maps to the "Run" clip, so PlayAnimation(Act_None)
        /// means running.
        /// </summary>
        protected virtual string GetAnimationNameAndEnableObjects(ActionType action, string animName = null)
        {
            if (!string.IsNullOrEmpty(animName))
            {
                return animName;
            }
            else
            {
                return "Run";
            }
        }

        protected virtual void Start()
        {
            isRunPaused = false;
        }

        public void SetVisibleCharacterModel(bool val)
        {
            modelTransfrom.gameObject.SetActive(val);
            modelShadow.SetActive(val);
        }

        /// <summary>
        /// True holds RunToObject in its wait loop on the next frame; false lets it resume.
        /// </summary>
        public void SetPause(bool move)
        {
            isRunPaused = move;
        }

        /// <summary>
        /// Makes the next frames of the current run replay the run animation, which is useful after
        /// something else played a different clip.
        /// </summary>
        public void ContinueRunAnimation()
        {
            isRunContinued = true;
        }
    }
}
