/*
 * Callbacks that a SpecialtyItemController passes to its delegate when it is created, when it is
 * clicked, and when its general, interactive or render state changes.
 */
namespace Sugar.WorldObjects.Items.Specialty
{
    public interface ISpecialtyItemDelegate
    {
        void OnCreated( SpecialtyItemController sender );
        void OnClicked( SpecialtyItemController sender );
        void OnNewStateEntered( SpecialtyItemController sender );
        void OnInteractiveStateChanged( SpecialtyItemController sender );
        void OnRenderStateChanged( SpecialtyItemController sender );
        void OnStateChanged( SpecialtyItemController sender );
    }
}
