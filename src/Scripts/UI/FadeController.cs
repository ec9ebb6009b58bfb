using Holoville.HOTween;
using UnityEngine;

namespace DalraRel
{
	/// <summary>
	/// The dimming background behind a popup: fades its sprite's alpha in and out.
	/// </summary>
	public class FadeController : MonoBehaviour
	{
		private tk2dBaseSprite sprite;

		void Awake()
		{
			this.sprite = this.GetComponent<tk2dBaseSprite>();
		}

		/// <summary>
		/// Fades the background in to that alpha.
		/// </summary>
		public void FadeIn(float amount)
		{
			this.FadeTo(amount);
		}

		/// <summary>
		/// Fades the background out to that alpha.
		/// </summary>
		public void FadeOut(float amount)
		{
			this.FadeTo(amount);
		}

		private void FadeTo(float alpha)
		{
			var color = this.sprite.color;
			color.a = alpha;
			HOTween.To(this.sprite, GameUIProperties.GenericPopupShowTime, new TweenParms().
				Prop("color", color).
				Ease(EaseType.EaseInOutQuad));
		}
	}
}
