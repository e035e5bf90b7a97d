using UnityEngine;

#if UNITY_EDITOR

public class WorldGenerator : MonoBehaviour
{
    public int squareSize = 100;
}
#endif
