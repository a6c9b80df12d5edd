// Stand-in for iTween's iTweenPath component (global namespace): a named list of nodes placed in a
// scene; an enabled one can be looked up by name, case-blind, with GetPath. The scenes are absent, so a
// name with no enabled iTweenPath logs and gives an empty node list (iTween's gives null), along which a
// MoveTo stays where it is and completes after its time.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
    public string pathName = "";
    public List<Vector3> nodes = new List<Vector3>();

    static readonly Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

    void OnEnable() => paths[pathName.ToLowerInvariant()] = this;

    void OnDisable()
    {
        if (paths.TryGetValue(pathName.ToLowerInvariant(), out var p) && ReferenceEquals(p, this)) paths.Remove(pathName.ToLowerInvariant());
    }

    public static Vector3[] GetPath(string requestedName)
    {
        if (paths.TryGetValue(requestedName.ToLowerInvariant(), out var p) && p) return p.nodes.ToArray();
        Debug.Log("No path with that name (" + requestedName + ") exists!");
        return new Vector3[0];
    }
}
