/*
 * Spawns a mine as a child, moves it from spawnPosition to endPosition over 3 s, and hands it this
 * spawner and a starting life. SpawnMine schedules another spawn after spawnTime seconds.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

namespace SolveTec
{
    public class MineSpawner : MonoBehaviour
    {
        public Transform spawnPosition;
        public Transform endPosition;
        public GameObject mine;
        public float spawnTime;
        public int mineLife = 10;
        
        // Start is called before the first frame update
        void Start()
        {
            InitiateMine();
        }
        
        public void InitiateMine()
        {
            Debug.Log("InitiateMine");
            var newMine = Instantiate(mine, transform);
            newMine.transform.position = spawnPosition.position;
            newMine.transform.DOMove(endPosition.position, 3f).SetEase(Ease.InSine);
            var mineLife = newMine.GetComponent<MineLife>();
            mineLife.spawner = this;
            // this.mineLife is the field; the local of the same name is the component.
            mineLife.Life = this.mineLife;
            // Cancels pending spawns. If SpawnMine is called twice before spawnTime passes, the
            // first routine to finish spawns one mine and stops the other.
            StopAllCoroutines();
        }

        public void SpawnMine()
        {
            StartCoroutine(SpawnRoutine());
        }

        IEnumerator SpawnRoutine()
        {
            yield return new WaitForSeconds(spawnTime);
            InitiateMine();
        }
    }
}
