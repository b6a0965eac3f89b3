/*
 * Shows one shared loading indicator built from a resource prefab, together with its connecting
 * panel. It is removed on a shutdown message, on any session validation result, or by itself after
 * 21 seconds. Show creates the instance only when none exists, and every close path runs through
 * CloseInternal.
 */
using Sugar.Common;
using Sugar.Services.Engine;
using System.Collections;
using Sugar.UI.IAPStore;
using UnityEngine;

namespace Sugar.Services.Background
{
    public class LoadingIndicatorScript : MonoBehaviour
    {
        private static LoadingIndicatorScript instance;
        
        public IAPStoreConnectingPanelScript connectingPanelScript;
        
        private bool destroyed;
        
        /// <summary>
        /// A static constructor, so both message listeners are registered once, when the type is
        /// first used.
        /// </summary>
        static LoadingIndicatorScript()
        {
            Messages.Listen( MessageType.Engine, EngineMessage.ShutDownServices, Close );
            Messages.Listen<bool>( MessageType.Background, BackgroundMessage.PlaySessionValidationComplete, RestartRequired );
        }
        
        public static LoadingIndicatorScript Show()
        {
            if( instance == null )
            {
                GameObject original = Resources.Load<GameObject>( "UI/ResumeLoadingIndicator/ResumeLoadingIndicator" );
                GameObject go = Instantiate( original );
                instance = go.GetComponent<LoadingIndicatorScript>();
                    
                instance.StartCoroutine( instance.TimeoutRoutine() );

                instance.connectingPanelScript.Show();
            }

            return instance;
        }

        public static void Close()
        {
            if( instance != null )
            {
                instance.CloseInternal();
            }
        }

        private static void RestartRequired( bool required )
        {
            // The flag is ignored; any validation result closes the indicator.
            Close();
        }

        private void CloseInternal()
        {
            // Guards against a second close, such as the timeout firing after a message already
            // closed it. Clearing instance lets the next Show build a fresh indicator.
            if( !destroyed )
            {
                destroyed = true;
                StopAllCoroutines();
                
                connectingPanelScript.Hide();
                
                instance = null;
                Destroy( gameObject );
            }
        }
        
        private IEnumerator TimeoutRoutine()
        {
            yield return new WaitForSeconds( 21f );
            CloseInternal();
        }
    }
}
