/*
 * A window type that adds nothing to the WindowScript it inherits.
 */
namespace Sugar.UI.CofferLevelUp {
    public class EverythingOkWindowScript : WindowScript {
    }
}
