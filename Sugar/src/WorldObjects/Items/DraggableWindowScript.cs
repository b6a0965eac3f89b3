/*
 * Adds nothing of its own: windows drag just as DraggableObject2DScript does.
 */
namespace Sugar.WorldObjects.Items {
  public class DraggableWindowScript : DraggableObject2DScript {}
}
