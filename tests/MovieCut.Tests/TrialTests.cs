/*
 * Sets the stored install date to 31 and then 10 days ago and checks the 30-day trial check and
 * the days left. The finally block writes back the saved entry, or the current time when there was
 * none.
 */
using System;
using System.Globalization;
using AbSettings;
using Xunit;

namespace MovieCut.Tests
{
    [Collection("Settings")]
    public class TrialTests
    {
        private static void InstalledDaysAgo(int days)
        {
            G.Sk.SetEntry("FirstInstallDateTime", DateTime.Now.AddDays(-days).ToString("o", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void TrialEndsAfterThirtyDays()
        {
            object saved = G.Sk.GetEntry("FirstInstallDateTime");
            try
            {
                InstalledDaysAgo(31);
                Assert.True(C.Is30DayTrialOverCheck(C.NewMajorVersionDefinedBy.HigherMajorVersionNumber));
                Assert.Equal(0, C.DaysToGo.Days);

                InstalledDaysAgo(10);
                Assert.False(C.Is30DayTrialOverCheck(C.NewMajorVersionDefinedBy.HigherMajorVersionNumber));
                // 30 - 10 = 20 days left; at 31 days the count stays at 0 rather than going to -1.
                Assert.Equal(20, C.DaysToGo.Days);
            }
            finally
            {
                G.Sk.SetEntry("FirstInstallDateTime", saved ?? DateTime.Now.ToString("o", CultureInfo.InvariantCulture));
            }
        }
    }
}
