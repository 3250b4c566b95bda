/*
 * Holds one test's numbers and labels for its DB, Opto and log records, together with its range,
 * flow, test time, error limits, uncertainty and method. Test lists come from one of two sources:
 * the fixed per-LogType tables in GetTestInfos, or a Procedure through CreateFromProcedure, which
 * numbers the included tests and derives range and flow in CreateFromTest. GetBestMatch runs the
 * LogType tables through both AreCompatible checks to pick the table that fits a set of test names
 * and oracle entries. WriteBinary and ReadBinary move every field through a binary stream in one
 * shared order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Config;
using Config.Entities;

namespace SharedDatabase.Output
{
    public class AlrenoTestInfo
    {
        /// <summary>
        /// Matched by exact string equality against the test names in the first AreCompatible
        /// overload.
        /// </summary>
        public string TestName;
        /// <summary>
        /// Paired with QBezeichnungDB in the second AreCompatible overload, where the numbers must
        /// be equal and this label must occur inside the oracle entry's label.
        /// </summary>
        public int PruefungsNrDB;
        public string QBezeichnungDB;
        public int PruefungsNrOpto;
        public string QBezeichnungOpto;
        public int PruefungsNrLog;
        public string QBezeichnungLog;
        /// <summary>
        /// Decides which end of the test's flow band CreateFromTest stores in Flow.
        /// </summary>
        public Range Range;
        public double Flow;
        public int TestTime;
        public double ErrLimLoFromDB;
        public double ErrLimHiFromDB;
        public double Uncertainty;
        public string TestMethod;

        /// <summary>
        /// Lets CreateFromTest build an instance with an object initializer, and lets ReadBinary
        /// fill a blank instance.
        /// </summary>
        public AlrenoTestInfo()
        {
        }

        /// <summary>
        /// Used by the fixed tables in GetTestInfos; every measurement field starts at zero and
        /// TestMethod starts empty, so only the identifying numbers and labels carry data.
        /// </summary>
        public AlrenoTestInfo(string tstName, int pnDB, string qbDB, int pnOpto, string qbOpto, int pnLog, string qbLog,
            Range range)
        {
            TestName = tstName;
            PruefungsNrDB = pnDB;
            QBezeichnungDB = qbDB;
            PruefungsNrOpto = pnOpto;
            QBezeichnungOpto = qbOpto;
            PruefungsNrLog = pnLog;
            QBezeichnungLog = qbLog;
            Range = range;
            Flow = 0.0;
            TestTime = 0;
            ErrLimLoFromDB = 0.0;
            ErrLimHiFromDB = 0.0;
            Uncertainty = 0.0;
            TestMethod = string.Empty;
        }

        /// <summary>
        /// Leaves TestName and the Opto and log labels null; WriteBinary writes those nulls as
        /// empty strings, so a round trip gives back "" rather than null.
        /// </summary>
        public AlrenoTestInfo(int pnDB, string qbDB, double flow, int testTime, double errLimLo, double errLimHi,
            Range range)
        {
            TestName = null;
            PruefungsNrDB = pnDB;
            QBezeichnungDB = qbDB;
            PruefungsNrOpto = 0;
            QBezeichnungOpto = null;
            PruefungsNrLog = 0;
            QBezeichnungLog = null;
            Range = range;
            Flow = flow;
            TestTime = testTime;
            ErrLimLoFromDB = errLimLo;
            ErrLimHiFromDB = errLimHi;
            Uncertainty = 0.0;
            TestMethod = string.Empty;
        }

        /// <summary>
        /// True when each entry's TestName occurs in testNames; extra names in testNames are
        /// ignored. For example, the S620 table (Q3, Q2, Q1) fits the names {Adjustment, Q3, Q2,
        /// Q1}, but the Just_Q3Q2Q1 table does not fit {Q3, Q2, Q1}. An empty table is always
        /// compatible.
        /// </summary>
        public static bool AreCompatible(AlrenoTestInfo[] completeTestInfo, IList<string> testNames)
        {
            foreach (var t in completeTestInfo)
            {
                var found = false;
                foreach (var testName in testNames)
                    if (t.TestName == testName)
                    {
                        found = true;
                        break;
                    }

                if (!found)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// True when each oracle entry has a table entry with an equal PruefungsNrDB whose
        /// QBezeichnungDB occurs as a substring of the oracle label. For example, oracle (2,
        /// "Q2ac") matches table entry (2, "Q2"). Because any string contains "", a table entry
        /// with an empty label matches every oracle entry that has the same number. Oracle labels
        /// must be non-null. An empty oracle list always passes.
        /// </summary>
        public static bool AreCompatible(IList<AlrenoTestInfo> oracleTestInfo, AlrenoTestInfo[] completeTestInfo)
        {
            foreach (var o in oracleTestInfo)
            {
                var found = false;
                foreach (var t in completeTestInfo)
                    if (t.PruefungsNrDB == o.PruefungsNrDB && o.QBezeichnungDB.Contains(t.QBezeichnungDB))
                    {
                        found = true;
                        break;
                    }

                if (!found)
                    return false;
            }

            return true;
        }


        /// <summary>
        /// Convenience overload that drops the name of the chosen table.
        /// </summary>
        public static AlrenoTestInfo[] GetBestMatch(IList<AlrenoTestInfo> oracleTestInfo, IList<string> testNames)
        {
            string tInfoName;
            return GetBestMatch(oracleTestInfo, testNames, out tInfoName);
        }

        /// <summary>
        /// Searches every LogType value from Just_Q3Q2Q1 up to, but not including, None, and
        /// returns the chosen table together with its enum name in tInfoName.
        /// </summary>
        public static AlrenoTestInfo[] GetBestMatch(IList<AlrenoTestInfo> oracleTestInfo, IList<string> testNames,
            out string tInfoName)
        {
            var bestLogType = LogType.None;
            AlrenoTestInfo[] bestTInfo = null;
            var maxLength = 0;
            tInfoName = string.Empty;

            // First pass keeps the longest table that fits both the names and the oracle entries.
            // The <= test means a tie keeps the earlier LogType.
            for (var logType = LogType.Just_Q3Q2Q1; logType < LogType.None; logType++)
            {
                var tInfo = GetTestInfos(logType);
                if (!AreCompatible(tInfo, testNames) || !AreCompatible(oracleTestInfo, tInfo) ||
                    bestTInfo != null && tInfo.Length <= maxLength)
                    continue;
                bestLogType = logType;
                bestTInfo = tInfo;
                maxLength = tInfo.Length;
                tInfoName = logType.ToString();
            }

            // If no table also fits the oracle entries, the second pass ignores them and keeps the
            // shortest table that fits the names; the >= test means a tie keeps the earlier value.
            // For example, if both a 3-entry and a 4-entry table fit the names, the 3-entry table
            // wins here.
            if (bestTInfo == null)
                for (var logType = LogType.Just_Q3Q2Q1; logType < LogType.None; logType++)
                {
                    var tInfo = GetTestInfos(logType);
                    if (!AreCompatible(tInfo, testNames) || bestTInfo != null && tInfo.Length >= maxLength)
                        continue;
                    bestLogType = logType;
                    bestTInfo = tInfo;
                    maxLength = tInfo.Length;
                    tInfoName = logType.ToString();
                }

            // bestLogType is set together with bestTInfo, so it stays None only when neither pass
            // found a fit; in that case the Just_Q3Q2Q1 table is returned under its own name.
            if (bestLogType != LogType.None)
                return bestTInfo;
            tInfoName = LogType.Just_Q3Q2Q1.ToString();
            return GetTestInfos(LogType.Just_Q3Q2Q1);
        }

        /// <summary>
        /// Builds a new array on each call, so a caller may change the returned entries without
        /// affecting later calls. Every value without its own case, LogType.None included, falls
        /// through to the Just_Q3Q2Q1 table.
        /// </summary>
        public static AlrenoTestInfo[] GetTestInfos(LogType logType)
        {
            switch (logType)
            {
                case LogType.Just_Q3Q2Q1:
                default:
                    return new[]
                    {
                        new AlrenoTestInfo("Adjustment", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q3", 3, "Q3", 3, "03", 3, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2", 2, "Q2", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                // Same as Just_Q3Q2Q1 except that Q3 uses number 5 and Opto label "05" instead of
                // 3 and "03".
                case LogType.Just_Q3Q2Q1_Alt:
                    return new[]
                    {
                        new AlrenoTestInfo("Adjustment", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q3", 5, "Q3", 5, "05", 5, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2", 2, "Q2", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                // Opto number 2 belongs to Q2adj here, while DB and log number 2 belong to Q2;
                // each of the two entries has 0 and empty labels on the side it does not own.
                case LogType.Just_Q3Q2adjQ1:
                    return new[]
                    {
                        new AlrenoTestInfo("Q2adj", 0, string.Empty, 2, "02", 0, string.Empty,
                            Range.R100_110),
                        new AlrenoTestInfo("Adjustment", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q3", 3, "Q3", 3, "03", 3, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2", 2, "Q2", 0, string.Empty, 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                case LogType.Just_Q3Q2adjQ1_Alt:
                    return new[]
                    {
                        new AlrenoTestInfo("Q2adj", 0, string.Empty, 2, "02", 0, string.Empty,
                            Range.R100_110),
                        new AlrenoTestInfo("Adjustment", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q3", 5, "Q3", 5, "05", 5, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2", 2, "Q2", 0, string.Empty, 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                // Has two entries numbered -1 and -2, and gives Q3 different DB and Opto/log
                // numbers (3 against 4).
                case LogType.JustA0A4_Q3Q2adjQ1:
                    return new[]
                    {
                        new AlrenoTestInfo("Q2adj", 0, string.Empty, 3, "03", 3, "Q2adj",
                            Range.R100_110),
                        new AlrenoTestInfo("Qjust_A0", -1, "Just", -1, "-1", -1, "Q-1",
                            Range.R95_105),
                        new AlrenoTestInfo("Qjust_A4", -2, "Just", -2, "-2", -2, "Q-2",
                            Range.R95_105),
                        new AlrenoTestInfo("Q3", 3, "Q3", 4, "04", 4, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2", 2, "Q2", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                // Q2adj and Q2 share the DB label "Q2" and are told apart only by their numbers 3
                // and 2.
                case LogType.VALVANIX:
                    return new[]
                    {
                        new AlrenoTestInfo("Adjustment", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q4", 5, "Q4", 5, "05", 5, "Q4", Range.R90_100),
                        new AlrenoTestInfo("Q3", 4, "Q3", 4, "04", 4, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2adj", 3, "Q2", 3, "03", 3, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q2", 2, "Q2", 2, "02", 2, "Q2ac", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                // Splits Q2 the same way Just_Q3Q2adjQ1 does: Q2adj owns Opto number 2, and Q2est
                // owns DB and log number 2.
                case LogType.VALVANIX_wo_Q2:
                    return new[]
                    {
                        new AlrenoTestInfo("Adjustment", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q4", 5, "Q4", 5, "05", 5, "Q4", Range.R90_100),
                        new AlrenoTestInfo("Q3", 4, "Q3", 4, "04", 4, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2adj", 0, string.Empty, 2, "02", 0, string.Empty,
                            Range.R100_110),
                        new AlrenoTestInfo("Q2est", 2, "Q2", 0, string.Empty, 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                case LogType.Lordetro:
                    return new[]
                    {
                        new AlrenoTestInfo("Qjust_A0", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Qjust_A4", -2, "Just", -2, "-2", -2, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q3_rl", 10, "Q3", 10, "10", 10, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2_rl", 8, "Q2", 8, "08", 8, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q2ac_rl", 7, "Q2ac", 7, "07", 7, "Q2ac", Range.R100_110),
                        new AlrenoTestInfo("Q1_rl", 6, "Q1", 6, "06", 6, "Q1", Range.R100_110),
                        new AlrenoTestInfo("Q3_lr", 5, "Q3", 5, "05", 5, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2_lr", 3, "Q2", 3, "03", 3, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q2ac_lr", 2, "Q2ac", 2, "02", 2, "Q2ac", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                // The Lordetro table without Q2_rl and Q2_lr.
                case LogType.Lordetro_smart:
                    return new[]
                    {
                        new AlrenoTestInfo("Qjust_A0", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Qjust_A4", -2, "Just", -2, "-2", -2, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q3_rl", 10, "Q3", 10, "10", 10, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2ac_rl", 7, "Q2ac", 7, "07", 7, "Q2ac", Range.R100_110),
                        new AlrenoTestInfo("Q1_rl", 6, "Q1", 6, "06", 6, "Q1", Range.R100_110),
                        new AlrenoTestInfo("Q3_lr", 5, "Q3", 5, "05", 5, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2ac_lr", 2, "Q2ac", 2, "02", 2, "Q2ac", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                // Three entries share each DB number (5, 2 and 1); only their Opto and log
                // numbers, 9 down to 1, tell the repeats apart, so the oracle check sees just
                // three distinct DB pairs.
                case LogType.Lordetro_Repeatability:
                    return new[]
                    {
                        new AlrenoTestInfo("Q3_lr (1/3)", 5, "Q3", 9, "09", 9, "Q3 1/3", Range.R90_100),
                        new AlrenoTestInfo("Q3_lr (2/3)", 5, "Q3", 8, "08", 8, "Q3 2/3", Range.R90_100),
                        new AlrenoTestInfo("Q3_lr (3/3)", 5, "Q3", 7, "07", 7, "Q3 3/3", Range.R90_100),
                        new AlrenoTestInfo("Q2ac_lr (1/3)", 2, "Q2ac", 6, "06", 6, "Q2ac 1/3", Range.R100_110),
                        new AlrenoTestInfo("Q2ac_lr (2/3)", 2, "Q2ac", 5, "05", 5, "Q2ac 2/3", Range.R100_110),
                        new AlrenoTestInfo("Q2ac_lr (3/3)", 2, "Q2ac", 4, "04", 4, "Q2ac 3/3", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr (1/3)", 1, "Q1", 3, "03", 3, "Q1 1/3", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr (2/3)", 1, "Q1", 2, "02", 2, "Q1 2/3", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr (3/3)", 1, "Q1", 1, "01", 1, "Q1 3/3", Range.R100_110)
                    };
                // Only Q3_lr, Q2ac_lr and Q1_lr carry DB numbers; the other entries have 0 and an
                // empty DB label, so under the oracle check they can only match oracle entries
                // numbered 0.
                case LogType.Lordetro_EMP_DN15:
                    return new[]
                    {
                        new AlrenoTestInfo("Q4", 0, "", 12, "12", 12, "Q4", Range.R90_100),
                        new AlrenoTestInfo("Q3_lr", 5, "Q3", 11, "11", 11, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q1.35", 0, "", 10, "10", 10, "Q1.35", Range.R95_105),
                        new AlrenoTestInfo("Q0.7", 0, "", 9, "09", 9, "Q0.7", Range.R95_105),
                        new AlrenoTestInfo("Q0.28", 0, "", 8, "08", 8, "Q0.28", Range.R95_105),
                        new AlrenoTestInfo("Q0.15", 0, "", 7, "07", 7, "Q0.15", Range.R95_105),
                        new AlrenoTestInfo("Q0.08", 0, "", 6, "06", 6, "Q0.08", Range.R95_105),
                        new AlrenoTestInfo("Q0.04", 0, "", 5, "05", 5, "Q0.04", Range.R95_105),
                        new AlrenoTestInfo("Q0.0236", 0, "", 4, "04", 4, "Q0.0236", Range.R95_105),
                        new AlrenoTestInfo("Q0.010", 0, "", 3, "03", 3, "Q0.010", Range.R95_105),
                        new AlrenoTestInfo("Q2ac_lr", 2, "Q2ac", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                case LogType.Lordetro_EMP_DN20:
                    return new[]
                    {
                        new AlrenoTestInfo("Q4", 0, "", 12, "12", 12, "Q4", Range.R90_100),
                        new AlrenoTestInfo("Q3_lr", 5, "Q3", 11, "11", 11, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2.16", 0, "", 10, "10", 10, "Q2.16", Range.R95_105),
                        new AlrenoTestInfo("Q1.35", 0, "", 9, "09", 9, "Q1.35", Range.R95_105),
                        new AlrenoTestInfo("Q0.7", 0, "", 8, "08", 8, "Q0.7", Range.R95_105),
                        new AlrenoTestInfo("Q0.28", 0, "", 7, "07", 7, "Q0.28", Range.R95_105),
                        new AlrenoTestInfo("Q0.15", 0, "", 6, "06", 6, "Q0.15", Range.R95_105),
                        new AlrenoTestInfo("Q0.08", 0, "", 5, "05", 5, "Q0.08", Range.R95_105),
                        new AlrenoTestInfo("Q0.04", 0, "", 4, "04", 4, "Q0.04", Range.R95_105),
                        new AlrenoTestInfo("Q0.02", 0, "", 3, "03", 3, "Q0.02", Range.R95_105),
                        new AlrenoTestInfo("Q2ac_lr", 2, "Q2ac", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                case LogType.Lordetro_EMP_DN32:
                    return new[]
                    {
                        new AlrenoTestInfo("Q4", 0, "", 12, "12", 12, "Q4", Range.R90_100),
                        new AlrenoTestInfo("Q3_lr", 5, "Q3", 11, "11", 11, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q5", 0, "", 10, "10", 10, "Q5", Range.R95_105),
                        new AlrenoTestInfo("Q2.5", 0, "", 9, "09", 9, "Q2.5", Range.R95_105),
                        new AlrenoTestInfo("Q1.35", 0, "", 8, "08", 8, "Q1.35", Range.R95_105),
                        new AlrenoTestInfo("Q0.65", 0, "", 7, "07", 7, "Q0.65", Range.R95_105),
                        new AlrenoTestInfo("Q0.35", 0, "", 6, "06", 6, "Q0.35", Range.R95_105),
                        new AlrenoTestInfo("Q0.16", 0, "", 5, "05", 5, "Q0.16", Range.R95_105),
                        new AlrenoTestInfo("Q0.09", 0, "", 4, "04", 4, "Q0.09", Range.R95_105),
                        new AlrenoTestInfo("Q0.04", 0, "", 3, "03", 3, "Q0.04", Range.R95_105),
                        new AlrenoTestInfo("Q2ac_lr", 2, "Q2ac", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                case LogType.Lordetro_EMP_DN40:
                    return new[]
                    {
                        new AlrenoTestInfo("Q4", 0, "", 12, "12", 12, "Q4", Range.R90_100),
                        new AlrenoTestInfo("Q3_lr", 5, "Q3", 11, "11", 11, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q8", 0, "", 10, "10", 10, "Q8", Range.R95_105),
                        new AlrenoTestInfo("Q5", 0, "", 9, "09", 9, "Q5", Range.R95_105),
                        new AlrenoTestInfo("Q2.5", 0, "", 8, "08", 8, "Q2.5", Range.R95_105),
                        new AlrenoTestInfo("Q1.35", 0, "", 7, "07", 7, "Q1.35", Range.R95_105),
                        new AlrenoTestInfo("Q0.65", 0, "", 6, "06", 6, "Q0.65", Range.R95_105),
                        new AlrenoTestInfo("Q0.35", 0, "", 5, "05", 5, "Q0.35", Range.R95_105),
                        new AlrenoTestInfo("Q0.16", 0, "", 4, "04", 4, "Q0.16", Range.R95_105),
                        new AlrenoTestInfo("Q0.09", 0, "", 3, "03", 3, "Q0.09", Range.R95_105),
                        new AlrenoTestInfo("Q2ac_lr", 2, "Q2ac", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1_lr", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                case LogType.Greece:
                    return new[]
                    {
                        new AlrenoTestInfo("Adjustment", -1, "Just", -1, "-1", -1, "Just",
                            Range.R95_105),
                        new AlrenoTestInfo("Q3", 4, "Q3", 4, "04", 4, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2adj", 3, "Q2adj", 3, "03", 3, "Q2adj", Range.R100_110),
                        new AlrenoTestInfo("Q2", 2, "Q2", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                // Has no entry for the numbers -1 or -2, and Q3 pairs Opto number 3 with the label
                // "04".
                case LogType.S620:
                    return new[]
                    {
                        new AlrenoTestInfo("Q3", 3, "Q3", 3, "04", 3, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2", 2, "Q2", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                case LogType.S620_Alt:
                    return new[]
                    {
                        new AlrenoTestInfo("Q3", 5, "Q3", 5, "04", 5, "Q3", Range.R90_100),
                        new AlrenoTestInfo("Q2", 2, "Q2", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
                case LogType.S620_Kiwa:
                    return new[]
                    {
                        new AlrenoTestInfo("Q4", 5, "Q4", 5, "04", 5, "Q4", Range.R90_100),
                        new AlrenoTestInfo("Q2", 2, "Q2", 2, "02", 2, "Q2", Range.R100_110),
                        new AlrenoTestInfo("Q1", 1, "Q1", 1, "01", 1, "Q1", Range.R100_110)
                    };
            }
        }

        /// <summary>
        /// Needs two passes because the array size must be known before filling it. The first pass
        /// counts the distinct expanded names; the second fills the array in the same order and
        /// gives IDs that count down from that total. For example, tests A (Repeats 1) and B
        /// (Repeats 2) give "A" → 3, "B (1/2)" → 2, "B (2/2)" → 1.
        /// </summary>
        public static AlrenoTestInfo[] CreateFromProcedure(Procedure procedure)
        {
            IList<string> names = new List<string>();
            foreach (var test in procedure.Tests)
            {
                if (!TestShouldBeIncluded(test)) continue;
                // A test with Repeats 0 or less adds no entry. A single-run test keeps its plain
                // name, and a repeated test gets one " (j/n)" suffixed name per run.
                for (var j = 1; j <= test.Repeats; j++)
                {
                    var fullTestName = test.Repeats == 1
                        ? test.Name
                        : string.Format("{0} ({1}/{2})", test.Name, j, test.Repeats);
                    if (!names.Contains(fullTestName))
                        names.Add(fullTestName);
                }
            }

            var sTInfos = new AlrenoTestInfo[names.Count];
            var tInfoIdx = 0;
            var luID = names.Count;
            // Reuses the list as the seen-set for the second pass. That pass has to apply the same
            // filter, naming and de-duplication as the first, otherwise the array size no longer
            // matches the number of writes.
            names.Clear();
            foreach (var test in procedure.Tests)
            {
                if (!TestShouldBeIncluded(test)) continue;
                for (var j = 1; j <= test.Repeats; j++)
                {
                    var fullTestName = test.Repeats == 1
                        ? test.Name
                        : string.Format("{0} ({1}/{2})", test.Name, j, test.Repeats);
                    // A duplicate name is skipped before luID is used, so IDs stay gap-free and
                    // the last written entry always gets 1.
                    if (names.Contains(fullTestName)) continue;
                    names.Add(fullTestName);
                    sTInfos[tInfoIdx++] = CreateFromTest(test, j, luID--, fullTestName);
                }
            }

            return sTInfos;
        }

        /// <summary>
        /// Test.Method must be non-null, since it is lower-cased before the substring check.
        /// </summary>
        private static bool TestShouldBeIncluded(Test test)
        {
            return test.DoEvaluate && test.IsRegular() &&
                   !test.Method.ToLower().Contains("iperlcommunication");
        }

        /// <summary>
        /// repetitionNr does not take part in the result; the expanded name is passed in through
        /// fullTestNameWoPart, and luID supplies every number.
        /// </summary>
        public static AlrenoTestInfo CreateFromTest(Test test,
            int repetitionNr, int luID, string fullTestNameWoPart)
        {
            // Substring checks on the lower-cased name. The q4/q3/qmax/qn group is tested first,
            // so a name containing both "Q3" and "Q2" gets R90_100. "Qmin" and "Q1.35" get
            // R100_110, and a name matching neither group, such as "Adjustment", gets R95_105.
            var isQ4Q3Qn = test.Name.ToLower().Contains("q4") ||
                           test.Name.ToLower().Contains("q3") ||
                           test.Name.ToLower().Contains("qmax") ||
                           test.Name.ToLower().Contains("qn");
            var isQ2Q1Qt = test.Name.ToLower().Contains("q2") ||
                           test.Name.ToLower().Contains("q1") ||
                           test.Name.ToLower().Contains("qt") ||
                           test.Name.ToLower().Contains("qmin");
            var range = isQ4Q3Qn ? Range.R90_100 : (isQ2Q1Qt ? Range.R100_110 : Range.R95_105);

            return new AlrenoTestInfo
            {
                TestName = fullTestNameWoPart,
                PruefungsNrDB = luID,
                QBezeichnungDB = fullTestNameWoPart,
                PruefungsNrOpto = luID,
                QBezeichnungOpto = luID.ToString("D02"),
                PruefungsNrLog = luID,
                QBezeichnungLog = fullTestNameWoPart,
                Range = range,
                Flow = range == Range.R90_100 ? test.QtoM3ph()
                    : range == Range.R100_110 ? test.QfromM3ph()
                    : (test.QfromM3ph() + test.QtoM3ph()) / 2.0,
                TestTime = (int) Math.Round(test.TestTime),
                ErrLimLoFromDB = test.ErrLimLo,
                ErrLimHiFromDB = test.ErrLimHi,
                Uncertainty = test.Uncertainty,
                TestMethod = test.Method
            };
        }

        /// <summary>
        /// For example, "Q3 DB=3/'Q3' Opto=3/'03' Log=3/'Q3'/R90_100".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} DB={1}/'{2}' Opto={3}/'{4}' Log={5}/'{6}'/{7}", TestName, PruefungsNrDB,
                QBezeichnungDB,
                PruefungsNrOpto, QBezeichnungOpto, PruefungsNrLog, QBezeichnungLog, Range);
        }

        /// <summary>
        /// The order and types written here must match ReadBinary exactly; moving, adding or
        /// removing one field shifts every later read. Null strings are written as empty strings
        /// because BinaryWriter.Write(string) throws on null.
        /// </summary>
        public void WriteBinary(BinaryWriter writer)
        {
            writer.Write(TestName != null ? TestName : string.Empty);
            writer.Write(PruefungsNrDB);
            writer.Write(QBezeichnungDB != null ? QBezeichnungDB : string.Empty);
            writer.Write(PruefungsNrOpto);
            writer.Write(QBezeichnungOpto != null ? QBezeichnungOpto : string.Empty);
            writer.Write(PruefungsNrLog);
            writer.Write(QBezeichnungLog != null ? QBezeichnungLog : string.Empty);
            // Range is stored as its int value, and ReadBinary casts it back without a range
            // check.
            writer.Write((int) Range);
            writer.Write(Flow);
            writer.Write(TestTime);
            writer.Write(ErrLimLoFromDB);
            writer.Write(ErrLimHiFromDB);
            writer.Write(Uncertainty);
            writer.Write(TestMethod != null ? TestMethod : string.Empty);
        }

        /// <summary>
        /// Overwrites every field of this instance from the stream, in the same order WriteBinary
        /// used.
        /// </summary>
        public void ReadBinary(BinaryReader reader)
        {
            TestName = reader.ReadString();
            PruefungsNrDB = reader.ReadInt32();
            QBezeichnungDB = reader.ReadString();
            PruefungsNrOpto = reader.ReadInt32();
            QBezeichnungOpto = reader.ReadString();
            PruefungsNrLog = reader.ReadInt32();
            QBezeichnungLog = reader.ReadString();
            Range = (Range) reader.ReadInt32();
            Flow = reader.ReadDouble();
            TestTime = reader.ReadInt32();
            ErrLimLoFromDB = reader.ReadDouble();
            ErrLimHiFromDB = reader.ReadDouble();
            Uncertainty = reader.ReadDouble();
            TestMethod = reader.ReadString();
        }
    }
}
