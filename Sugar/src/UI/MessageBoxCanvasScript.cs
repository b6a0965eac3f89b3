/*
 * A message box canvas: Create instantiates the prefab from Resources, takes this script from it
 * and sets its layer and sorting order through the base Initialize, and OnClick closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Sugar.UI
{
    public class MessageBoxCanvasScript : BaseCanvas
    {
        public Text Message;
        public TextWrapper ButtonText;

        public static MessageBoxCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/MessageBox/Prefabs/MessageBoxCanvas"));
            MessageBoxCanvasScript script = gameObject.GetComponent<MessageBoxCanvasScript>();
            Initialize(script, layer, sortingOrder);
            return script;
        }

        public void OnClick()
        {
            Window.Close();
        }
    }
}
