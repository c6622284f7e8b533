/*
 * Looks up scene-graph nodes by name in the shared estusInstance scene and returns the first
 * match, or null when none is found. The room overload searches one room only and logs an error
 * when several nodes share the name.
 */
using UnityEngine;

using static syvelin.Eden.SceneGraph;

namespace msHelpers
{
    public class GoToNodeHelper
    {
        public static Base FindNodeByNameInScene(string strName)
        {
            var aNode = estusInstance.instance.scene.FindNodesByName(strName);
            if (aNode.Count > 0)
                return aNode[0];

            return null;
        }

        public static Base FindNodeByNameInScene(string strName, Base roomInScene)
        {
            var aNode = estusInstance.instance.scene.FindNodesInsideRoom(strName, (Room)roomInScene);
            if (aNode.Count > 0)
            {
                if (aNode.Count > 1)
                    Debug.LogError("Warning there is more that one game object with the same name in the scene");

                return aNode[0];
            }

            return null;
        }
    }
}
