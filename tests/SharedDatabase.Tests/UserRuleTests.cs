/*
 * Tests for user rules (localized group names, password history, expiry and group membership) and
 * for equipment lists that store equal entries once. Expected behaviour is shown only through
 * assertions on Group, User, Components and WaterMeterData. The expiry test changes the static
 * CurrentUser.PasswdExpirationPeriodDays and restores it to 0 at the end.
 */
using System;
using System.Collections.Generic;
using Common;
using SharedDatabase.Entities;
using SharedDatabase.Resources;
using Xunit;

namespace SharedDatabase.Tests
{
    /// <summary>
    /// Sharing the "Global state" xUnit collection keeps these tests from running in parallel with
    /// other classes in it, which matters because the expiry test mutates a static.
    /// </summary>
    [Collection("Global state")]
    public class UserRuleTests
    {
        [Fact]
        public void GroupIdsShowTheirLocalizedNames()
        {
            // The array order matches GID values 0 to 9, so index i is cast straight to GID in the
            // loop.
            var expected = new[] { Strings.tester, Strings.specialist, Strings.head_of_lab, Strings.maintenance, Strings.metrologist,
                Strings.calibration_specialist, Strings.administrator, Strings.production_tracing_administrator,
                Strings.metrological_authority, Strings.water_meter_authority };
            for (int i = 0; i < expected.Length; i++)
                Assert.Equal(expected[i], Group.Gid2Str((GID)i));
            // Value 10 is one past the last listed group and is asserted to map to the invalid
            // string.
            Assert.Equal(Strings.invalid, Group.Gid2Str((GID)10));
            Assert.Equal(Strings.metrologist, new Group(GID.gid_metrologist).Gid2Str());
        }

        [Fact]
        public void PasswordHistoryKeepsEarlierPasswords()
        {
            var user = new User();
            // A new user is asserted to accept the empty string as its password and reject
            // anything else.
            Assert.True(user.IsCorrectPassword(""));
            Assert.False(user.IsCorrectPassword("x"));

            user.SetPassword("first1");
            var first = user.Password;
            foreach (var password in new[] { "second2", "third3", "fourth4" })
                user.SetPassword(password);

            // After four SetPassword calls, the value first stored in Password is asserted to be
            // in Password4.
            Assert.Equal(first, user.Password4);
            Assert.True(user.IsCorrectPassword("fourth4"));
            // Only the latest password passes IsCorrectPassword, while IsPasswordUsedInPast also
            // accepts earlier ones.
            Assert.False(user.IsCorrectPassword("third3"));
            Assert.False(user.IsCorrectPassword(""));
            Assert.True(user.IsPasswordUsedInPast("fourth4"));
            Assert.True(user.IsPasswordUsedInPast("third3"));
            Assert.True(user.IsPasswordUsedInPast("second2"));
            Assert.False(user.IsPasswordUsedInPast("fifth5"));
            Assert.True((DateTime.Now - user.LastPwChange).TotalMinutes < 1);
        }

        [Fact]
        public void PasswordExpiresAfterThePeriodExceptForAdministratorsAndPowerUsers()
        {
            // The 31-day-old change is past the 30-day period set below, while the 29-day case is
            // within it.
            var user = new User { LastPwChange = DateTime.Now.AddDays(-31) };
            var power = new User("p", 1, true) { LastPwChange = user.LastPwChange };
            try
            {
                // Before the period is set to 30, the same 31-day-old password is asserted not to
                // be expired.
                Assert.False(user.IsPasswordExpired());
                CurrentUser.PasswdExpirationPeriodDays = 30;
                Assert.True(user.IsPasswordExpired());
                Assert.False(power.IsPasswordExpired());
                user.LastPwChange = DateTime.Now.AddDays(-29);
                Assert.False(user.IsPasswordExpired());
                user.LastPwChange = DateTime.Now.AddDays(-31);
                user.AddGroup(new Group(GID.gid_administrator));
                Assert.False(user.IsPasswordExpired());
            }
            finally
            {
                // Resetting in finally restores the shared static even when an assertion fails.
                CurrentUser.PasswdExpirationPeriodDays = 0;
            }
        }

        [Fact]
        public void MembershipNeedsAKnownGroupUnlessPowerUser()
        {
            var user = new User();
            user.AddGroup(new Group(GID.gid_tester));
            // The user holds group 10, yet IsMemberOf for it is asserted false.
            user.AddGroup(new Group((GID)10));

            Assert.True(user.IsMemberOf(GID.gid_tester));
            Assert.False(user.IsMemberOf(GID.gid_administrator));
            Assert.False(user.IsMemberOf((GID)10));
            Assert.True(new User("p", 1, true).IsMemberOf(GID.gid_administrator));
        }
    }

    public class EquipmentListTests
    {
        [Fact]
        public void EqualComponentsAreStoredOnce()
        {
            var bench = new Components(1, "Bench 1", "pump", "flow", "scale", "valve", "div") { Custom3 = "c" };
            var list = new List<Components> { bench };

            Assert.True(bench.Equals(new Components(bench)));
            // UpdateList returns the element already in the list when an equal one is there, so
            // nothing is added.
            Assert.Same(bench, Components.UpdateList(list, new Components(bench)));
            var other = new Components(bench) { Custom3 = "d" };
            Assert.False(bench.Equals(other));
            Assert.Same(other, Components.UpdateList(list, other));
            Assert.Null(Components.UpdateList(list, null));
            // The list holds the original and the differing copy; the null call returns null and
            // adds nothing.
            Assert.Equal(2, list.Count);
        }

        [Fact]
        public void EqualWaterMeterDataAreStoredOnce()
        {
            var data = new WaterMeterData { ProductName = "WM-15", DN = 15, Qnames = -2, Text5 = "t", WMTypeId = 4 };
            var list = new List<WaterMeterData> { data };

            Assert.True(data.Equals(new WaterMeterData(data)));
            Assert.Same(data, WaterMeterData.UpdateList(list, new WaterMeterData(data)));
            // Changing only WMTypeId is enough to make the copy unequal and get it added.
            var other = new WaterMeterData(data) { WMTypeId = 5 };
            Assert.False(data.Equals(other));
            Assert.Same(other, WaterMeterData.UpdateList(list, other));
            Assert.Null(WaterMeterData.UpdateList(list, null));
            Assert.Equal(2, list.Count);
        }
    }
}
