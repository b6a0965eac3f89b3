using Sugar.Common;
using UnityEngine;

namespace Sugar.UI.LoadingScreen
{
    /// <summary>
    /// The loading screen: its progress bar follows the LoadingScreen messages, and Finish fills
    /// the bar and closes the window.
    /// </summary>
    public class LoadingScreenCanvasScript : BaseCanvas
    {
        public ProgressBarScript ProgressBar;

        public static LoadingScreenCanvasScript Create(string layer, int sortingOrder)
        {
            GameObject go = Instantiate(Resources.Load("UI/LoadingScreen/Prefabs/LoadingScreenCanvas")) as GameObject;
            LoadingScreenCanvasScript canvas = go.GetComponent<LoadingScreenCanvasScript>();
            Initialize(canvas, layer, sortingOrder);
            canvas.CreateListeners();
            return canvas;
        }

        private void CreateListeners()
        {
            Messages.Listen<float>(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, IncrementProgressBar);
            Messages.Listen(MessageType.LoadingScreen, LoadingScreenMessage.Finish, Finish);
            Messages.Listen(MessageType.LoadingScreen, LoadingScreenMessage.Reset, ResetProgressBar);
        }

        private void OnDestroy()
        {
            Messages.Remove<float>(MessageType.LoadingScreen, LoadingScreenMessage.IncrementProgressBar, IncrementProgressBar);
            Messages.Remove(MessageType.LoadingScreen, LoadingScreenMessage.Finish, Finish);
            Messages.Remove(MessageType.LoadingScreen, LoadingScreenMessage.Reset, ResetProgressBar);
        }

        private void IncrementProgressBar(float amount)
        {
            ProgressBar.IncrementValue(amount);
        }

        private void Finish()
        {
            ProgressBar.SetValue(ProgressBar.MaxValue);
            Window.Close(true);
        }

        private void ResetProgressBar()
        {
            ProgressBar.Reset();
        }
    }
}
