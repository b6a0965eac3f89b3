/*
 * Debug messages that copy player data or save it to the cloud.
 */
namespace Sugar.Common
{
    [MessageEnum]
    public enum DebugMessage
    {
        CopyPlayerData,
        SavePlayerDataToCloud
    }
}
