/*
 * Player health. The Life setter rejects values above MaxLife and broadcasts every accepted
 * change. On death it plays the death effect, sets the game to GameOver, sends an analytics event,
 * notifies death listeners and then runs the inherited teardown.
 */
using UnityEngine;
using UnityEngine.Analytics;

namespace SolveTec
{
    public class PlayerLife : CreatureLife
    {
        private Player player;

        public delegate void PlayerLifeChanged(int newLife);
        public static event PlayerLifeChanged OnPlayerLifeChanged;

        public delegate void PlayerDeath(Player player);
        public static event PlayerDeath OnPlayerDeath;

        public override int Life
        {
            get { return this.life; }
            set
            {
                // With MaxLife 3, setting 4 is ignored and no event fires; any lower value,
                // including a negative one, is accepted.
                if (value <= this.MaxLife)
                {
                    this.life = value;
                    OnPlayerLifeChanged?.Invoke(life);
                }
            }
        }

        private void Start()
        {
            player = GetComponent<Player>();
        }

        public override void Destroyed(Attack attack)
        {
            creatureDeathEffect.StartEffect(this, transform);
            GameManager.State = GameState.GameOver;


            string eventName = "PLAYER_DEATH";
            var parameters = new System.Collections.Generic.Dictionary<string, object>();
            parameters.Add("position", player.cTransform.position);
            // Records the attacking creature's name, or the attack object's name when there is no
            // creature.
            parameters.Add("attack", attack.creature == null ? attack.name : attack.creature.name);
            parameters.Add("levelKey", LevelManager.Instance.level.levelKey);
            Analytics.CustomEvent(eventName, parameters);


            if (OnPlayerDeath != null) OnPlayerDeath(player);

            // The inherited path credits score when the attacker is a Player, plays the death
            // effect again, then destroys the object.
            base.Destroyed(attack);
        }

    }

}
