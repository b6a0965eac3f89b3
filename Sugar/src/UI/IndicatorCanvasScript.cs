/*
 * Keeps a list of indicator controls, parented under this canvas, each tied to a rendered object
 * in the world. A control is built by reflection from its type's static Create. When a singleton
 * of that type already exists, that control is retargeted and shown instead. Lookups match either
 * by rendered-object reference or by a prefix of the control's GameObject name. Every removal path
 * goes through one method that hides, detaches, unlists, notifies and destroys the control, and
 * UpdateScale ties the canvas scale to the world camera zoom.
 */
using Sugar.WorldObjects;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Sugar.UI
{
  public class IndicatorCanvasScript : BaseCanvas
  {
    /// <summary>
    /// Every control this canvas owns, in the order added; Add appends and Remove or Clear take
    /// controls out.
    /// </summary>
    private readonly List<IndicatorCanvasControl> controls = new List<IndicatorCanvasControl>();

    /// <summary>
    /// Loads and instantiates the prefab, passes its script to Initialize with the layer and
    /// sorting order, then activates it; GetComponent yields null if the prefab lacks this script.
    /// </summary>
    public static IndicatorCanvasScript Create(string layer, int sortingOrder)
    {
      GameObject asset = (GameObject) Instantiate(Resources.Load("UI/Contextual Item Panels/Prefabs/IndicatorCanvas"));

      var script = asset.GetComponent<IndicatorCanvasScript>();

      Initialize(script, layer, sortingOrder);

      asset.SetActive(true);

      return script;
    }

    public IndicatorCanvasControl CreateControl<TControl>(BaseController parentController) 
      where TControl : IndicatorCanvasControl
    {
      IndicatorCanvasControl control;

      // The lookup name is the type name with "Script" removed, so a type FooIndicatorScript is
      // searched for as the prefix "FooIndicator" among control GameObject names.
      var name = typeof(TControl).Name.Replace("Script", string.Empty);
      control = Find(name);

      // A found singleton is reused and retargeted; a found non-singleton is passed over and a
      // fresh control is made, so several controls of that type can coexist.
      if (control != null && control.IsSingleton)
      {
        control.RenderedObject = parentController.RenderedObject;
        control.Show();
      }
      else
      {
        // GetMethod returns null when TControl has no public Create; then nothing is made, and the
        // control found by name, possibly null, is returned as is.
        var createMethodInfo = typeof(TControl).GetMethod("Create");
        if (createMethodInfo != null)
        {
          control = createMethodInfo.Invoke(null, null) as IndicatorCanvasControl;
          control.RenderedObject = parentController.RenderedObject;
          Add(control, parentController);
        }
      }

      return control;
    }

    public void Add(IndicatorCanvasControl indicatorControl, BaseController parentController)
    {
      indicatorControl.RenderedObject = parentController.RenderedObject;
      controls.Add(indicatorControl);
      // Passing false for worldPositionStays keeps the control's local position, rotation and
      // scale, so it lays out relative to this canvas.
      indicatorControl.transform.SetParent(transform, false);
      indicatorControl.Show();
    }

    public void Remove<T>(IRenderedObject parentRenderedObject) where T: IndicatorCanvasControl
    {
      // FindAll returns a new list, so Remove can take entries out of controls while this loop
      // runs over the copy.
      var foundControls = controls.FindAll(x => x.RenderedObject == parentRenderedObject);
      foreach (var control in foundControls)
      {
        if (control is T)
        {
          Remove(control);
        }
      }
    }

    public void Remove(IRenderedObject parentRenderedObject)
    {
      var foundControls = controls.FindAll(x => x.RenderedObject == parentRenderedObject);
      foundControls.ForEach(Remove);
    }

    public void Remove<T>()
    {
      // Matches on type alone, across all rendered objects.
      var foundControls = controls.FindAll(c => c is T);
      foundControls.ForEach(Remove);
    }

    public void Remove(IndicatorCanvasControl indicatorCanvasControl)
    {
      // The control leaves the list before Removed is called, and Destroy runs last; Unity
      // destroys the object at the end of the frame.
      indicatorCanvasControl.Hide();
      indicatorCanvasControl.transform.SetParent(null, false);
      controls.Remove(indicatorCanvasControl);
      indicatorCanvasControl.Removed();
      Destroy(indicatorCanvasControl.gameObject);
    }

    public void Clear()
    {
      // Unlike Remove, this does not call Removed on the controls; the list is emptied only after
      // the loop, so ForEach never walks a list it is changing.
      controls.ForEach(x =>
      {
        x.Hide();
        x.transform.SetParent(null, false);
        Destroy(x.gameObject);
      });
      controls.Clear();
    }

    public List<IndicatorCanvasControl> FindAll(BaseController parentController)
    {
      var foundControls = controls.FindAll(x => x.RenderedObject == parentController.RenderedObject);
      return foundControls;
    }

    public List<IndicatorCanvasControl> FindAll(string name)
    {
      // Prefix match on GameObject names, so "Foo" also matches "FooBar".
      var foundControls = controls.FindAll(x => x.name.StartsWith(name));
      return foundControls;
    }

    public IndicatorCanvasControl Find(BaseController parentController)
    {
      var foundControl = controls.Find(x => x.RenderedObject == parentController.RenderedObject);
      return foundControl;
    }

    public IndicatorCanvasControl Find(string name)
    {
      // First prefix match in insertion order, or null when none matches.
      var foundControl = controls.Find(x => x.name.StartsWith(name));
      return foundControl;
    }

    public void ShowAll()
    {
      controls.ForEach(x => x.Show());
    }

    public void Show(string name)
    {
      // Only the first control whose name starts with the given text is shown; with no match this
      // does nothing.
      var control = Find(name);
      if (control != null)
      {
        control.Show();
      }
    }

    public void HideAll()
    {
      controls.ForEach(x => x.Hide());
    }

    public void Hide(string name)
    {
      var control = Find(name);
      if (control != null)
      {
        control.Hide();
      }
    }

    public void UpdateScale(float worldCameraZoom)
    {
      // The multiplier falls linearly with zoom: zoom 1 gives about 1.0 (CanvasScale unchanged),
      // zoom 4.5 gives 0.5 and zoom 8 gives 0.
      var scale = (CanvasScale * (-0.14285715f * worldCameraZoom + 1.1428572f));
      canvasScaler.scaleFactor = scale;
    }
  }
}
