/*
 * Holds the state that map objects share: a type, the per-type integers additionalInfo_1 to 3,
 * spawn points, a link to a path point, and a default work point. Init records the type, picks a
 * sprite through the static GetSpriteName from the type and the first two info values, and creates
 * the work point child. DeInit clears the object: bridges, pits, swamps and waterlilies switch to
 * a passable look and lose their collider, while other objects can be destroyed after a delay
 * through Schedule. The Is properties ask GameConsts whether the current type belongs to a
 * category.
 */
using UnityEngine;

namespace TimeManagerEngine
{

    public class BaseObject : MonoBehaviour
    {
        /// <summary>
        /// Sprite collection used by every SetSprite call here and in subclasses.
        /// </summary>
        [HeaderAttribute("BaseObject Fields")]
        public tk2dSpriteCollectionData objectsAtlas;

        /// <summary>
        /// When null, Init skips sprite setup, but the obstacle branches of DeInit use it without a
        /// check.
        /// </summary>
        public tk2dBaseSprite spriteObject;
        public tk2dUIItem uiItem;

        private int objectID;

        /// <summary>
        /// SerializeField lets Unity store and show this private field; Init overwrites it with the
        /// type it receives.
        /// </summary>
        [SerializeField]
        private ObjectType objectType;

        /// <summary>
        /// Meaning depends on type: bridges use 0 for left and anything else for right; portals use
        /// 1 for disabled; lanterns and water columns use 1 for destroyed; dead trees use it as a
        /// sprite suffix; a waterlily with 1 carries a kraken child.
        /// </summary>
        [HideInInspector]
        public int additionalInfo_1;
        /// <summary>
        /// Meaning depends on type: portals use 0 to 2 as a colour index, and water columns use it
        /// as a sprite suffix.
        /// </summary>
        [HideInInspector]
        public int additionalInfo_2;
        public int additionalInfo_3;

        public Vector3 spawnPoint; 
        public Vector3 spawnPoint2;

        /// <summary>
        /// Subclasses that write this field directly bypass the property setter, so no change
        /// callback runs and no PointObjects registration happens.
        /// </summary>
        protected PathPoint objectPathPoint;

        [System.NonSerialized]
        public ActionType currentAction_passive;

        /// <summary>
        /// Created by Init and returned by the default GetClosestFreeWorkPoint.
        /// </summary>
        public WorkPoint fakeWorkPoint;
        
        private int m_RewardMultiplier = 1;
        public int RewardMultiplier
        {
            get { return m_RewardMultiplier; }
            set
            {
                // Values of zero or below become 1: setting 0 or -3 stores 1, while 2 is stored as
                // given.
                if (value <= 0) value = 1;

                m_RewardMultiplier = value;
            }
        }

        public int ObjectID
        {
            get { return objectID; }
            set { objectID = value; }
        }

        public ObjectType ObjectType
        {
            get { return objectType; }
            set { objectType = value; }
        }

        /// <summary>
        /// A different point is stored first and OnPathPointChanged is then called. Changed or not,
        /// a non-null point gets this object added to its PointObjects, and the Contains check
        /// keeps it there only once. Assigning null clears the field without touching any list.
        /// </summary>
        public PathPoint ObjectPathPoint
        {
            get { return objectPathPoint; }
            set
            {
                if (objectPathPoint != value)
                {
                    objectPathPoint = value;
                    OnPathPointChanged();
                }
                if (objectPathPoint != null && !ObjectPathPoint.PointObjects.Contains(this))
                {
                    objectPathPoint.PointObjects.Add(this);
                }
            }
        }

        /// <summary>
        /// Subclass hook; it runs after the new point is stored but before this object is added to
        /// that point's list.
        /// </summary>
        protected virtual void OnPathPointChanged()
        {

        }

        /// <summary>
        /// ObjectType.Obj_None hides the renderer. Other types get their sprite only when GetSpriteName
        /// returns a non-empty name.
        /// </summary>
        public virtual void Init(ObjectType objType)
        {

            objectType = objType;

            if (objType == ObjectType.Obj_None)
            {
                GetComponent<UnityEngine.Renderer>().enabled = false;
            }
            else
            {
                if (spriteObject != null)
                {

                    // GetSpriteName reads the first two info fields, so they must be assigned
                    // before Init is called.
                    string spriteName = GetSpriteName(objType, additionalInfo_1, additionalInfo_2);
                    // An empty name leaves the sprite already on the component unchanged.
                    if (!string.IsNullOrEmpty(spriteName)) spriteObject.SetSprite(objectsAtlas, spriteName);
                                
                    GetComponent<UnityEngine.Renderer>().enabled = true;
                }
            }

            // The work point child sits at the object's own origin.
            fakeWorkPoint = new WorkPoint();
            // визуальная точка, которая будет размещена в том месте, где будут собираться работники
            fakeWorkPoint.visualPoint = new GameObject("fakeWorkPoint").transform;
            fakeWorkPoint.visualPoint.parent = transform;
            fakeWorkPoint.visualPoint.localPosition = Vector3.zero;
        }

