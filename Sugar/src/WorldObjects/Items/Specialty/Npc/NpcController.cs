using System.Linq;
using Sugar.Quests;
using Sugar.WorldObjects.Items.Behavior;
using Sugar.WorldObjects.Spaces;
using Application = Sugar.Application;

namespace Sugar.WorldObjects.Items.Specialty.Npc
{
    /// <summary>
    /// A walking character: royals and the cook live in their room, knights and merchants at their camp and go
    /// "Busy" (hidden) while out on a quest. Its behaviour walks it over the nav graph; it is saved as NpcRuntime.
    /// </summary>
    public class NpcController : Object2DController, IGameData<NpcRuntime>
    {
        private bool hidden;

        /// <summary>
        /// The room the NPC belongs to and walks home to; null for the advisor and the adventurers.
        /// </summary>
        public SpaceController RoomOwner { get; set; }

        /// <summary>
        /// Advisor, King, Queen, ..., Knight, Merchant or Cook; NpcManager sets it from the asset name.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// The quest a busy adventurer is on.
        /// </summary>
        public QuestController QuestController { get; set; }

        /// <summary>
        /// A hidden NPC stops walking and is taken out of the scene (build and design modes, storage, quests).
        /// </summary>
        public bool Hidden
        {
            get { return hidden; }
            set
            {
                hidden = value;
                var gameObject = RenderedObject.UnityGameObject;
                if (value && gameObject.activeSelf)
                {
                    Application.SystemServices.NavManager.StopPath(this);
                }
                gameObject.SetActive(!value);
            }
        }

        protected override void StateChangeHandler(object sender)
        {
            base.StateChangeHandler(sender);
            // An adventurer leaves while on a quest and comes back when it is freed.
            if (State.Current == "Busy")
            {
                Hidden = true;
            }
            else if (State.Current == "Available" && hidden)
            {
                Hidden = false;
            }
        }

        public NpcRuntime GetData()
        {
            var data = new NpcRuntime(ToolData.Name)
            {
                Id = Id,
                Type = Type,
                State = State.Current,
                InteractiveState = InteractiveState.Current,
                LocalPosition = RenderedObject.LocalPosition,
                LocalOrientation = RenderedItem.GetLocalOrientation(),
                QuestId = QuestController != null ? QuestController.Id : 0,
                RoomOwnerId = RoomOwner != null ? RoomOwner.Id : 0,
                PlotObject = PlotObject,
                Immutable = Immutable,
                TaskConsumed = TaskConsumed
            };
            if (Parent != null)
            {
                data.ParentId = Parent.Id;
                data.ParentType = Parent.StorageClass;
            }
            return data;
        }

        public void SetData(NpcRuntime data)
        {
            if (data == null)
            {
                return;
            }
            ToolData = Application.SystemServices.Repositories.ArtAssetObjectRepository[data.Name.ToLower()];
            Bounds = ToolData.Bounds.ToVector3();
            Id = data.Id;
            ParentId = data.ParentId;
            ParentType = data.ParentType;
            Type = data.Type;
            TaskConsumed = data.TaskConsumed;
            // A new NPC is free for quests.
            State.Initialize(data.State == null || data.State == "NotSet" ? "Available" : data.State);
            InteractiveState.Initialize(data.InteractiveState ?? "NotSelected");

            if (data.QuestId > 0)
            {
                QuestController = Application.SystemServices.SystemManager.QuestManager.Find(data.QuestId);
                if (QuestController != null && !QuestController.AdventurerControllers.Contains(this))
                {
                    QuestController.AdventurerControllers.Add(this);
                }
            }

            AddBehavior();
            if (State.Current == "Busy")
            {
                Hidden = true;
            }
        }

        /// <summary>
        /// Gives the rendered NPC its behaviour and a nav controller, registers the states its art holds and starts
        /// it idling; the behaviour hears of every finished animation loop.
        /// </summary>
        private void AddBehavior()
        {
            var item = RenderedItem;
            if (item == null || item.Behavior != null)
            {
                return;
            }
            var gameObject = item.UnityGameObject;
            var behavior = NpcBehavior.AddBehavior(gameObject, ToolData);
            behavior.IsNpc = true;
            behavior.RenderedObject2D = item;
            behavior.NavController = Application.SystemServices.NavManager.AddNavController(gameObject);
            item.Behavior = behavior;

            if (ToolData.Images != null)
            {
                foreach (var state in ToolData.Images.Select(x => (x.State ?? "Normal").ToLower()).Distinct())
                {
                    behavior.RegisterState(state);
                }
            }
            var idle = behavior.States.FirstOrDefault(x => x == "idle" || x == "default");
            if (idle == null || item.CurrentDirection == null)
            {
                return;
            }
            foreach (var direction in gameObject.GetComponentsInChildren<DirectionScript>(true))
            {
                direction.AnimationComplete += behavior.HandleStateComplete;
            }
            behavior.Initialize(idle);
        }
    }
}
