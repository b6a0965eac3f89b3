/*
 * Holds one storage entry's state and converts it to and from StorageRuntime records for
 * persistence. That state covers the name, controller type, quest-reward flag, item state and
 * timers, and the viewed and task flags. Marking an entry as not viewed raises the HUD's
 * new-storage alert.
 */
namespace Sugar.AbstractObjects.Storages
{
    using Commands;
    using WorldObjects;
    using WorldObjects.Items;
    using UI;

    public class StorageController : BaseController, IGameData<StorageRuntime>
    {
        private bool viewed = false;
        private bool questReward = false;
        private string name = string.Empty;
        private string controllerType = string.Empty;

        /// <summary>
        /// Null assignments are ignored, so Name and ControllerType never become null.
        /// </summary>
        public string Name { get { return name; } set { if (value != null) name = value; } }
        public string ControllerType { get { return controllerType; } set { if (value != null) controllerType = value; } }
        public bool QuestReward { get { return questReward; } set { questReward = value; } }
        public string ItemState { get; set; }
        public long TimeRemaining { get; set; }
        public long StoredTime { get; set; }
        public bool Viewed
        {
            get
            {
                return viewed;
            }

            // Setting false shows the new-storage alert, including when SetData loads an unviewed
            // entry; setting true does not hide it.
            set
            {
                viewed = value;
                if (!viewed)
                {
                    HudDesignCanvasScript hudDesign = (Application.SystemServices.SceneResources.UIManager.HudDesignCanvas as HudDesignCanvasScript);
                    hudDesign.ShowNewStorageAlert(true);
                }
            }
        }
        public bool TaskConsumed { get; set; }

        public StorageController()
        {
            InitializeProperties();
            InitializeCommands();
            // Assigned to the field rather than the property, so constructing a controller raises
            // no alert.
            viewed = false;
        }

        public StorageController(StorageRuntime data) : this()
        {
            SetData(data);
        }

        /// <summary>
        /// Uses the given click command; InitializeCommands is not called on this path.
        /// </summary>
        public StorageController(StorageRuntime data, ICommand clickCommand)
        {
            InitializeProperties();
            ClickCommand = clickCommand;
            SetData(data);
        }

        private void InitializeProperties()
        {
            Name = string.Empty;
            ControllerType = string.Empty;
        }

        private void InitializeCommands()
        {
            ClickCommand = new global::Sugar.Commands.Command();
        }

        public StorageRuntime GetData()
        {
            var data = new StorageRuntime();

            data.Id = Id;

            // Without a Parent, ParentId and ParentType keep the runtime's defaults instead of the
            // values read in SetData.
            if (Parent != null)
            {
                data.ParentId = Parent.Id;
                data.ParentType = Parent.StorageClass;
            }

            data.Name = Name;
            data.ControllerType = ControllerType;
            data.QuestReward = QuestReward;
            data.State = ItemState;
            data.StoredTime = StoredTime;
            data.TimeRemaining = TimeRemaining;
            data.Viewed = Viewed;
            data.TaskConsumed = TaskConsumed;

            return data;
        }

        public void SetData(StorageRuntime data)
        {
            if (data != null)
            {
                ParentId = data.ParentId;
                ParentType = data.ParentType;

                Id = data.Id;
                Name = data.Name;
                ControllerType = data.ControllerType;
                QuestReward = data.QuestReward;
                ItemState = data.State;
                StoredTime = data.StoredTime;
                // The timer is cleared first and restored only when the state is not "Normal", so
                // normal entries load with zero time remaining; a null state counts as not normal.
                TimeRemaining = 0;
                Viewed = data.Viewed;
                TaskConsumed = data.TaskConsumed;

                if (ItemState != "Normal")
                {
                    TimeRemaining = data.TimeRemaining;
                }
            }
        }
    }
}
