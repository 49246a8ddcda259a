/*
 * Creates, tracks and removes the objects on a game map. LoadData builds them from saved LDObject
 * records, and CreateBuilding builds them as replacements during play; both get their prefab from
 * GetPrefab and parent the new instance under this component. Every instance goes into
 * objectsList, and some also go into kind-specific registries: houses, water columns, halls, and
 * dictionaries keyed by additionalInfo_2 that pair beehives with bees, lamps with ifrits and barns
 * with geese. HandleWorkFinished runs after a unit completes an action and removes, replaces or
 * changes the state of the target, keeping the registries and player counters in step. The path
 * queries find houses whose units can reach a target, and the heal checks compare requested unit
 * counts with the free units reported by DiseaseUnitManager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/*
 * Объекты существуют в 2D пространстве (x и y).
 * ObjectsManager отвечает за инициализацию, создание и уничтожение объектов на игровых картах.
 * 
 * Отвечает за размещение стартовых объектов.
 * Создает объекты при строительстве.
 */

namespace TimeManagerEngine
{
	/// <summary>
	/// The prefab fields below are set on the component and read only through GetPrefab. A type
	/// that resolves to an unset field gives a null prefab, and Instantiate then throws in LoadData
	/// or CreateBuilding.
	/// </summary>
	public class ObjectsManager : wqLocalSingletonBehaviour<ObjectsManager>
	{
		/// <summary>
		/// GetPrefab returns this when none of its type checks matches.
		/// </summary>
		public GameObject prefab_baseObject;

	    public GameObject prefab_worker;
		public GameObject prefab_fireman;
		public GameObject prefab_wizard;
		public GameObject prefab_humorist;
		public GameObject prefab_healer;

		public List<GameObject> prefabs_houses;
		public List<GameObject> prefabs_wizardHouses;
		public List<GameObject> prefabs_firemanHouses;
		public List<GameObject> prefabs_humoristHouses;

		public GameObject prefab_hall;
		
		/// <summary>
		/// Like the house lists, these production prefab lists are indexed by offset from
		/// Obj_Mill01, Obj_Sawmill01, Obj_Quarry01 and Obj_Mine01. Each list must follow enum order
		/// and have an entry for every level.
		/// </summary>
		public List<GameObject> prefabs_mills;
		public List<GameObject> prefabs_sawmills;
		public List<GameObject> prefabs_quarries;
		public List<GameObject> prefabs_mines;
		
		/// <summary>
		/// Used for every obstacle or resource type that no more specific check in GetPrefab has
		/// claimed first.
		/// </summary>
		public GameObject prefab_obstacle;
		public GameObject prefab_buildingArea;
		public GameObject prefab_farm;

		public GameObject prefab_lantern;
		public GameObject prefab_jackLantern;
		public GameObject prefab_christmasTree;
		public GameObject prefab_christmasBall;
		
		public GameObject prefab_deadTree;
		public GameObject prefab_gardenTree;
		public GameObject prefab_stoneHeadge;
		public GameObject prefab_waterColumn;
		public GameObject prefab_magicTree;
		public GameObject prefab_bees;
		public GameObject prefab_beehives;
		public GameObject prefab_fishnet;
		public GameObject prefab_tower;
		public GameObject prefab_wharf;
		public GameObject prefab_waterlily;
		public GameObject prefab_portal;
		public GameObject prefab_altar;
		public GameObject prefab_castle;
		public GameObject prefab_kraken;
		public GameObject prefab_statue;
		public GameObject prefab_cableway;
		
		public GameObject prefab_fern;
		public GameObject prefab_gremlin;
		public GameObject prefab_chest;
		public GameObject prefab_sleepyhead;
		public GameObject prefab_sleepyhead2;
		public GameObject prefab_troll;
		public GameObject prefab_troll2;
		public GameObject prefab_ghost;
		public GameObject prefab_wolf;
		public GameObject prefab_idol;
		public GameObject prefab_bear;
		
		public GameObject prefab_rock_pass;
		public GameObject prefab_obelisk;
		public GameObject prefab_flyship;
		public GameObject prefab_gap;
		public GameObject prefab_wall;
		public GameObject prefab_def_tower;
		
		public GameObject prefab_rudnik;
		public GameObject prefab_heaven_forge;
		public GameObject prefab_crystals;
		public GameObject prefab_tables;
		public GameObject prefab_kuvshin;
		public GameObject prefab_fish;
		public GameObject prefab_fish2;

		public GameObject prefab_questTables;

		public GameObject prefab_workshop;
		public GameObject prefab_healerhouse;
		
		public GameObject prefab_magiclamp;
		public GameObject prefab_ifrit;

		public GameObject prefab_barn;
		public GameObject prefab_geese;



		public GameObject prefab_coll_anchor;
		public GameObject prefab_coll_crystal_ball;
		public GameObject prefab_coll_figurinegnome;
		public GameObject prefab_coll_fortification_book;
		public GameObject prefab_coll_harpy_helmet;
		public GameObject prefab_coll_kraken_tentacle;
		public GameObject prefab_coll_magic_coral;
		public GameObject prefab_coll_magic_wand;
		public GameObject prefab_coll_shark_jaws;
		public GameObject prefab_coll_standardvictory;
		public GameObject prefab_coll_troll_club;
		public GameObject prefab_coll_troll_crown;
		public GameObject prefab_coll_troll_shield;
		public GameObject prefab_coll_wizards_hat;

		public GameObject prefab_chest_product;
		public GameObject prefab_gapr;
		public GameObject prefab_crystalr;
		public GameObject prefab_stonewall;

		public GameObject prefab_bats;
		public GameObject prefab_tornado;

		public GameObject prefab_shark;

		public GameObject magicparticle;

		public wqCustomClip clip_fog_alpha;
		public wqCustomClip clip_fog_scale;

