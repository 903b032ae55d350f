using VALBETRA.Core.Settings.Enums;

namespace VALBETRA.Core.Settings.Interfaces
{
    /// <summary>
    /// Which backend the app talks to: sets the server addresses from the saved environment.
    /// </summary>
    public interface ISecretSettingsService
    {
        ServerEnvironment DefaultEnvironment { get; }

        ServerEnvironment CurrentEnvironment { get; }

        void InitSettings();

        void ChangeEnvironment(ServerEnvironment serverEnvironment);
    }
}
