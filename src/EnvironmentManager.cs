/*
 * Builds and clears the level's environment objects. LoadData instantiates the base prefab for
 * each entry under this transform, sets its id and type, and keeps it in objectsList so that
 * ClearAll can destroy them all together.
 */
namespace TimeManagerEngine
{
    using UnityEngine;
    using System.Collections.Generic;

    public class EnvironmentManager : wqLocalSingletonBehaviour<EnvironmentManager>
    {
        #region members
        public GameObject baseEnvObjectPrefab;
        /// <summary>
        /// These are the templates that AnimatedEnvObject.Init searches by name.
        /// </summary>
        public List<GameObject> AnimatedEnvironmentObjects;


        GameObject tempGameObj;
        AnimatedEnvObject tempEnvObj;
        Vector3 tempPos = Vector3.zero;
        
        List<BaseEnvObject> objectsList = new List<BaseEnvObject>();
        #endregion


        #region methods

        public void ClearAll()
        {
            foreach (BaseEnvObject obj in objectsList)
            {
                // DestroyImmediate removes the objects at once rather than at the end of the
                // frame, so a LoadData in the same frame starts from an empty parent.
                DestroyImmediate(obj.gameObject);
            }
            objectsList.Clear();
        }

        public void LoadData(List<LDEnvObject> env_objects)
        {
            foreach (LDEnvObject obj in env_objects)
            {
                tempPos.x = obj.pos_x;
                tempPos.y = obj.pos_y;
                // Depth follows vertical position: z is the manager's z plus y × 0.0001, so y =
                // 500 adds 0.05.
                tempPos.z = transform.position.z + tempPos.y * 0.0001f;

                tempGameObj = Instantiate(baseEnvObjectPrefab, tempPos, Quaternion.identity);
                tempGameObj.transform.parent = transform;

                // The prefab must carry an AnimatedEnvObject. Calling Init through this reference
                // picks that class's version, which adds the animated child.
                tempEnvObj = tempGameObj.GetComponent<AnimatedEnvObject>();
                tempEnvObj.ObjectID = obj.id;
                tempEnvObj.Init((EnvironmentType)obj.type);

                objectsList.Add(tempEnvObj);
            }
        }
        

        #endregion

    }
}
