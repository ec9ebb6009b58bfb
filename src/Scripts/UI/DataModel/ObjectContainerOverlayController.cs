using UnityEngine;

namespace BrassInternals.DataModel
{
	/// <summary>
	/// The overlay of an ObjectContainerController: a progress bar ("ProgressBar" with its "Fill",
	/// scaled to the share done) and its "Text" (done/total).
	/// </summary>
	public class ObjectContainerOverlayController : MonoBehaviour
	{
		private GameObject progressBar;
		private Transform fill;
		private tk2dTextMesh text;

		void Awake()
		{
			this.progressBar = this.transform.Find("ProgressBar").gameObject;
			this.fill = this.transform.Find("ProgressBar/Fill");
			this.text = this.transform.Find("Text").GetComponent<tk2dTextMesh>();
		}

		/// <summary>
		/// Fills the bar to the share of current in total.
		/// </summary>
		public void SetupProgressBar(int current, int total)
		{
			var scale = this.fill.localScale;
			scale.x = total > 0 ? (float)current / total : 0;
			this.fill.localScale = scale;
		}

		/// <summary>
		/// Shows the bar and the text current/total.
		/// </summary>
		public void ShowProgressBar(int current, int total)
		{
			this.text.text = current + "/" + total;
			this.text.Commit();
			this.progressBar.SetActive(true);
			this.text.gameObject.SetActive(true);
		}

		public void ShowProgressBarWithoutText(int current, int total)
		{
			this.progressBar.SetActive(true);
			this.text.gameObject.SetActive(false);
		}

		public void HideAll()
		{
			this.progressBar.SetActive(false);
			this.text.gameObject.SetActive(false);
		}
	}
}
