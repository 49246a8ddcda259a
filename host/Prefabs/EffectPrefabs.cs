/*
 * Gives each effect field of EffectManager a prefab, passing Get the effect's name together with a
 * builder. Most effects come from two shared builders. Default gives an effect one timed particle
 * system and no clip. Resource builds a pop-up with an icon, a value text and an Animation clip.
 * The finish-level, level-up, item-fly and seed effects have their own builders, because their
 * components take different fields. Every builder starts from Prefab with the same name that Fill
 * passes to Get.
 */
using TimeManagerEngine.Host.Scenes;
using UnityEngine;
using static TimeManagerEngine.Host.Prefabs.GamePrefabs;

namespace TimeManagerEngine.Host.Prefabs
{
    /// <summary>
    /// The effect prefabs of EffectManager, one per EffectType. Each ends on its own (particles with a
    /// duration, a legacy Animation clip, a flight), so EffectManager destroys it afterwards.
    /// </summary>
    internal static class EffectPrefabs
    {
        internal static void Fill(EffectManager effects)
        {
            // Each line passes one string twice, to Get and to the builder, so a rename has to
            // change both. Names are kept exactly as they stand, EffectFlyUpResurces included.
            effects.effectFinishLevel = Get("EffectFinishLevel", FinishLevel);
            effects.effectBuildingEnd = Get("EffectBuildingEnd", () => Default("EffectBuildingEnd", 1f));
            effects.effectBuildingLevelUp = Get("EffectBuildingLevelUp", LevelUp);
            effects.effectBuildingLoop = Get("EffectBuildingLoop", () => Default("EffectBuildingLoop", 1f));
            effects.effectStoneDestruction = Get("EffectStoneDestruction", () => Default("EffectStoneDestruction", 0.5f));
            effects.effectWoodDestruction = Get("EffectWoodDestruction", () => Default("EffectWoodDestruction", 0.5f));
            effects.effectWorkSpark = Get("EffectWorkSpark", () => Default("EffectWorkSpark", 0.5f));
            effects.effectFallDownResource = Get("EffectFallDownResource", () => Resource("EffectFallDownResource"));
            effects.effectFlyUpResurces = Get("EffectFlyUpResurces", () => Resource("EffectFlyUpResurces"));
            // EffectResourceGroup only gets its component here; no particle system or clip is
            // attached.
            effects.effectResourceGroup = Get("EffectResourceGroup", () => Prefab("EffectResourceGroup").AddComponent<EffectResourcesGroup>().gameObject);
            effects.effectFarmGrow = Get("EffectFarmGrow", () => Default("EffectFarmGrow", 0.5f));
            effects.effectItemFly = Get("EffectItemFly", ItemFly);
            effects.effectSeed = Get("EffectSeed", Seed);
            effects.effectCommonMagic = Get("EffectCommonMagic", () => Default("EffectCommonMagic", 1f));
            effects.effectBoostAvailable = Get("EffectBoostAvailable", () => Default("EffectBoostAvailable", 1f));
            // The butterflies get the longest particle time in this list (2), and the sparks, farm
            // growth and destructions get the shortest (0.5).
            effects.effectButterflies = Get("EffectButterflies", () => Default("EffectButterflies", 2f));
        }

        /// <summary>An EffectDefault whose one particle system plays for that long.</summary>
        private static GameObject Default(string name, float duration)
        {
            // The one system, named "Particles", is what ends the effect. The animation array is
            // set, but left empty, because nothing else has to finish first.
            GameObject go = Prefab(name);
            EffectDefault effect = go.AddComponent<EffectDefault>();
            effect.particleSystems = new[] { Particles(go, "Particles", duration) };
            effect.animations = new Animation[0];
            return go;
        }

        /// <summary>
        /// A resource pop-up: the icon and amount that EffectResourcesGroup sets, shown while its
        /// legacy Animation clip "fly" plays.
        /// </summary>
        private static GameObject Resource(string name)
        {
            GameObject go = Prefab(name);
            EffectResource effect = go.AddComponent<EffectResource>();
            // The icon and the value text are the two parts that EffectResourcesGroup fills in for
            // each pop-up.
            effect.icon = MapPrefabs.IconView(go, "Icon", -20);
            effect.value = SceneKit.Text("Value", go, "", 20, 0);
            Animation animation = go.AddComponent<Animation>();
            // Automatic play is turned off so the clip waits for the effect. The clip is also
            // registered under the name "fly", the name it is played by.
            animation.playAutomatically = false;
            animation.clip = new AnimationClip("fly", 1f);
            animation.AddClip(animation.clip, "fly");
            // No particle system here, so the pop-up ends when its single "fly" clip ends.
            effect.particleSystems = new ParticleSystem[0];
            effect.animations = new[] { animation };
            return go;
        }

        private static GameObject FinishLevel()
        {
            GameObject go = Prefab("EffectFinishLevel");
            // The fireworks run for 2 and are the only system of the finish-level effect.
            go.AddComponent<EffectFinishLevel>().particleSystems = new[] { Particles(go, "Fireworks", 2f) };
            return go;
        }

        private static GameObject LevelUp()
        {
            GameObject go = Prefab("EffectBuildingLevelUp");
            // EffectBuildingLevelUp holds one particleSys field rather than an array, so it gets a
            // single system.
            go.AddComponent<EffectBuildingLevelUp>().particleSys = Particles(go, "Particles", 1f);
            return go;
        }

        /// <summary>The flying product: an Obstacle that only shows the product's sprite, and the stars.</summary>
        private static GameObject ItemFly()
        {
            GameObject go = Prefab("EffectItemFly");
            EffectItemFly effect = go.AddComponent<EffectItemFly>();
            effect.starParticles = Particles(go, "Stars", 1f, true);
            // The product sprite sits on its own "Item" child, apart from the stars on the root.
            GameObject item = Child(go, "Item");
            effect.obstacle = item.AddComponent<Obstacle>();
            effect.obstacle.objectsAtlas = SceneKit.Atlas;
            // The Obstacle draws from SceneKit.Atlas and starts on res_food.
            effect.obstacle.spriteObject = Sprite(item, "res_food");
            return go;
        }

        private static GameObject Seed()
        {
            GameObject go = Prefab("EffectSeed");
            EffectSeed effect = go.AddComponent<EffectSeed>();
            effect.seedAtlas = SceneKit.Atlas;
            // The seed sprite is a "Seed" child and starts on seed_magic_tree_1. It comes from the
            // same atlas set as seedAtlas.
            effect.seedSprite = SpriteChild(go, "Seed", "seed_magic_tree_1");
            effect.starParticles = Particles(go, "Stars", 1f, true);
            return go;
        }
    }
}
