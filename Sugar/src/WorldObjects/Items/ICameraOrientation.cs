/*
 * Lets an object respond to a camera rotation given as an integer.
 */
namespace Sugar.WorldObjects.Items
{
    public interface ICameraOrientation
    {
        void SetCameraOrientation(int rotation);
    }
}
