using System;
using System.IO;

namespace Zendania.A05.Service.Common
{
    /// <summary>
    /// Tells from the installation which environment the calls go to: the program folder of an
    /// installation is "nlbw\programm", that of a test installation "nlbw_test\programm".
    /// </summary>
    public static class TestEnvironment
    {
        /// <summary>
        /// True in a test installation, False in a production one; Abort when this assembly lies
        /// outside both, so the environment cannot be told and nothing is sent.
        /// </summary>
        public static TestEnvironmentResult Check()
        {
            string programFolder = Path.GetDirectoryName(typeof(TestEnvironment).Assembly.Location);
            string installationFolder = Path.GetFileName(Path.GetDirectoryName(programFolder));

            if (!string.Equals(Path.GetFileName(programFolder), "programm", StringComparison.OrdinalIgnoreCase))
                return TestEnvironmentResult.Abort;
            if (string.Equals(installationFolder, "nlbw_test", StringComparison.OrdinalIgnoreCase))
                return TestEnvironmentResult.True;
            if (string.Equals(installationFolder, "nlbw", StringComparison.OrdinalIgnoreCase))
                return TestEnvironmentResult.False;
            return TestEnvironmentResult.Abort;
        }
    }
}
