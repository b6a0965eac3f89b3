/*
 * Declares a canvas that shows a named dialog message, optionally as a tutorial, and unloads its
 * sprites.
 */
using UnityEngine;
using Sugar.Dialogs;

namespace Sugar.UI.Dialogs
{
    public interface IDialogCanvas : ICanvas
    {
        void Show(string dialogName, Dialog.Message message, bool tutorial = false);

        void UnloadSprites();
    }
}
