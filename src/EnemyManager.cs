/*
 * Spawns scripted enemies, gremlins and chests, once their start conditions are met and a
 * per-enemy delay has passed. LoadData turns level data into EnemyInfo records by resolving object
 * and path-point ids, and subscribes to object destruction so destroyed objects drop out of each
 * enemy's removal list. Each frame, Update accumulates game time for every enemy whose listed
 * objects are all gone and which has no live instance, then instantiates its prefab and raises the
 * matching creation event. HandleEnemyDestroyed frees a gremlin's slot, updates the player's count
 * and schedules a task check, while ClearAll tears everything down and removes the subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TimeManagerEngine;
using UnityEngine;

namespace TimeManagerEngine
{
	public class EnemyManager : wqLocalSingletonBehaviour<EnemyManager>
	{
		public List<EnemyInfo> enemies = new List<EnemyInfo>();
		/// <summary>
		/// Maps each EnemyInfo instance to its live spawned object. EnemyInfo shows no equality
		/// override, so keys match by instance. An entry here blocks respawning.
		/// </summary>
		public Dictionary<EnemyInfo, BaseMoveableObject> enemyInstances = new Dictionary<EnemyInfo, BaseMoveableObject>();
		/// <summary>
		/// Game time accumulated by each waiting enemy since it became eligible. Entries are
		/// dropped only when a gremlin is destroyed or ClearAll runs.
		/// </summary>
		private Dictionary<EnemyInfo, float> delays = new Dictionary<EnemyInfo, float>();

		public event Action<Gremlin> gremlinWasCreated_event;
		public event Action gremlinWasDestroied_event;
		public event Action gremlinAchievement;
		public event Action<Chest> chestCreated_event;
		public event Action chestDestoyed;

		public override void DoAwake()
		{
			base.DoAwake();
		}

		public override void OnDestroy()
		{
			// Clears every subscriber list so this component no longer holds references to the
			// subscribers' handlers.
			gremlinWasCreated_event = null;
			gremlinWasDestroied_event = null;
			chestCreated_event = null;
			chestDestoyed = null;
			gremlinAchievement = null;
			base.OnDestroy();
		}

		/// <summary>
		/// Destroys every spawned instance before clearing the maps, then removes the handler that
		/// LoadData adds.
		/// </summary>
		public void ClearAll()
		{
			enemies.Clear();
			foreach (var enemyObject in enemyInstances.Values)
			{
				GameObject.Destroy(enemyObject.gameObject);
			}
			enemyInstances.Clear();
			delays.Clear();

			GameLogicManager.Instance.event_beforeObjectDestroyed -= HandleObjectDestroyed;
		}

		/// <summary>
		/// Appends to enemies. Each record's id and delay come from the data, replacing the
		/// hash-based id set by the EnemyInfo constructor.
		/// </summary>
		public void LoadData(List<LDEnemyInfo> ldEnemies)
		{
			foreach (LDEnemyInfo ldEnemy in ldEnemies)
			{
				EnemyInfo info = new EnemyInfo();
				info.id = ldEnemy.id;
				info.objectType = (ObjectType)ldEnemy.objectType;
				info.delay = ldEnemy.delay;
				foreach (var objectToRemove in ldEnemy.conditions.objectsToRemove)
				{
					EnemyObjectToRemove o = new EnemyObjectToRemove();
					// If this lookup yields null, Update treats the entry as already satisfied,
					// because it only waits on non-null objects.
					o.obj = ObjectsManager.Instance.GetObjectById(objectToRemove.obj_id);
					info.conditions.objectsToRemove.Add(o);
				}
				foreach (var point in ldEnemy.path.points)
				{
					EnemyPathPoint pathPoint = new EnemyPathPoint();
					pathPoint.delay = point.delay;
					pathPoint.point = PathGraph.Instance.GetPathPointById(point.globalPathPoint_id);
					pathPoint.isOneShot = point.isOneShot;
					info.path.points.Add(pathPoint);
				}
				enemies.Add(info);
			}

			GameLogicManager.Instance.event_beforeObjectDestroyed += HandleObjectDestroyed;
		}

		private void HandleObjectDestroyed(BaseObject obj)
		{
			foreach (var enenmieInfo in enemies)
			{
				// Removing the destroyed object here is what lets an enemy's start condition
				// become true in Update.
				enenmieInfo.conditions.objectsToRemove.RemoveAll(b => b.obj == obj);
			}
		}

		/// <summary>
		/// Only gremlins that are currently tracked and driven away are counted. A repeat call for
		/// the same info does nothing, because the entry has already been removed.
		/// </summary>
		public void HandleEnemyDestroyed(BaseObject enemy, bool _giveAchievement = true)
		{
			if (enemy.IsGremlin)
			{
				// Non-gremlins and gremlins that are not tracked fall through with no effect.
				if (enemyInstances.ContainsKey((enemy as Gremlin).info))
				{
					enemyInstances.Remove((enemy as Gremlin).info);
					// The info stays in enemies, so while its conditions are still met, Update
					// restarts the delay from 0 and spawns a new gremlin once it elapses.
					delays.Remove((enemy as Gremlin).info);

					if (gremlinWasDestroied_event != null)
						gremlinWasDestroied_event();


					// Adds 1 only when _giveAchievement is true, but the profile is saved either
					// way.
					Player.I.GremlinFullCount += _giveAchievement ? 1 : 0;

					Debug.Log("Player.I.GremlinFullCount" + Player.I.GremlinFullCount);
					PlayerProfile.I.Save();

					if (_giveAchievement && gremlinAchievement != null)
						gremlinAchievement();

					// The task check runs 0.1 seconds later rather than immediately.
					Schedule.Action(() => TaskManager.I.CheckIfTasksCompleted(), 0.1f, false);
				}
            }
        }

        private void Update()
		{
			// An enemy is eligible when none of its listed objects is still non-null, so an empty
			// list is eligible from the start. Objects destroyed through Unity also compare equal
			// to null here.
			List<EnemyInfo> enemiesToCreate = enemies.Where(a => !a.conditions.objectsToRemove.Any(b => b.obj != null)).ToList();
			enemiesToCreate.RemoveAll(a => enemyInstances.ContainsKey(a));

			foreach (var enemy in enemiesToCreate)
			{
				if (!delays.ContainsKey(enemy))
				{
					delays.Add(enemy, 0);
				}

				// Example: a delay of 5 with a game delta of 0.02 per frame spawns on about the
				// 250th eligible frame.
				delays[enemy] += AppTimer.I.gameDTime;
				if (delays[enemy] >= enemy.delay)
				{
					GameObject p = ObjectsManager.I.GetPrefab(enemy.objectType);
					GameObject enemyObject = GameObject.Instantiate(p);
					// Gremlins and chests receive their info and an Init call, and are recorded in
					// enemyInstances, which excludes them from later spawn passes.
					if (enemy.objectType == ObjectType.kObject_Enemy_Gremlin)
					{
						Gremlin g = enemyObject.GetComponent<Gremlin>();
						g.info = enemy;
						g.Init(enemy.objectType);
						enemyInstances.Add(enemy, g);
						if (gremlinWasCreated_event != null)
							gremlinWasCreated_event(g);
					}
					else if (enemy.objectType == ObjectType.kObject_Enemy_Chest)
					{
						Chest c = enemyObject.GetComponent<Chest>();
						c.info = enemy;
						c.Init(enemy.objectType);
						enemyInstances.Add(enemy, c);
						if (chestCreated_event != null)
							chestCreated_event(c);
					}
				}
			}
		}

		[Serializable]
		public class EnemyPathPoint
		{
			public PathPoint point;
			public int delay;
			public bool isOneShot;
		}

		[Serializable]
		public class EnemyPath
		{
			public List<EnemyPathPoint> points = new List<EnemyPathPoint>();
		}

		[Serializable]
		public class EnemyObjectToRemove
		{
			public BaseObject obj;
		}

		[Serializable]
		public class EnemyStartConditions
		{
			public List<EnemyObjectToRemove> objectsToRemove = new List<EnemyObjectToRemove>();
		}

		[Serializable]
		public class EnemyInfo
		{
			public int id;
			public ObjectType objectType;
			public EnemyPath path;
			public EnemyStartConditions conditions;
			public int delay;

			public EnemyInfo()
			{
				// Default id taken from the object's hash; LoadData overwrites it.
				this.id = Mathf.Abs(GetHashCode());
				// Path and conditions are created here so LoadData can add to their lists
				// directly.
				this.path = new EnemyPath();
				this.conditions = new EnemyStartConditions();
			}
		}
	}
}