		/// <summary>
		/// Holds every object made by LoadData or CreateBuilding, plus the gameplay objects removed
		/// by HandleWorkFinished once their DeInit succeeds. GetObjectById searches this list, and
		/// ClearAll destroys everything in it.
		/// </summary>
		[HideInInspector] public List<BaseObject> objectsList = new List<BaseObject>();
		/// <summary>
		/// Holds all six house kinds (plain, fireman, wizard, humorist, workshop, healer).
		/// GetHousesWithPathesTo searches this list when no list is passed in.
		/// </summary>
		public List<House> housesList = new List<House>();

		public List<WaterColumn> waterColumnsList = new List<WaterColumn>();
		/// <summary>
		/// The key is the object's additionalInfo_2. A beehive and the bees that share a key are
		/// handled as a pair in HandleWorkFinished. If two loaded objects of one kind share a key,
		/// only the first is kept here, though both stay in objectsList.
		/// </summary>
		public Dictionary<int,Beehives> beehivesList = new Dictionary<int, Beehives>();
		public Dictionary<int,Bees> beesList = new Dictionary<int, Bees>();

		public Dictionary<int,MagicLamp> magiclampList = new Dictionary<int, MagicLamp>();
		/// <summary>
		/// Uses the same additionalInfo_2 pairing: building a magic lamp hides and deinitializes
		/// the ifrit under the same key.
		/// </summary>
		public Dictionary<int,Ifrit> ifritList = new Dictionary<int, Ifrit>();

		public Dictionary<int,Barn> barnList = new Dictionary<int, Barn>();
		/// <summary>
		/// Uses the same pairing: upgrading a barn to full hides and deinitializes the geese under
		/// the same key.
		/// </summary>
		public Dictionary<int,Geese> geeseList = new Dictionary<int, Geese>();

		public List<int> collectionItemList = new List<int>();

		public List<Fireman> firemans;

		public QuestObject[] questObject;
		public List<Obstacle> questresurce;
		public bool QuestObjectContains = false;

		public int idcollectionitem = 0;

		public List<BaseMapObject> hallsList;

		/// <summary>
		/// LoadData sets this to 0 on each loaded record, so it is 0 after any non-empty load.
		/// </summary>
		public int findCollectItems = 0;
		public bool showCollectItems = false;

		/// <summary>
		/// Deinitializes and destroys every tracked object, then empties all registries. The kind
		/// registries hold only objects that were also added to objectsList, so destroying
		/// objectsList removes their instances too. DestroyImmediate removes them in the same
		/// frame, so a LoadData right after this call does not overlap the old instances.
		/// </summary>
		public void ClearAll()
		{
			foreach(BaseObject b in objectsList)
			{
				b.DeInit(false);
				GameObject.DestroyImmediate(b.gameObject);
			}
			objectsList.Clear();
			housesList.Clear();
			waterColumnsList.Clear();
			beehivesList.Clear();
			beesList.Clear();
			magiclampList.Clear();
			ifritList.Clear();
			barnList.Clear();
			geeseList.Clear();
			hallsList.Clear();

			firemans.Clear();
		}

		/// <summary>
		/// Calls DeInit(false) on each house but neither destroys the houses nor removes them from
		/// housesList or objectsList.
		/// </summary>
		public void DeInitHouses()
		{
			foreach(House b in housesList)
			{
				b.DeInit(false);
			}
		}

		/// <summary>
		/// Appends one instance per record without clearing the current contents, so a second load
		/// without ClearAll duplicates objects.
		/// </summary>
		public void LoadData(List<LDObject> objects)
		{
			Vector3 p = Vector3.zero;
			foreach(LDObject o in objects)
			{
				p.x = o.pos_x;
				p.y = o.pos_y;
				// Depth comes from the y coordinate. For example, y=100 gives an offset of 0.0001
				// and y=200 gives 0.0002, so objects get a z order that follows y while x and y
				// stay exact.
				p.z = transform.position.z + p.y * 0.000001f;
				// The converted type is written back into the record, so the caller's list holds
				// the new value after loading.
				o.type = GameConsts.UpdateObjType(o.type);
				GameObject prefab = GetPrefab((ObjectType)o.type);
				GameObject builded = GameObject.Instantiate(prefab, p, Quaternion.identity);
				builded.transform.parent = this.transform;
				BaseObject b = builded.GetComponent<BaseObject>();
				// The saved id is reused as the identity, and GetObjectById returns the first
				// object with a given id.
				b.ObjectID = o.id;

				b.additionalInfo_1 = o.additionalInfo_1;
				b.additionalInfo_2 = o.additionalInfo_2;
				b.additionalInfo_3 = o.additionalInfo_3;

				// A missing spawn point is stored as Vector3.zero rather than left unset, and the
				// same applies to spawnPoint2 below.
				if(o.spawnPoint!=null)
				{
					b.spawnPoint = new Vector3(o.spawnPoint.x,o.spawnPoint.y,o.spawnPoint.z);
				}
				else
				{
					b.spawnPoint = Vector3.zero;
				}

				if(o.spawnPoint2!=null)
				{
					b.spawnPoint2 = new Vector3(o.spawnPoint2.x,o.spawnPoint2.y,o.spawnPoint2.z);
				}
				else
				{
					b.spawnPoint2 = Vector3.zero;
				}
				// The id, additional info, spawn points and path point are all assigned before
				// Init, so they are in place when Init runs.
				b.ObjectPathPoint = PathGraph.I.GetPathPointById(o.object_pointId);
				b.Init((ObjectType)o.type);
				objectsList.Add(b);
				// All six house kinds register here. InitWorkers gets null because a loaded house
				// has no earlier house to take workers from, whereas an upgrade passes the old
				// house.
				if(b.IsHouse || b.IsFiremanHouse || b.IsWizardHouse || b.IsHumoristHouse || b.IsWorkshopHouse || b.IsHealerHouse)
				{
					housesList.Add(b as House);
					(b as House).InitWorkers(null);
				}

				if(b.IsWaterColumn)
				{
					waterColumnsList.Add(b as WaterColumn);
				}
				// The ContainsKey guards make the first record with a given key win, and
				// Dictionary.Add would throw on a duplicate without them.
				if(b.IsBeeHives && !beehivesList.ContainsKey(b.additionalInfo_2))
				{
					beehivesList.Add(b.additionalInfo_2,b as Beehives);
				}
				if(b.IsObst_Bees && !beesList.ContainsKey(b.additionalInfo_2))
				{
					beesList.Add(b.additionalInfo_2,b as Bees);
				}
				if(b.IsMagicLamp && !magiclampList.ContainsKey(b.additionalInfo_2))
				{
					magiclampList.Add(b.additionalInfo_2,b as MagicLamp);
				}
				if(b.IsObst_Ifrit && !ifritList.ContainsKey(b.additionalInfo_2))
				{
					ifritList.Add(b.additionalInfo_2,b as Ifrit);
				}

				if(b.IsBarn && !barnList.ContainsKey(b.additionalInfo_2))
				{
					barnList.Add(b.additionalInfo_2,b as Barn);
				}
				if(b.IsObst_Geese && !geeseList.ContainsKey(b.additionalInfo_2))
				{
					geeseList.Add(b.additionalInfo_2,b as Geese);
				}

				if(b.IsHall)
				{
					hallsList.Add(b as BaseMapObject);
				}

				findCollectItems = 0;
			}
		}

