using UnityEngine;

namespace DalraRel
{
	/// <summary>
	/// A button that stays pressed once clicked (a tab): its "Up", "Down" and "Highlight" children
	/// show its state until it is reset.
	/// </summary>
	public class ButtonDownPressComponent : MonoBehaviour
	{
		private GameObject up;
		private GameObject down;
		private GameObject highlight;

		void Awake()
		{
			this.up = this.transform.Find("Up").gameObject;
			this.down = this.transform.Find("Down").gameObject;
			this.highlight = this.transform.Find("Highlight").gameObject;
			var item = this.GetComponent<tk2dUIItem>();
			if (item != null)
			{
				item.OnClickUIItem += this.OnClick;
			}
		}

		/// <summary>
		/// Shows the button pressed.
		/// </summary>
		public void ButtonDown()
		{
			this.up.SetActive(false);
			this.down.SetActive(true);
		}

		public void HighlightEnable()
		{
			this.highlight.SetActive(true);
		}

		/// <summary>
		/// Shows the button released and not highlighted.
		/// </summary>
		public void ResetButton()
		{
			this.up.SetActive(true);
			this.down.SetActive(false);
			this.highlight.SetActive(false);
		}

		private void OnClick(tk2dUIItem item)
		{
			this.ButtonDown();
			this.HighlightEnable();
		}
	}
}
