using System.Collections.Generic;
using TimeManagerEngine.Host.Scenes;
using UnityEngine;
using static TimeManagerEngine.Host.Prefabs.GamePrefabs;

namespace TimeManagerEngine.Host.Prefabs
{
    /// <summary>
    /// The map objects that ObjectsManager instantiates (GetPrefab, LoadData, CreateBuilding, the
    /// production buildings' products) and the children, icons, work points and animation data their
    /// scripts look up. A map object is clicked on its root: the collider and the tk2dUIItem that
    /// BaseMapObject listens to are there.
    /// </summary>
    internal static class MapPrefabs
    {
        private const tk2dSpriteAnimationClip.WrapMode Once = tk2dSpriteAnimationClip.WrapMode.Once;
        private const tk2dSpriteAnimationClip.WrapMode Loop = tk2dSpriteAnimationClip.WrapMode.Loop;

        internal static void Fill(ObjectsManager om)
        {
            om.prefab_baseObject = Get("MapObject", () => Map<BaseMapObject>("MapObject", "map_object").gameObject);
            om.prefab_hall = Get("Hall", Hall);
            om.prefab_buildingArea = Get("BuildingPlace", () => Map<BuildingArea>("BuildingPlace", "building_place01").gameObject);
            om.prefab_obstacle = Get("Obstacle", Obstacle);
            // GetPrefab gives every obstacle, the lily too, prefab_obstacle before it asks for this one.
            om.prefab_waterlily = om.prefab_obstacle;

            om.prefabs_houses = Tiers("House", ResourceType.Res_Worker);
            om.prefabs_wizardHouses = Tiers("WizardHouse", ResourceType.Res_Wizard);
            om.prefabs_firemanHouses = Tiers("FiremanHouse", ResourceType.Res_Fireman);
            om.prefabs_humoristHouses = Tiers("HumoristHouse", ResourceType.Res_Humorist);
            om.prefab_workshop = Get("WorkshopHouse", () => House("WorkshopHouse", 3, ResourceType.Res_Worker));
            om.prefab_healerhouse = Get("HealerHouse", () => House("HealerHouse", 1, ResourceType.Res_Healer));

            om.prefabs_mills = Tiers("Mill", ResourceType.Res_Food);
            om.prefabs_sawmills = Tiers("Sawmill", ResourceType.Res_Wood);
            om.prefabs_quarries = Tiers("Quarry", ResourceType.Res_Stone);
            om.prefabs_mines = Tiers("Mine", ResourceType.Res_Gem);
            om.prefab_altar = Get("Altar", () => Production<Altar>("Altar", "altar_broken", ResourceType.Res_Food, false));

            om.prefab_farm = Get("Farm", () => Map<Farm>("Farm", "farm_norn").gameObject);
            om.prefab_lantern = Get("Lantern", () => Shining<Lantern>("Lantern", "lantern", false));
            om.prefab_jackLantern = Get("JackLantern", () => Shining<JackLantern>("JackLantern", "garden_bed_1", true));
            om.prefab_christmasTree = Get("ChristmasTree", () => Shining<ChristmasTree>("ChristmasTree", "garden_bed_1", true));
            om.prefab_christmasBall = Get("ChristmasBall", () => Shining<ChristmasBall>("ChristmasBall", "garden_bed_1", true));
            om.prefab_gardenTree = Get("GardenTree", GardenTree);
            om.prefab_deadTree = Get("DeadTree", DeadTree);
            om.prefab_stoneHeadge = Get("Stoneheadge", Stoneheadge);
            om.prefab_waterColumn = Get("WaterColumn", WaterColumn);
            om.prefab_magicTree = Get("MagicTree", MagicTree);
            om.prefab_bees = Get("Bees", Bees);
            om.prefab_beehives = Get("Beehives", () => Map<Beehives>("Beehives", "beehives_0_destroy").gameObject);
            om.prefab_fishnet = Get("FishNet", () => Map<FishNet>("FishNet", "fish_net_broken").gameObject);
            om.prefab_tower = Get("Tower", () => Signalled<Tower>("Tower", "tower"));
            om.prefab_wharf = Get("Wharf", () => Map<Wharf>("Wharf", "port_broken").gameObject);
            om.prefab_portal = Get("Portal", () => Map<Portal>("Portal", "portal_blue").gameObject);
            om.prefab_castle = Get("Castle", () => Map<Castle>("Castle", "castle_broken", 300, 300).gameObject);
            om.prefab_statue = Get("Statue", () => Signalled<Statue>("Statue", "statue_broken"));
            om.prefab_cableway = Get("Cableway", () => Map<Cableway>("Cableway", "cableway_broken").gameObject);
            om.prefab_magiclamp = Get("MagicLamp", MagicLamp);
            om.prefab_ifrit = Get("Ifrit", () => Creature<Ifrit>("Ifrit"));
            om.prefab_barn = Get("Barn", Barn);
            om.prefab_geese = Get("Geese", () => Creature<Geese>("Geese"));
            om.prefab_chest_product = Get("ChestProduct", ChestProduct);
            om.prefab_fern = Get("Fern", Fern);
            om.prefab_kraken = Get("Kraken", () => { GameObject kraken = Prefab("Kraken"); Sprite(kraken, "kraken"); return kraken; });
            om.magicparticle = Get("MagicParticle", () => { GameObject magic = Prefab("MagicParticle"); magic.AddComponent<ParticleSystem>().loop = true; return magic; });

            om.prefab_sleepyhead = Get("Sleepyhead", () => Sleepyhead("Sleepyhead"));
            om.prefab_sleepyhead2 = Get("Sleepyhead2", () => Sleepyhead("Sleepyhead2"));
            om.prefab_ghost = Get("Ghost", () => Sleepyhead("Ghost"));
            om.prefab_wolf = Get("Wolf", () => Sleepyhead("Wolf"));
            om.prefab_idol = Get("Idol", () => Sleepyhead("Idol"));
            om.prefab_bear = Get("Bear", () => Sleepyhead("Bear"));
            om.prefab_troll = Get("Troll", () => Troll("Troll"));
            om.prefab_troll2 = Get("Troll2", () => Troll("Troll2"));
            om.prefab_fish = Get("Fish", () => Troll("Fish"));
            om.prefab_fish2 = Get("Fish2", () => Troll("Fish2"));
            om.prefab_tornado = Get("Tornado", () => Troll("Tornado"));
            om.prefab_bats = Get("Bats", () => Troll("Bats"));
            om.prefab_stonewall = Get("Stonewall", () => Troll("Stonewall"));
            om.prefab_shark = Get("Shark", () => Troll("Shark"));

            om.prefab_rock_pass = Get("Rock_pass", () => Quest("Rock_pass"));
            om.prefab_obelisk = Get("Obelisk", () => Quest("Obelisk"));
            om.prefab_flyship = Get("Flyship", () => Quest("Flyship"));
            om.prefab_gap = Get("Gap", () => Quest("Gap"));
            om.prefab_wall = Get("Wall", () => Quest("Wall"));
            om.prefab_def_tower = Get("Def_tower", () => Quest("Def_tower"));
            om.prefab_rudnik = Get("Rudnik", () => Quest("Rudnik"));
            om.prefab_heaven_forge = Get("Heaven_forge", () => Quest("Heaven_forge"));
            om.prefab_crystals = Get("Crystals", () => Quest("Crystals"));
            om.prefab_tables = Get("Tables", () => Quest("Tables"));
            om.prefab_kuvshin = Get("Kuvshin", Kuvshin);
            om.prefab_questTables = Get("QuestTables", () => QuestTables("QuestTables", "tables_stage_1"));
            om.prefab_gapr = Get("Gapr", () => QuestTables("Gapr", "gapr_stage_1_1"));
            om.prefab_crystalr = Get("Crystalr", () => QuestTables("Crystalr", "obst_crystalr"));

            // Unity deserialises these inspector lists as empty ones.
            if (om.hallsList == null)
            {
                om.hallsList = new List<BaseMapObject>();
            }
            if (om.firemans == null)
            {
                om.firemans = new List<Fireman>();
            }
            if (om.questresurce == null)
            {
                om.questresurce = new List<Obstacle>();
            }
            if (om.questObject == null)
            {
                om.questObject = new QuestObject[0];
            }
        }

