using DalraRel;
using UnityEngine;

namespace BrassInternals.DataModel
{
	/// <summary>
	/// A frame that shows one industry tile (its "Industry" sprite) and can be touched, through its
	/// tk2dUIItem, unless touch is disabled.
	/// </summary>
	public class ObjectContainerController : MonoBehaviour
	{
		[SerializeField]
		private Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);

		private tk2dBaseSprite industrySprite;

		void Awake()
		{
			this.industrySprite = this.transform.Find("Industry").GetComponent<tk2dBaseSprite>();
		}

		/// <summary>
		/// Shows the tile of that building: its type, its owner's colour and its level.
		/// </summary>
		public void SetIndustry(Building industry)
		{
			this.industrySprite.SetSprite(industry.GetType().Name + "_" + industry.owner.Color + "_Level" + industry.techLvl);
		}

		public void EnableContainer()
		{
			this.industrySprite.color = GameUIProperties.NormalColor;
		}

		/// <summary>
		/// Greys the tile out: none of its kind is left.
		/// </summary>
		public void DisableContainer()
		{
			this.industrySprite.color = this.disabledColor;
		}

		/// <summary>
		/// Makes the container untouchable: it loses its tk2dUIItem.
		/// </summary>
		public void DisableTouch()
		{
			var item = this.GetComponent<tk2dUIItem>();
			if (item != null)
			{
				Destroy(item);
			}
		}
	}
}
