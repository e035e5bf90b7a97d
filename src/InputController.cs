/*
 * Turns mouse input into player movement. While the left button is held, each Update turns the
 * player toward the pointer and moves it forward whenever Cooldown allows. After release, the
 * player keeps stepping toward the last pressed world point until it is within 4 units, and a
 * click effect plays once. GameManager state changes switch control on for Active and off for
 * Paused, GameOver and LevelCompleted. The MoveForward, Rotate and Flip methods forward to
 * CreatureAction for this player.
 */
using UnityEngine;

namespace SolveTec
{
    [RequireComponent(typeof(Player))]
    public class InputController : MonoBehaviour
    {
        public EffectParticle clickEffect;
        public AudioClip clickSFX;

        /// <summary>
        /// Seconds of held input between repeated moves.
        /// </summary>
        public float cooldown = 0.15f;

        private bool forwardReleased = false;
        private bool switchReleased = false;

        /// <summary>
        /// World point under the pointer on the last held frame; storing it as a Vector2 drops its
        /// z.
        /// </summary>
        private Vector2 movePoint;

        private bool isMoving = false;
        private bool controlActive = true;
        private bool playEffect = false;

        public Player player;
        /// <summary>
        /// True until input is held, which lets the first frame of a press move at once without
        /// waiting for the cooldown.
        /// </summary>
        private bool hasReleased = true;
        private float nextActionTime;

        private void OnEnable()
        {
            if (player == null)
            {
                player = GetComponent<Player>();
            }

            // Subscribes on enable and unsubscribes on disable, so a disabled controller neither
            // reads input nor follows state changes.
            GameManager.OnStateChanged += OnStateChanged;
        }

        private void OnDisable()
        {
            GameManager.OnStateChanged -= OnStateChanged;
        }

        // Update is called once per frame
        void Update()
        {
            if (controlActive)
            {
                OnMouseClick();
            }
        }

        public void OnStateChanged(GameState newState)
        {
            switch (newState)
            {
                case GameState.Start:
                    break;
                case GameState.Active:
                    controlActive = true;
                    break;
                case GameState.Paused:
                    controlActive = false;
                    break;
                case GameState.GameOver:
                    controlActive = false;
                    break;
                case GameState.LevelCompleted:
                    controlActive = false;
                    break;
            }
        }
        
        /// <summary>
        /// Adds this frame's time, then allows an action either on a fresh press or once more than
        /// cooldown seconds have gathered, and resets the count. At 60 fps and 0.15 s, a held
        /// button moves about every tenth frame.
        /// </summary>
        public bool Cooldown()
        {
            nextActionTime += Time.deltaTime;

            if (hasReleased || nextActionTime > cooldown)
            {
                nextActionTime = 0;
                return true;
            }

            return false;
        }
        
        private void OnTouchInput()
        {
            if (Input.touchCount > 0)
            {
                if (Cooldown())
                {
                    hasReleased = false;
                    
                    var touch = Input.touches[0];
                    RotateTowards(touch.position);
                    CreatureAction.MoveForward(player);
                }
            }
            else
            {
                hasReleased = true;
            }
        }

        private void OnMouseClick()
        {
            if (Input.GetMouseButton(0))
            {
                // Depth 30 is the distance from the camera at which the screen point is converted.
                movePoint = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 30));
                isMoving = true;

                RotateTowards(Input.mousePosition);
                
                if (Cooldown())
                {
                    hasReleased = false;
                    CreatureAction.MoveForward(player);
                }

                playEffect = true;
            }
            else
            {
                if (isMoving)
                {
                    if (playEffect)
                    {
                        clickEffect.StartEffect(movePoint);
                        SoundManager.PlayRandomSfx(clickSFX);
                        playEffect = false;
                    }
                    
                    // Keeps gliding in cooldown-paced steps while farther than 4 units from
                    // movePoint. hasReleased stays false until this ends, so a press during the
                    // glide waits for the cooldown.
                    if (Vector3.Distance(player.cTransform.position, movePoint) > 4f)
                    {
                        if (Cooldown())
                        {
                            CreatureAction.RotateToward(player, player.cTransform.position, movePoint);
                            CreatureAction.MoveForward(player);
                        }
                    }
                    else
                    {
                        isMoving = false;
                    }
                }
                else
                {
                    hasReleased = true;
                }
            }
        }

        /// <summary>
        /// Rotates the player about z to point at a screen position, then flips local y scale so
        /// the sprite is not upside down. A pointer straight left gives 180 degrees: up then faces
        /// down and y scale turns negative. At exactly 90 or -90 degrees both dot products are 0
        /// and the scale stays as it is.
        /// </summary>
        private void RotateTowards(Vector3 position)
        {
            var targetPos = Camera.main.WorldToScreenPoint(player.cTransform.localPosition);
            var dir = new Vector2(position.x - targetPos.x, position.y - targetPos.y);
            var angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            player.cTransform.rotation = Quaternion.Euler(0, 0, angle);

            if (Vector3.Dot(player.cTransform.up, Vector3.down) > 0)
            {
                if (player.cTransform.localScale.y > 0)
                {
                    player.cTransform.localScale = new Vector3(player.cTransform.localScale.x,
                        Mathf.Abs(player.cTransform.localScale.y) * -1, player.cTransform.localScale.z);
                }
            }
            else
            {
                if (Vector3.Dot(player.cTransform.up, Vector3.up) > 0)
                {
                    if (player.cTransform.localScale.y < 0)
                    {
                        player.cTransform.localScale = new Vector3(player.cTransform.localScale.x,
                            Mathf.Abs(player.cTransform.localScale.y) * 1, player.cTransform.localScale.z);
                    }
                }
            }
        }

        public void MoveForward()
        {
            CreatureAction.MoveForward(player);
        }

        public void RotateBackward()
        {
            CreatureAction.RotateBackward(player);
        }

        public void RotateForward()
        {
            CreatureAction.RotateForward(player);
        }

        public void FlipHorizontally()
        {
            CreatureAction.FlipHorizontally(player);
        }
    }
}