        /// <summary>
        /// A map object: the component, its sprite, a box collider and the tk2dUIItem that selects it
        /// (none of them when the caller adds its own collider).
        /// </summary>
        internal static T Map<T>(string name, string spriteName, float width = 150, float height = 150, bool box = true) where T : BaseObject
        {
            GameObject go = Prefab(name);
            T obj = go.AddComponent<T>();
            obj.objectsAtlas = SceneKit.Atlas;
            obj.spriteObject = Sprite(go, spriteName);
            if (box)
            {
                Box(go, width, height);
            }
            obj.uiItem = go.AddComponent<tk2dUIItem>();
            return obj;
        }

        /// <summary>Work points around the object where units stand (products spawn at one of them).</summary>
        private static void WorkPoints(BaseMapObject obj, int count)
        {
            obj.workPoints = new List<WorkPoint>();
            for (int i = 0; i < count; i++)
            {
                Transform point = Child(obj.gameObject, "WorkPoint" + i, -40 + 40 * i, -60).transform;
                obj.workPoints.Add(new WorkPoint { visualPoint = point });
            }
        }

        /// <summary>The "upgradeableIcon" child that House and UpgradeableBuilding switch.</summary>
        private static void UpgradeIcon(GameObject go)
        {
            tk2dSprite icon = SpriteChild(go, "upgradeableIcon", "building_not_enough_resources_to_upgrade", 60, 80, -1, false);
            SceneKit.Set(go.AddComponent<UpgradeableBuilding>(), "upgradeableIcon", icon);
        }

