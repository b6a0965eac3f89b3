/*
 * Shows a "not enough gold" hint and guides the camera to where the player can earn gold. Outside
 * the Loading state, Open plays a sound and switches Design or Build back to Normal. It then picks
 * a target: the first coffer while the level is below the merchant camp's unlock level, otherwise
 * the merchant camp. PanToAndShowArrow puts a tutorial arrow on the target and pans the world
 * camera to it. canClose stays false until the pan completes, after which Update closes the window
 * on the next mouse release or touch. Close removes the arrow from the stored controller.
 */
using Sugar.Common;
using Sugar.Tutorial;
using Sugar.UI;
using Sugar.UI.Quests;
using Sugar.WorldObjects;
using Sugar.WorldObjects.Camps;
using DG.Tweening;
using Sugar.WorldObjects.Items.Specialty;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;
using Environment = System.Environment;

namespace Sugar
{
    public class InsufficientGoldWindowScript : WindowScript
    {
        /// <summary>
        /// Name given to the tutorial arrow created over the target controller.
        /// </summary>
        private const string ARROW_NAME = "NeedMoreGoldArrow";
        
        public Text messageText;

        /// <summary>
        /// Stops Update from calling Close again on later frames once closing has begun; Open
        /// resets it.
        /// </summary>
        private bool isClosing = false;
        /// <summary>
        /// Set false while the camera pans and true when the pan completes, or at once when there
        /// is no coffer to show.
        /// </summary>
        private bool canClose = false;
        /// <summary>
        /// Target picked by the last pan, kept so Close can destroy the arrow attached to it.
        /// </summary>
        private BaseController controller;
        
        private void Update()
        {
            // touchCount is above zero on every frame a finger is down, so any touch counts, not
            // only a release.
            if (Input.GetMouseButtonUp(0) || Input.touchCount > 0)
            {
                if (canClose && !isClosing)
                {
                    isClosing = true;
                    this.Close();
                }
            }
        }

        public override void Open( bool allowAnimation = true )
        {
            var state = Application.SystemServices.GlobalData.GameState.Current;
            // In the Loading state no sound, state change, message or pan happens; only base.Open
            // runs.
            if ( state != "Loading" )
            {
                Application.SystemServices.AudioManager.PlaySound( "needmore" );

                this.isClosing = false;

                // The building modes are left for Normal before the camera moves.
                if ( state == "Design" || state == "Build" )
                {
                    Application.SystemServices.GlobalData.GameState.Set( "Normal" );
                }

                CampController merchantCamp = Application.SystemServices.SystemManager.CampManager.GetMerchantCamp();

                // For example, current level 3 with unlock level 5 points to the coffer, while
                // level 5 or higher points to the merchant camp.
                if ( Application.SystemServices.GlobalData.Level.CurrentLevel < merchantCamp.UnlockLevel )
                {
                    PanToCoffer();
                }
                else
                {
                    PanToMerchant();
                }
            }

            base.Open( allowAnimation );
        }

        public override void Close( bool allowAnimation = true )
        {
            if ( Application.SystemServices.SystemManager != null )
            {
                // The null check lets Close run even when SystemManager is unavailable, for
                // example during teardown.
                Application.SystemServices.SystemManager.TutorialManager.DestroyArrow( controller );
            }

            base.Close( allowAnimation );
        }
        
        private void PanToMerchant( )
        {
            messageText.text = string.Format("{0}{1}{2}{3}", "Uh oh, we don't have enough gold!", Environment.NewLine, Environment.NewLine, "Tap the trading post and send a merchant on a trade route!");
            

            // Stored in the field so that Close can later destroy the arrow on this camp.
            controller = Application.SystemServices.SystemManager.CampManager.GetMerchantCamp();

            ArrowInfo arrowInfo = new ArrowInfo
            {
                AnimationType = AnimationTypeEnum.Bounce,
                Angle = 135f,
                Offset = new SimpleVector3( 20f, 0, 70f )
            };

            PanToAndShowArrow( controller, arrowInfo, new Vector3( -1.7f, 0f, 1.7f ) );
        }

        private void PanToCoffer()
        {
            messageText.text = string.Format("{0}{1}{2}{3}", "Uh oh, we don't have enough gold!", Environment.NewLine, Environment.NewLine, "Remember to regularly collect from your treasure chest!");
            

            controller = Application.SystemServices.SystemManager.CofferManager.Controllers.FirstOrDefault();

            ArrowInfo arrowInfo = new ArrowInfo
            {
                AnimationType = AnimationTypeEnum.Bounce,
                Angle = 135f,
                Offset = new SimpleVector3( -30f, 0f, 30f )
            };

            // With no coffer, the arrow and the pan are skipped and the window becomes closable
            // right away; the message text is already set.
            if ( controller == null )
            {
                this.canClose = true;
                return;
            }

            PanToAndShowArrow( controller, arrowInfo, new Vector3( -2.25f, 0f, 2.25f ) );
        }

        private void PanToAndShowArrow( BaseController controller, ArrowInfo arrow, Vector3 panOffset )
        {
            // Blocks tap-to-close while the camera moves.
            this.canClose = false;

            Application.SystemServices.SystemManager.TutorialManager.CreateArrow( ARROW_NAME, arrow, controller, true );

            ICamera worldCamera = Application.SystemServices.SceneResources.WorldCamera;

            Vector3 controllerPosition = controller.RenderedObject.WorldPosition;
            // TransformDirection rotates the collider's local center into world axes without
            // translating it, so adding it to the world position aims at the collider's center.
            Vector3 boxColliderCenter = controller.RenderedObject.UnityGameObject.transform.TransformDirection( controller.RenderedObject.BoxCollider.center );
            
            // adjust the panning location based on camera location
            Vector3 offset = AdjustPanOffsetBasedOnCamera( panOffset );

            // For example, position (10,0,10), rotated center (0,1,0) and merchant offset
            // (-1.7,0,1.7) at orientation 0 give (8.3,1,11.7).
            Vector3 finalLocation = controllerPosition + boxColliderCenter + offset;

            var panAndZoom = worldCamera.PanTo( finalLocation, 4.5f, Ease.InOutSine, 2f, 1.1f, 0.55f );

            // This is the only place canClose turns true once an arrow has been shown.
            panAndZoom.OnComplete( () =>
            {
                this.canClose = true;
            } );
        }

        /// <summary>
        /// Flips the sign of x and/or z for camera Orientation values 1 to 3; for example,
        /// (-1.7,0,1.7) at orientation 2 becomes (1.7,0,-1.7). Any other value returns the offset
        /// unchanged.
        /// </summary>
        private Vector3 AdjustPanOffsetBasedOnCamera( Vector3 original )
        {
            switch ( Application.SystemServices.SceneResources.WorldCamera.Orientation )
            {
                case 1: //90
                    return new Vector3( -original.x, original.y, original.z );
                case 2: //180
                    return new Vector3( -original.x, original.y, -original.z );
                case 3: //270
                    return new Vector3( original.x, original.y, -original.z );
                default: //0
                    return original;
            }
        }
    }
}
