using Sugar.Commands;
using Sugar.WorldObjects.Items.Specialty.Tree;

namespace Sugar.UI.SelectedTree
{
    /// <summary>
    /// Raised by a tree on its last tap. The tap window over the tree closes before the handlers
    /// turn the tree into a wood pile.
    /// </summary>
    public class TreeChoppedDownCommand : Command
    {
        public TreeChoppedDownCommand(TreeController tree) : base(tree)
        {
        }

        public override void Execute()
        {
            if (CanExecute())
            {
                var indicatorCanvas = Application.SystemServices.SceneResources.UIManager.IndicatorCanvas as IndicatorCanvasScript;
                indicatorCanvas.Remove<SelectedTreeWindowScript>(((TreeController)Owner).RenderedObject);
            }
            base.Execute();
        }
    }
}