		/// <summary>
		/// Checks run top to bottom and the first match wins, so moving a branch can change which
		/// prefab a type gets. The house and production groups come first, and anything unmatched
		/// gets prefab_baseObject.
		/// </summary>
		public GameObject GetPrefab(ObjectType objType)
		{
			if(GameConsts.IsHall(objType))
			{
				return prefab_hall;
			}
			else if(GameConsts.IsHouse(objType))
			{
				// House prefabs are indexed by offset from Obj_House01, so prefabs_houses must list
				// one entry per house level in enum order; a type past the list end throws.
				return prefabs_houses[(int)objType - (int)ObjectType.Obj_House01];
			}
			else if(GameConsts.IsWizardHouse(objType))
			{
				// Wizard, fireman and humorist house prefabs are indexed the same way, by offset
				// from the first enum value of each house kind.
				return prefabs_wizardHouses[(int)objType - (int)ObjectType.Obj_WizardHouse01];
			}
			else if(GameConsts.IsFiremanHouse(objType))
			{
				return prefabs_firemanHouses[(int)objType - (int)ObjectType.Obj_FiremanHouse01];
			}
			else if(GameConsts.IsHumoristHouse(objType))
			{
				return prefabs_humoristHouses[(int)objType - (int)ObjectType.Obj_HumoristHouse01];
			}
			else if(GameConsts.IsWorkshopHouse(objType))
			{
				return prefab_workshop;
			}
			else if(GameConsts.IsHealerHouse(objType))
			{
				return prefab_healerhouse;
			}
			else if(GameConsts.IsProductionBuilding(objType))
			{
				if(GameConsts.IsMill(objType))
				{
					return prefabs_mills[(int)objType - (int)ObjectType.Obj_Mill01];
				}
				else if(GameConsts.IsSawmill(objType))
				{
					return prefabs_sawmills[(int)objType - (int)ObjectType.Obj_Sawmill01];
				}
				else if(GameConsts.IsQuarry(objType))
				{
					return prefabs_quarries[(int)objType - (int)ObjectType.Obj_Quarry01];
				}
				else if(GameConsts.IsMine(objType))
				{
					return prefabs_mines[(int)objType - (int)ObjectType.Obj_Mine01];
				}
			}

			if(GameConsts.IsFarm(objType))
			{
				return prefab_farm;
			}
			else if(GameConsts.IsLantern(objType))
			{
				return prefab_lantern;
			}

			else if(GameConsts.IsJackLantern(objType))
			{
				return prefab_jackLantern;
			}
			else if(GameConsts.IsChristmasTree(objType))
			{
				return prefab_christmasTree;
			}
			else if(GameConsts.IsChristmasBall(objType))
			{
				return prefab_christmasBall;
			}
			else if(GameConsts.IsObst_Sleepyhead(objType))
			{
				// Within the sleepyhead group, only Obst_Slepyhead gets prefab_sleepyhead and
				// every other member gets prefab_sleepyhead2. The troll and fish groups below
				// split the same way.
				if(objType==ObjectType.Obst_Slepyhead)
				{
					return prefab_sleepyhead;
				}
				else
				{
					return prefab_sleepyhead2;
				}
			}
			else if(GameConsts.IsObst_Troll(objType))
			{
				if(objType==ObjectType.Obst_Troll)
				{
					return prefab_troll;
				}
				else
				{
					return prefab_troll2;
				}
			}
			else if(GameConsts.IsObst_Fish(objType))
			{
				if(objType==ObjectType.Obst_Fish)
				{
					return prefab_fish;
				}
				else
				{
					return prefab_fish2;
				}
			}
			else if(GameConsts.IsObst_Tornado(objType) && objType == ObjectType.Obst_Tornado)
			{
				return prefab_tornado;
			}
			else if(GameConsts.IsObst_Bats(objType) && objType == ObjectType.Obst_Bats)
			{
				return prefab_bats;
			}
			else if(GameConsts.IsObst_Stonewall(objType) && objType == ObjectType.Obst_Stonewall)
			{
				return prefab_stonewall;
			}
			else if(GameConsts.IsObst_Shark(objType) && objType == ObjectType.Obst_Shark)
			{
				return prefab_shark;
			}
			else if(GameConsts.IsObst_Ghost(objType))
			{
				return prefab_ghost;
			}
			else if(GameConsts.IsObst_Wolf(objType))
			{
				return prefab_wolf;
			}
			else if(GameConsts.IsObst_Idol(objType))
			{
				return prefab_idol;
			}
			else if(GameConsts.IsObst_Bear(objType))
			{
				return prefab_bear;
			}
			else if(GameConsts.IsChestProduct(objType))
			{
				return prefab_chest_product;
			}
			else if(GameConsts.IsObstacle(objType) || GameConsts.IsResource(objType))
			{
				return prefab_obstacle;
			}
			else if(objType == ObjectType.Obj_BuildingPlace)
			{
				return prefab_buildingArea;
			}
			else if(GameConsts.IsDeadTree(objType))
			{
				return prefab_deadTree;
			}
			else if(GameConsts.IsGardenTree(objType))
			{
				return prefab_gardenTree;
			}
			else if(GameConsts.IsQuest_tables(objType))
			{
				return prefab_questTables;
			}
			else if(GameConsts.IsGapr(objType))
			{
				return prefab_gapr;
			}
			else if(GameConsts.IsObst_gapr(objType))
			{
				return prefab_gapr;
			}
			else if(GameConsts.IsObst_crystalr(objType))
			{
				return prefab_crystalr;
			}
			else if(GameConsts.IsStoneheadge(objType))
			{
				return prefab_stoneHeadge;
			}
			else if(GameConsts.IsWaterColumn(objType))
			{
				return prefab_waterColumn;
			}
			else if(GameConsts.IsMagicTree(objType))
			{
				return prefab_magicTree;
			}
			else if(GameConsts.IsObst_Bees(objType))
			{
				return prefab_bees;
			}
			else if(GameConsts.IsBeeHives(objType))
			{
				return prefab_beehives;
			}
			else if(GameConsts.IsMagicLamp(objType))
			{
				return prefab_magiclamp;
			}
			else if(GameConsts.IsObst_Ifrit(objType))
			{
				return prefab_ifrit;
			}
			else if(GameConsts.IsBarn(objType))
			{
				return prefab_barn;
			}
			else if(GameConsts.IsObst_Geese(objType))
			{
				return prefab_geese;
			}
			else if(GameConsts.IsTables(objType))
			{
				return prefab_tables;
			}
			else if(GameConsts.IsRock_pass(objType))
			{
				return prefab_rock_pass;
			}
			else if(GameConsts.IsObelisk(objType))
			{
				return prefab_obelisk;
			}
			else if(GameConsts.IsFlyship(objType))
			{
				return prefab_flyship;
			}
			else if(GameConsts.IsGap(objType))
			{
				return prefab_gap;
			}
			else if(GameConsts.IsWall(objType))
			{
				return prefab_wall;
			}
			else if(GameConsts.IsDef_tower(objType))
			{
				return prefab_def_tower;
			}
			else if(GameConsts.IsKuvshin(objType))
			{
				return prefab_kuvshin;
			}
			else if(GameConsts.IsRudnik(objType))
			{
				return prefab_rudnik;
			}
			else if(GameConsts.IsHeaven_forge(objType))
			{
				return prefab_heaven_forge;
			}
			else if(GameConsts.IsCrystals(objType))
			{
				return prefab_crystals;
			}
			else if(GameConsts.IsFishNet(objType))
			{
				return prefab_fishnet;
			}
			else if(GameConsts.IsTower(objType))
			{
				return prefab_tower;
			}
			else if(GameConsts.IsCastle(objType))
			{
				return prefab_castle;
			}
			else if(GameConsts.IsWharf(objType))
			{
				return prefab_wharf;
			}
			else if(GameConsts.IsWaterlily(objType))
			{
				return prefab_waterlily;
			}
			else if(GameConsts.IsPortal(objType))
			{
				return prefab_portal;
			}
			else if(GameConsts.IsCableway(objType))
			{
				return prefab_cableway;
			}
			else if(GameConsts.IsAltar(objType))
			{
				return prefab_altar;
			}
			else if(GameConsts.IsStatue(objType))
			{
				return prefab_statue;
			}
			else if(objType == ObjectType.kObject_Enemy_Gremlin)
			{
				return prefab_gremlin;
			}
			else if(objType == ObjectType.kObject_Enemy_Chest)
			{
				return prefab_chest;
			}

			return prefab_baseObject;
		}

