/*
 * Steps through a named dialog one message at a time. Show picks the dialog by name and resets the
 * position, then NextMessage shows the message at messageIndex on a dialog canvas taken from the
 * UI manager and closes that canvas once the messages run out. Subscribers hear NextClicked before
 * each step, ShownDialog after a message appears, and Notify when a window closes.
 */
using System;
using System.Collections.Generic;
using Sugar.Tutorial;
using System.Linq;
using Sugar.UI.Dialogs;

namespace Sugar.Dialogs
{
	public class DialogManager : INotifyTutorial
	{
		private List<Dialog> dialogs;

		/// <summary>
		/// Index of the next message to show; it equals Messages.Count once the last one is up.
		/// </summary>
		private int messageIndex;

		public Action<object> Notify { get; set; }
		public List<Portrait> Portraits { get; set; }
		public List<Speaker> Speakers { get; set; }
		public Action<string, int> NextClicked { get; set; }
		public Action<string, int> ShownDialog { get; set; }
		public Dialog CurrentDialog { get; set; }

		private IDialogCanvas currentCanvas;

		public DialogManager(List<Dialog> dialogs, List<Speaker> speakers, List<Portrait> portraits) {
			this.dialogs = dialogs;
			Portraits = portraits;
			Speakers = speakers;
		}

		public void Show(string name, bool tutorial = false) {
			CurrentDialog = dialogs.FirstOrDefault(d => d.Name == name);
			if (CurrentDialog != null) {
				messageIndex = 0;
				NextMessage(tutorial);
			} else {
				Application.LogWarning(string.Format("Dialog {0} doesn't exist.", name));
			}
		}

		public void NextMessage(bool tutorial = false) {
			if (CurrentDialog != null) {
				if (currentCanvas == null)
					currentCanvas = Application.SystemServices.SceneResources.UIManager.QueuedDialogCanvas as IDialogCanvas;

				// With two messages, Show displays index 0 and the next call index 1. The third
				// call finds 2 not below Count, reports NextClicked with 2 and closes.
				if (CurrentDialog.Messages.Count > messageIndex) {
					if (NextClicked != null)
						NextClicked(CurrentDialog.Name, messageIndex);
					currentCanvas.Show(CurrentDialog.Name, CurrentDialog.Messages[messageIndex], tutorial);
					if (ShownDialog != null)
						ShownDialog(CurrentDialog.Name, messageIndex);
					messageIndex++;
				} else {
					if (NextClicked != null)
						NextClicked(CurrentDialog.Name, messageIndex);
					Close();
				}
			}
		}

		public void Close() {
			if (currentCanvas != null) {
				currentCanvas.UnloadSprites();
				Close(currentCanvas.GetWindow());
			}
		}

		public void Close(IWindow window) {
			window.Close(true);
			currentCanvas = null;
			if (Notify != null)
				Notify(this);
			// A dialog closed before its last message stays current, so a later NextMessage
			// resumes at messageIndex on a freshly fetched canvas.
			if (CurrentDialog == null || CurrentDialog.Messages == null || CurrentDialog.Messages.Count <= messageIndex)
				CurrentDialog = null;
		}
	}
}
