/*
 * Adds value to the player's life, capped at MaxLife: a life of 8, a value of 5 and a maximum of
 * 10 give 10.
 */
using UnityEngine;

namespace SolveTec
{
    public class Lifeup : Powerup
    {
        public override void GetPower(Player player)
        {
            var newLife = player.playerLife.Life + value;

            if (newLife >= player.playerLife.MaxLife)
            {
                player.playerLife.Life = player.playerLife.MaxLife;
            }
            else
            {
                player.playerLife.Life = newLife;
            }
        }
    }
}
