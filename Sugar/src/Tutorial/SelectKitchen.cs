/*
 * Tutorial step that has the player pick the kitchen on the room-select canvas. Setup turns off
 * the raycaster, wires the first configured panel and button, locks vertical scrolling of the room
 * list and shows a bouncing arrow on MainPanel. Cleanup unlocks scrolling and removes the arrow by
 * the same name.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sugar.Common;
using Sugar.WorldObjects;
using Sugar.UI;
using Sugar.UI.SelectRoom;
using Sugar.UI.Tutorial;

namespace Sugar.Tutorial {
    public class SelectKitchen : DefaultStep {
        /// <summary>
        /// The same name is used to create and to destroy the arrow, so the two must match.
        /// </summary>
        private const string SELECT_KITCHEN_ARROW = "SelectKitchenArrow";
        SelectRoomCanvasScript roomSelectCanvas;
                
        public override void Setup() {
            if (!IsReady) {
                // The as cast yields null if the rooms canvas is another type, and EnableScrolling
                // reads this field.
                roomSelectCanvas = Application.SystemServices.SceneResources.UIManager.RoomsCanvas as SelectRoomCanvasScript;
                DisableRayCaster();
                SetupButton(StepInfo.PanelNames[0], StepInfo.ButtonNames[0]);
                EnableScrolling(false);

                ArrowInfo arrowInfo = new ArrowInfo();
                arrowInfo.Angle = 0;
                arrowInfo.AnimationType = AnimationTypeEnum.Bounce;
                // Arrow offset from the panel, in the arrow system's units.
                arrowInfo.Offset = new SimpleVector3(-42f, -36f, 0);
                GameObject panelGo = roomSelectCanvas.transform.FindChild("MainPanel").gameObject;
                Application.SystemServices.SystemManager.TutorialManager.CreateArrow(SELECT_KITCHEN_ARROW, arrowInfo, panelGo, true);

                // Stays not ready until a notify callback exists, so Setup repeats its work on
                // later calls until then.
                IsReady = (notifyTutorial != null);
            }
        }

        public override String Cleanup() {
            EnableScrolling(true);
            Application.SystemServices.SystemManager.TutorialManager.DestroyArrow(SELECT_KITCHEN_ARROW);
            return base.Cleanup();
        }

        private void EnableScrolling(bool enable) {
            roomSelectCanvas.ButtonScrollRect.vertical = enable;
        }
    }
}
