using UnityEngine;
using static TimeManagerEngine.Host.Prefabs.GamePrefabs;

namespace TimeManagerEngine.Host.Prefabs
{
    /// <summary>
    /// The five units that houses spawn. Each has a "Model" child (turned while walking, hidden
    /// while some units work) with the Animator and the *AnimationEvents component that forwards the
    /// Animator's events to the unit, a shadow, and the stun and boost effects. The Animator holds
    /// every state the units play: idle, Run, Stun, honk and the work states of each kind.
    /// </summary>
    internal static class UnitPrefabs
    {
        internal static void Fill(ObjectsManager om)
        {
            om.prefab_worker = Get("Worker", Worker);
            om.prefab_fireman = Get("Fireman", Fireman);
            om.prefab_wizard = Get("Wizard", Wizard);
            om.prefab_humorist = Get("Humorist", Humorist);
            om.prefab_healer = Get("Healer", Healer);
        }

        /// <summary>The states every unit has; honk is also played on collection items.</summary>
        private static RuntimeAnimatorController Common()
        {
            return Controller().Loop("idle").Loop("Run", 0.6f).Loop("Stun");
        }

        private static T Unit<T>(string name, RuntimeAnimatorController controller) where T : Unit
        {
            GameObject go = Prefab(name);
            T unit = go.AddComponent<T>();
            GameObject model = Child(go, "Model");
            Sprite(model, name.ToLower());
            unit.modelTransfrom = model.transform;
            unit.modelShadow = Child(go, "Shadow", 0, 0, 1);
            unit.animator = Animator(model, controller);
            unit.effect_stun = SpriteChild(go, "StunEffect", "effect_stun", 0, 60, -1, false).gameObject;
            unit.effect_speedBoost = Child(go, "SpeedBoostEffect", 0, 0, 0, false);
            unit.effect_speedBoost.AddComponent<TrailRenderer>();
            unit.effect_slowDown = Child(go, "SlowDownEffect", 0, 0, 0, false);
            return unit;
        }

        private static GameObject Tool(Unit unit, string name)
        {
            return SpriteChild(unit.modelTransfrom.gameObject, name, name.ToLower(), 20, 10, -1, false).gameObject;
        }

        /// <summary>
        /// The worker's work states raise Spawn_* for the tool's effect and sound once a cycle
        /// (Hammer: the axe, Hammer_2: the hammer, Pick, take).
        /// </summary>
        private static GameObject Worker()
        {
            RuntimeAnimatorController controller = Common().Once("honk", 1.5f, "idle")
                .Loop("take", 1f, Event(0.5f, "Spawn_TakeEffect"))
                .Loop("Hammer", 1f, Event(0.5f, "Spawn_AxeEffect"))
                .Loop("Hammer_2", 1f, Event(0.5f, "Spawn_HummerEffect"))
                .Loop("Pick", 1f, Event(0.5f, "Spawn_PickEffect"));
            Worker worker = Unit<Worker>("Worker", controller);
            worker.pick = Tool(worker, "Pick");
            worker.hammer = Tool(worker, "Hammer");
            worker.axe = Tool(worker, "Axe");
            worker.bag = SpriteChild(worker.gameObject, "Bag", "bag", -15, 10, 1, false).gameObject;
            worker.pickEffectTransform = worker.pick.transform;
            worker.hummerEffectTransform = worker.hammer.transform;
            worker.axeEffectTransform = worker.axe.transform;
            worker.ico_res = SpriteChild(worker.gameObject, "ResourceIcon", "res_food", 0, 50, -2, false);
            worker.modelTransfrom.gameObject.AddComponent<WorkerAnimationEvents>().target = worker;
            return worker.gameObject;
        }

        /// <summary>
        /// The fireman's "hit" (water) ends with WaterHitFinished; "honk" raises HonkOnEnemyDone, then
        /// HonkFinished at its end. Both go back to idle, so each play raises its events again.
        /// </summary>
        private static GameObject Fireman()
        {
            RuntimeAnimatorController controller = Common().Loop("runVedro", 0.6f)
                .Once("hit", 2f, "idle", Event(1.9f, "WaterHitFinished"))
                .Once("honk", 1.5f, "idle", Event(0.9f, "HonkOnEnemyDone"), Event(1.45f, "HonkFinished"));
            Fireman fireman = Unit<Fireman>("Fireman", controller);
            fireman.bucket = Tool(fireman, "Bucket");
            fireman.bucket_idle = Tool(fireman, "Bucket_idle");
            fireman.pipe = Tool(fireman, "Pipe");
            fireman.modelTransfrom.gameObject.AddComponent<FiremanAnimationEvents>().target = fireman;
            return fireman.gameObject;
        }

        /// <summary>
        /// The wizard's "druidCast" (as long as castClip, which Wizard scales to the action time)
        /// raises SpawnCastEffect, then CastEffectEnded near its end, and goes back to idle.
        /// </summary>
        private static GameObject Wizard()
        {
            const float castLength = 2f;
            RuntimeAnimatorController controller = Common().Once("honk", 1.5f, "idle")
                .Once("druidCast", castLength, "idle", Event(0.8f, "SpawnCastEffect"), Event(1.9f, "CastEffectEnded"));
            Wizard wizard = Unit<Wizard>("Wizard", controller);
            wizard.castClip = new AnimationClip("druidCast", castLength);
            wizard.effect_cast = Particles(wizard.gameObject, "CastEffect", 2f, false, false);
            wizard.modelTransfrom.gameObject.AddComponent<WizardAnimationEvents>().target = wizard;
            return wizard.gameObject;
        }

        /// <summary>
        /// The humorist, with the 3D trigger that lends it to the production building it stands in:
        /// units walk 200 above the buildings' depth, so the trigger spans the z gap.
        /// </summary>
        private static GameObject Humorist()
        {
            Humorist humorist = Unit<Humorist>("Humorist", Common().Once("honk", 1.5f, "idle").Loop("Work"));
            humorist.modelTransfrom.gameObject.AddComponent<HumoristAnimationEvents>().target = humorist;
            GameObject trigger = Child(humorist.gameObject, "HumoristCollider");
            Box(trigger, 20, 20, 2000, true);
            trigger.AddComponent<HumoristCollider>().m_UnitReference = humorist;
            return humorist.gameObject;
        }

        /// <summary>The healer, with the 3D trigger that heals the houses it enters (same z span).</summary>
        private static GameObject Healer()
        {
            Healer healer = Unit<Healer>("Healer", Common().Once("honk", 1.5f, "idle"));
            healer.modelTransfrom.gameObject.AddComponent<HealerAnimationEvents>().target = healer;
            GameObject trigger = Child(healer.gameObject, "HealerCollider");
            Box(trigger, 20, 20, 2000, true);
            trigger.AddComponent<HealerCollider>().m_UnitReference = healer;
            return healer.gameObject;
        }
    }
}
