/*
 * On Start, resets the object's x and y scale to 1 while keeping its z scale.
 */
using UnityEngine;

namespace DalraRel
{
    public class UIScaller : MonoBehaviour
    {
        void Start()
        {
        	ScaleUI();
        }

        void ScaleUI()
        {
        	Vector2 uiElementScale = new Vector2(1.0f, 1.0f);

            transform.localScale = new Vector3(uiElementScale.x, uiElementScale.y, transform.localScale.z);
        }
    }
}
