/*
 * Integer stat made of a serialized base value plus a list of Modifier components whose values
 * GetValue adds on top. AddValue changes the base permanently, while modifiers are added and
 * removed one at a time. For example, base 10 with modifiers 3 and -2 gives 11.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace SolveTec
{
    [System.Serializable]
    public class Stat
    {
        [SerializeField]
        private int baseValue;
        /// <summary>
        /// The list is private and not serialized, so each Stat starts with no modifiers.
        /// </summary>
        private List<Modifier> modifiers = new List<Modifier>();

        public int GetValue()
        {
            if (modifiers.Count > 0)
                return baseValue + modifiers.Sum(x => x.value);
            return baseValue;
        }

        public void AddValue(int addedValue)
        {
            this.baseValue += addedValue;
        }

        public bool HasModifier()
        {
            return modifiers.Any();
        }

        public void AddModifier(Modifier modifier)
        {
            if (modifier != null)
                modifiers.Add(modifier);
        }

        public void RemoveModifier(Modifier modifier)
        {
            // Remove takes out only the first matching entry, so a modifier added twice must be
            // removed twice.
            if (modifier != null)
                modifiers.Remove(modifier);
        }

        public void Clear()
        {
            this.modifiers.Clear();
        }

    }
}
