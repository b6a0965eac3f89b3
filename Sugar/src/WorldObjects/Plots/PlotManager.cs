namespace Sugar.WorldObjects.Plots
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    using Sugar.AbstractObjects;
    using Sugar.Balancing;
    using Sugar.Common;
    using Sugar.UI;
    using Sugar.UI.Plots;
    using Sugar.WorldObjects.Camps;
    using Sugar.WorldObjects.Items;
    using Sugar.WorldObjects.Plots;
    using Sugar.WorldObjects.Spaces;

    using UnityEngine;
    using Application = Sugar.Application;

    using Random = UnityEngine.Random;

    /// <summary>
    /// Represents the Plot Manager
    /// </summary>
    public class PlotManager : BaseControllerManager  
    {
        /// <summary>
        /// The storage class name.
        /// </summary>
        private const string storageClass = "Plot";

        /// <summary>
        /// The controllers of plots
        /// </summary>
        private readonly Dictionary<int, PlotController> controllers = new Dictionary<int, PlotController>();

        /// <summary>
        /// The deleted records that have not been persisted to CloudMine.
        /// </summary>
        private List<int> deletedRecords = new List<int>();

        /// <summary>
        /// The deleted shape records.
        /// </summary>
        private List<int> deletedShapes = new List<int>();

        /// <summary>
        /// Initializes a new instance of the <see cref="PlotManager"/> class.
        /// </summary>
        /// <param name="renderedFactory">The rendered factory.</param>
        public PlotManager(RenderedPlotScriptFactory renderedFactory)
        {
            this.RenderedFactory = renderedFactory;
        }

        /// <summary>
        /// Gets the storage class.
        /// </summary>
        public string StorageClass
        {
            get
            {
                return storageClass;
            }
        }

        /// <summary>
        /// Gets the list of controllers.
        /// </summary>
        /// <value>The controllers.</value>
        public List<PlotController> Controllers
        {
            // Returns a fresh copy of the values, so callers may destroy or add plots while
            // iterating it without disturbing the dictionary.
            get { return this.controllers.Values.ToList(); }
        }

        /// <summary>
        /// Gets or sets the rendered factory.
        /// </summary>
        /// <value>The rendered factory.</value>
        public RenderedPlotScriptFactory RenderedFactory { get; protected set; }

        /// <summary>
        /// Loads the objects for this instance.
        /// </summary>
        /// <returns>System.Object.</returns>
        public IEnumerator Load()
        {
            // Called on every level start/load
            var counter = 0;

            // Yields one frame after every ten records, so a large save spreads plot creation over
            // several frames instead of stalling one.
            var systemManager = Application.SystemServices.SystemManager;
            var manager = systemManager.GameDataManager;
            var shapes = manager.FindAll<ShapeRuntime>();

            // Each plot's shape is resolved from the full shape set by ShapeId; First throws if a
            // plot refers to a shape that is not present.
            var plots = manager.Load<PlotRuntime>();
            foreach (var data in plots)
            {
                var data1 = data;
                data.Shape = shapes.First(x => x.Id == data1.ShapeId);

                // Plots that already have a controller are skipped, so calling Load again after a
                // partial load does not create duplicates.
                if (!this.controllers.ContainsKey(data.Id))
                {
                    this.Create(data);
                }

                counter++;
                if (counter < 10)
                {
                    continue;
                }

                counter = 0;
                yield return null;
            }

            // Subscribe to the Level Up, so we can unlock more plots
            Application.SystemServices.GlobalData.Level.LevelUpCommand.AddHandler(this.LevelUpCommand);

            // Always Sort out Plot Levels to make sure we know nothing is in the wrong order
            if (Application.SystemServices.Repositories.Balancing.PlotLevels != null)
            {
                // Plot levels are sorted on every load so later lookups can assume ascending order
                // regardless of how the balancing data arrived.
                Application.SystemServices.Repositories.Balancing.PlotLevels.Sort(new PlotLevelComparer());
            }
            this.UpdateAvailability();
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save()
        {
            var plotRuntimes = new List<PlotRuntime>();
            var shapes = new List<ShapeRuntime>();
            foreach (var controller in this.controllers.Values)
            {
                // A direct cast throws on a controller that does not implement the interface, so
                // the null check below only skips a null result.
                var data = (IGameData<PlotRuntime>)controller;
                if (data == null)
                {
                    continue;
                }

                var runtime = data.GetData();
                plotRuntimes.Add(runtime);
                shapes.Add(runtime.Shape);
                // ShapeId is refreshed from the live shape before saving, keeping the foreign key
                // in step if the shape was replaced.
                runtime.ShapeId = runtime.Shape.Id; // Register ShapeId
            }
            var manager = Application.SystemServices.SystemManager.GameDataManager;

            // Deletions are sent before the saves, but the deleted lists are not cleared here, so
            // the same ids are deleted again on every later save.
            foreach (var id in this.deletedRecords)
            {
                manager.Delete<PlotRuntime>(id);
            }

            foreach (var id in this.deletedShapes)
            {
                manager.Delete<ShapeRuntime>(id);
            }

            // Shapes are saved ahead of plots, so a stored plot never points at a shape that has
            // not yet been written.
            manager.Save(shapes);
            manager.Save(plotRuntimes);
        }

        /// <summary>
        /// Unlocks the specified controller
        /// </summary>
        /// <param name="controller">
        /// The controller
        /// </param>
        public void Unlock(PlotController controller)
        {
            // The price is read before the plot is destroyed, because it depends on the
            // controller's state.
            var levelUp = controller.Price();

            // Charge for the Level
            Application.SystemServices.GlobalData.Bank1.Balance -= levelUp;

            // Navigation is queued for update while the plot's game object still exists; it is
            // destroyed a few steps later.
            Application.SystemServices.NavManager.QueueUpdate(controller.RenderedObject.UnityGameObject);

            if (Application.SystemServices.GlobalData.SelectedItem == controller)
            {
                Application.SystemServices.GlobalData.SetSelectedItem(null);
            }

            // Move children to the plot's parent
            var children = controller.Children.ToArray();
            foreach (var child in children)
            {
                var itemController = child as Object2DController;
                if (itemController != null)
                {
                    // Items leaving the plot are no longer plot objects and take the plot's
                    // parent, so they survive the plot's destruction; the shader state is
                    // refreshed to show the change.
                    itemController.PlotObject = false;
                    itemController.Parent = controller.Parent;
                    itemController.RenderedItem.UpdateShaderState();
                }

                var campController = child as CampController;
                if (campController != null)
                {
                    campController.Parent = controller.Parent;
                    campController.RenderedCamp.UpdateShaderState();
                }
            }

            // Destroy Plot Controller
            this.Destroy(controller);

            // Unlocking One More Plot
            Application.SystemServices.GlobalData.UnlockedPlot();

            // Availability is recomputed on the next fixed update, after the unlock count and the
            // controller list have both changed.
            Application.SystemServices.AddFixedUpdateAction(this.UpdateAvailability);
        }

        /// <summary>
        /// Destroys the specified controller.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public void Destroy(BaseController controller)
        {
            controller.Destroyed = true;

            // The cast result is used without a check, so passing any controller other than a
            // PlotController throws below.
            var plotController = controller as PlotController;
           
            if (Application.SystemServices.GlobalData.SelectedItem == controller)
            {
                Application.SystemServices.GlobalData.SetSelectedItem(null);
            }

            // Children are removed before the parent link and game object go, so no child keeps
            // pointing at a destroyed plot.
            plotController.RemoveAll();
            Application.SystemServices.SceneResources.UIManager.RemoveParentedWindows(controller.RenderedObject);

            controller.Parent = null;
            UnityEngine.Object.Destroy(controller.RenderedObject.UnityGameObject);

            this.controllers.Remove(controller.Id);
            // Both the plot id and its shape id are queued so the next Save removes both stored
            // records.
            this.deletedRecords.Add(controller.Id);
            this.deletedShapes.Add(plotController.Shape.Id);
        }

        /// <summary>
        /// Closes this instance and removes the state in prep for a new load.
        /// </summary>
        public void Close()
        {
            var indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
            indicatorCanvas.Clear();
            // The factory is dropped here; Create will fail until a new manager or factory is
            // supplied for the next load.
            this.RenderedFactory = null;
            foreach (var plot in this.controllers.Values)
            {
                plot.Parent = null;
                UnityEngine.Object.Destroy(plot.RenderedObject.UnityGameObject);
            }

            // Deleted-record lists are left intact, so pending deletions still reach storage on
            // the next save.
            this.controllers.Clear();
        }

        /// <summary>
        /// Creates the plot controller with the specified Identifier.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns>BaseController.</returns>
        public BaseController Create(int id)
        {
            var manager = Application.SystemServices.SystemManager.GameDataManager;
            var data = manager.Get<PlotRuntime>(id);
            if (data == null)
            {
                return null;
            }

            // A missing shape gives a null Shape, which the data overload then dereferences.
            data.Shape = manager.Get<ShapeRuntime>(data.ShapeId);
            return this.Create(data);
        }

        /// <summary>
        /// Creates a new Plot Controller and Plot based on shapeRuntime
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>PlotController.</returns>
        public PlotController Create(ShapeRuntime shape)
        {
            var plot = new PlotRuntime
                           {
                               TimerState = "NotStarted",
                               State = "NotSet",
                               Shape = shape,
                               Id = Application.SystemServices.PlayerService.GenerateId(),
                           };

            // Generate identifiers for data
            plot.Shape.ParentId = plot.Id;
            // The shape is tied to the new plot by id and storage class before the shape receives
            // its own id.
            plot.Shape.ParentType = plot.StorageClass;
            plot.Shape.Id = Application.SystemServices.PlayerService.GenerateId();

            var controller = this.Create(plot);

            // Set the price for the Next Unlock
            var indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
            // An unlock panel is already created in the data overload, so this adds a second panel
            // for a newly built plot.
            indicatorCanvas.CreateControl<UnlockPlotPanelScript>(controller);
            // CreatedCommand fires only for newly built plots, never for ones rebuilt from saved
            // data.
            controller.CreatedCommand.Execute();

            return controller;
        }

        /// <summary>
        /// Creates the plot controller from serialized data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>PlotController.</returns>
        public PlotController Create(PlotRuntime data)
        {
            var controller = new PlotController(data);
            controller.Bounds = new Vector3(data.Shape.Width, 0, data.Shape.Height);
            // Bounds use Height as the z extent, since shapes are laid out on the ground plane.
            var renderedPlot = RenderedFactory.CreateRenderedPlot(controller.Shape);
            controller.RenderedPlot = renderedPlot;
            renderedPlot.PlotController = controller;
            renderedPlot.UpdateMesh();

            // Add throws on a duplicate id, which is why Load checks ContainsKey first.
            this.controllers.Add(controller.Id, controller);

            Application.SystemServices.SystemManager.SetParentController(controller);

            // Position is applied after parenting so it is interpreted relative to the assigned
            // parent.
            renderedPlot.LocalPosition = data.LocalPosition;

            // Set the price for the plot
            var indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
            indicatorCanvas.CreateControl<UnlockPlotPanelScript>(controller);

            return controller;
        }

        /// <summary>
        /// Finds the controller with the specified identifier
        /// </summary>
        /// <param name="id">The plot identifier</param>
        /// <returns>Plot controller that matches the id</returns>
        public BaseController Find(int id)
        {
            return this.controllers.ContainsKey(id) ? this.controllers[id] : null;
        }

        /// <summary>
        /// Updates the availability of all available plot objects
        /// </summary>
        public void UpdateAvailability()
        {
            this.Controllers.ForEach(x => x.UpdateAvailability());
        }

        /// <summary>
        /// Selects the type of the plot.
        /// </summary>
        /// <param name="controller">The controller.</param>
        public void SelectPlot(BaseController controller)
        {
            // Walks up from the given controller to the nearest ancestor stored as a plot; nothing
            // is selected if none is found.
            var plot = controller.FindByParentType(storageClass);
            if (plot is PlotController)
            {
                Application.SystemServices.GlobalData.SetSelectedItem(plot);
            }
        }

        /// <summary>
        /// Called when [level up].
        /// </summary>
        /// <param name="obj">The object.</param>
        private void LevelUpCommand(object sender)
        {
            this.UpdateAvailability();
        }
    }
}
