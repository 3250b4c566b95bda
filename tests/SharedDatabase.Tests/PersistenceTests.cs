/*
 * Round-trips each mapped entity kind through the local PostgreSQL test database. The object graph
 * is saved and committed in a session on a freshly reset schema, then read back by id through a
 * separate session, so the assertions see what the mappings stored instead of objects held by the
 * first session. The user test reads through the User lookup helpers, which take connection
 * settings instead of a session. Each test resets the schema first and so relies on the
 * assembly-wide switch in TestDb that stops tests running in parallel.
 */
using System;
using System.Linq;
using Common;
using SharedDatabase.Entities;
using Xunit;

namespace SharedDatabase.Tests
{
    /// <summary>
    /// Each kind of record saved through the maps in one session and read back in a new one.
    /// </summary>
    public class PersistenceTests
    {
        /// <summary>
        /// The id selector runs after the commit, once saving has assigned the id; the reading
        /// session is opened after the first one is disposed and is left open while the assertions
        /// walk the entity's associations.
        /// </summary>
        static T SaveAndReload<T>(T entity, Func<T, int> id)
        {
            using (var session = TestDb.Reset(TestDb.Local))
            using (var transaction = session.BeginTransaction())
            {
                session.Save(entity);
                transaction.Commit();
            }
            return TestDb.Open(TestDb.Local).Get<T>(id(entity));
        }

        [Fact]
        public void UserWithGroupsIsFoundByEachLookUp()
        {
            using (var session = TestDb.Reset(TestDb.Local))
            using (var transaction = session.BeginTransaction())
            {
                var user = new User { UserName = "anna", FullName = "Anna Nowak", Number = 17, Tag = "04A1B2" };
                user.SetPassword("secret123");
                // The groups come from the schema script that Reset runs, so the user is linked to
                // existing group rows.
                foreach (var group in session.QueryOver<Group>().List().Where(g => g.GID == GID.gid_tester || g.GID == GID.gid_metrologist))
                    user.AddGroup(group);
                session.Save(user);
                transaction.Commit();
            }
            var settings = TestDb.Settings(TestDb.Local);

            // The lookups work from connection settings, not from the session above, which is
            // already disposed by now.
            var byName = User.LoadUserByName("anna", settings);
            Assert.True(byName.IsMemberOf(GID.gid_metrologist));
            Assert.False(byName.IsMemberOf(GID.gid_administrator));
            Assert.True(byName.IsCorrectPassword("secret123"));
            Assert.Equal(byName.Id, User.LoadUserByFullName("Anna Nowak", settings).Id);
            Assert.Equal(byName.Id, User.LoadUserByNumber(17, settings).Id);
            Assert.Equal(byName.Id, User.LoadUserByTag("04A1B2", settings).Id);
            Assert.Null(User.LoadUserByName("nobody", settings));
            Assert.Equal(new[] { "anna" }, User.GetAllUsers().Select(u => u.UserName));
            // Settings with a null connection string, or null settings, give null instead of a
            // user.
            Assert.Null(User.LoadUserByName("anna", TestDb.Settings(null)));
            Assert.Null(User.LoadUserByTag("04A1B2", null));
        }

        [Fact]
        public void ProcessKeepsItsPartsAndWorkstepsInStepOrder()
        {
            // Worksteps and parts are added out of step order; after the reload they are expected
            // in step order, Mount before Test and Register before Housing.
            var process = new Process("Assembly");
            process.Worksteps.Add(new Workstep(2, "Test", process));
            process.Worksteps.Add(new Workstep(1, "Mount", process));
            process.Parts.Add(new Part("Housing", process, CodeType.UniqueNr, CodeForm.Keyboard, CodeLocation.OnPart) { StepNumber = 2 });
            process.Parts.Add(new Part("Register", process, CodeType.UniqueNr, CodeForm.Keyboard, CodeLocation.OnPart) { StepNumber = 1 });

            var read = SaveAndReload(process, p => p.Id);

            Assert.Equal(new[] { "Mount", "Test" }, read.Worksteps.Select(w => w.Name));
            Assert.Equal(new[] { "Register", "Housing" }, read.Parts.Select(p => p.Name));
            // A part's back-reference reloads as the very same Process instance.
            Assert.Same(read, read.Parts[0].Workflow);
            Assert.Equal("Assembly", read.ToString());
        }

