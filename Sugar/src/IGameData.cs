/*
 * A generic holder whose data of type T is read and replaced.
 */
namespace Sugar
{
    public interface IGameData<T>
    {
        T GetData();
        void SetData(T data);
    }
}
