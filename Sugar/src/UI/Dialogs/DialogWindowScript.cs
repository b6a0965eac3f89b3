/*
 * An empty WindowScript subclass that serves as the dialog window type.
 */
namespace Sugar.UI.Dialogs {
    public class DialogWindowScript : WindowScript {
    }
}
