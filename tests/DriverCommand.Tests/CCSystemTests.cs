/*
 * Tests the argument validators and the retry helper by calling their static methods directly,
 * checking either the value they return or the exact exception type and message or parameter name
 * they throw. Enum cases use DeviceCTA, with a flag that turns case-insensitive matching on or
 * off.
 */
using System;
using System.IO;
using DalneLia.CCSystem;
using DalneLia.CCSystem.Validator;
using DriverCommand.Core.Kernel.Enumeration;
using Xunit;

namespace DriverCommand.Tests
{
    public class CCSystemTests
    {
        [Fact]
        public void CastToInt32_GivesTheNumber_OrThrowsWithTheCallersMessage()
        {
            // Assert.Throws matches the exact type, so a subclass of ArgumentException would fail
            // here. The message must equal the caller's text with nothing added, such as a
            // parameter-name suffix.
            Assert.Equal(42, ArgumentValidator.CastToInt32("42", "bad id"));
            Assert.Equal("bad id", Assert.Throws<ArgumentException>(() => ArgumentValidator.CastToInt32("4x", "bad id")).Message);
        }

        [Fact]
        public void CastToEnum_IgnoresCaseOnlyWhenAsked_AndRejectsUndefinedNumbers()
        {
            // The third argument is the ignore-case flag. The numeric string "99" is expected to
            // throw even with the flag on.
            Assert.Equal(DeviceCTA.ManualCheck, GenericArgumentValidator<DeviceCTA>.CastToEnum("manualcheck", "", true));
            Assert.Throws<ArgumentException>(() => GenericArgumentValidator<DeviceCTA>.CastToEnum("manualcheck", "", false));
            Assert.Throws<ArgumentException>(() => GenericArgumentValidator<DeviceCTA>.CastToEnum("99", "", true));
        }

        [Fact]
        public void CastToEnumWithDefault_GivesTheDefault_ForAWrongCaseUnknownOrMissingValue()
        {
            // Unlike CastToEnum, this form never throws in these cases. A wrong case with the flag
            // off, an unknown name and null all fall back to AllNew.
            Assert.Equal(DeviceCTA.NotifyOnly, GenericArgumentValidator<DeviceCTA>.CastToEnumWithDefault("notifyonly", DeviceCTA.AllNew, true));
            Assert.Equal(DeviceCTA.AllNew, GenericArgumentValidator<DeviceCTA>.CastToEnumWithDefault("notifyonly", DeviceCTA.AllNew, false));
            Assert.Equal(DeviceCTA.AllNew, GenericArgumentValidator<DeviceCTA>.CastToEnumWithDefault("bogus", DeviceCTA.AllNew, true));
            Assert.Equal(DeviceCTA.AllNew, GenericArgumentValidator<DeviceCTA>.CastToEnumWithDefault(null, DeviceCTA.AllNew, true));
        }

        [Fact]
        public void NotNull_AndNotNullOrEmpty_ThrowTheExceptionsCallersCatch()
        {
            // Null must give ArgumentNullException, while an empty string must give a plain
            // ArgumentException naming "path". A valid value comes back unchanged, so callers can
            // assign the result.
            Assert.Throws<ArgumentNullException>(() => ArgumentValidator.NotNull(null, "task"));
            Assert.Throws<ArgumentNullException>(() => ArgumentValidator.NotNullOrEmpty(null, "path"));
            Assert.Equal("path", Assert.Throws<ArgumentException>(() => ArgumentValidator.NotNullOrEmpty("", "path")).ParamName);
            Assert.Equal("C:\\x", ArgumentValidator.NotNullOrEmpty("C:\\x", "path"));
        }

        [Fact]
        public void DoAndRetryWhenFailed_RetriesUntilARunSucceeds_AndGivesUpAfterRetryTimes()
        {
            var runs = 0;
            // Trace: runs 1 and 2 throw because both are below 3, and run 3 returns 3. So two
            // failures within five tries still yield the value of the successful run.
            Assert.Equal(3, RetryHelper.DoAndRetryWhenFailed(() => ++runs < 3 ? throw new IOException() : runs, retryTimes: 5));

            runs = 0;
            // A call that always fails must run exactly five times in all, not five retries after
            // a first try. Its last IOException must then reach the caller as that exact type.
            Assert.Throws<IOException>(() => RetryHelper.DoAndRetryWhenFailed<int>(() => { runs++; throw new IOException(); }, null, 5));
            Assert.Equal(5, runs);
        }
    }
}
