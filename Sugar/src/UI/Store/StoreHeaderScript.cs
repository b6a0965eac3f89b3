/*
 * Sets the store header's minimum layout height from the owning window's height: 66 when the
 * window is at least 768 tall, otherwise zero. It runs once on Awake. It runs again every frame
 * only inside the editor, so resizing the window there updates the header live.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sugar.UI.Store
{
    public class StoreHeaderScript : MonoBehaviour
    {
        public WindowScript WindowScript;

        private void Awake()
        {
            SetSize();
        }

        private void Update()
        {
            if (UnityEngine.Application.isEditor)
            {
                SetSize();
            }

        }

        private void SetSize()
        {
            var layoutElement = GetComponent<LayoutElement>();
            var rectTransform = WindowScript.transform as RectTransform;
            if (rectTransform.rect.height >= 768)
            {
                layoutElement.minHeight = 66;
            }
            else
            {
                layoutElement.minHeight = 0;
            }
        }
    }
}