		/// <summary>
		/// Returns the houses whose path point can reach the target's path point, keyed by the
		/// computed path. A null list means all of housesList.
		/// </summary>
		Dictionary<PathInfo,House> GetHousesWithPathesTo(BaseObject target, List<House> houses,bool ignoreObstacles = false)
		{
			Dictionary<PathInfo,House> rez = new Dictionary<PathInfo, House>();
			if(houses == null)
			{
				houses = housesList;
			}
			foreach(House h in houses)
			{
				PathInfo path = null;
				// A house that is itself the target gets a one-point path of length 1 instead of a
				// path search.
				if(h == target as House)
				{
					path = new PathInfo();
					path.Add(target.ObjectPathPoint);
					path.length = 1f;
				}
				else
				{
					path = PathGraph.I.CalculatePath(h.ObjectPathPoint,target.ObjectPathPoint,ignoreObstacles);
				}

				// The no-way result is a float sentinel, so it is compared with
				// Mathf.Approximately. Houses with no route are left out, which means an empty
				// result says no house can reach the target.
				if(!Mathf.Approximately(path.length,PathPointToFind.PNT_NO_WAY))
				{
					rez.Add(path,h);
				}
			}
			return rez;
		}

		/// <summary>
		/// For each requested worker type, selects the houses whose workerType matches and merges
		/// their reachable paths into one dictionary. Houses of types not in the list are never
		/// considered.
		/// </summary>
		public Dictionary<PathInfo,House> GetPathesToPerformAction(BaseObject objToWork, List<ResourceType> neededHouseTypes,bool ignoreObstacles)
		{
			Dictionary<PathInfo,House> rez = new Dictionary<PathInfo, House>();
			foreach(ResourceType curHouseType in neededHouseTypes)
			{
				List<House> houses =	(
										from house in housesList
			                         	where house.workerType == curHouseType
			                         	select house
										).ToList();
				var hpath = GetHousesWithPathesTo(objToWork,houses,ignoreObstacles);
				hpath.Do((a)=>
				{
					rez.Add(a.Key,a.Value);
				});
			}
			return rez;
		}