        [Fact]
        public void ReferenceRecordKeepsStepRecordsAndRecords()
        {
            var reference = new ReferenceRecord("PO-1", "Assembly", "Housing", "H-001");
            var step = new StepRecord(reference, "Mount", "WP1", "anna", 3);
            reference.StepRecords.Add(step);
            // Only reference.Records gets the record, yet after the reload the step's Records
            // holds it too, filled from the record's link to its step.
            reference.Records.Add(new Entities.Record(reference, step, "Register", "R-9", 0, "ok"));

            var read = SaveAndReload(reference, r => r.Id);

            Assert.Equal("H-001", read.Code1);
            Assert.Equal(3, read.StepRecords.Single().Result);
            Assert.Equal("R-9", read.StepRecords.Single().Records.Single().Code);
            Assert.Equal("ok", read.Records.Single().Note);
        }

        [Fact]
        public void EventKeepsItsSubscribers()
        {
            var ev = new Event("Bench 1", "Scale", EventClass.Warning, Severity.High, "Drift", "0.2 g",
                new[] { new Subscriber("anna", 3, "mail", "anna@example.org") });

            var read = SaveAndReload(ev, e => e.Id);

            Assert.Equal(EventClass.Warning, read.EventClass);
            Assert.Equal(Severity.High, read.Severity);
            Assert.Equal("anna", read.Subscribers.Single().Name);
            // The link is checked from both ends: the reloaded subscriber's event list holds the
            // same reloaded event instance.
            Assert.Same(read, read.Subscribers.Single().Events.Single());
        }

        [Fact]
        public void OrderInfoIsStored()
        {
            var order = new OrderInfo("PO-7") { PiecesCount = 50, SNPrefix = "WM", SNFirst = 1000, ModuleParam = new string('x', 1500), POState = (sbyte)OrderState.Active };

            var read = SaveAndReload(order, o => o.Id);

            // Equals on the reloaded order shows that the fields, including the 1500-character
            // ModuleParam, come back unchanged.
            Assert.True(order.Equals(read));
            Assert.Equal((sbyte)OrderState.Active, read.POState);
        }

        [Fact]
        public void BatchKeepsResultsMetersAndTheirData()
        {
            // The batch is the root of the graph: the reload expects its test data, results,
            // meters, meter data and meter results, and that the meter result points at the same
            // TestRslt instance the batch lists.
            var batch = new Batch { BatchNr = 5, StartTime = DateTime.Today, EndTime = DateTime.Today };
            var q3 = new TestData { Name = "Q3", Repeats = 1, ErrLimLo = -2, ErrLimHi = 2, Evaluate = true };
            batch.Tests.Add(q3);
            var rslt = new TestRslt(batch, q3, 1, 1) { Components = new Components(1, "Bench 1", "pump", "flow", "scale", "valve", "div"), StartTime = DateTime.Today, EndTime = DateTime.Today };
            batch.TestRslts.Add(rslt);
            var data = new WaterMeterData { ProductName = "WM-15", Qnames = -2 };
            var meter = new WaterMeter { SerialNr = "A1", WaterMeterData = data, Batch = batch };
            meter.MeterTestRslts.Add(new MeterTestRslt(meter, rslt, CompoundMeterId.Secondary) { Error = 0.4, TestDone = true, Passed = true });
            batch.WaterMeters.Add(meter);

            var read = SaveAndReload(batch, b => b.Id);

            Assert.Equal("Q3", read.Tests.Single().Name);
            Assert.Equal("Bench 1", read.TestRslts.Single().Components.TestBenchName);
            var readMeter = read.WaterMeters.Single();
            // A negative Qnames is stored and read back as it is.
            Assert.Equal(-2, readMeter.WaterMeterData.Qnames);
            var mtr = readMeter.MeterTestRslts.Single();
            Assert.Same(read.TestRslts.Single(), mtr.TestRslt);
            // The entity holds CompoundMeterId as a byte, hence the cast of the enum.
            Assert.Equal((byte)CompoundMeterId.Secondary, mtr.CompoundMeterId);
            Assert.True(readMeter.PassedFromTests());
        }

        [Fact]
        public void WorkplaceRegistrationIsStored()
        {
            var registration = new WorkplaceRegistration("WP1", "anna", "127.0.0.1", "Assembly", "Mount");

            var read = SaveAndReload(registration, r => r.Id);

            // A new registration is expected to be active, and its text shows only name and user.
            Assert.Equal("Name=WP1 User=anna", read.ToString());
            Assert.True(read.Active);
            Assert.Equal(registration.ValidUntil.Date, read.ValidUntil.Date);
        }
    }
}
