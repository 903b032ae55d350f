namespace VALBETRA.Core.Settings.Enums
{
    /// <summary>
    /// The backend the app talks to.
    /// </summary>
    public enum ServerEnvironment
    {
        Development,
        Release,
        Production
    }
}
