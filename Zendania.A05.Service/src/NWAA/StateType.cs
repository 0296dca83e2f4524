/*
 * Load states use 0–2 and install states 3–7, while Unkown is -1.
 */
namespace Zendania.A05.Service.NWAA
{
    public enum StateType
    {
        Unkown = -1,

        /// <summary>
        /// As 0, this is also the default value of an uninitialized StateType.
        /// </summary>
        SuccessfullyLoaded = 0,
        FailedToLoad = 1,
        IncompletelyLoaded = 2,

        SuccessfullyInstalled = 3,
        InstallationFailed = 4,
        PartiallyInstalled = 5,
        ServicePackSuccessfullyInstalled = 6,
        InstallationError = 7
    }
}
