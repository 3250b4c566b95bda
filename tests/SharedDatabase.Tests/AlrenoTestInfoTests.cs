/*
 * Checks how AlrenoTestInfo picks a test layout and builds its test list. The first test passes a
 * comma-split list of test names and database points to GetBestMatch. Through the local Best, it
 * also checks that the returned infos equal GetTestInfos for the LogType the match names. The
 * second test builds a Procedure and compares CreateFromProcedure's result by ToString and by its
 * numeric fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Config;
using Config.Entities;
using SharedDatabase.Output;
using Xunit;

namespace SharedDatabase.Tests
{
    public class AlrenoTestInfoTests
    {
        static string[] Names(AlrenoTestInfo[] infos)
        {
            return infos.Select(t => t.TestName).ToArray();
        }

        [Fact]
        public void BestMatchPrefersTheLongestLayoutCoveringNamesAndDatabasePoints()
        {
            var none = new List<AlrenoTestInfo>();
            string Best(string names, IList<AlrenoTestInfo> oracle)
            {
                // Enum.Parse throws if the returned name is not a LogType member, so each call
                // also proves the name is a real layout.
                var infos = AlrenoTestInfo.GetBestMatch(oracle, names.Split(','), out string name);
                Assert.Equal(Names(AlrenoTestInfo.GetTestInfos((LogType)Enum.Parse(typeof(LogType), name))), Names(infos));
                return name;
            }

            // With no database points, the three named flows give the plain Q3-Q2-Q1 layout.
            Assert.Equal("Just_Q3Q2Q1", Best("Adjustment,Q3,Q2,Q1", none));
            // A single database point 5 named "Q3 main" turns the same names into the _Alt layout.
            Assert.Equal("Just_Q3Q2Q1_Alt", Best("Adjustment,Q3,Q2,Q1", new[] { new AlrenoTestInfo(5, "Q3 main", 0, 0, 0, 0, Range.R90_100) }));
            // Six names, including Q4 and Q2adj, are expected to pick VALVANIX.
            Assert.Equal("VALVANIX", Best("Adjustment,Q4,Q3,Q2adj,Q2,Q1", none));
            // A database point numbered 9 is expected to move the same names to S620.
            Assert.Equal("S620", Best("Adjustment,Q3,Q2,Q1", new[] { new AlrenoTestInfo(9, "Q9", 0, 0, 0, 0, Range.R90_100) }));
            // A name that no layout covers still gets the plain layout back.
            Assert.Equal("Just_Q3Q2Q1", Best("X", none));
            // 99 is not a named LogType, and GetTestInfos is expected to give the plain layout's
            // list for it.
            Assert.Equal(Names(AlrenoTestInfo.GetTestInfos(LogType.Just_Q3Q2Q1)), Names(AlrenoTestInfo.GetTestInfos((LogType)99)));
        }

        [Fact]
        public void CreateFromProcedureNumbersEachDistinctEvaluatedRegularRunDownward()
        {
            var procedure = new Procedure();
            procedure.Tests.Add(new Test { Name = "Q3", DoEvaluate = true, Qfrom = 2000, Qto = 2500, TestTime = 59.6, ErrLimLo = -2, ErrLimHi = 2, Uncertainty = 0.3, Method = "m" });
            procedure.Tests.Add(new Test { Name = "Q1", Repeats = 2, DoEvaluate = true, Qfrom = 30, Qto = 40 });
            procedure.Tests.Add(new Test { Name = "Q3", DoEvaluate = true, Method = "other" });
            procedure.Tests.Add(new Test { Name = "[A]Q2", DoEvaluate = true });
            procedure.Tests.Add(new Test { Name = "Q2" });
            procedure.Tests.Add(new Test { Name = "Q2x", DoEvaluate = true, Method = "IPerlCommunication" });
            procedure.Tests.Add(new Test { Name = "Q0", Repeats = 0, DoEvaluate = true });
            procedure.Tests.Add(new Test { Name = "Mid", DoEvaluate = true, Qfrom = 100, Qto = 300 });

            // Five tests are expected to yield nothing: the second Q3 (same name), "[A]Q2"
            // (bracket prefix), "Q2" (not evaluated), "Q2x" (its Method) and Q0 (zero repeats).
            // Q1's two repeats yield two entries, and the entries are numbered downward from 4 to
            // 1 in procedure order.
            var infos = AlrenoTestInfo.CreateFromProcedure(procedure);

            Assert.Equal(new[]
            {
                "Q3 DB=4/'Q3' Opto=4/'04' Log=4/'Q3'/R90_100",
                "Q1 (1/2) DB=3/'Q1 (1/2)' Opto=3/'03' Log=3/'Q1 (1/2)'/R100_110",
                "Q1 (2/2) DB=2/'Q1 (2/2)' Opto=2/'02' Log=2/'Q1 (2/2)'/R100_110",
                "Mid DB=1/'Mid' Opto=1/'01' Log=1/'Mid'/R95_105"
            }, infos.Select(t => t.ToString()));
            // TestTime 59.6 comes back as 60. The flows 2.5, 0.03 and 0.2 are those expected from
            // Qfrom/Qto of 2000/2500, 30/40 and 100/300.
            Assert.Equal(new object[] { 2.5, 60, -2.0, 2.0, 0.3, "m" },
                new object[] { infos[0].Flow, infos[0].TestTime, infos[0].ErrLimLoFromDB, infos[0].ErrLimHiFromDB, infos[0].Uncertainty, infos[0].TestMethod });
            Assert.Equal(0.03, infos[1].Flow, 10);
            Assert.Equal(0.2, infos[3].Flow, 10);
        }
    }
}
