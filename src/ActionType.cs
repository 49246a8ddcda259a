namespace TimeManagerEngine
{
    /// <summary>
    /// What a worker does at an object. Act_None comes first, so a new field means no action.
    /// Acr_Obj_Enable keeps its spelling; the code uses it that way.
    /// </summary>
    public enum ActionType
    {
        Act_None,
        Act_Obj_Build,
        Act_Obj_Upgrade,
        Act_Obj_Work,
        Act_Obj_Demolish,
        Act_Res_Take,
        Act_Res_Product,
        Act_Obst_Remove,
        Act_Obj_SpeedUpProduction,
        Act_Obj_HealWorker,
        Act_Obj_RepairBuilding,
        Acr_Obj_Enable,
    }
}
