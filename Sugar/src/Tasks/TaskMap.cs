using System.Collections.Generic;
using System.Linq;

namespace Sugar.Tasks
{
    /// <summary>
    /// Task controllers keyed by their record Id; a second task with the same Id replaces the first.
    /// </summary>
    public class TaskMap<T> where T : TaskController
    {
        private readonly Dictionary<int, T> map = new Dictionary<int, T>();

        /// <summary>
        /// A live view: callers that change the map while walking it copy it first.
        /// </summary>
        public IEnumerable<T> Values
        {
            get { return map.Values; }
        }

        public void Add(T controller)
        {
            Add(controller.Id, controller);
        }

        public void Add(int id, T controller)
        {
            map[id] = controller;
        }

        public void Remove(T controller)
        {
            Remove(controller.Id);
        }

        public void Remove(int id)
        {
            map.Remove(id);
        }

        public List<T> ToList()
        {
            return map.Values.ToList();
        }

        public void Clear()
        {
            map.Clear();
        }
    }
}