        private static GameObject Icon(GameObject go, string name, string spriteName, float x)
        {
            return SpriteChild(go, name, spriteName, x, 100, -1, false).gameObject;
        }

        /// <summary>The three tiers of a house or production kind, named Kind01..Kind03.</summary>
        private static List<GameObject> Tiers(string kind, ResourceType type)
        {
            List<GameObject> tiers = new List<GameObject>();
            for (int level = 1; level <= 3; level++)
            {
                string name = kind + "0" + level;
                bool house = kind.EndsWith("House");
                tiers.Add(Get(name, () => house ? House(name, level, type) : Production<ProductionBuilding>(name, name.ToLower(), type, true)));
            }
            return tiers;
        }

        /// <summary>
        /// A house: a unit icon per unit, the healer icons, the upgrade icon. workerType is the
        /// inspector value that Init keeps for the workshop. The healer house, which no healer
        /// visits (its own healer enters it on coming home), has no active-healer icon.
        /// </summary>
        private static GameObject House(string name, int units, ResourceType workerType)
        {
            House house = Map<House>(name, name.ToLower(), 160, 160);
            house.workerType = workerType;
            house.iconUnit = new tk2dBaseSprite[units];
            for (int i = 0; i < units; i++)
            {
                house.iconUnit[i] = SpriteChild(house.gameObject, "UnitIcon" + i, "icon_unit", -30 + 30 * i, 90, -1);
            }
            house.m_HealerIcon = Icon(house.gameObject, "HealerIcon", "icon_healer", 0);
            if (workerType != ResourceType.Res_Healer)
            {
                house.m_ActiveHealerIcon = Icon(house.gameObject, "ActiveHealerIcon", "icon_healer_active", 40);
            }
            UpgradeIcon(house.gameObject);
            return house.gameObject;
        }

