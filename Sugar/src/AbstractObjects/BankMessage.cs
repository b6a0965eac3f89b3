/*
 * Messages for the bank that lock or unlock the display.
 */
namespace Sugar.AbstractObjects
{
    public enum BankMessage
    {
        LockDisplay,
        UnlockDisplay
    }
}
