/*
 * Spawns one copy of every listed prefab at a destroyed object's position and plays the drop sound
 * once per item; an empty list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SolveTec
{
    public class ItemContainer : MonoBehaviour
    {
        public List<GameObject> items;
        public AudioClip dropClip;

        public void DropItems(Destructible destroyedObject)
        {
            foreach (var item in items)
            {
                Instantiate(item, destroyedObject.cTransform.position, Quaternion.identity);

                SoundManager.PlayRandomSfx(dropClip);
            }
        }
    }
}