        /// <summary>
        /// A production building: the product type, the work animation that plays through each
        /// cycle, the humorist and broken icons, work points for the product, the upgrade icon.
        /// </summary>
        private static GameObject Production<T>(string name, string spriteName, ResourceType product, bool upgradeable) where T : ProductionBuilding
        {
            T building = Map<T>(name, spriteName, 160, 160);
            GameObject go = building.gameObject;
            building.product_type = product;
            building.workAnim = WorkAnimation(go);
            building.m_HumoristIcon = Icon(go, "HumoristIcon", "icon_humorist", -40);
            building.m_ActiveHumoristIcon = Icon(go, "ActiveHumoristIcon", "icon_humorist_active", -40);
            building.brokenIcon = Icon(go, "BrokenIcon", "icon_broken_building", 0);
            building.brokenHeadIcon = Icon(go, "BrokenHeadIcon", "icon_head_repair", 40);
            WorkPoints(building, 3);
            if (upgradeable)
            {
                UpgradeIcon(go);
            }
            return go;
        }

        /// <summary>
        /// A BuildingAnimation of one cycle part that plays the "work" clip of a tk2d animator once;
        /// it repeats until stopped.
        /// </summary>
        private static BuildingAnimation WorkAnimation(GameObject parent)
        {
            GameObject go = Child(parent, "WorkAnim", 0, 40, -1);
            Sprite(go, "work_1");
            tk2dSpriteAnimator animator = SpriteAnimator(go, Library("Work", Once, 6, 10, "work"));
            BuildingAnimation animation = go.AddComponent<BuildingAnimation>();
            animation.objectsToEnable = new List<UnityEngine.Object>();
            animation.objectsToDisable = new List<UnityEngine.Object>();
            animation.objectsToEnableAfterRepeat = new List<UnityEngine.Object>();
            animation.repeatCount = -1;
            animation.cycleParts = new List<BuildingAnimationCyclePart>
            {
                new BuildingAnimationCyclePart
                {
                    anims = new List<tk2dSpriteAnimator> { animator },
                    legacyAnims = new List<Animation>(),
                    legacyAnims_clips = new List<AnimationClip>(),
                    objectsToEnable = new List<UnityEngine.Object>(),
                    objectsToEnableByTriggers = new List<BuildingAnimationCyclePart.ObjectEnabledByTrigger>(),
                },
            };
            return animation;
        }

        private static GameObject Hall()
        {
            Hall hall = Map<Hall>("Hall", "hall", 200, 200);
            GameObject go = hall.gameObject;
            hall.tradePanel = Child(go, "TradePanel", 0, 140, -5, false);
            SpriteChild(hall.tradePanel, "Back", "hall_trade_panel");
            hall.lbl_title = SceneKit.Text("Title", hall.tradePanel, "", 0, 50);
            hall.icon_from = IconView(hall.tradePanel, "IconFrom", -60);
            hall.lbl_from = SceneKit.Text("From", hall.tradePanel, "", -30, 0);
            hall.icon_to = IconView(hall.tradePanel, "IconTo", 30);
            hall.lbl_to = SceneKit.Text("To", hall.tradePanel, "", 60, 0);
            hall.enoughColor = Color.white;
            hall.notEnoughColor = new Color(1f, 0f, 0f, 1f);
            hall.lights = new List<GameObject>
            {
                SpriteChild(go, "Light0", "hall_light", -40, 40, -1).gameObject,
                SpriteChild(go, "Light1", "hall_light", 40, 40, -1).gameObject,
            };
            return go;
        }

        internal static GameIconView IconView(GameObject parent, string name, float x)
        {
            GameIconView icon = Child(parent, name, x, 0).AddComponent<GameIconView>();
            icon.iconSprite = icon.GetComponent<tk2dSprite>();
            icon.iconsAtlas = SceneKit.Atlas;
            return icon;
        }