		public bool PathExists(BaseObject objToWork, ResourcesAmount workersAmount)
		{
			// Passing false for ignoreObstacles means blocked routes count as unreachable.
			Dictionary<PathInfo,House> pathes = GetPathesToPerformAction(objToWork,workersAmount.WorkersTypes,false);
			ResourcesAmount workers = new ResourcesAmount();
			// Adds up workersCount by type over every reachable house. For example, two reachable
			// worker houses holding 2 workers each give workers[Res_Worker] = 4, which
			// IsEnoughWorkers then compares with the request.
			pathes.Values.Do((a)=>
			{
				workers[a.workerType]+= a.workersCount;
			});
			return workers.IsEnoughWorkers(workersAmount);
		}




		/// <summary>
		/// objToWork is not used; the answer depends only on the requested amounts and the free
		/// units in DiseaseUnitManager.
		/// </summary>
		public bool EnoughHealthWorkers(BaseObject objToWork, ResourcesAmount workersAmount)
		{
			return countHealWork(workersAmount);
		}

		/// <summary>
		/// Forwards to the overload without objToWork, so the object plays no part in the result.
		/// </summary>
		public ResourcesAmount NeedHealthWorkersList(BaseObject objToWork, ResourcesAmount workersAmount)
		{
			return NeedHealthWorkersList(workersAmount);
		}



