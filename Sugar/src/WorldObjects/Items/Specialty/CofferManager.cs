/*
 * Owns all coffer controllers through a generic ControllerManager, wiring each one's level-up
 * command to a handler and starting its income timer. Levelling up is carried out by destroying
 * the coffer and creating the next name in CofferNames at the same parent, position and
 * orientation, keeping its balance and selection. Destroy and Close unhook handlers and timers
 * before the underlying manager releases the controllers. It also moves a coffer out of
 * collisions, either to a vacant grid spot or into the merchant camp, and reparents it to whatever
 * lies under its new position.
 */
using Sugar;
using Sugar.Commands;
using Sugar.Common;
using Sugar.UI.Coffer;
using Sugar.WorldObjects.Camps;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Sugar.WorldObjects.Items.Specialty
{
    public class CofferManager : BaseControllerManager, ICameraOrientation
    {
        private readonly ControllerManager<CofferController, CofferRuntime> manager;

        public string[] CofferNames { get; private set; }

        public CofferManager(IRenderedObject2DFactory renderedFactory) {
            this.manager = new ControllerManager<CofferController, CofferRuntime>(renderedFactory);
            // Index i holds the asset name for level i+1, so a coffer at Level n levels up to
            // CofferNames[n].
            this.CofferNames = new string[] { "Coffer0001", "Coffer0002", "Coffer0003", "Coffer0004", "Coffer0005" };
        }

        public IEnumerator Load() {
            CoroutineTryCatch<int> tryCoroutine = Application.SystemServices.RunAsCoroutine<int>(this.manager.Load);
            yield return tryCoroutine.CoCoroutine;
            // GetValue is read once the coroutine finishes and before the loaded controllers are
            // subscribed and started.
            tryCoroutine.GetValue();
            this.manager.Controllers.ForEach(this.SubscribeForNotifications);
            this.manager.Controllers.ForEach(x => {
                x.StartIncomeGeneration();
            });
        }

        public void Save() {
            this.manager.Save();
        }

        /// <summary>
        /// Creating by name subscribes, starts income and runs CreatedCommand; the level-up handler
        /// relies on this for the replacement coffer.
        /// </summary>
        public CofferController Create(string name) {
            CofferController controller = this.manager.Create(name);
            this.SubscribeForNotifications(controller);
            controller.StartIncomeGeneration();
            controller.CreatedCommand.Execute();
            return controller;
        }

        /// <summary>
        /// Coffers whose name is not in the art repository are skipped with null. This overload
        /// subscribes but neither starts income nor runs CreatedCommand.
        /// </summary>
        public CofferController Create(CofferRuntime data)
        {
            if (!Application.SystemServices.Repositories.ArtAssetObjectRepository.ContainsKey(data.Name.ToLower()))
            {
                Application.LogWarning("Attempting to create an Adventurer that does not exist in tool repository.");
                return null;
            }

            CofferController controller = this.manager.Create(data);
            this.SubscribeForNotifications(controller);
            return controller;
        }

        public BaseController Create(int id) {
            CofferController controller = this.manager.Create(id);
            this.SubscribeForNotifications(controller);
            controller.StartIncomeGeneration();
            return controller;
        }

        public BaseController Find(int id) {
            return this.manager.Find(id);
        }

        public void Destroy(BaseController controller) {
            // Windows parented to the coffer are removed, and its handlers and timer are detached,
            // before the manager destroys it, so a destroyed coffer receives no further timer
            // callbacks or level-up events.
            Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(controller.RenderedObject);

            ((CofferController)controller).CofferLevelUpCommand.ClearHandlers();
            ((CofferController)controller).StopIncomeGeneration();
            this.manager.Destroy(controller as CofferController);
        }

        public void Close() {
            foreach (CofferController controller in this.manager.Controllers) {
                controller.CofferLevelUpCommand.ClearHandlers();
                controller.StopIncomeGeneration();
            }
            // Every controller is unhooked before the underlying manager closes.
            this.manager.Close();
        }

        public void SetCameraOrientation(int rotation) {
            this.manager.SetCameraOrientation(rotation);
        }

        public void PositionCofferInValidLocation() {
            // Only the first coffer is repositioned by this overload.
            if (this.Controllers.Count > 0) {
                this.PositionCofferInValidLocation(this.Controllers[0]);
            }
        }

        public void PositionCofferInValidLocation(CofferController cofferController) {
            IRenderedObject2D renderedObject2D = cofferController.RenderedItem;
            Vector3 locationToLeaveObjectAt = renderedObject2D.WorldPosition;
            BaseController intersectionParent = renderedObject2D.InvalidLocationCheck.CheckForCollision(null);
            // On a collision, a vacant spot is searched on the world grid among the colliders that
            // the invalid-location check reports.
            if (intersectionParent != null) { // we hit something
                List<BoxCollider> listToCheckForIntersection = (from x in renderedObject2D.InvalidLocationCheck.GenerateCollisionTestList() select x.BoxCollider).ToList();
                LocalGridScript worldGrid = Application.SystemServices.SystemManager.WorldsManager.WorldController.RenderedObject.LocalGrid;
                Placement.Result searchResult = Placement.FindVacant(renderedObject2D.BoxCollider.bounds, listToCheckForIntersection, worldGrid, 30, 1);
                if (searchResult.Success) {
                    // The offset between the object's position and its collider's world centre is
                    // added back, so the collider, not the pivot, lands on the found spot.
                    Vector3 errorOffset = renderedObject2D.WorldPosition - renderedObject2D.UnityGameObject.transform.TransformPoint(renderedObject2D.BoxCollider.center);
                    renderedObject2D.WorldPosition = searchResult.WorldLocation + errorOffset;
                    this.UpdateCofferParent(cofferController, renderedObject2D, renderedObject2D.WorldPosition);
                } else {
                    // When no vacant spot is found the coffer goes into the merchant camp.
                    this.PlaceCofferInCamp(cofferController);
                }
            } else { // we did not hit anything
                this.UpdateCofferParent(cofferController, renderedObject2D, locationToLeaveObjectAt);
            }
        }

        public void UpdateCoffersBasedOnElapsedTime(long elapsedTime) {
            foreach (CofferController controller in this.Controllers) {
                controller.AddIncomeForElapsedTime(elapsedTime);
            }
        }

        private void UpdateCofferParent(CofferController cofferController, IRenderedObject2D renderedObject2D, Vector3 worldPosition) {
            BaseController newParent = Sugar.Common.Utility.FindNewParent(cofferController, worldPosition);
            // The local position is recomputed only when the parent changes, projecting the world
            // point onto the new parent's movement plane.
            if (newParent != cofferController.Parent) {
                cofferController.Parent = newParent;
                cofferController.RenderedItem.LocalPosition = newParent.RenderedObject.LocalGrid.PlaceWorldPointOnMovementPlane(worldPosition);
            }
        }

        public void PlaceCofferInCamp(CofferController cofferController) {
            CampController merchantCamp = Application.SystemServices.SystemManager.CampManager.GetMerchantCamp();
            cofferController.Parent = merchantCamp;
            // A fixed local position and orientation inside the merchant camp are used.
            cofferController.RenderedItem.LocalPosition = new Vector3(2.636364f, 0f, 0.6363636f);
            cofferController.RenderedItem.SetLocalOrientation(3);
            cofferController.RenderedItem.UpdateShaderState();
        }

        private void SubscribeForNotifications(CofferController controller) {
            controller.CofferLevelUpCommand.AddHandler(this.CofferLevelUpHandler);
        }

        private void CofferLevelUpHandler(object sender) {
            ICommand command = (ICommand)sender;
            CofferController owner = (CofferController)command.Owner;
            // Every value the replacement needs is captured before Destroy, since the old
            // controller is unusable afterwards.
            owner.StopIncomeGeneration();
            int balance = owner.Balance;
            // For example, a level 1 coffer yields CofferNames[1], "Coffer0002".
            string name = this.CofferNames[owner.Level];
            BaseController parent = owner.Parent;
            Vector3 localPos = owner.RenderedObject.LocalPosition;
            int orientation = owner.RenderedItem.GetLocalOrientation();
            bool isSelected = Application.SystemServices.GlobalData.SelectedItem == owner;

            this.Destroy(owner);

            owner = this.Create(name);
            owner.Parent = parent;
            owner.RenderedItem.LocalPosition = localPos;
            owner.RenderedItem.SetLocalOrientation(orientation);
            // Restoring the balance after Create refreshes the new coffer's state and collect icon
            // at its own capacity.
            owner.Balance = balance;

            if (isSelected) {
                Application.SystemServices.GlobalData.SetSelectedItem(owner);
            }
        }

        public string StorageClass {
            get {
                return "Coffer";
            }
        }

        public List<CofferController> Controllers {
            get {
                return this.manager.Controllers;
            }
        }
    }
}