        /// <summary>
        /// Obstacles and resources (and the products of buildings): a MeshCollider, which the fern
        /// switches off when it opens, a 2D collider that a gremlin's trigger meets, and the path
        /// blocker a fern shows.
        /// </summary>
        private static GameObject Obstacle()
        {
            Obstacle obstacle = Map<Obstacle>("Obstacle", "obstacle", 0, 0, false);
            GameObject go = obstacle.gameObject;
            go.AddComponent<MeshCollider>();
            go.AddComponent<BoxCollider2D>().size = new Vector2(80, 80);
            obstacle.renderer_pathBlocker = Child(go, "PathBlocker", 0, 0, 0, false).AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>The fern model an Obstacle puts over itself: Animator bool IsOpened, idle particles.</summary>
        private static GameObject Fern()
        {
            GameObject go = Prefab("Fern");
            Sprite(go, "fern");
            RuntimeAnimatorController controller = Controller().Loop("closed").Loop("opened");
            controller.AddTransition(null, "opened", null, "IsOpened", true);
            controller.AddTransition(null, "closed", null, "IsOpened", false);
            Animator(go, controller);
            Particles(go, "IdleParticles", 1, true);
            return go;
        }

        /// <summary>A map object with a bed under it and a shine sprite that is off until it glows.</summary>
        private static GameObject Shining<T>(string name, string spriteName, bool withBed) where T : BaseMapObject
        {
            T obj = Map<T>(name, spriteName);
            GameObject go = obj.gameObject;
            tk2dSprite shine = SpriteChild(go, "Shine", name.ToLower() + "_shine", 0, 0, -1, false);
            GameObject bed = withBed ? SpriteChild(go, "Bed", "garden_bed_2", 0, -20, 1, false).gameObject : null;
            if (obj is Lantern)
            {
                (obj as Lantern).shinwSprite = shine;
            }
            else if (obj is JackLantern)
            {
                (obj as JackLantern).shinwSprite = shine;
                (obj as JackLantern).bed = bed;
            }
            else if (obj is ChristmasTree)
            {
                (obj as ChristmasTree).shinwSprite = shine;
                (obj as ChristmasTree).bed = bed;
            }
            else if (obj is ChristmasBall)
            {
                (obj as ChristmasBall).shinwSprite = shine;
                (obj as ChristmasBall).bed = bed;
            }
            return go;
        }

        private static GameObject GardenTree()
        {
            GardenTree tree = Map<GardenTree>("GardenTree", "garden_bed_1");
            tree.bed = SpriteChild(tree.gameObject, "Bed", "garden_bed_2", 0, -20, 1, false).gameObject;
            return tree.gameObject;
        }

        private static GameObject DeadTree()
        {
            DeadTree tree = Map<DeadTree>("DeadTree", "garden_tress_burnen_0");
            tree.sprite_flowers = SpriteChild(tree.gameObject, "Flowers", "garden_flowers", 0, -30, -1);
            tree.leafParticles = Particles(tree.gameObject, "Leaves", 1);
            return tree.gameObject;
        }

        private static GameObject Stoneheadge()
        {
            Stoneheadge stone = Map<Stoneheadge>("Stoneheadge", "stonehenge_part_0_broken");
            stone.sparkleParticles = Particles(stone.gameObject, "Sparkles", 1);
            return stone.gameObject;
        }

        /// <summary>A well: work point 0 is the fill spot, 2 and on are the queue; the bucket shows while filling.</summary>
        private static GameObject WaterColumn()
        {
            WaterColumn column = Map<WaterColumn>("WaterColumn", "water_column_0");
            column.bucket = SpriteChild(column.gameObject, "Bucket", "water_column_bucket", 20, -40, -9, false).gameObject;
            WorkPoints(column, 5);
            return column.gameObject;
        }

        /// <summary>The magic tree's legacy Animation with its restore clip as the default clip.</summary>
        private static GameObject MagicTree()
        {
            MagicTree tree = Map<MagicTree>("MagicTree", "magic_tree");
            tree.m_Animator = tree.gameObject.AddComponent<Animation>();
            tree.m_Animator.playAutomatically = false;
            tree.m_Animator.clip = new AnimationClip("magic_tree_restore", 2f);
            tree.m_Animator.AddClip(tree.m_Animator.clip, "magic_tree_restore");
            return tree.gameObject;
        }

        private static GameObject Bees()
        {
            Bees bees = Map<Bees>("Bees", "bees");
            bees.beesParticles = Particles(bees.gameObject, "BeesParticles", 1, true);
            return bees.gameObject;
        }

        /// <summary>Tower and statue: a signal that Restore turns on.</summary>
        private static GameObject Signalled<T>(string name, string spriteName) where T : BaseBuilding
        {
            T building = Map<T>(name, spriteName, 150, 250);
            SceneKit.Set(building, "signal", SpriteChild(building.gameObject, "Signal", "signal", 0, 120, -1, false).gameObject);
            return building.gameObject;
        }

        private static GameObject MagicLamp()
        {
            MagicLamp lamp = Map<MagicLamp>("MagicLamp", "magiclamp_0_destroy");
            lamp.effect = Particles(lamp.gameObject, "Effect", 1, true, false).gameObject;
            lamp.bees = Child(lamp.gameObject, "Bees");
            return lamp.gameObject;
        }

        private static GameObject Barn()
        {
            Barn barn = Map<Barn>("Barn", "barn_0_destroy");
            barn.effects = new List<GameObject>
            {
                Particles(barn.gameObject, "EffectMid", 1, true, false).gameObject,
                Particles(barn.gameObject, "EffectDestroyed", 1, true, false).gameObject,
            };
            barn.bees = Child(barn.gameObject, "Bees");
            return barn.gameObject;
        }

        /// <summary>Geese and ifrit: a tk2d animator with the idle clips, and their particles.</summary>
        private static GameObject Creature<T>(string name) where T : BaseMapObject
        {
            T creature = Map<T>(name, name.ToLower() + "_idle_left_1_1");
            GameObject go = creature.gameObject;
            tk2dSpriteAnimator animator = SpriteAnimator(go, Library(name, Loop, 4, 8,
                "Troll_idle_left_1", "Troll_idle_left_2", "Troll_idle_left_3", "Troll_idle_right_1", "Troll_idle_right_2", "Troll_idle_right_3"));
            GameObject bees = Child(go, "Bees");
            ParticleSystem particles = Particles(go, "Particles", 1, true);
            if (creature is Geese)
            {
                (creature as Geese).animator = animator;
                (creature as Geese).bees = bees;
                (creature as Geese).beesParticles = particles;
            }
            else if (creature is Ifrit)
            {
                (creature as Ifrit).animator = animator;
                (creature as Ifrit).bees = bees;
                (creature as Ifrit).beesParticles = particles;
            }
            return go;
        }

        /// <summary>
        /// The chest with ivy: the stage sprite and ten tentacles (each with the child it hides when
        /// open), work points where the reward lands.
        /// </summary>
        private static GameObject ChestProduct()
        {
            ChestProduct chest = Map<ChestProduct>("ChestProduct", "chest_product");
            GameObject go = chest.gameObject;
            chest.stage = SpriteChild(go, "Stage", "ivy_0_v1", 0, 0, -1);
            for (int i = 0; i < 10; i++)
            {
                tk2dSprite tentacle = SpriteChild(go, "Tentacle" + i, "ivy_" + (i + 1) + "_v1", -50 + 10 * i, 30, -2);
                SpriteChild(tentacle.gameObject, "Leaf", "ivy_leaf");
                chest.tentacles.Add(tentacle);
            }
            chest.m_ActiveHumoristIcon = Icon(go, "ActiveHumoristIcon", "icon_humorist_active", -40);
            WorkPoints(chest, 3);
            return go;
        }

        /// <summary>
        /// Sleepyhead-like obstacles (also ghost, wolf, idol, bear): a 3D model turned on a pivot, an
        /// Animator with the "sleepDead" death, the SphereCollider the tutorials switch, a path blocker.
        /// </summary>
        private static GameObject Sleepyhead(string name)
        {
            GameObject go = Prefab(name);
            Sleepyhead sleepy = go.AddComponent<Sleepyhead>();
            sleepy.objectsAtlas = SceneKit.Atlas;
            go.AddComponent<SphereCollider>().radius = 70;
            sleepy.uiItem = go.AddComponent<tk2dUIItem>();
            GameObject model = Child(go, "Model");
            Sprite(model, name.ToLower());
            sleepy.modelPivot = model.transform;
            sleepy.animator = Animator(model, Controller().Loop("sleep", 2f).Once("sleepDead", 2f, null));
            sleepy.renderer_pathBlocker = Child(go, "PathBlocker").AddComponent<MeshRenderer>();
            return go;
        }

        /// <summary>
        /// Troll-like obstacles (also fish, tornado, bats, stonewall, shark): a tk2d animator whose
        /// stand and yawn clips play once each, one after another.
        /// </summary>
        private static GameObject Troll(string name)
        {
            Troll troll = Map<Troll>(name, name.ToLower() + "_stand_left_1", 150, 150);
            GameObject go = troll.gameObject;
            troll.animator = SpriteAnimator(go, Library(name, Once, 4, 8, "Troll_stand_left", "Troll_stand_right", "Troll_yawn_left", "Troll_yawn_right"));
            SceneKit.Set(troll, "render", go.GetComponent<MeshRenderer>());
            return go;
        }

        /// <summary>
        /// A quest object. objectList holds five parts (octopus, rays, lamps, effects: each with an
        /// Animator for its bools, a SpriteRenderer, a LineRenderer), the first two with three
        /// children that carry particles and a wiggling child; crystals take spriteList and materials.
        /// </summary>
        private static GameObject Quest(string name)
        {
            QuestObject quest = Map<QuestObject>(name, name.ToLower() + "_stage_1", 250, 250);
            GameObject go = quest.gameObject;
            go.AddComponent<Animator>();
            quest.objectList = new List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                // The crystals' ray and the rudnik's explosions (part 1) are shown by their
                // renderer and children; the ray is drawn once ShowRay enables it.
                GameObject part = Child(go, "Part" + i, 0, 60, -1, i == 1 && (name == "Crystals" || name == "Rudnik"));
                part.AddComponent<Animator>();
                part.AddComponent<SpriteRenderer>();
                part.AddComponent<LineRenderer>().enabled = false;
                int subParts = i < 2 ? 3 : 0;
                for (int j = 0; j < subParts; j++)
                {
                    GameObject sub = Child(part, "Sub" + j, -40 + 40 * j, 0, 0, false);
                    sub.AddComponent<ParticleSystem>();
                    Child(sub, "Wiggle").AddComponent<DecorAssetWiggleAnimator>();
                }
                quest.objectList.Add(part);
            }
            quest.componentsLIst = new List<GameObject>();
            for (int i = 1; i <= 4; i++)
            {
                quest.spriteList.Add(SceneKit.Image("crystal_ray_" + i));
                quest.materials.Add(new Material());
            }
            WorkPoints(quest, 3);
            return go;
        }

