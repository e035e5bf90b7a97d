/*
 * Shows a pooled world-space text label with an optional icon and a chosen colour, then animates
 * it away. StartEffect places and activates a pooled copy, sets its text, colour and sprite, and
 * plays one DOTween sequence. GetDirectionVector picks the random end point within 10 units, and
 * GetColor turns the colour choice into a Unity colour.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SolveTec
{
    /// <summary>
    /// General Text Effect
    /// </summary>
    public class EffectLabel : Effect
    {
        public SpriteRenderer spriteRenderer;
        /// <summary>
        /// text component
        /// </summary>
        public TextMeshPro label;

        public void StartEffect(string value, Vector3 effectPosition, Sprite sprite = null,EffectColor color = EffectColor.White, float size = 2f, Direction direction  = Direction.Up)
        {
            GameObject effectGameObject = GetPool().GetPooledObject();

            effectGameObject.transform.position = effectPosition;

            effectGameObject.SetActive(true);

            EffectLabel el = effectGameObject.GetComponent<EffectLabel>();

            el.label.text = value;
            el.label.color = GetColor(color);
            el.spriteRenderer.sprite = sprite;

            // The label grows to size and fades in over a quarter of displayDuration, and it
            // drifts to the end point over the full duration. From 1 s it pulses to 110%, and from
            // 2 s it shrinks and fades out. With displayDuration 2 that is a 0.5 s fade-in, a 1 s
            // pulse and a shrink ending at 2.5 s.
            float time = displayDuration / 4f;

            Sequence sequence = DOTween.Sequence();

            sequence
                .Insert(0, effectGameObject.transform.DOScale(size, time))
                .Insert(0, el.label.DOFade(1f, time))
                .Insert(0, effectGameObject.transform.DOMove(GetDirectionVector(effectPosition, direction,10f), displayDuration))
                .Insert(1f, effectGameObject.transform.DOScale(size * 1.1f, time *2))
                .Insert(2f, effectGameObject.transform.DOScale(0, time))
                .Insert(2f, el.label.DOFade(0, time))
                .SetEase(Ease.OutFlash);

            sequence.Play();
        }

        /// <summary>
        /// X and Y are offset separately within ±range. Up limits the Y offset to [0, range] and
        /// Down to [-range, 0], and Right and Left limit X the same way. For example, Up from (5,
        /// 5) with range 10 ends with X in [-5, 15] and Y in [5, 15], and Z is always 0.
        /// </summary>
        public Vector3 GetDirectionVector(Vector3 effectPosition, Direction direction, float range)
        {
            switch (direction)
            {
                case Direction.Up:
                    return new Vector3(effectPosition.x + UnityEngine.Random.Range(range * -1, range), effectPosition.y + UnityEngine.Random.Range(0, range));
                case Direction.Down:
                    return new Vector3(effectPosition.x + UnityEngine.Random.Range(range * -1, range), effectPosition.y + UnityEngine.Random.Range(range * -1, 0));
                case Direction.Right:
                    return new Vector3(effectPosition.x + UnityEngine.Random.Range(0, range), effectPosition.y + UnityEngine.Random.Range(range * -1, range));
                case Direction.Left:
                    return new Vector3(effectPosition.x + UnityEngine.Random.Range(range * -1, 0), effectPosition.y + UnityEngine.Random.Range(range * -1, range));
                default:
                    // Any other direction spreads X at random but places Y a full range above.
                    return new Vector3(effectPosition.x + UnityEngine.Random.Range(range * -1, range), effectPosition.y + range);
            }
        }

        /// <summary>
        /// Unlisted values fall back to white, as White does.
        /// </summary>
        private Color GetColor(EffectColor color)
        {
            switch (color)
            {
                case EffectColor.White:
                    return Color.white;
                case EffectColor.Green:
                    return Color.green;
                case EffectColor.Yellow:
                    return Color.yellow;
                case EffectColor.Red:
                    return Color.red;
                default:
                    return Color.white;
            }
        }
    }
}
