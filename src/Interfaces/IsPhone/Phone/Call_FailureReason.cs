/*
 * Declares an enum with no members, so only its zero value exists.
 */
namespace IsPhone.Phone
{
    public enum Call_FailureReason
    {
    }
}
