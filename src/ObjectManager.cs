/*
 * Shared registry of object pools keyed by string; the dictionary is created on first access, so
 * ObjectPools never returns null.
 */
using System.Collections.Generic;

namespace SolveTec
{
    public class ObjectManager : Singleton<ObjectManager>
    {
        private Dictionary<string, ObjectPooler> objectPools;

        public Dictionary<string, ObjectPooler> ObjectPools{
            get {
                if (objectPools == null)
                {
                    objectPools = new Dictionary<string, ObjectPooler>();
                }
                return objectPools;
            }
        }
    }
}
