namespace TimeManagerEngine
{
    /// <summary>
    /// EffectManager indexes its prefab list by these values, so the order must stay the order in
    /// which EffectManager.Start fills that list.
    /// </summary>
    public enum EffectType
    {
        kEffect_FinishLevel,
        kEffect_BuildingEnd,
        kEffect_BuildingLevelUp,
        kEffect_BuildingLoop,
        kEffect_StoneDestruction,
        kEffect_WoodDestruction,
        kEffect_WorkSpark,
        kEffect_FallDownResource,
        kEffect_FlyUpResurces,
        kEffect_ResourceGroup,
        kEffect_FarmGrow,
        kEffect_ItemFly,
        kEffect_Seed,
        kEffect_CommonMagic,
        kEffect_BoostAvailable,
        kEffect_Butterflies,
    }
}
