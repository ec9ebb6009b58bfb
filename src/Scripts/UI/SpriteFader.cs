/*
 * Tweens a tk2d sprite's alpha between zero and its starting color, either over time with HOTween
 * or instantly.
 */
using Holoville.HOTween;
using UnityEngine;

namespace DalraRel
{
	public class SpriteFader : MonoBehaviour
	{
		private tk2dBaseSprite sprite;
		private Color originalColor;

		private void Awake ()
		{
			sprite = GetComponent<tk2dBaseSprite>();
			// The color at Awake is kept as the target for every fade-in and the base for
			// fade-out, so later color changes are overwritten by fades.
			originalColor = sprite.color;
		}

		public void FadeOut()
		{
			Color fadedColor = originalColor;
			fadedColor.a = 0;
			HOTween.To(sprite, GameUIProperties.FadeAmountForPopups, "color", fadedColor);
		}
		
		public void FadeIn()
		{
			HOTween.To(sprite, GameUIProperties.FadeAmountForPopups, "color", originalColor);
		}

		public void FadeOutInstant()
		{
			Color fadedColor = originalColor;
			fadedColor.a = 0;
			sprite.color = fadedColor;
		}
		
		public void FadeInInstant()
		{
			sprite.color = originalColor;
		}
	}
}
