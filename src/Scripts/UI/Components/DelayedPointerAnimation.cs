using System;
using UnityEngine;

namespace BrassInternals.Components
{
	/// <summary>
	/// A pointer at a button: hidden, or shown after a delay and bobbing up and down until stopped.
	/// </summary>
	public class DelayedPointerAnimation : MonoBehaviour
	{
		[SerializeField]
		private float delay = 3f;

		[SerializeField]
		private float bobHeight = 10f;

		[SerializeField]
		private float bobTime = 0.5f;

		private tk2dBaseSprite sprite;
		private Color color;
		private Vector3 position;
		private bool isAnimating;
		private float timer;

		void Awake()
		{
			this.sprite = this.GetComponent<tk2dBaseSprite>();
			this.color = this.sprite.color;
			this.position = this.transform.localPosition;
			this.StopDelayedPointerAnimation();
		}

		void Update()
		{
			if (this.isAnimating)
			{
				this.timer += Time.deltaTime;
				if (this.timer >= this.delay)
				{
					this.sprite.color = this.color;
					var offset = this.bobHeight * (float)Math.Sin((this.timer - this.delay) / this.bobTime * Math.PI);
					this.transform.localPosition = this.position + new Vector3(0, offset, 0);
				}
			}
		}

		/// <summary>
		/// Shows the pointer, bobbing, once delay seconds have passed.
		/// </summary>
		public void StartDelayedPointerAnimation()
		{
			this.isAnimating = true;
			this.timer = 0;
		}

		/// <summary>
		/// Hides the pointer and puts it back in place.
		/// </summary>
		public void StopDelayedPointerAnimation()
		{
			this.isAnimating = false;
			var hidden = this.color;
			hidden.a = 0;
			this.sprite.color = hidden;
			this.transform.localPosition = this.position;
		}
	}
}
