/*
 * Canvas whose buttons answer a sign-in request. User buttons report success with a name built
 * from the pressed button object's name, and cancel reports failure. The no-response button closes
 * without calling back. SetResponseHandler must run before any user or cancel button is pressed.
 */
using Sugar.Common;
using System;
using UnityEngine;

namespace Sugar.Services.GameCenter
{
    public class MockGameCenterCanvasScript : MonoBehaviour
    {
        private Action< bool, string > responseHandler;
        
        private void Awake()
        {
            Canvas canvas = GetComponent<Canvas>();
            Camera camera = Application.SystemServices.SceneResources.UICamera;

            canvas.renderMode = RenderMode.ScreenSpaceCamera;
            canvas.worldCamera = camera;
            canvas.sortingLayerName = "Loading";
            
            int planeDistance = 17;
            canvas.sortingOrder = planeDistance;
            // Places the canvas in front of the far clip plane by the same 17 used as the sort
            // order; a far plane of 1000 puts it at 983.
            canvas.planeDistance = camera.farClipPlane - planeDistance;
        }
        
        public void UserButtonClickHandler( GameObject gameObject )
        {
            
            // A button object named "UserA" yields "testusera".
            string user = "test" + gameObject.name.ToLower();
            responseHandler( true, user );
            DestroyCanvas();
        }
        
        public void CancalButtonClickHandler()
        {
            responseHandler( false, null );
            DestroyCanvas();
        }
        
        public void NoResponseButtonClickHandler()
        {
            DestroyCanvas();
        }
        
        public void SetResponseHandler( Action<bool, string> handler )
        {
            responseHandler = handler;
        }
        
        private void DestroyCanvas()
        {
            Destroy( gameObject );
        }
    }
}
