/*
 * Fades a tk2d scrollbar's child sprites in while its value changes and out once it has stayed
 * still for longer than fadeDelay seconds.
 */
using UnityEngine;

namespace DalraRel
{
	public class ScrollbarFader : MonoBehaviour
	{
		public float fadeDelay = 1f;
		
		private bool isVisible;
		private float timer;
		private SpriteFader[] faders;
		private tk2dUIScrollbar scrollbar;
		private float previousValue;

		private void Start ()
		{
			isVisible = true;
			timer = 0;
			previousValue = 0;
			faders = GetComponentsInChildren<SpriteFader>();
			scrollbar = GetComponent<tk2dUIScrollbar>();
		}
		
		private void Update ()
		{
			float newValue = scrollbar.Value;
			// Any value change, however small, resets the idle timer and shows the bar again.
			if (newValue != previousValue)
			{
				FadeIn();
				timer = 0;
			}
			else
			{
				// The check runs before adding deltaTime, so the fade starts one frame after the
				// timer passes fadeDelay; isVisible makes repeated FadeOut calls do nothing.
				if (timer > fadeDelay)
				{
					FadeOut();
				}
				timer += Time.deltaTime;
			}
			previousValue = newValue;
		}
		
		private void FadeOut()
		{
			if (isVisible)
			{
				foreach (SpriteFader fader in faders)
				{
					fader.FadeOut();
				}
				isVisible = false;
			}
		}
		
		private void FadeIn()
		{
			if (!isVisible)
			{
				foreach (SpriteFader fader in faders)
				{
					fader.FadeIn();
				}
				isVisible = true;
			}
		}
		
		/// <summary>
		/// Lets other code show the bar and restart the idle delay without a value change.
		/// </summary>
		public void ShowScrollbar()
		{
			FadeIn();
			timer = 0;
		}
	}
}
