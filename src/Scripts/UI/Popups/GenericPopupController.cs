/*
 * Animates a popup in and out by tweening its child "Popup" transform with HOTween, dims a
 * "FadeObject" behind it, and reports progress through events. Awake finds the child objects, and
 * Start shrinks the popup to zero scale and clears the flags. Every show, hide and move method
 * checks IsPopupVisible, IsOnLeft and IsOnRight before starting a tween, but those flags change
 * only in the completion callbacks, so they keep their old values while a tween runs.
 * HidePopupComplete resets all three flags and StartLocation, then raises CloseComplete with
 * wasCanceled, which OnCloseClicked sets and each show method clears.
 */
using UnityEngine;
using System;
using Holoville.HOTween;
using Holoville.HOTween.Core;

namespace DalraRel
{
	public class GenericPopupController : MonoBehaviour
	{
		// Event delegates.
		public delegate void ShowCompleteHandler();
		public delegate void CloseClickedHandler();
		/// <summary>
		/// wasCanceled is true when the close went through OnCloseClicked after the last show.
		/// </summary>
		public delegate void CloseCompleteHandler(bool wasCanceled);

		// Event handlers.
		public event ShowCompleteHandler ShowComplete = () => {};
		public event CloseClickedHandler CloseClicked = () => {};
		public event CloseCompleteHandler CloseComplete = (a) => {};

		// Controllers.
		private FadeController FadeController = null;

		// Game objects.
		protected GameObject Popup = null;

		// Popup texts.
		protected tk2dTextMesh Title = null;

		// Popup states.
		protected bool wasCanceled = false;
		/// <summary>
		/// The point the popup grows from and shrinks back to; only x and y are used, and z follows
		/// the popup's own z.
		/// </summary>
		protected Vector3 StartLocation { set; get; }

		#region Initialization/deinitialization

		private void Awake()
		{
			PrepareReferences();
		}

		private void Start()
		{
			// Start runs after Awake, so Popup is already found here.
			StartLocation = new Vector3(0, 0, this.Popup.transform.position.z);
			this.IsPopupVisible = false;
			this.IsOnLeft = false;
			this.IsOnRight = false;
			this.Popup.transform.localScale = Vector3.zero;
		}

		#endregion

		#region Showing/hiding popups

		public bool IsPopupVisible { set; get; }

		public virtual void ShowPopup()
		{
			this.ShowPopup(() => {});
		}

		public virtual void ShowPopup(Action onComplete)
		{
			// IsPopupVisible turns true only when the scale tween finishes, so a second call
			// during that tween passes this check again.
			if (!IsPopupVisible)
			{
				this.FadeController.FadeIn(GameUIProperties.FadeAmountForPopups);

				this.Popup.transform.position = new Vector3(StartLocation.x, StartLocation.y, this.Popup.transform.position.z);
				// The scale and move tweens share duration and ease so they run in step; only the
				// scale tween has OnComplete, so ShowPopupComplete runs once and then the caller's
				// onComplete.
				HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
					Prop("localScale", Vector3.one).
					Ease(EaseType.EaseInOutQuad).
					OnComplete(delegate()
					{
						this.ShowPopupComplete();
						onComplete();
					}));
				HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
					Prop("position", new Vector3(0, 0, this.Popup.transform.position.z)).
					Ease(EaseType.EaseInOutQuad));

