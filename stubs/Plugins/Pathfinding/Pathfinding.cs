// Stand-in for the A* Pathfinding Project: no graph is scanned from a scene, so a path is the
// straight segment from start to end, handed to the callback on a later frame.
using System.Collections.Generic;
using UnityEngine;

namespace Pathfinding
{
    public delegate void OnPathDelegate(Path p);

    public class GraphNode
    {
        public bool Walkable { get; set; } = true;
    }

    public class Path
    {
        public bool error { get; internal set; }
        public List<Vector3> vectorPath = new List<Vector3>();
        public List<GraphNode> path = new List<GraphNode>();
        // Paths are not pooled here, so claiming and releasing one keeps nothing.
        public void Claim(object o) { }
        public void Release(object o, bool silent) { }
    }

    public class ABPath : Path
    {
        public Vector3 originalStartPoint;
        public Vector3 originalEndPoint;
    }

    public class Seeker : MonoBehaviour
    {
        public OnPathDelegate pathCallback;

        public Path StartPath(Vector3 start, Vector3 end) { return StartPath(start, end, null); }

        public Path StartPath(Vector3 start, Vector3 end, OnPathDelegate callback)
        {
            var p = new ABPath { originalStartPoint = start, originalEndPoint = end };
            p.vectorPath.Add(start);
            p.vectorPath.Add(end);
            p.path.Add(new GraphNode());
            p.path.Add(new GraphNode());
            Later.Run(() =>
            {
                if (this == null) return;
                if (callback != null) callback(p);
                else if (pathCallback != null) pathCallback(p);
            });
            return p;
        }
    }

    /// <summary>A modifier that would vary the path; on a straight segment there is nothing to vary.</summary>
    public class AlternativePath : MonoBehaviour
    {
        public void Apply(Path p) { }
    }
}