		public void HandleWorkFinished(BaseMapObject obj, ActionType action)
		{
			ResourcesAmount reward = GameLogicManager.I.GetReward(action,obj);
			// When a hall's resources are taken, the action's resource amount with worker entries
			// reset is passed to DecreaseResources with the hall and then to AddResources, and
			// reward is set to null.
			if(obj.IsHall && action == ActionType.Act_Res_Take)
			{
				Player.I.DecreaseResources(GameLogicManager.I.GetResourcesAmountForAction(action,obj).ResetWorkers(),obj);
				Player.I.AddResources(GameLogicManager.I.GetResourcesAmountForAction(action,obj).ResetWorkers());
				reward = null;
			}
			else
			{
				reward = GameLogicManager.I.GetReward(action,obj);
			}


				// obj.transform.parent must not be null here, because it is dereferenced for every
				// object and action. Objects created by this manager are parented under it.
				if(obj.transform.parent.GetComponent<ChestProduct>()!=null && action == ActionType.Act_Res_Take )
				{
					reward = obj.transform.parent.GetComponent<ChestProduct>().GetResourcesAmount();
				}
				else
				{
				reward = GameLogicManager.I.GetReward(action,obj);
				}


			// Removing or taking leaves halls in place. Other objects get BeforeObjectDestroyed
			// first, then every object except a fern is deinitialized with a 0.1 delay and removed
			// from objectsList only if DeInit returns true. A fern stays initialized and
			// registered.
			if(action == ActionType.Act_Obst_Remove || action == ActionType.Act_Res_Take)
			{
				if(!obj.IsHall)
				{
					GameLogicManager.I.BeforeObjectDestroyed(obj);
					if(!obj.IsFern)
					{
						if(obj.DeInit(true, 0.1f))
						{
							objectsList.Remove(obj);
						}
					}
				}
			}







			// A resource with a creator takes its reward from the altar table by its own type when
			// the creator is an altar, and otherwise from the creator's Act_Res_Product reward.
			// Every non-hall object taken here must be an Obstacle, since the cast result is
			// dereferenced without a null check.
			if(action == ActionType.Act_Res_Take && !obj.IsHall && (obj as Obstacle).creator !=ObjectType.Obj_None)
			{
				if((obj as Obstacle).creator == ObjectType.Obj_Altar)
				{
					reward = ObjectsDataManager.I.GetAltarReward(obj.ObjectType);
				}
				else
				{
					reward = ObjectsDataManager.I.GetReward((obj as Obstacle).creator,ActionType.Act_Res_Product);
				}
			}

			// Demolishing calls BeforeObjectDestroyed while the object is still registered. It
			// then unregisters and deinitializes the object and puts a building place with the
			// same position, id and path point in its place.
			if(action == ActionType.Act_Obj_Demolish)
			{
				GameLogicManager.I.BeforeObjectDestroyed(obj);
				if(obj.IsHouse || obj.IsFiremanHouse || obj.IsWizardHouse || obj.IsHumoristHouse || obj.IsWorkshopHouse || obj.IsHealerHouse)
				{
					housesList.Remove(obj as House);
				}
				objectsList.Remove(obj);
				obj.DeInit(true);
				CreateBuilding(obj, ObjectType.Obj_BuildingPlace);
			}

			// Farms, trees, tables, lanterns, barns and quest objects change state in place and
			// remain the same instance. Every other type is replaced by a new instance of its
			// upgrade type.
			if(action == ActionType.Act_Obj_Upgrade)
			{
				BaseMapObject createdObject = null;

				if(obj.IsFarm)
				{
					createdObject = obj;
					(obj as Farm).Restore();
				}
			    else if(obj.IsGardenTree)
				{
					createdObject = obj;
					(obj as GardenTree).SetState(GardenTree.State.tree);
					Player.I.gardentreeFullCount++;
					Debug.Log ("GT "+Player.I.gardentreeFullCount);
					PlayerProfile.I.Save();
				}
				else if(obj.IsQuest_tables)
				{
					createdObject = obj;
					(obj as QuestTables).SetState(QuestTables.State.tree);
				}
				else if(obj.IsObst_gapr)
				{
					createdObject = obj;
					(obj as QuestTables).SetState(QuestTables.State.tree);
				}
				else if(obj.IsObst_crystalr)
				{
					createdObject = obj;
					(obj as QuestTables).SetState(QuestTables.State.tree);
				}

				else if(obj.IsJackLantern)
				{
					(obj as JackLantern).SetState(JackLantern.State.tree);
					createdObject = obj;
				}
				else if(obj.IsChristmasTree)
				{
					(obj as ChristmasTree).SetState(ChristmasTree.State.tree);
					createdObject = obj;
				}
				else if(obj.IsChristmasBall)
				{
					(obj as ChristmasBall).SetState(ChristmasBall.State.tree);
					createdObject = obj;
				}
				else if(obj.IsBarn)
				{
					(obj as Barn).SetState(Barn.State.full);
					createdObject = obj;

					// Barn and geese are paired by additionalInfo_2. The geese are removed from
					// objectsList only if their DeInit succeeds, and their geeseList entry is
					// kept.
					if(geeseList.ContainsKey(obj.additionalInfo_2))
					{
						geeseList[obj.additionalInfo_2].Hide();
						if(geeseList[obj.additionalInfo_2].DeInit(true, 0.5f))
						{
							objectsList.Remove(geeseList[obj.additionalInfo_2]);
						}
					}
				}
				else if(obj.IsRock_pass || obj.IsObelisk || obj.IsFlyship || obj.IsGap || obj.IsWall || obj.IsDef_tower || obj.IsRudnik || obj.IsHeaven_forge || obj.IsCrystals || obj.IsTables || obj.IsKuvshin)
				{
					(obj as QuestObject).SetNextState();
					createdObject = obj;
				}
				else
				{
					// GetUpgradeType picks the next type. The old object is deinitialized and
					// unregistered before CreateBuilding puts the new one at the same position, id
					// and path point.
					var buildType = GameConsts.GetUpgradeType(obj.ObjectType);
					obj.DeInit(true);
					objectsList.Remove(obj);
					createdObject = CreateBuilding(obj,buildType);

					// The kind checks test the old object, which matches the new one's kind. The
					// new house takes workers from the old one, and the old house leaves
					// housesList after CreateBuilding has added the new one. Only plain, humorist
					// and wizard upgrades increase a player counter, and each of these saves the
					// profile.
					if(obj.IsHouse || obj.IsFiremanHouse || obj.IsWizardHouse || obj.IsHumoristHouse || obj.IsWorkshopHouse || obj.IsHealerHouse)
					{
						(createdObject as House).InitWorkers(obj as House);
						housesList.Remove(obj as House);
						if(obj.IsHouse )
						{
							Player.I.WorkerFullCount+=1;
							PlayerProfile.I.Save();
						}
						if(obj.IsHumoristHouse)
						{
							Player.I.HumoristFullCount+=1;
							PlayerProfile.I.Save();
						}
						if(obj.IsWizardHouse)
						{
							Player.I.WizardFullCount+=1;
							PlayerProfile.I.Save();
						}

					}
					else if(obj.IsMill || obj.IsMine || obj.IsSawmill || obj.IsQuarry)
					{
						// The spawn point and product move to the new building, and the product is
						// reparented to the new building's transform when it is not null.
						ProductionBuilding pb = createdObject as ProductionBuilding;
						pb.spawnPoint = obj.spawnPoint;
						pb.product = (obj as ProductionBuilding).product;
						if(pb.product!=null)
						{
							pb.product.transform.parent = pb.transform;
						}
					}
				}
				// This runs for every upgrade branch, with the same object for in-place changes
				// and the new one for replacements.
				GameLogicManager.I.AfterObjectCreated(createdObject);
			}

			// Of all object kinds, only jack lanterns and Christmas trees respond to this action.
			if(action == ActionType.Acr_Obj_Enable)
			{
				if(obj.IsJackLantern)
				{
					(obj as JackLantern).SetState(JackLantern.State.enable);
					GameLogicManager.I.AfterObjectCreated(obj);
				}
				if(obj.IsChristmasTree)
				{
					(obj as ChristmasTree).SetState(ChristmasTree.State.enable);
					GameLogicManager.I.AfterObjectCreated(obj);
				}

			}

			// Most buildable kinds are restored or moved to a growth state in place. Anything else
			// is treated as a BuildingArea and replaced by the building its objToBuild names.
			if(action == ActionType.Act_Obj_Build)
			{
				BaseMapObject createdObject = null;
				if(obj.IsDeadTree)
				{
					(obj  as DeadTree).Restore();
					createdObject = obj;
				}
				else if(obj.IsGardenTree)
				{
					(obj  as GardenTree).SetState(GardenTree.State.sprout);
					createdObject = obj;
				}
				else if(obj.IsQuest_tables)
				{
					(obj  as QuestTables).SetState(QuestTables.State.sprout);
					createdObject = obj;
				}
				else if(obj.IsObst_gapr)
				{
					(obj  as QuestTables).SetState(QuestTables.State.sprout);
					createdObject = obj;
				}
				else if(obj.IsObst_crystalr)
				{
					(obj  as QuestTables).SetState(QuestTables.State.sprout);
					createdObject = obj;
				}
				else if(obj.IsStoneheadge)
				{
					(obj  as Stoneheadge).Restore();
					createdObject = obj;
				}
				else if(obj.IsMagicTree)
				{
					(obj  as MagicTree).Restore();
					createdObject = obj;
				}
				else if(obj.IsWaterColumn)
				{
					(obj  as WaterColumn).Restore();
					createdObject = obj;
				}

				else if(obj.IsBeeHives)
				{
					(obj  as Beehives).Restore();
					createdObject = obj;
					// Building a beehive hides and deinitializes the bees under the same
					// additionalInfo_2, and removes them from objectsList only if DeInit succeeds.
					if(beesList.ContainsKey(obj.additionalInfo_2))
					{
						beesList[obj.additionalInfo_2].HideBees();
						if(beesList[obj.additionalInfo_2].DeInit(true, 0.5f))
						{
							objectsList.Remove(beesList[obj.additionalInfo_2]);
						}
					}
				}
				else if(obj.IsMagicLamp)
				{
					(obj  as MagicLamp).Restore();
					createdObject = obj;
					Debug.Log("MAGIC_LAMP " + obj.additionalInfo_2);
					// Building a magic lamp handles the ifrit with the same key in the same way
					// the beehive handles its bees.
					if(ifritList.ContainsKey(obj.additionalInfo_2))
					{
						ifritList[obj.additionalInfo_2].HideIfrit();
						if(ifritList[obj.additionalInfo_2].DeInit(true, 0.5f))
						{
							objectsList.Remove(ifritList[obj.additionalInfo_2]);
						}
					}
				}
				else if(obj.IsBarn)
				{
					(obj as Barn).SetState(Barn.State.mid);
					createdObject = obj;
				}
				else if(obj.IsFishNet)
				{
					(obj  as FishNet).Restore();
					createdObject = obj;
				}
				else if(obj.IsTower)
				{
					(obj  as Tower).Restore();
					createdObject = obj;
				}
				else if(obj.IsWharf)
				{
					(obj  as Wharf).Restore();
					createdObject = obj;
				}
				else if(obj.IsPortal)
				{
					(obj  as Portal).Activate();
					createdObject = obj;
				}
				else if(obj.IsCableway)
				{
					(obj  as Cableway).Restore();
					createdObject = obj;
				}
				else if(obj.IsAltar)
				{
					(obj  as Altar).Restore();
					createdObject = obj;
				}
				else if(obj.IsStatue)
				{
					(obj  as Statue).Restore();
					createdObject = obj;
				}
				else if(obj.IsCastle)
				{
					(obj  as Castle).Restore();
					createdObject = obj;
				}
				else if(obj.IsLantern)
				{
					(obj  as Lantern).Restore();
					createdObject = obj;
				}
				else if(obj.IsJackLantern)
				{
					// A jack lantern goes from bed to sprout or from tree to enable, and any other
					// state is left unchanged. The Christmas tree below follows the same rule,
					// while the Christmas ball only goes from bed to sprout.
					JackLantern JackLant = obj as JackLantern;
					if(JackLant.state ==JackLantern.State.bed)
					{
						JackLant.SetState(JackLantern.State.sprout);
					}
					else if(JackLant.state == JackLantern.State.tree)
					{
						JackLant.SetState(JackLantern.State.enable);
					}
					createdObject = obj;
				}
				else if(obj.IsChristmasTree)
				{
					ChristmasTree ChristTree = obj as ChristmasTree;
					if(ChristTree.state ==ChristmasTree.State.bed)
					{
						ChristTree.SetState(ChristmasTree.State.sprout);
					}
					else if(ChristTree.state == ChristmasTree.State.tree)
					{
						ChristTree.SetState(ChristmasTree.State.enable);
					}
					createdObject = obj;
				}
				else if(obj.IsChristmasBall)
				{
					ChristmasBall ChristBall = obj as ChristmasBall;
					if(ChristBall.state ==ChristmasBall.State.bed)
					{
						ChristBall.SetState(ChristmasBall.State.sprout);
					}
					createdObject = obj;
				}

				else
				{
					// obj must be a BuildingArea here, since the cast result is dereferenced. The
					// new building copies the area's spawn point after CreateBuilding has set its
					// id and path point.
					var buildType = (obj as BuildingArea).objToBuild;
					obj.DeInit(true);
					objectsList.Remove(obj);
					createdObject = CreateBuilding(obj, buildType);
					createdObject.spawnPoint = obj.spawnPoint;

					// The kind checks test the new building. Plain, humorist, wizard and healer
					// houses each increase their counter and save. A workshop only saves, and a
					// fireman house does neither.
					if(createdObject.IsHouse || createdObject.IsFiremanHouse || createdObject.IsWizardHouse || createdObject.IsHumoristHouse || createdObject.IsWorkshopHouse || createdObject.IsHealerHouse)
					{
						(createdObject as House).InitWorkers(obj as House);
						reward = null;
						if(createdObject.IsHouse)
						{
							Player.I.WorkerFullCount+=1;
							PlayerProfile.I.Save();
						}
						if(createdObject.IsHumoristHouse)
						{
							Player.I.HumoristFullCount+=1;
							PlayerProfile.I.Save();
						}
						if(createdObject.IsWizardHouse)
						{
							Player.I.WizardFullCount+=1;
							PlayerProfile.I.Save();
						}

						if(createdObject.IsWorkshopHouse)
						{
							PlayerProfile.I.Save();
						}

						if(createdObject.IsHealerHouse)
						{
							Player.I.HealerFullCount++;
							PlayerProfile.I.Save();
						}
					}
				}
				GameLogicManager.I.AfterObjectCreated(createdObject);
			}

			// Working a farm calls InitFarm, and no other object kind reacts to Act_Obj_Work.
			if(action == ActionType.Act_Obj_Work)
			{
				if(obj.IsFarm)
				{
					(obj as Farm).InitFarm();
				}
			}




			// For a take action on an object whose parent has a ChestProduct, reward is set to
			// that chest's amount as the last step.
			if(obj.transform.parent.GetComponent<ChestProduct>()!=null && action == ActionType.Act_Res_Take)
			{
				reward = obj.transform.parent.GetComponent<ChestProduct>().GetResourcesAmount();
			}
		}