        /// <summary>
        /// The jug, hidden at stage 1 (QuestObject turns its renderer and its Animator off). At stage 2
        /// the Animator, on again, takes the bool "show" to its "Show" state, whose event shows the
        /// sprite again (GameIconView.SetIcon turns the renderer on), as the engine's clip would.
        /// </summary>
        private static GameObject Kuvshin()
        {
            GameObject go = Quest("Kuvshin");
            GameIconView view = go.AddComponent<GameIconView>();
            view.iconSprite = go.GetComponent<tk2dSprite>();
            view.iconsAtlas = SceneKit.Atlas;
            RuntimeAnimatorController controller = Controller();
            controller.AddState("Hidden", 1f, true);
            controller.AddState("Show", 1f, false, new AnimationEvent { time = 0f, functionName = "SetIcon", stringParameter = "kuvshin_stage_2" });
            controller.AddTransition("Hidden", "Show", null, "show", true);
            go.GetComponent<Animator>().runtimeAnimatorController = controller;
            return go;
        }

        private static GameObject QuestTables(string name, string spriteName)
        {
            QuestTables tables = Map<QuestTables>(name, spriteName);
            tables.bed = SpriteChild(tables.gameObject, "Bed", "garden_bed_2", 0, -20, 1, false).gameObject;
            return tables.gameObject;
        }
    }
}
