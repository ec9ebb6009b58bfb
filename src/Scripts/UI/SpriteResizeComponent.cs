/*
 * Sets the object's scale on Start by the active tk2d asset platform.
 */
using UnityEngine;

namespace DalraRel
{
	public class SpriteResizeComponent : MonoBehaviour
	{
		private void Start ()
		{
			// Higher-resolution platforms get a smaller scale: 4x gives 50, 2x gives 100, any
			// other platform 200.
			if (tk2dSystem.CurrentPlatform.Equals("4x"))
			{
				gameObject.transform.localScale = new Vector3(50,50,50);
			}
			else if (tk2dSystem.CurrentPlatform.Equals("2x"))
			{
				gameObject.transform.localScale = new Vector3(100,100,100);
			}
			else
			{
				gameObject.transform.localScale = new Vector3(200,200,200);
			}
		}
	}
}