		/// <summary>
		/// Takes no action for any object or action.
		/// </summary>
		public void HandleWorkStarted(BaseMapObject obj, ActionType action)
		{
		}

		/// <summary>
		/// Creates an object of objType at the position of insteadOf, so it also keeps that
		/// object's z depth, id and path point. It is added to objectsList, and to housesList when
		/// it is a house. InitWorkers, spawn points and the other registries are left to the
		/// caller, and the cast returns null if the component is not a BaseMapObject.
		/// </summary>
		BaseMapObject CreateBuilding(BaseObject insteadOf,ObjectType objType)
		{
			GameObject prefab = GetPrefab(objType);
			GameObject builded = GameObject.Instantiate(prefab, insteadOf.transform.position, Quaternion.identity);
			builded.transform.parent = this.transform;
			BaseObject b = builded.GetComponent<BaseObject>();
			b.ObjectID = insteadOf.ObjectID;
			b.ObjectPathPoint = insteadOf.ObjectPathPoint;
			b.Init(objType);

			objectsList.Add(b);
			if(GameConsts.IsHouse(objType) || GameConsts.IsFiremanHouse(objType) || GameConsts.IsWizardHouse(objType) || GameConsts.IsHumoristHouse(objType) || GameConsts.IsWorkshopHouse(objType) || GameConsts.IsHealerHouse(objType))
			{
				housesList.Add(b as House);
			}
			return b as BaseMapObject;
		}




