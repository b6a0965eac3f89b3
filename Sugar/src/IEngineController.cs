/*
 * Commands fired when startup completes and on shutdown, for attaching handlers.
 */
using Sugar.Commands;

namespace Sugar
{
    public interface IEngineController
    {
        ICommand StartupCompleteEvent { get; set; }
        ICommand ShutdownEvent { get; set; }
    }
}
