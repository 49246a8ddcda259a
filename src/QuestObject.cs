/*
 * Runs a quest building on the map that steps through up to five numbered stages; for each object
 * type, each stage chooses a sprite, a sound and extra scene work such as animations, resource
 * grants or task notifications. SetState is the entry point for a stage change: it plays the
 * sound, swaps the sprite and then runs QuestSpecialOperation, which can move the state forward
 * again in the same call. QuestObjects that share a parent work together: crystals number and
 * check each other and then all fire rays at a goal object, and tables read the counter of their
 * rock-pass sibling. Coroutines start timed effects and set flags, and Update turns those flags
 * into movement each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TimeManagerEngine
{
    public class QuestObject : BaseMapObject
    {
        /// <summary>
        /// Numbering starts at 1, so the integer value matches the suffix used in sprite and act
        /// strings; stage3 gives the suffix 3.
        /// </summary>
        public enum State
        {
            stage1 = 1,
            stage2,
            stage3,
            stage4,
            stage5
        };

        public State state;
        public int treeNum;

        /// <summary>
        /// True once the object reaches its final stage: stage3 for most types, stage2 for
        /// crystals, stage4 for the mine and stage5 for the obelisk and gap. Obj_Tables has no
        /// entry, so it is never reported complete.
        /// </summary>
        public bool IsComplited
        {
            get
            {
                return ObjectType == ObjectType.Obj_Wall && state == State.stage3 ||
                                ObjectType == ObjectType.Obj_Def_tower && state == State.stage3 ||
                                ObjectType == ObjectType.Obj_Heaven_forge && state == State.stage3 ||
                                ObjectType == ObjectType.Obj_Flyship && state == State.stage3 ||
                                ObjectType == ObjectType.Obj_Rock_pass && state == State.stage3 ||
                                ObjectType == ObjectType.Obj_Kuvshin && state == State.stage3 ||
                                ObjectType == ObjectType.Obj_Crystals && state == State.stage2 ||
                                ObjectType == ObjectType.Obj_Rudnik && state == State.stage4 ||
                                ObjectType == ObjectType.Obj_Obelisk && state == State.stage5 ||
                                ObjectType == ObjectType.Obj_Gap && state == State.stage5;
            }
        }

        public GameObject bed;
        /// <summary>
        /// Target of the ShineUp and ShineDown alpha pulse.
        /// </summary>
        public tk2dSprite shinwSprite;

        /// <summary>
        /// When set, loadComponents gathers the children of Components into componentsLIst and
        /// UnselectComponent hides them.
        /// </summary>
        public bool componentsEnabled;
        public GameObject Components;
        public List<GameObject> componentsLIst;
        public List<string> componentsOpenList = new List<string>();

        public List<Sprite> spriteList = new List<Sprite>();
        public QuestObject RockPass;

        /// <summary>
        /// Runs the base update first, then applies the movement flags that coroutines set. Each
        /// flag moves its object a fixed distance per call, not a distance scaled by frame time.
        /// </summary>
        private void Update()
        {
            base.Update();
            if (ObjectType == ObjectType.Obj_Obelisk && octopusMove)
            {
                MoveOctopus();
            }

            if (followforOctopus)
            {
                FollowforOctopus();
            }

            // Only the crystal numbered 1 moves the shared octopus, so several crystals pointing
            // at the same target do not each push it.
            if (movementOctopus && crystalNum == 1)
            {
                MovementOctopus();
            }
        }

        /// <summary>
        /// Scene objects used by index; what each slot holds depends on ObjectType, and each type's
        /// code expects its slots to be filled (the mine reads up to index 4).
        /// </summary>
        public List<GameObject> objectList;
        /// <summary>
        /// On a rock pass this is the count that tables read through GetCountTablesLight.
        /// </summary>
        public int countOpenTables;
        public int countOpenGapr;
        public int countCrystal;

        private bool octopusMove;

        public List<Material> materials = new List<Material>();
        public int crystalNum;

        private bool followforOctopus;

        private bool movementOctopus;
        /// <summary>
        /// Maps each quest type to its sprite-name prefix; GetSpriteName appends the stage number.
        /// </summary>
        private Dictionary<ObjectType, string> StageSprites = new Dictionary<ObjectType, string>();
        public GameObject octopus;

        /// <summary>
        /// The dictionary is filled before base.Init and SetState because SetState builds sprite
        /// names from it right away. Dictionary.Add throws on a duplicate key, so Init must run
        /// only once per instance.
        /// </summary>
        public override void Init(ObjectType objType)
        {
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Rock_pass, "rock_pass_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Obelisk, "obelisk_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Flyship, "flyship_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Gap, "gap_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Wall, "wall_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Kuvshin, "kuvshin_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Def_tower, "def_tower_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Rudnik, "rudnik_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Heaven_forge, "heaven_forge_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Crystals, "crystals_stage_");
            StageSprites.Add(TimeManagerEngine.ObjectType.Obj_Tables, "tables_stage_");

            base.Init(objType);

            // Every object starts at stage1, which also hides objects such as the pitcher and the
            // gap until later stages.
            SetState(State.stage1);
            loadComponents();
        }

        /// <summary>
        /// Sets the stage, plays its sound, shows the stage sprite at full alpha and runs
        /// QuestSpecialOperation. That operation can write state directly or call SetState again,
        /// so the final state can be later than newState. Any type whose sprite is set here must be
        /// in StageSprites, or the lookup throws KeyNotFoundException.
        /// </summary>
        public void SetState(State newState)
        {
            state = newState;
            // PlaySound runs before any sprite change; for crystals it also renumbers all sibling
            // crystals, so crystalNum is current when QuestSpecialOperation reads it.
            PlaySound(ObjectType, state);
            if (state == State.stage1)
            {
                spriteObject.SetSprite(objectsAtlas, GetSpriteName(ObjectType, state));
                spriteObject.alpha = 1;

                QuestSpecialOperation();
                // The gap shows its first frame but keeps its renderer off until stage5 turns it
                // back on.
                if (ObjectType == ObjectType.Obj_Gap)
                {
                    spriteObject.SetSprite(objectsAtlas, "gap_stage_1");
                    GetComponent<MeshRenderer>().enabled = false;
                }
            }
            else if (state == State.stage2)
            {
                // The obelisk, gap and mine keep their previous sprite at stage2; the mine changes
                // its look through objectList animations instead.
                if (ObjectType != ObjectType.Obj_Obelisk && ObjectType != ObjectType.Obj_Gap && ObjectType != ObjectType.Obj_Rudnik
                    && state == State.stage2)
                {
                    spriteObject.SetSprite(objectsAtlas, GetSpriteName(ObjectType, state));
                }

                spriteObject.alpha = 1;

                QuestSpecialOperation();
            }
            else if (state == State.stage3)
            {
                // The mine's stage3 sprite is set later, by RudnikEffect after its 2.4-second
                // delay, so it is skipped here.
                if (ObjectType != ObjectType.Obj_Gap && ObjectType != ObjectType.Obj_Rudnik)
                {
                    spriteObject.SetSprite(objectsAtlas, GetSpriteName(ObjectType, state));
                }

                spriteObject.alpha = 1;

                QuestSpecialOperation();
            }
            else if (state == State.stage4)
            {
                // At stage4 QuestSpecialOperation runs both before and after the sprite change;
                // the stage4 switch in it has no cases.
                QuestSpecialOperation();
                if (ObjectType != ObjectType.Obj_Gap)
                {
                    spriteObject.SetSprite(objectsAtlas, GetSpriteName(ObjectType, state));
                }

                spriteObject.alpha = 1;

                QuestSpecialOperation();
            }
            else if (state == State.stage5)
            {
                QuestSpecialOperation();
                if (ObjectType != ObjectType.Obj_Gap)
                {
                    spriteObject.SetSprite(objectsAtlas, GetSpriteName(ObjectType, state));
                }

                spriteObject.alpha = 1;
            }

            // The collider is rebuilt on every call, so hit testing follows whatever sprite is now
            // shown.
            spriteObject.ForceCreateCollider();
        }

        /// <summary>
        /// Moves one stage on through SetState. From stage5 the cast gives 6, which no stage branch
        /// handles, so only the sound switch and the collider rebuild run.
        /// </summary>
        public void SetNextState()
        {
            SetState((State)((int)(state) + 1));
        }

        /// <summary>
        /// Joins the type's prefix and the stage number, so Obj_Wall at stage3 gives
        /// "wall_stage_3".
        /// </summary>
        string GetSpriteName(ObjectType objType, State state)
        {
            return StageSprites[objType] + ((int)state).ToString();
        }

        /// <summary>
        /// Returns the type's base name plus the stage number and logs the same text as a warning;
        /// a kuvshin at stage4 gives "kuvshin_4". Types without a branch fall through to the
        /// rock-pass string.
        /// </summary>
        public string GetActString()
        {
            if (ObjectType == ObjectType.Obj_Tables)
            {
                Debug.LogWarning("tables_" + (int)state);
                return "tables_" + (int)state;
            }

            if (ObjectType == ObjectType.Obj_Rock_pass)
            {
                Debug.LogWarning("rock_pass_" + (int)state);
                return "rock_pass_" + (int)state;
            }

            if (ObjectType == ObjectType.Obj_Flyship)
            {
                Debug.LogWarning("flyship_" + (int)state);
                return "flyship_" + (int)state;
            }

            if (ObjectType == ObjectType.Obj_Heaven_forge)
            {
                Debug.LogWarning("heaven_forge_" + (int)state);
                return "heaven_forge_" + (int)state;
            }

            if (ObjectType == ObjectType.Obj_Obelisk)
            {
                Debug.LogWarning("obelisk_" + (int)state);
                return "obelisk_" + (int)state;
            }

            if (ObjectType == ObjectType.Obj_Def_tower)
            {
                Debug.LogWarning("def_tower_" + (int)state);
                return "def_tower_" + (int)state;
            }

            if (ObjectType == ObjectType.Obj_Kuvshin)
            {
                Debug.LogWarning("kuvshin_" + (int)state);
                return "kuvshin_" + (int)state;
            }

            if (ObjectType == ObjectType.Obj_Wall)
            {
                Debug.LogWarning("wall_" + (int)state);
                return "wall_" + (int)state;
            }
            if (ObjectType == ObjectType.Obj_Crystals)
            {
                Debug.LogWarning("crystals_" + (int)state);
                return "crystals_" + (int)state;
            }
            if (ObjectType == ObjectType.Obj_Gap)
            {
                Debug.LogWarning("gap_" + (int)state);
                return "gap_" + (int)state;
            }
            if (ObjectType == ObjectType.Obj_Rudnik)
            {
                Debug.LogWarning("rudnik_" + (int)state);
                return "rudnik_" + (int)state;
            }


            Debug.LogWarning("rock_pass_" + (int)state);
            return "rock_pass_" + (int)state;
        }

        /// <summary>
        /// Lights the table lamp matching the rock pass's open-table count: a count of 2 turns on
        /// objectList[1]. A count of 0, or more than 4, lights nothing.
        /// </summary>
        public void ShowTablesLight()
        {
            int count = GetCountTablesLight();

            switch (count)
            {
                case 0:
                    break;
                case 1:
                    objectList[0].SetActive(true);
                    break;
                case 2:
                    objectList[1].SetActive(true);
                    break;
                case 3:
                    objectList[2].SetActive(true);
                    break;
                case 4:
                    objectList[3].SetActive(true);
                    break;
            }

            // This reads the object's own countOpenTables, not the sibling's, so the advance only
            // fires on the rock pass itself once four tables are open.
            if (countOpenTables == 4)
            {
                if (IsRock_pass)
                {
                    GetComponent<Animator>().SetBool("show", true);
                    SetNextState();
                }
            }
        }

        /// <summary>
        /// Scans all children of the parent, this object included, and returns countOpenTables of
        /// the first rock pass found, caching it in RockPass. Returns 0 if there is none; the
        /// object must have a parent.
        /// </summary>
        public int GetCountTablesLight()
        {
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (transform.parent.GetChild(i).GetComponent<QuestObject>() != null)
                    if (transform.parent.GetChild(i).GetComponent<QuestObject>().ObjectType == ObjectType.Obj_Rock_pass)
                    {
                        RockPass = transform.parent.GetChild(i).GetComponent<QuestObject>();
                        return transform.parent.GetChild(i).GetComponent<QuestObject>().countOpenTables;
                    }
            }

            return 0;
        }

        /// <summary>
        /// Reads countOpenTables; countOpenGapr changes only through getGaprNumb.
        /// </summary>
        public int GetCountOpenGap()
        {
            return countOpenTables;
        }

        public void ShowOpenGap()
        {
            SetNextState();
        }

        /// <summary>
        /// Plays the one-shot sound for the stages listed per type; other stages and types stay
        /// silent. Crystals play at stage2 and every later stage, and run CrystalCheck on every
        /// call whatever the stage.
        /// </summary>
        private void PlaySound(ObjectType objType, State state)
        {
            switch (objType)
            {
                case ObjectType.Obj_Def_tower:
                    if (state == State.stage3)
                    {
                        AudioManager.I.PlaySound(AudioClipId.defensive_towers);
                    }
                    break;
                case ObjectType.Obj_Wall:
                    if (state == State.stage3)
                    {
                        AudioManager.I.PlaySound(AudioClipId.walls_1);
                    }
                    break;
                case ObjectType.Obj_Obelisk:
                    if (state == State.stage5)
                    {
                        AudioManager.I.PlaySound(AudioClipId.ancient_obelisk);
                    }
                    break;
                case ObjectType.Obj_Flyship:
                    if (state == State.stage3)
                    {
                        AudioManager.I.PlaySound(AudioClipId.Hull_flying_ship_2);
                    }
                    break;
                case ObjectType.Obj_Kuvshin:
                    if (state == State.stage3)
                    {
                        AudioManager.I.PlaySound(AudioClipId.pitcher_trap_4);
                    }
                    if (state == State.stage4)
                    {
                        AudioManager.I.PlaySound(AudioClipId.pitcher_trap_4);
                    }
                    break;
                case ObjectType.Obj_Crystals:
                    if (state >= State.stage2)
                    {
                        AudioManager.I.PlaySound(AudioClipId.magic_crystals);
                    }
                    CrystalCheck();
                    break;
                case ObjectType.Obj_Rudnik:
                    if (state == State.stage4)
                    {
                        AudioManager.I.PlaySound(AudioClipId.mithril_mines);
                    }
                    break;
                case ObjectType.Obj_Heaven_forge:
                    if (state == State.stage3)
                    {
                        AudioManager.I.PlaySound(AudioClipId.heaven_forge);
                    }
                    break;

                default: break;
            }
        }

        /// <summary>
        /// Raises alpha by 0.5 per second, so a full sweep from 0 to 1 takes about two seconds,
        /// then hands over to ShineDown. Both are started by name so that StopCoroutine with a
        /// string can match them.
        /// </summary>
        IEnumerator ShineUp()
        {
            while (true)
            {
                if (shinwSprite.alpha < 1)
                {
                    shinwSprite.alpha += 0.5f * Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    StopCoroutine("ShineUp");
                    StartCoroutine("ShineDown");
                }
            }
        }

        IEnumerator ShineDown()
        {
            while (true)
            {
                if (shinwSprite.alpha > 0)
                {
                    shinwSprite.alpha -= 0.5f * Time.deltaTime;
                    yield return new WaitForEndOfFrame();
                }
                else
                {
                    StopCoroutine("ShineDown");
                    StartCoroutine("ShineUp");
                }
            }
        }

        /// <summary>
        /// Adds every child of Components to componentsLIst; the list is appended to, not cleared,
        /// so each extra call adds the children again.
        /// </summary>
        private void loadComponents()
        {
            if (componentsEnabled)
            {
                for (int i = 0; i < Components.transform.childCount; i++)
                {
                    componentsLIst.Add(Components.transform.GetChild(i).gameObject);
                }
            }
        }

        private void UnselectComponent()
        {
            if (componentsEnabled)
            {
                Components.SetActive(false);
                for (int i = 0; i < componentsLIst.Count; i++)
                {
                    componentsLIst[i].SetActive(false);
                }
            }
        }

        /// <summary>
        /// Runs the per-type scene work for the current stage. The stage checks are separate ifs,
        /// not else-ifs, so a case that moves state forward (rock pass, pitcher or crystals at
        /// stage2) also lets the later stage blocks run in the same call.
        /// </summary>
        void QuestSpecialOperation()
        {
            if (state == State.stage1)
            {
                switch (ObjectType)
                {
                    case ObjectType.Obj_Kuvshin:
                        this.GetComponent<MeshRenderer>().enabled = false;
                        this.GetComponent<Animator>().enabled = false;
                        break;
                }
            }

            if (state == State.stage2)
            {
                ResourcesAmount resources;

                switch (ObjectType)
                {
                    case ObjectType.Obj_Obelisk:
                        objectList[0].GetComponent<Animator>().SetBool("GoHome", true);
                        StartCoroutine(OctopusCoroutine());
                        SetNewWorkPointsforObelisk();
                        break;
                    case ObjectType.Obj_Tables:
                        resources = new ResourcesAmount();
                        resources.table = 5;
                        Player.I.AddResources(resources);
                        break;
                    case ObjectType.Obj_Rock_pass:
                        // The state is written directly, not through SetState, so no stage3 sprite
                        // or sound runs for the rock pass; the stage3 switch below has no
                        // rock-pass case.
                        state = State.stage3;

                        //get from 2 stage to 3
                        UnityEngine.Object.FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Rock_pass);
                        BaseMapObject someMapObject = transform.GetComponent<BaseMapObject>();

                        GameLogicManager.I.AfterObjectCreated(someMapObject);

                        UnityEngine.Object.FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Rock_pass);
                        AudioManager.I.PlaySound(AudioClipId.rock_passage_3);

                        break;
                    case ObjectType.Obj_Rudnik:
                        // Starts at index 1, so child 0 of objectList[0] keeps its wiggle timing;
                        // the others get a delay of 10000.
                        for (int i = 1; i < objectList[0].transform.childCount; i++)
                        {
                            objectList[0].transform.GetChild(i).transform.GetChild(0).GetComponent<DecorAssetWiggleAnimator>().TimeDelay = 10000;
                        }
                        objectList[3].SetActive(true);
                        objectList[3].GetComponent<Animator>().SetBool("show2", true);

                        objectList[2].GetComponent<Animator>().SetBool("show1", true);
                        AudioManager.I.PlaySound(AudioClipId.mithril_mines);


                        break;
                    case ObjectType.Obj_Crystals:
                        // CrystalCheck has already run from PlaySound, so crystalNum reflects this
                        // crystal's current position among its siblings.
                        colorCrystal(crystalNum);
                        objectList[0].gameObject.SetActive(true);
                        objectList[0].GetComponent<Animator>().SetBool("show", true);

                        // Fires only when this crystal is the last sibling to reach stage2.
                        // ShowCrystalsRay then calls SetState(stage3) on every crystal, and
                        // SetNextState moves this one on to stage4.
                        if (IsReadyCrystals())
                        {
                            ShowCrystalsRay();
                            state = State.stage3;

                            UnityEngine.Object.FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Crystals);
                            UnityEngine.Object.FindObjectOfType<AchievementManager>().EarnOctopusAchivment();


                            SetNextState();
                        }
                        break;
                    case ObjectType.Obj_Kuvshin:
                        this.GetComponent<Animator>().enabled = true;
                        this.GetComponent<Animator>().SetBool("show", true);
                        // Skips SetState, so the pitcher reaches stage3 without the stage3 sprite
                        // or sound; the stage3 sound plays only if a later SetState(stage4) runs.
                        state = State.stage3;
                        UnityEngine.Object.FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Kuvshin);
                        break;
                    case ObjectType.Obj_Heaven_forge:
                        AudioManager.I.PlaySound(AudioClipId.heaven_forge);
                        break;
                    default:
                        break;
                }
            }

            if (state == State.stage3)
            {
                switch (ObjectType)
                {
                    case ObjectType.Obj_Heaven_forge:
                        objectList[0].SetActive(true);
                        GetComponent<Animator>().SetBool("Show", true);
                        break;
                    case ObjectType.Obj_Rudnik:
                        // Shows the stage2 sprite for now; RudnikEffect swaps in the sprite of the
                        // stage current once its delay ends.
                        spriteObject.SetSprite(objectsAtlas, GetSpriteName(ObjectType, State.stage2));
                        StartCoroutine(RudnikEffect());
                        break;
                    case ObjectType.Obj_Def_tower:
                        break;
                }
            }

            if (state == State.stage4)
            {
                switch (ObjectType)
                {

                }
            }

            if (state == State.stage5)
            {

                switch (ObjectType)
                {
                    case ObjectType.Obj_Gap:
                        GameObject.FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Gap);
                        // The renderer is turned off and on again within the same call, so it ends
                        // up enabled.
                        GetComponent<MeshRenderer>().enabled = false;
                        objectList[0].SetActive(true);
                        objectList[1].SetActive(true);
                        objectList[2].SetActive(false);

                        GetComponent<MeshRenderer>().enabled = true;

                        objectList[3].SetActive(true);
                        // The gap's stage5 look comes from this frame sequence, because SetState
                        // skips the sprite change for Obj_Gap.
                        StartCoroutine(GapAnimation());

                        break;
                }
            }
        }

        /// <summary>
        /// Steps the gap through frames 1 to 3, 0.12 seconds apart (about half a second in total),
        /// with the tearing sound on the third frame.
        /// </summary>
        IEnumerator GapAnimation()
        {
            yield return new WaitForSeconds(0.12f);
            spriteObject.SetSprite(objectsAtlas, "gap_stage_1");
            yield return new WaitForSeconds(0.12f);
            spriteObject.SetSprite(objectsAtlas, "gap_stage_2");
            yield return new WaitForSeconds(0.12f);
            AudioManager.I.PlaySound(AudioClipId.tear_tissue_large);
            spriteObject.SetSprite(objectsAtlas, "gap_stage_3");
            yield return new WaitForSeconds(0.12f);
        }

        /// <summary>
        /// After one second, sets octopusMove; from then on Update moves objectList[0] toward the
        /// fixed point (-2800, 800).
        /// </summary>
        IEnumerator OctopusCoroutine()
        {
            yield return new WaitForSeconds(1f);
            octopusMove = true;
            yield return new WaitForSeconds(0.25f);
        }

        void MoveOctopus()
        {
            // MoveTowards moves at most 12 units per call and stops exactly on the target, so the
            // object stays there once it arrives.
            objectList[0].transform.position = Vector3.MoveTowards(objectList[0].transform.position, new Vector3(-2800, 800), 12f);
        }

        /// <summary>
        /// Adds one before returning, so the first call returns 1.
        /// </summary>
        public int getGaprNumb()
        {
            countOpenGapr += 1;
            return countOpenGapr;
        }

        /// <summary>
        /// Numbers the sibling crystals 1, 2, 3 and so on in child order and recolors each, so with
        /// three crystals the third child found gets crystalNum 3.
        /// </summary>
        public void CrystalCheck()
        {
            int nextCrystalNum = 1;
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                QuestObject obj = transform.parent.GetChild(i).GetComponent<QuestObject>();
                if (obj && obj.ObjectType == ObjectType.Obj_Crystals)
                {
                    obj.crystalNum = nextCrystalNum;
                    obj.colorCrystal(obj.crystalNum);
                    nextCrystalNum += 1;
                }
            }
        }

        /// <summary>
        /// Chooses the crystal sprite by number and stage: crystal 3 at stage2 becomes
        /// "crystal_3_2" and shows spriteList[2] on objectList[0]. num must be at least 1 and
        /// within spriteList. Stages other than 1 and 2 change nothing.
        /// </summary>
        public void colorCrystal(int num)
        {
            if (state == State.stage1)
            {
                GetComponent<tk2dSprite>().SetSprite("crystal_" + num + "_" + 1);
            }
            if (state == State.stage2)
            {
                GetComponent<tk2dSprite>().SetSprite("crystal_" + num + "_" + 2);
                objectList[0].gameObject.SetActive(true);
                objectList[0].GetComponent<SpriteRenderer>().sprite = spriteList[num - 1];
            }
        }

        /// <summary>
        /// Finds the first child of the EnvironmentManager object whose current sprite is named
        /// "crystalgoal" and draws this crystal's line to it at depth 489. If none is found, the
        /// line ends at the origin and octopus keeps its previous value.
        /// </summary>
        public void ShowRay(int num)
        {
            LineRenderer lr = objectList[1].GetComponent<LineRenderer>();
            Vector3 vec = new Vector3(0, 0);

            GameObject box = GameObject.FindObjectOfType<EnvironmentManager>().gameObject;
            for (int i = 0; i < box.transform.childCount; i++)
            {
                if (box.transform.GetChild(i).GetComponent<tk2dSprite>())
                {
                    if (box.transform.GetChild(i).GetComponent<tk2dSprite>().CurrentSprite.name == "crystalgoal")
                    {
                        vec = new Vector3(box.transform.GetChild(i).position.x, box.transform.GetChild(i).position.y, 489);
                        octopus = box.transform.GetChild(i).gameObject;

                        // Only crystal 1 attaches objectList[2] to the goal and shifts the goal's
                        // first child down 56 units, so the goal is adjusted only once.
                        if (num == 1)
                        {
                            objectList[2].transform.position = box.transform.GetChild(i).position;
                            objectList[2].SetActive(true);
                            objectList[2].transform.parent = box.transform.GetChild(i);
                            box.transform.GetChild(i).GetChild(0).position = new Vector3(box.transform.GetChild(i).GetChild(0).position.x, box.transform.GetChild(i).GetChild(0).position.y - 56f, -84);
                        }
                        // startfollowOctopus runs up to its first wait right away, so
                        // followforOctopus is already true when this returns.
                        StartCoroutine(startfollowOctopus());
                        break;
                    }
                }
            }

            objectList[3].SetActive(true);
            lr.SetPosition(0, new Vector3(objectList[0].transform.position.x, objectList[0].transform.position.y, 489));
            lr.SetPosition(1, vec);

            // Numbers 1 to 4 pick materials[0] to materials[3]; any other number keeps the line's
            // current material.
            switch (num)
            {
                case 1:
                    lr.material = materials[0];
                    break;
                case 2:
                    lr.material = materials[1];
                    break;
                case 3:
                    lr.material = materials[2];
                    break;
                case 4:
                    lr.material = materials[3];
                    break;
            }

            SetState(State.stage3);

            UnityEngine.Object.FindObjectOfType<TaskManager>().TaskSpecial(ObjectType.Obj_Crystals);

            lr.enabled = true;
            StartCoroutine(movementOctopusCorotuine());
        }

        /// <summary>
        /// True only if every sibling crystal, this one included, is at stage2; with no crystal
        /// siblings it returns true.
        /// </summary>
        public bool IsReadyCrystals()
        {
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (transform.parent.GetChild(i).GetComponent<QuestObject>()
                    && transform.parent.GetChild(i).GetComponent<QuestObject>().ObjectType == ObjectType.Obj_Crystals
                    && transform.parent.GetChild(i).GetComponent<QuestObject>().state != State.stage2)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Fires ShowRay on every sibling crystal using its own crystalNum, which moves each one to
        /// stage3 through SetState.
        /// </summary>
        public void ShowCrystalsRay()
        {
            for (int i = 0; i < transform.parent.childCount; i++)
            {
                if (transform.parent.GetChild(i).GetComponent<QuestObject>()
                    && transform.parent.GetChild(i).GetComponent<QuestObject>().ObjectType == ObjectType.Obj_Crystals
                    )
                {

                    transform.parent.GetChild(i).GetComponent<QuestObject>().ShowRay(transform.parent.GetChild(i).GetComponent<QuestObject>().crystalNum);
                    transform.parent.GetChild(i).GetComponent<QuestObject>().followforOctopus = true;
                }
            }
        }

        public bool IsNeedWoodResource()
        {
            if (ObjectType == ObjectType.Obj_Obelisk && state == State.stage3)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Called every frame while followforOctopus is set; the start stays at depth 489 and the
        /// end tracks the octopus's current position.
        /// </summary>
        public void FollowforOctopus()
        {
            LineRenderer lr = objectList[1].GetComponent<LineRenderer>();
            lr.SetPosition(0, new Vector3(objectList[0].transform.position.x, objectList[0].transform.position.y, 489));
            lr.SetPosition(1, octopus.transform.position);
        }

        /// <summary>
        /// Moves the octopus up to 2.8 units per call toward (1781, -288) and holds its grandchild
        /// at local z 67 while it moves.
        /// </summary>
        public void MovementOctopus()
        {
            octopus.transform.position = Vector3.MoveTowards(octopus.transform.position, new Vector3(1781, -288f), 2.8f);
            octopus.transform.GetChild(0).GetChild(0).transform.localPosition = new Vector3(octopus.transform.GetChild(0).GetChild(0).transform.localPosition.x, octopus.transform.GetChild(0).GetChild(0).transform.localPosition.y, 67);
        }

        /// <summary>
        /// Delays the octopus move by 1.5 seconds after the ray appears; the move itself is gated
        /// on crystalNum 1 in Update.
        /// </summary>
        IEnumerator movementOctopusCorotuine()
        {
            yield return new WaitForSeconds(1.5f);
            movementOctopus = true;
        }

        /// <summary>
        /// The ray follows the octopus for 7.5 seconds, then the line renderer is hidden.
        /// </summary>
        IEnumerator startfollowOctopus()
        {
            followforOctopus = true;
            yield return new WaitForSeconds(7.5f);
            followforOctopus = false;
            objectList[1].GetComponent<LineRenderer>().enabled = false;
        }

        public void OctopusforKuvshin()
        {
            objectList[0].GetComponent<Animator>().SetBool("show", true);
        }

        /// <summary>
        /// Turns objectList[2] off after 0.4 seconds and on again 0.01 seconds later.
        /// </summary>
        IEnumerator rudnikSC()
        {
            yield return new WaitForSeconds(0.4f);
            objectList[2].SetActive(false);
            yield return new WaitForSeconds(0.01f);
            objectList[2].SetActive(true);
        }

        /// <summary>
        /// Shows objectList[4] for 2.4 seconds, then plays the explosion sound, enables and plays
        /// every particle child of objectList[1], and sets the sprite from the state current at
        /// that moment.
        /// </summary>
        IEnumerator RudnikEffect()
        {
            objectList[4].SetActive(true);
            yield return new WaitForSeconds(2.4f);
            objectList[4].SetActive(false);

            AudioManager.I.PlaySound(AudioClipId.mithril_mines_exp);
            for (int i = 0; i < objectList[1].transform.childCount; i++)
            {
                objectList[1].transform.GetChild(i).gameObject.SetActive(true);
                objectList[1].transform.GetChild(i).gameObject.GetComponent<ParticleSystem>().Play();
            }
            spriteObject.SetSprite(objectsAtlas, GetSpriteName(ObjectType, state));
        }

        /// <summary>
        /// Moves work point i to child i of objectList[1]; objectList[1] needs at least as many
        /// children as there are work points.
        /// </summary>
        public void SetNewWorkPointsforObelisk()
        {
            for (int i = 0; i < workPoints.Count; i++)
            {
                workPoints[i].visualPoint.position = objectList[1].transform.GetChild(i).transform.position;
            }
        }
    }

}
