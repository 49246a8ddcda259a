/*
 * An EffectDefault that also holds an icon and a text mesh, which EffectResourcesGroup fills with
 * one resource's type and amount.
 */
namespace TimeManagerEngine
{
    using UnityEngine;

    public class EffectResource : EffectDefault
    {
        #region members
        public GameIconView icon;
        public tk2dTextMesh value;
        #endregion
    }
}
