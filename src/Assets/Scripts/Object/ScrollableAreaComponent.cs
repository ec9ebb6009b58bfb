using UnityEngine;

namespace DalraRel
{
	/// <summary>
	/// A scrolled area: its content is moved by Value, a share of the content's length on each axis.
	/// </summary>
	public class ScrollableAreaComponent : MonoBehaviour
	{
		[SerializeField]
		private Transform Content;

		private Vector2 value;

		/// <summary>
		/// The length of the content on each axis.
		/// </summary>
		public Vector2 ContentLength { get; set; }

		/// <summary>
		/// The scroll on each axis, as a share of the content's length; setting it moves the content.
		/// </summary>
		public Vector2 Value
		{
			get { return this.value; }
			set
			{
				this.value = value;
				this.Content.localPosition = new Vector3(value.x * ContentLength.x, value.y * ContentLength.y, this.Content.localPosition.z);
			}
		}
	}
}
