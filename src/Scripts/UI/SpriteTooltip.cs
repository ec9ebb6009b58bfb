/*
 * Shows a one-line tooltip above a hovered object and, when enabled, tweens the object 10% larger
 * and moves it forward in z, reversing both on hover exit.
 */
using Holoville.HOTween;
using UnityEngine;

namespace DalraRel
{
	public class SpriteTooltip : MonoBehaviour
	{
		public string	TextSheetTitle;
		public string	TextKey;
		public string	Text;
		public Vector3	Offset = Vector3.zero;
		public bool		EnlargeGameObject;

		protected TooltipView	TooltipView;
		protected Vector3		originalGameObjectScale;
		protected float			zOrderMoveToFrontWhenEnlarging = 5f;
		
		private void Awake ()
		{
			PrepareReferences();
		}

		private void OnMouseEnter()
		{
			ShowTooltip(gameObject);
		}
		
		private void OnMouseExit()
		{
			HideTooltip(gameObject);
		}

		public virtual void ShowTooltip(GameObject go)
		{
			Vector3 spritePosition = go.transform.position + Offset;
			// Localized text from sheet and key takes priority over the raw Text field; if neither
			// is set no tooltip appears, but enlarging still happens.
			if (!string.IsNullOrEmpty(TextSheetTitle) && !string.IsNullOrEmpty(TextKey))
			{
				TooltipView.ShowTooltipOneLine(Language.Get(TextKey, TextSheetTitle), spritePosition);
			}
			else if (!string.IsNullOrEmpty(Text))
			{
				TooltipView.ShowTooltipOneLine(Text, spritePosition);
			}
			
			if (EnlargeGameObject)
			{
				// The scale is captured only when no tween is running, so re-entering mid-tween
				// does not record an already enlarged scale as the original.
				if (!HOTween.IsTweening(go.transform))
				{
					originalGameObjectScale = go.transform.localScale;
				}
				var parms = new TweenParms().Prop("localScale", go.transform.localScale * 1.1f)
					.Ease(EaseType.EaseInOutQuad);
				HOTween.To(go.transform, GameUIProperties.HoverColorTime, parms);
				// Places this object at the hovered object's x and y, with z reduced by
				// zOrderMoveToFrontWhenEnlarging.
				transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y,										  go.transform.localPosition.z - zOrderMoveToFrontWhenEnlarging);

			}
		}

		public virtual void HideTooltip(GameObject go)
		{
			TooltipView.HideTooltip();

			if (EnlargeGameObject)
			{
				var parms = new TweenParms()
					.Prop("localScale", originalGameObjectScale)
					.Ease(EaseType.EaseInOutQuad);
				HOTween.To(go.transform, GameUIProperties.HoverColorTime, parms);
				// Adds the same z offset back, using the hovered object's current position.
				transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y,										  go.transform.localPosition.z + zOrderMoveToFrontWhenEnlarging);

			}
		}

		protected virtual void PrepareReferences()
		{
			// Expects an object named "TooltipView" with a TooltipView component to exist when
			// Awake runs.
			TooltipView = GameObject.Find("TooltipView").GetComponent<TooltipView>();
		}
	}
}
