/*
 * Tweens a tk2d text mesh's alpha between zero and its starting color, either over time with
 * HOTween or instantly.
 */
using Holoville.HOTween;
using UnityEngine;

namespace DalraRel
{
	public class TextFader : MonoBehaviour
	{
		private tk2dTextMesh text;
		private Color originalColor;
		
		private void Awake ()
		{
			text = GetComponent<tk2dTextMesh>();
			// The Awake color is the fixed target for all fade-ins.
			originalColor = text.color;
		}

		public void FadeOut()
		{
			Color fadedColor = originalColor;
			fadedColor.a = 0;
			HOTween.To(text, GameUIProperties.FadeAmountForPopups, "color", fadedColor);
		}
		
		public void FadeIn()
		{
			HOTween.To(text, GameUIProperties.FadeAmountForPopups, "color", originalColor);
		}
		
		public void FadeOutInstant()
		{
			Color fadedColor = originalColor;
			fadedColor.a = 0;
			text.color = fadedColor;
		}
		
		public void FadeInInstant()
		{
			text.color = originalColor;
		}
	}
}
