/*
 * Gives the player a temporary speed Modifier holding value and duration, with a trail for the
 * same duration.
 */
using UnityEngine.Events;

namespace SolveTec
{
    public class Speedup : Powerup
    {
        public EffectTrail trailEffect;

        public override void GetPower(Player player)
        {
            var modifier = player.gameObject.AddComponent<Modifier>();
            modifier.value = value;
            modifier.duration = duration;
            modifier.OnRemoveEvent = new ModifierEvent();
            trailEffect.StartEffect(player.cTransform, duration);
            // The listener is in place before the modifier is added to movementSpeed; when
            // OnRemoveEvent is invoked it calls RemoveModifier.
            modifier.OnRemoveEvent.AddListener(player.movementSpeed.RemoveModifier);
            player.movementSpeed.AddModifier(modifier);
        }
    }
}
