/*
 * Manages terrain items on top of a generic ControllerManager and joins each controller's commands
 * to handlers here. An expired removal timer moves the controller to Accept, and RemovedCommand
 * destroys it. Every path that creates controllers, whether Load, one of the three Create
 * overloads, or loading from save data, subscribes the new controllers. Destroy and Close remove
 * the timers and clear the handlers before handing off to the inner manager.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using Sugar.Commands;
using Sugar.WorldObjects.Items;

namespace Sugar.WorldObjects.Items.Specialty
{
	public class TerrainManager : BaseControllerManager, ICameraOrientation
	{
		public string StorageClass
		{
			get
			{
				return "Terrain";
			}
		}
			
		/// <summary>
		/// Returns a new list on each call, so callers can go through it while the inner manager's
		/// collection changes.
		/// </summary>
		public List<TerrainController> Controllers
		{
			get
			{
				return new List<TerrainController>(this.manager.Controllers.Cast<TerrainController>());
			}
		}

		private readonly ControllerManager<TerrainController, TerrainRuntime> manager;

		public TerrainManager(IRenderedObject2DFactory renderedFactory)
		{
			this.manager = new ControllerManager<TerrainController, TerrainRuntime>(renderedFactory);
		}

		void SubscribeForNotifications(TerrainController controller)
		{
			controller.RemovalTimerExpiredCommand.AddHandler(TimerExpired);
			controller.RemovedCommand.AddHandler(RemovedHandler);
		}

		/// <summary>
		/// The sender is the command itself, and the command's owner is the controller it was
		/// created with.
		/// </summary>
		private void TimerExpired(object sender)
		{
            var command = sender as Commands.ICommand;
			var controller = command.Owner as TerrainController;
			controller.State.Set(TerrainRuntime.StateList.States.Accept);
		}

		private void RemovedHandler(object sender)
		{
			var command = sender as Commands.ICommand;
			var controller = command.Owner as TerrainController;
			// The handler unsubscribes itself before Destroy clears all of the handlers.
			controller.RemovedCommand.RemoveHandler(RemovedHandler);
			Destroy(controller);
		}

		public IEnumerator Load()
		{
			// The inner load runs as a coroutine; handlers can only be attached once it ends,
			// because the controllers exist only then.
			var controllers = Application.SystemServices.RunAsCoroutine<int>(this.manager.Load);
			yield return controllers.CoCoroutine;
		    controllers.GetValue();

            manager.Controllers.ForEach(SubscribeForNotifications);
		}

		public void Save()
		{
			this.manager.Save();
		}

		public TerrainController Create(string name)
		{
			var controller = this.manager.Create(name);
			SubscribeForNotifications(controller);
			// A new item starts in Normal, and its CreatedCommand runs only after the handlers are
			// subscribed.
			controller.State.Set(TerrainRuntime.StateList.States.Normal);
			controller.CreatedCommand.Execute();
			return controller;
		}

		public TerrainController Create(TerrainRuntime data)
		{
			// If the name, lowercased, is not in the tool repository, a warning is logged and null
			// is returned.
			if (!Application.SystemServices.Repositories.ArtAssetObjectRepository.ContainsKey(data.Name.ToLower()))
			{
				Application.LogWarning("Attempting to create a TerrainItem that does not exist in tool repository.");
				return null;
			}
			var controller = this.manager.Create(data);
			SubscribeForNotifications(controller);
			return controller;
		}

		public BaseController Create(int id)
		{
			var controller = this.manager.Create(id);
			SubscribeForNotifications(controller);
			return controller;
		}

		public BaseController Find(int id)
		{
			return this.manager.Find(id);
		}

		public void Destroy(BaseController controller)
		{
			// The controller is marked destroyed, and its timer is taken out of the timer manager
			// so that it can't fire Accept later; after that both commands' handlers are cleared.
			controller.Destroyed = true;
			var tc = controller as TerrainController;
			Application.SystemServices.SystemManager.TimerManager.Remove(tc.RemovalTimer);
			tc.RemovedCommand.ClearHandlers();
			tc.RemovalTimerExpiredCommand.ClearHandlers();
			this.manager.Destroy(tc);
		}

		public void Close()
		{
			// Cleans up the same way as Destroy for each controller, then lets the inner manager
			// close.
			foreach (var controller in Controllers)
			{
				Application.SystemServices.SystemManager.TimerManager.Remove(controller.RemovalTimer);
				controller.RemovedCommand.ClearHandlers();
				controller.RemovalTimerExpiredCommand.ClearHandlers();
			}
			this.manager.Close();
		}

		public void SetCameraOrientation (int rotation)
		{
			this.manager.SetCameraOrientation (rotation);
		}
	}
}
