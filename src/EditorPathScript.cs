using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A path for PathFollowToScriptEditor: the child transforms of this object, in child order.
/// </summary>
public class EditorPathScript : MonoBehaviour
{
    public List<Transform> paths = new List<Transform>();

    void Awake()
    {
        // GetComponentsInChildren also returns this object's own transform, which is skipped.
        foreach (Transform point in GetComponentsInChildren<Transform>())
        {
            if (point != transform)
            {
                paths.Add(point);
            }
        }
    }
}
