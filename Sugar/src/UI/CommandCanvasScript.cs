/*
 * A message-box canvas built from a prefab that keeps itself, every frame, on the tutorial or the
 * normal UI layer and turns on its layered raycaster; clicking closes its window.
 */
using UnityEngine;
using UnityEngine.UI;
using Sugar.WorldObjects;
using Sugar.Common;

namespace Sugar.UI
{
    public class CommandCanvasScript : BaseCanvas
    {
        public Text Message;
        public TextWrapper ButtonText;

        LayeredGraphicRaycaster raycaster;

        /// <summary>
        /// Instantiates the CommandCanvas prefab from Resources, takes its script and hands it to
        /// the base Initialize with the requested layer and sorting order.
        /// </summary>
        public static CommandCanvasScript Create(string layer, int sortingOrder)
        {
            var canvasObject = (GameObject)Object.Instantiate(Resources.Load("UI/MessageBox/Prefabs/CommandCanvas"));
            var canvasScript = canvasObject.GetComponent<CommandCanvasScript>();
            Initialize(canvasScript, layer, sortingOrder);
            return canvasScript;
        }

        # region  Event handlers
        /// <summary>
        /// Because this runs every frame, the layer follows the tutorial as it starts or stops;
        /// nothing happens until the system services, the system manager and the tutorial manager
        /// all exist.
        /// </summary>
        void Update()
        {
            if (Application.SystemServices != null)
            {
                if (Application.SystemServices.SystemManager != null)
                {
                    if (Application.SystemServices.SystemManager.TutorialManager != null)
                    {
                        var tm = Application.SystemServices.SystemManager.TutorialManager;
                        string layerName;

                        if (tm.TutorialRunning)
                            layerName = "TutorialUI";
                        else
                            layerName = "UI";

                        tm.MoveToLayer(gameObject, layerName);

                        // The raycaster is looked up once and cached; if the component is absent,
                        // the lookup repeats each frame and nothing is enabled.
                        if(raycaster == null)
                        {
                            raycaster = GetComponent<LayeredGraphicRaycaster>();
                        }

                        if(raycaster != null)
                        {
                            raycaster.enabled = true;
                        }
                    }
                }
            }
        }

        public void OnClick()
        {
            Window.Close();
        }
        #endregion

    }
}