				// Cleared on every show so a cancel from an earlier open is not reported for this
				// one.
				wasCanceled = false;
			}
		}

		public virtual void HidePopup()
		{
			if (IsPopupVisible)
			{
				this.FadeController.FadeOut(0.0f);

				Vector3 toScale = Vector3.zero;
				Vector3 toPosition = new Vector3(StartLocation.x, StartLocation.y, this.Popup.transform.position.z);
				// A centred popup shrinks back toward StartLocation; a popup slid to a side is
				// already out of view, so it snaps to hidden and completes at once with no tween.
				if (!this.IsOnLeft && !this.IsOnRight)
				{
					HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
						Prop("localScale", toScale).
						Ease(EaseType.EaseInOutQuad).
						OnComplete(this.HidePopupComplete));
					HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
						Prop("position", toPosition).
						Ease(EaseType.EaseInOutQuad));
				}
				else
				{
					this.Popup.transform.localScale = toScale;
					this.Popup.transform.position = toPosition;
					this.HidePopupComplete();
				}
			}
		}

		public virtual void ShowPopupBySlidingFromRight()
		{
			if (!this.IsPopupVisible)
			{
				this.FadeController.FadeIn(GameUIProperties.FadeAmountForPopups);

				// Starts 1100 local units to the right and slides to x = 0; scale is set to one
				// because Start and every hide leave it at zero.
				this.Popup.transform.localPosition = new Vector3(1100, 0, this.Popup.transform.localPosition.z);
				this.Popup.transform.localScale = Vector3.one;
				HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
					Prop("localPosition", new Vector3(0, 0, this.Popup.transform.localPosition.z)).
					Ease(EaseType.EaseInOutQuad).
					OnComplete(this.ShowPopupComplete));

				wasCanceled = false;
			}
		}

		public virtual void ShowPopupBySlidingFromLeft()
		{
			if (!this.IsPopupVisible)
			{
				this.FadeController.FadeIn(GameUIProperties.FadeAmountForPopups);

				this.Popup.transform.localPosition = new Vector3(-1100, 0, this.Popup.transform.localPosition.z);
				this.Popup.transform.localScale = Vector3.one;
				HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
					Prop("localPosition", new Vector3(0, 0, this.Popup.transform.localPosition.z)).
					Ease(EaseType.EaseInOutQuad).
					OnComplete(this.ShowPopupComplete));

				wasCanceled = false;
			}
		}

		public virtual void HidePopupBySlidingToLeft()
		{
			if (this.IsPopupVisible)
			{
				this.FadeController.FadeOut(0.0f);

				// Only x changes; scale is zeroed on completion so a later ShowPopup grows it from
				// zero again.
				HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
					Prop("localPosition", new Vector3(-1100, this.Popup.transform.localPosition.y, this.Popup.transform.localPosition.z)).
					Ease(EaseType.EaseInOutQuad).
					OnComplete(delegate
				{
					this.Popup.transform.localScale = Vector3.zero;
					this.HidePopupComplete();
				}));
			}
		}

		public virtual void HidePopupBySlidingToRight()
		{
			if (this.IsPopupVisible)
			{
				this.FadeController.FadeOut(0.0f);

				HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
					Prop("localPosition", new Vector3(1100, this.Popup.transform.localPosition.y, this.Popup.transform.localPosition.z)).
					Ease(EaseType.EaseInOutQuad).
					OnComplete(delegate
				{
					this.Popup.transform.localScale = Vector3.zero;
					this.HidePopupComplete();
				}));
			}
		}

		#endregion

		#region Moving popups

		public bool IsOnLeft { set; get; }

		public virtual void SlideToLeft()
		{
			// Moves aside only from the centre of a visible popup, and IsOnLeft turns true only
			// when the tween ends.
			if (this.IsPopupVisible && !this.IsOnLeft && !this.IsOnRight)
			{
				this.FadeController.FadeOut(0.0f);

				HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
				Prop("localPosition", new Vector3(-1100, this.Popup.transform.localPosition.y, this.Popup.transform.localPosition.z)).
				Ease(EaseType.EaseInOutQuad).
				OnComplete(this.SlideToLeftComplete));
			}
		}

		public bool IsOnRight { set; get; }

		public virtual void SlideToRight()
		{
			if (this.IsPopupVisible && !this.IsOnLeft && !this.IsOnRight)
			{
				this.FadeController.FadeOut(0.0f);

				HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
					Prop("localPosition", new Vector3(1100, this.Popup.transform.localPosition.y, this.Popup.transform.localPosition.z)).
					Ease(EaseType.EaseInOutQuad).
					OnComplete(this.SlideToRightComplete));
			}
		}

		public virtual void SlideToCenter()
		{
			if (this.IsPopupVisible)
			{
				// Returns only from a side, fading the backdrop back in; the flags clear on
				// completion.
				if (this.IsOnLeft || this.IsOnRight)
				{
					this.FadeController.FadeIn(GameUIProperties.FadeAmountForPopups);

					HOTween.To(this.Popup.transform, GameUIProperties.GenericPopupShowTime, new TweenParms().
						Prop("localPosition", new Vector3(0, this.Popup.transform.localPosition.y, this.Popup.transform.localPosition.z)).
						Ease(EaseType.EaseInOutQuad).
						OnComplete(this.SlideToCenterComplete));
				}
			}
		}

		#endregion

		#region Listeners

		/// <summary>
		/// Only records the cancel and tells listeners; the popup stays open until something calls
		/// a hide method, whose completion passes wasCanceled on.
		/// </summary>
		protected virtual void OnCloseClicked()
		{
			wasCanceled = true;
			CloseClicked();
		}

		#endregion

		#region Helper methods

		/// <summary>
		/// Requires children named "FadeObject", "Popup" and "Popup/Title"; if one is missing, Find
		/// returns null and the chained call throws.
		/// </summary>
		protected virtual void PrepareReferences()
		{
			FadeController = gameObject.transform.Find("FadeObject").GetComponent<FadeController>();

			Popup = gameObject.transform.Find("Popup").gameObject;
			Title = gameObject.transform.Find("Popup/Title").GetComponent<tk2dTextMesh>();
		}

		protected void SetTitle(string title)
		{
			this.Title.text = title;
			this.Title.scale = Vector3.one;
			// Scale is reset to one before the estimate so the width is measured at unit scale; a
			// title estimated 1000 wide gets 0.25, one 800 wide gets 0.30.
			if (this.Title.GetEstimatedMeshBoundsForString(title).size.x > 900.0f)
			{
				this.Title.scale = new Vector3(0.25f, 0.25f, 0.25f);
			}
			else
			{
				this.Title.scale = new Vector3(0.30f, 0.30f, 0.30f);
			}
		}

		private void ShowPopupComplete()
		{
			this.IsPopupVisible = true;
			this.ShowComplete();
		}

		protected virtual void HidePopupComplete()
		{
			this.IsPopupVisible = false;
			this.IsOnLeft = false;
			this.IsOnRight = false;
			// Reset to the origin so the next ShowPopup grows from the centre unless a subclass
			// sets StartLocation first.
			StartLocation = new Vector3(0, 0, this.Popup.transform.position.z);
			this.CloseComplete(wasCanceled);
		}

		/// <summary>
		/// SlideToLeft calls this when its tween ends.
		/// </summary>
		private void SlideToLeftComplete()
		{
			this.IsOnLeft = true;
		}

		private void SlideToRightComplete()
		{
			this.IsOnRight = true;
		}

		/// <summary>
		/// Called when the SlideToCenter tween ends; clearing both flags lets SlideToLeft or
		/// SlideToRight run again.
		/// </summary>
		private void SlideToCenterComplete()
		{
			this.IsOnLeft = false;
			this.IsOnRight = false;
		}

		#endregion
	}
}
