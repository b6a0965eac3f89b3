using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Sugar.WorldObjects.Items.Specialty
{
	/// <summary>
	/// Owns every SpecialtyItemController (items a delegate drives, such as the tutorial's resource bags) and
	/// loads and saves their SpecialtyItemRuntime rows like its sibling managers.
	/// </summary>
	public class SpecialtyItemManager : BaseControllerManager, ICameraOrientation
	{
		private readonly ControllerManager<SpecialtyItemController, SpecialtyItemRuntime> manager;

		public SpecialtyItemManager(IRenderedObject2DFactory renderedFactory)
		{
			this.manager = new ControllerManager<SpecialtyItemController, SpecialtyItemRuntime>(renderedFactory);
		}

		public string StorageClass
		{
			get { return "SpecialtyItem"; }
		}

		/// <summary>
		/// A copy, so callers may destroy controllers while iterating it.
		/// </summary>
		public List<SpecialtyItemController> Controllers
		{
			get { return this.manager.Controllers.ToList(); }
		}

		public IEnumerator Load()
		{
			return this.manager.Load();
		}

		public void Save()
		{
			this.manager.Save();
		}

		public SpecialtyItemController Create(string name)
		{
			var controller = this.manager.Create(name);
			controller.CreatedCommand.Execute();
			return controller;
		}

		public BaseController Create(int id)
		{
			return this.manager.Create(id);
		}

		public BaseController Find(int id)
		{
			return this.manager.Find(id);
		}

		/// <summary>
		/// The delegate is dropped first, so it gets no state change from a destroyed item.
		/// </summary>
		public void Destroy(BaseController controller)
		{
			var item = (SpecialtyItemController)controller;
			item.SpecialtyItemDelegate = null;
			item.Destroyed = true;
			this.manager.Destroy(item);
		}

		public void Close()
		{
			this.manager.Close();
		}

		public void SetCameraOrientation(int rotation)
		{
			this.manager.SetCameraOrientation(rotation);
		}
	}
}
