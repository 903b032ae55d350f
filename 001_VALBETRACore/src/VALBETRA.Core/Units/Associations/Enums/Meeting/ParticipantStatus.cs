/*
 * Meeting participant states; ACTIVE is zero and therefore the default value.
 */
namespace VALBETRA.Core.Units.Associations.Enums.Meeting
{
    public enum ParticipantStatus
    {
        ACTIVE,
        REGISTRATION,
        UNREGISTERED
    }
}
