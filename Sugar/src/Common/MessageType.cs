/*
 * Message areas, one per area, matching message enums such as CloudMineMessage or PlayerMessage.
 */
namespace Sugar.Common
{
    public enum MessageType
    {
        Application,
        CloudMine,
        Engine,
        GameCenter,
        Startup,
        Repository,
        Player,
        BuildMode,
        Background,
        IAP,
        Debug,
        Audio,
        LoadingScreen,
        Visit,
        Task,
        Bank
    }
}
