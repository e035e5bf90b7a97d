/*
 * Timed stat bonus: a component with an integer value that Stat sums into its total. When duration
 * is non-zero, it raises OnRemoveEvent after that many seconds and then removes itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace SolveTec
{

    public class ModifierEvent : UnityEvent<Modifier>
    {

    }

    public class Modifier : MonoBehaviour
    {
        public ModifierEvent OnRemoveEvent;
        public int value = 0;

        public float duration;

        private void Start()
        {
            // A duration of zero makes the modifier permanent.
            if (duration != 0)
                StartCoroutine(RemoveModifier());
        }

        private IEnumerator RemoveModifier()
        {
            yield return new WaitForSeconds(duration);
            OnRemoveEvent.Invoke(this);
            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }
    }


}
