// Stand-ins for small plug-ins: Anima2D (SpriteMeshInstance), Ferr2D (path and terrain), TutorialMaster (manager and its step button), NativeShare (share sheet) and MinMaxRange.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Anima2D
{
    public class SpriteMesh : UnityEngine.Object
    {
        public Sprite sprite;
    }

    public class SpriteMeshInstance : MonoBehaviour
    {
        public SpriteMesh spriteMesh;
    }
}

namespace HardCodeLab.TutorialMaster
{
    /// <summary>Shows one tutorial at a time, with its button that steps it on; records which one.</summary>
    public class TutorialMasterManager : MonoBehaviour
    {
        public int activeTutorialId = -1;
        public bool isPlaying;
        public GameObject nextButton;
        public readonly List<int> started = new List<int>();

        public void Start(int tutorialId, bool restart)
        {
            activeTutorialId = tutorialId;
            isPlaying = true;
            nextButton.SetActive(true);
            started.Add(tutorialId);
        }

        public void Stop()
        {
            activeTutorialId = -1;
            isPlaying = false;
            nextButton.SetActive(false);
        }
    }
}

public class Ferr2D_Path : MonoBehaviour
{
    public List<Vector2> pathVerts = new List<Vector2>();
}

/// <summary>Builds its edge from the path's points; RecreateCollider lays an edge collider along it.</summary>
public class Ferr2DT_PathTerrain : MonoBehaviour
{
    public List<Vector2> edge = new List<Vector2>();

    Ferr2D_Path Path => GetComponent<Ferr2D_Path>();

    public void ClearPoints() => Path.pathVerts.Clear();

    public void AddPoint(Vector2 point, int atIndex = -1)
    {
        if (atIndex < 0) Path.pathVerts.Add(point); else Path.pathVerts.Insert(atIndex, point);
    }

    public void Build(bool fullBuild = true)
    {
        edge = new List<Vector2>(Path.pathVerts);
    }

    public void RecreateCollider()
    {
        var collider = GetComponent<EdgeCollider2D>() ?? gameObject.AddComponent<EdgeCollider2D>();
        collider.points = edge.ToArray();
    }
}

/// <summary>The phone's share sheet: records what it was given.</summary>
public static class NativeShare
{
    public static readonly List<(string text, string file)> shared = new List<(string, string)>();

    public static void Share(string body, string filePath = "", string url = "", string subject = "", string mimetype = "text/html", bool chooser = false, string chooserText = "Select sharing app")
    {
        shared.Add((body, filePath));
    }
}

[Serializable]
public class MinMaxRange
{
    public float rangeStart, rangeEnd;
    public float GetRandomValue() => UnityEngine.Random.Range(rangeStart, rangeEnd);
}

public class MinMaxRangeAttribute : PropertyAttribute
{
    public float minLimit, maxLimit;
    public MinMaxRangeAttribute(float minLimit, float maxLimit) { this.minLimit = minLimit; this.maxLimit = maxLimit; }
}
