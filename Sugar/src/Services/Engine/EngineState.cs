/*
 * Engine lifecycle states; NotSet is 0, so it is the default.
 */
namespace Sugar.Services.Engine
{
    public enum EngineState
    {
        NotSet,
        Background,
        Normal,
        Starting
    }
}
