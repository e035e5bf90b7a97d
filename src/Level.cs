using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// A level as the map and its scene know it; the level key doubles as the scene name.
    /// </summary>
    [System.Serializable]
    public class Level
    {
        public string levelKey;
        public Sprite spriteIcon;
        public StarLock starLock;
    }
}
