using UnityEngine;

namespace BrassInternals.Components
{
	/// <summary>
	/// The highlight of a button: its sprite is hidden, or blinks to draw the player to the button.
	/// </summary>
	public class ButtonHighlightComponent : MonoBehaviour
	{
		[SerializeField]
		private float blinkTime = 0.5f;

		private tk2dBaseSprite sprite;
		private Color color;
		private bool isBlinking;
		private float timer;

		void Awake()
		{
			this.sprite = this.GetComponent<tk2dBaseSprite>();
			this.color = this.sprite.color;
			this.StopBlinking();
		}

		void Update()
		{
			if (this.isBlinking)
			{
				this.timer += Time.deltaTime;
				var share = this.timer / this.blinkTime % 2;
				this.SetAlpha(this.color.a * (share < 1 ? share : 2 - share));
			}
		}

		/// <summary>
		/// Fades the highlight in and out, blinkTime seconds each way, until stopped.
		/// </summary>
		public void StartBlinking()
		{
			this.isBlinking = true;
			this.timer = 0;
		}

		/// <summary>
		/// Stops the blinking and hides the highlight.
		/// </summary>
		public void StopBlinking()
		{
			this.isBlinking = false;
			this.SetAlpha(0);
		}

		private void SetAlpha(float alpha)
		{
			var color = this.color;
			color.a = alpha;
			this.sprite.color = color;
		}
	}
}