		/// <summary>
		/// Clears the selection held by GameLogicManager.
		/// </summary>
		void OnBGColliderClicked()
		{
			GameLogicManager.I.ResetSelectedObject();
		}

		/// <summary>
		/// Does a linear search of objectsList and returns the first object with the id, or null
		/// when there is none.
		/// </summary>
		public BaseObject GetObjectById(int id)
		{
			return objectsList.FirstOrDefault(a=>a.ObjectID == id);
		}








		/// <summary>
		/// Checks the worker, fireman, wizard and humorist counts in target, and ignores other
		/// types and counts of zero or less. A request of 1 needs at least 1 free unit, and any
		/// request above 1 needs at least 2, whatever its size. For example, a request of 5 workers
		/// with 2 free passes, while the same request with 1 free fails. Each check looks up a
		/// DiseaseUnitManager in the scene, so one must exist whenever a count is positive.
		/// </summary>
		public bool countHealWork(ResourcesAmount target)
		{
			bool enoughWorkers = true;
			bool enoughFiremen = true;
			bool enoughWizards = true;
			bool enoughHumorists = true;
			if(target[ResourceType.Res_Worker]>0)
			{
				if(target[ResourceType.Res_Worker]>1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Worker)>1)
					{
						enoughWorkers = true;
					}
					else
					{
						enoughWorkers =false;
					}
				}
				if(target[ResourceType.Res_Worker]==1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Worker)>=1)
					{
						enoughWorkers = true;
					}
					else
					{
						enoughWorkers =false;
					}

				}
			}
			if(target[ResourceType.Res_Fireman]>0)
			{
				if(target[ResourceType.Res_Fireman]>1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Fireman)>1)
					{
						enoughFiremen = true;
					}
					else
					{
						enoughFiremen =false;
					}
				}

				if(target[ResourceType.Res_Fireman]==1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Fireman)>=1)
					{
						enoughFiremen = true;
					}
					else
					{
						enoughFiremen =false;
					}

				}
			}

			if(target[ResourceType.Res_Wizard]>0)
			{
				if(target[ResourceType.Res_Wizard]>1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Wizard)>1)
					{
						enoughWizards = true;
					}
					else
					{
						enoughWizards =false;
					}
				}

				if(target[ResourceType.Res_Wizard]==1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Wizard)>=1)
					{
						enoughWizards = true;
					}
					else
					{
						enoughWizards =false;
					}

				}
			}

			if(target[ResourceType.Res_Humorist]>0)
			{
				if(target[ResourceType.Res_Humorist]>1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Humorist)>1)
					{
						enoughHumorists = true;
					}
					else
					{
						enoughHumorists =false;
					}
				}

				if(target[ResourceType.Res_Humorist]==1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Humorist)>=1)
					{
						enoughHumorists = true;
					}
					else
					{
						enoughHumorists =false;
					}

				}
			}



			// Returns true only when each of the four checks holds; a type not requested counts as
			// satisfied.
			if(enoughWorkers && enoughFiremen && enoughWizards && enoughHumorists)
			{

				return true;
			}
			return false;

		}




		/// <summary>
		/// Mirrors countHealWork and returns 1 for each type whose check there would fail. The
		/// value is always 1, not the shortfall. For example, a request of 3 workers with 1 free
		/// gives Res_Worker = 1, and the same request with 2 free leaves it at 0. When every check
		/// passes, the returned amount is empty.
		/// </summary>
		public ResourcesAmount NeedHealthWorkersList( ResourcesAmount target)
		{
			ResourcesAmount workersList = new ResourcesAmount();

			if(target[ResourceType.Res_Worker]>0)
			{
				if(target[ResourceType.Res_Worker]>1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Worker)<=1)
					{
						workersList[ResourceType.Res_Worker] = 1;
					}
				}
				if(target[ResourceType.Res_Worker]==1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Worker)<1)
					{
						workersList[ResourceType.Res_Worker] = 1;
					}
				}

			}
			if(target[ResourceType.Res_Fireman]>0)
			{
				if(target[ResourceType.Res_Fireman]>1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Fireman)<=1)
					{
						workersList[ResourceType.Res_Fireman] = 1;
					}
				}
				if(target[ResourceType.Res_Fireman]==1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Fireman)<1)
					{
						workersList[ResourceType.Res_Fireman] = 1;
					}
				}


			}
			if(target[ResourceType.Res_Wizard]>0)
			{
				if(target[ResourceType.Res_Wizard]>1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Wizard)<=1)
					{
						workersList[ResourceType.Res_Wizard] = 1;
					}
				}
				if(target[ResourceType.Res_Wizard]==1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Wizard)<1)
					{
						workersList[ResourceType.Res_Wizard] = 1;
					}
				}

			}
			if(target[ResourceType.Res_Humorist]>0)
			{
				if(target[ResourceType.Res_Humorist]>1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Humorist)<=1)
					{
						workersList[ResourceType.Res_Humorist] = 1;
					}
				}
				if(target[ResourceType.Res_Humorist]==1)
				{
					if(FindObjectOfType<DiseaseUnitManager>().getCountFreeUnit(ResourceType.Res_Humorist)<1)
					{
						workersList[ResourceType.Res_Humorist] = 1;
					}
				}


			}
			return workersList;
		}




	}
}
