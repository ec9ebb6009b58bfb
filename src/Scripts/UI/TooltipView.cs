using UnityEngine;

namespace DalraRel
{
	/// <summary>
	/// The one tooltip of the scene: its "Tooltip" child (background and "Text") shown at a position.
	/// </summary>
	public class TooltipView : MonoBehaviour
	{
		private GameObject tooltip;
		private tk2dTextMesh text;

		void Awake()
		{
			this.tooltip = this.transform.Find("Tooltip").gameObject;
			this.text = this.transform.Find("Tooltip/Text").GetComponent<tk2dTextMesh>();
			this.HideTooltip();
		}

		/// <summary>
		/// Shows a tooltip of one line at that position.
		/// </summary>
		public void ShowTooltipOneLine(string text, Vector3 position)
		{
			this.text.text = text;
			this.text.Commit();
			this.transform.position = position;
			this.tooltip.SetActive(true);
		}

		public void HideTooltip()
		{
			this.tooltip.SetActive(false);
		}
	}
}
