using TimeManagerEngine.Host.Scenes;
using UnityEngine;
using static TimeManagerEngine.Host.Prefabs.GamePrefabs;

namespace TimeManagerEngine.Host.Prefabs
{
    /// <summary>
    /// The enemies that EnemyManager spawns through ObjectsManager.GetPrefab: the gremlin and the
    /// chest. Both walk on a "Model" child with the Animator and its events component; the click
    /// zone is a child, since both deactivate it when they leave.
    /// </summary>
    internal static class EnemyPrefabs
    {
        internal static void Fill(ObjectsManager om)
        {
            om.prefab_gremlin = Get("Gremlin", Gremlin);
            om.prefab_chest = Get("Chest", Chest);
        }

        private static T Enemy<T>(string name, RuntimeAnimatorController controller) where T : BaseMoveableObject
        {
            GameObject go = Prefab(name);
            T enemy = go.AddComponent<T>();
            enemy.objectsAtlas = SceneKit.Atlas;
            go.AddComponent<AudioSource>().clip = new AudioClip(name.ToLower(), Globals.SoundLength);
            GameObject model = Child(go, "Model");
            Sprite(model, name.ToLower());
            enemy.modelTransfrom = model.transform;
            enemy.modelShadow = Child(go, "Shadow", 0, 0, 1);
            enemy.animator = Animator(model, controller);
            GameObject click = Child(go, name + "ClickZone", 0, 0, -1);
            Box(click, 80, 80);
            enemy.uiItem = click.AddComponent<tk2dUIItem>();
            return enemy;
        }

        /// <summary>
        /// The gremlin: "PickUp" raises PickUpResource; its 2D trigger (GremlinCollider) meets the
        /// 2D colliders of the resources it passes; the icon shows what it carries.
        /// </summary>
        private static GameObject Gremlin()
        {
            RuntimeAnimatorController controller = Controller().Loop("Run", 0.6f).Loop("Idle").Loop("idle")
                .Once("PickUp", 1f, null, Event(0.8f, "PickUpResource")).Loop("ReturnToSpawn", 0.6f);
            Gremlin gremlin = Enemy<Gremlin>("Gremlin", controller);
            gremlin.modelTransfrom.gameObject.AddComponent<GremlinAnimationEvents>().m_TargetUnit = gremlin;
            GameObject trigger = Child(gremlin.gameObject, "GremlinCollider");
            BoxCollider2D box = trigger.AddComponent<BoxCollider2D>();
            box.size = new Vector2(60, 60);
            box.isTrigger = true;
            gremlin.aCollider = trigger.AddComponent<GremlinCollider>();
            gremlin.aCollider.m_TargetUnit = gremlin;
            gremlin.m_ResourceIcon = SpriteChild(gremlin.gameObject, "ResourceIcon", "res_food", 0, 50, -2);
            return gremlin.gameObject;
        }

        /// <summary>
        /// The chest: the bool "Blink" flashes it, the trigger "Dead" plays "Dead", which raises
        /// DeadEvent (ChestAnimationEvents) at its end.
        /// </summary>
        private static GameObject Chest()
        {
            RuntimeAnimatorController controller = Controller().Loop("Run", 0.6f).Loop("idle")
                .Once("Blink", 0.3f, "Run").Once("Dead", 1f, null, Event(0.9f, "DeadEvent"));
            controller.AddTransition(null, "Dead", "Dead");
            controller.AddTransition(null, "Blink", null, "Blink", true);
            Chest chest = Enemy<Chest>("Chest", controller);
            SceneKit.Set(chest.modelTransfrom.gameObject.AddComponent<ChestAnimationEvents>(), "m_Target", chest);
            return chest.gameObject;
        }
    }
}
