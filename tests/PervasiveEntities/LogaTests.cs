/*
 * Checks that a LOGA built from a parameter dictionary copies area and type, lifts the metadata
 * keys into typed Metadata values and writes every other pair into Additional as text. It also
 * checks that the two-argument constructor leaves Additional null.
 */
using System;
using System.Collections.Generic;
using PervasiveEntities.Entities;
using Xunit;

namespace Zendania.Tests.PervasiveEntities
{
    public class LogaTests
    {
        [Fact]
        public void ServiceCallLogRecord_FillsMetadataAndWritesOtherPairsIntoAdditional()
        {
            Guid clientId = Guid.NewGuid();
            var parameters = new Dictionary<string, object>
            {
                { "ServiceClientId", clientId },
                { "LicenseKey", 4711L },
                { "FinancialYearBeginning", new DateTime(2024, 1, 1, 14, 5, 0) },
                { "FinancialYearEnd", "2024-12-31" },
                { "SenderId", 12345L },
                { "IsTestEnvironment", true }
            };

            var loga = new LOGA("C042", LogEntryType.Warning, "Transfer", parameters);

            Assert.Equal("C042", loga.Area);
            Assert.Equal(LogEntryType.Warning, loga.Type);
            Assert.Equal(clientId, loga.Metadata.ServiceClientId);
            Assert.Equal(4711, loga.Metadata.LicenseKey);
            // The 14:05 time of day on FinancialYearBeginning is dropped. The string "2024-12-31"
            // given for FinancialYearEnd is parsed to a date.
            Assert.Equal(new DateTime(2024, 1, 1), loga.Metadata.FinancialYearBeginning);
            Assert.Equal(new DateTime(2024, 12, 31), loga.Metadata.FinancialYearEnd);
            // Keys that are not metadata come out as "Key: value" lines, in the order the
            // dictionary enumerates them, each ending in Environment.NewLine. The bool prints as
            // True.
            Assert.Equal("SenderId: 12345" + Environment.NewLine + "IsTestEnvironment: True" + Environment.NewLine, loga.Additional);
            Assert.Null(new LOGA("C042", "no parameters").Additional);
        }
    }
}
