/*
 * Shows a pooled UI text label under the given parent. One DOTween sequence scales and fades it in
 * over a quarter of displayDuration while it rises 30 units. It then fades out starting at the
 * one-second mark.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace SolveTec
{
    /// <summary>
    /// UI Label above the player.
    /// </summary>
    public class EffectGUI : Effect
    {
        public void StartEffect(string value, Transform parent)
        {
            GameObject effectGameObject = GetPool(parent).GetPooledObject();

            effectGameObject.SetActive(true);

            effectGameObject.transform.position = parent.position;

            TextMeshProUGUI labelComponent = effectGameObject.GetComponent<TextMeshProUGUI>();

            labelComponent.text = value;

            // With displayDuration 2, the fade-in takes 0.5 s and the fade-out runs 1.5 s from 1
            // s, ending at 2.5 s.
            float time = displayDuration / 4f;

            Sequence sequence = DOTween.Sequence();

            sequence
                .Insert(0, effectGameObject.transform.DOScale(1f, time))
                .Insert(0, labelComponent.DOFade(1f, time))
                .Insert(0, effectGameObject.transform.DOMoveY(parent.position.y + 30, displayDuration))
                .Insert(1f, labelComponent.DOFade(0, time * 3))
                .SetEase(Ease.OutFlash);

            sequence.Play();
        }
    }
}
