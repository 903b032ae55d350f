/*
 * IVR call progress states; Pending is zero and therefore the default.
 */
namespace VALBETRA.Core.Units.Authorization.Enums
{
    public enum IvrStatus
    {
        Pending,
        FailedToCall,
        WrongSelect,
        Success
    }
}