        /// <summary>
        /// Returns true only when the destroy branch schedules destruction. For bridges, pits,
        /// swamps and waterlilies the destroy flag is ignored, and the object stays with a new
        /// look.
        /// </summary>
        public virtual bool DeInit(bool destroy = false, float destroyDelay = 0.0f)
        {
            // The object is removed from its point's PointObjects unless it is a waterlily with
            // additionalInfo_1 of 1.
            if (!GameConsts.IsObst_Waterlily(objectType) || additionalInfo_1 != 1)
            {
                if (objectPathPoint != null)
                {
                    objectPathPoint.PointObjects.Remove(this);
                }
            }

            // obstacles
            if (GameConsts.IsObst_Bridge(objectType))
            {
                // Bridge sprites from GetSpriteName end in "_broken", so for example
                // obst_bridge02_left_broken becomes obst_bridge02_left.
                spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name.Replace("_broken", string.Empty));
                // With the collider off, the object no longer takes part in physics or raycast
                // hits.
                gameObject.GetComponent<Collider>().enabled = false;
            }
            else if (GameConsts.IsObst_Pit(objectType))
            {
                // Pits and swamps switch to a variant of their current sprite by adding a suffix
                // to its name.
                spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name + "_engulf");
                gameObject.GetComponent<Collider>().enabled = false;
            }
            else if (GameConsts.IsObst_Swamp(objectType))
            {
                spriteObject.SetSprite(objectsAtlas, spriteObject.CurrentSprite.name + "_bridge");
                gameObject.GetComponent<Collider>().enabled = false;
            }
            else if (GameConsts.IsObst_Waterlily(objectType))
            {
                // The first DeInit of a waterlily carrying a kraken resets the flag, shows the
                // mesh and removes the kraken child, but keeps the collider and path point. A
                // later DeInit therefore takes the else branch.
                if (additionalInfo_1 == 1)
                {
                    additionalInfo_1 = 0;

                    GetComponent<MeshRenderer>().enabled = true;

                    Destroy(transform.FindChild("kraken").gameObject);
                }
                else
                {
                    var animator = gameObject.GetComponent<tk2dSpriteAnimator>();

                    // The integer Random.Range(1, 4) yields 1, 2 or 3, so one of plant1, plant2 or
                    // plant3 plays.
                    animator.Play("plant" + Random.Range(1, 4));

                    gameObject.GetComponent<Collider>().enabled = false;
                }
            }
            else if (destroy)
            {
                // The collider is turned off at once so the object stops being hit while it waits
                // for the delayed destroy.
                if (gameObject.GetComponent<Collider>() != null)
                {
                    gameObject.GetComponent<Collider>().enabled = false;
                }
                Schedule.Action(DestroySelf, destroyDelay, true);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Unregisters itself from Schedule before destroying the game object.
        /// </summary>
        void DestroySelf()
        {
            Schedule.RemoveAction(DestroySelf);
            Destroy(gameObject);
        }

        /// <summary>
        /// Checks run top to bottom and the first match wins; a type matching none returns an empty
        /// string.
        /// </summary>
        protected static string GetSpriteName(ObjectType objType, int additionalInfo1, int additionalInfo2)
        {
            #region obst_bridge

            if (GameConsts.IsResource(objType))
            {
                // The sprite name is the type name in lower case.
                return objType.ToString().ToLower();
            }
            else if (GameConsts.IsObst_Bridge(objType))
            {
                // Bridge01 and any bridge type not listed below keep this default. For example,
                // Bridge03 with additionalInfo1 of 1 gives obst_bridge03_right_broken.
                string sprite = "obst_bridge01";

                if (objType == ObjectType.Obst_Bridge02)
                    sprite = "obst_bridge02";
                else if (objType == ObjectType.Obst_Bridge03)
                    sprite = "obst_bridge03";
                else if (objType == ObjectType.Obst_Bridge04)
                    sprite = "obst_bridge04";
                else if (objType == ObjectType.Obst_Bridge05)
                    sprite = "obst_bridge05";

                if (additionalInfo1 == 0)
                {
                    sprite += "_left";
                }
                else 
                {
                    sprite += "_right";
                }

                sprite += "_broken";

                return sprite;
            }
            else if (GameConsts.IsObst_Waterlily(objType))
            {
                return "water_leaf_1";
            }
            else if
            (
                GameConsts.IsObst_Pit(objType)
                || GameConsts.IsObst_Stone(objType)
                || GameConsts.IsObst_Swamp(objType)
                || GameConsts.IsObst_Wood(objType)
                || GameConsts.IsObst_Octopus(objType)
                || GameConsts.IsObst_Obelus(objType)
            )
            {
                return objType.ToString().ToLower();
            }

            #endregion

            #region portal

            else if (GameConsts.IsPortal(objType))
            {
                // additionalInfo2 values 0, 1 and 2 choose blue, green and violet; with 2 and a
                // disabled flag the name is portal_violet_disabled.
                bool disabled = additionalInfo1 == 1;
                string color = null;
                switch (additionalInfo2)
                {
                    case 0:
                        color = "blue";
                        break;
                    case 1:
                        color = "green";
                        break;
                    case 2:
                        color = "violet";
                        break;
                }

                return "portal_" + color + (disabled ? "_disabled" : string.Empty);
            }

            #endregion

            #region farm

            else if (GameConsts.IsFarm(objType))
            {
                // Offset from Obj_Farm01, so Obj_Farm01 maps to FarmType value 0. This requires
                // the farm members of ObjectType to follow in the same order as FarmType, and the
                // suffix is the FarmType member name as written.
                int type = ((int) objType) - (int)ObjectType.Obj_Farm01;
                FarmType t = (FarmType) type;
                return "farm_" + t;
            }

            #endregion

            #region lantern

            else if (GameConsts.IsLantern(objType))
            {
                string spriteName  = "lantern";
            
                if (additionalInfo1 == 1)
                    spriteName += "_destroyed";
                
                return spriteName;
            }

            #endregion

            #region water_column

            else if (GameConsts.IsWaterColumn(objType))
            {
                // For example, additionalInfo2 of 3 with additionalInfo1 of 1 gives
                // water_column_3_destroyed.
                string spriteName = "water_column_" + additionalInfo2;
            
                if (additionalInfo1 == 1)
                    spriteName += "_destroyed";

                return spriteName;
            }

            #endregion

            #region dead_tree

            else if (GameConsts.IsDeadTree(objType))
            {
                // For example, additionalInfo1 of 2 gives garden_tress_burnen_2.
                return "garden_tress_burnen_" + additionalInfo1;
            }

            #endregion

            else if (objType == ObjectType.Obj_BuildingPlace)
            {
                return "building_place01";
            }

            // Init treats this empty result as "keep the current sprite".
            return string.Empty;
        }

        /// <summary>
        /// The base version ignores the worker position; subclasses can override it to choose among
        /// real work points.
        /// </summary>
        public virtual WorkPoint GetClosestFreeWorkPoint(Vector3 workerPosition)
        {
            return fakeWorkPoint;
        }

        /// <summary>
        /// Each category property re-evaluates GameConsts on the current ObjectType whenever it is
        /// read.
        /// </summary>
        public bool IsBuildingPlace => GameConsts.IsBuildingPlace(ObjectType);
        public bool IsHouse => GameConsts.IsHouse(ObjectType);
        public bool IsFiremanHouse => GameConsts.IsFiremanHouse(ObjectType);
        public bool IsWizardHouse => GameConsts.IsWizardHouse(ObjectType);
        public bool IsChestProduct => GameConsts.IsChestProduct(ObjectType);
        public bool IsCollectionItem => GameConsts.IsCollectionItem(ObjectType);
        public bool IsHumoristHouse => GameConsts.IsHumoristHouse(ObjectType);
        public bool IsHealerHouse => GameConsts.IsHealerHouse(ObjectType);
        public bool IsWorkshopHouse => GameConsts.IsWorkshopHouse(ObjectType);
        public bool IsMill => GameConsts.IsMill(ObjectType);
        public bool IsSawmill => GameConsts.IsSawmill(ObjectType);
        public bool IsQuarry => GameConsts.IsQuarry(ObjectType);
        public bool IsMine => GameConsts.IsMine(ObjectType);
        public bool IsFarm => GameConsts.IsFarm(ObjectType);
        public bool IsLantern => GameConsts.IsLantern(ObjectType);
        public bool IsObstacle => GameConsts.IsObstacle(ObjectType);
        /// <summary>
        /// Combines four categories; BaseBuilding uses it to give these buildings a maximum level
        /// of 3.
        /// </summary>
        public bool IsProductionBuilding => IsMill || IsMine || IsQuarry || IsSawmill;
        public bool IsResource => GameConsts.IsResource(ObjectType);
        public bool IsDeadTree => GameConsts.IsDeadTree(ObjectType);	
        public bool IsGardenTree => GameConsts.IsGardenTree(ObjectType);	
        public bool IsQuest_tables => GameConsts.IsQuest_tables(ObjectType);
        public bool IsObst_gapr => GameConsts.IsObst_gapr(ObjectType);
        public bool IsObst_crystalr => GameConsts.IsObst_crystalr(ObjectType);	
        public bool IsStoneheadge => GameConsts.IsStoneheadge(ObjectType);	
        public bool IsMagicTree => GameConsts.IsMagicTree(ObjectType);	
        public bool IsObst_Bees => GameConsts.IsObst_Bees(ObjectType);	
        public bool IsBeeHives => GameConsts.IsBeeHives(ObjectType);
        public bool IsMagicLamp => GameConsts.IsMagicLamp(ObjectType);
        public bool IsObst_Ifrit => GameConsts.IsObst_Ifrit(ObjectType);
        public bool IsBarn => GameConsts.IsBarn(ObjectType);
        public bool IsObst_Geese => GameConsts.IsObst_Geese(ObjectType);
        public bool IsFishNet => GameConsts.IsFishNet(ObjectType);
        public bool IsTower => GameConsts.IsTower(ObjectType);
        public bool IsCastle => GameConsts.IsCastle(ObjectType);
        public bool IsStatue => GameConsts.IsStatue(ObjectType);
        public bool IsWharf => GameConsts.IsWharf(ObjectType);
        public bool IsWaterlily => GameConsts.IsWaterlily(ObjectType);
        public bool IsFern => GameConsts.IsObst_Fern(ObjectType);
        public bool IsPortal => GameConsts.IsPortal(ObjectType);
        public bool IsCableway => GameConsts.IsCableway(ObjectType);
        public bool IsAltar => GameConsts.IsAltar(ObjectType);
        public bool IsWaterColumn => GameConsts.IsWaterColumn(ObjectType);
        public bool IsHall => GameConsts.IsHall(ObjectType);
        public bool IsGremlin => GameConsts.IsGremlin(ObjectType);
        public bool IsSleepyhead => GameConsts.IsObst_Sleepyhead(ObjectType); 
        public bool IsTroll => GameConsts.IsObst_Troll(ObjectType);
        public bool IsFish => GameConsts.IsObst_Fish(ObjectType);
        public bool IsTornado => GameConsts.IsObst_Tornado(ObjectType);
        public bool IsBats => GameConsts.IsObst_Bats(ObjectType);
        public bool IsStonewall => GameConsts.IsObst_Stonewall(ObjectType);
        public bool IsShark => GameConsts.IsObst_Shark(ObjectType); 
        public bool IsJackLantern => GameConsts.IsJackLantern(ObjectType);
        public bool IsGhost => GameConsts.IsObst_Ghost(ObjectType);
        public bool IsWolf => GameConsts.IsObst_Wolf(ObjectType);
        public bool IsIdol => GameConsts.IsObst_Idol(ObjectType);
        public bool IsBear => GameConsts.IsObst_Bear(ObjectType);
        public bool IsChristmasTree => GameConsts.IsChristmasTree(ObjectType);
        public bool IsChristmasBall => GameConsts.IsChristmasBall(ObjectType);
        public bool IsRock_pass => GameConsts.IsRock_pass(ObjectType);
        public bool IsTables => GameConsts.IsTables(ObjectType);
		public bool IsObelisk => GameConsts.IsObelisk(ObjectType);
		public bool IsFlyship => GameConsts.IsFlyship(ObjectType);
		public bool IsGap => GameConsts.IsGap(ObjectType);
        public bool IsWall => GameConsts.IsWall(ObjectType);
  		public bool IsDef_tower => GameConsts.IsDef_tower(ObjectType);
        public bool IsKuvshin => GameConsts.IsKuvshin(ObjectType);
        public bool IsRudnik => GameConsts.IsRudnik(ObjectType);
        public bool IsHeaven_forge => GameConsts.IsHeaven_forge(ObjectType);
        public bool IsCrystals => GameConsts.IsCrystals(ObjectType);

    }

}
