/*
 * Maps Batch with Fluent NHibernate: an Id, one column per plain property, and three collections.
 * Tests are linked through the BatchTests join table and only saves and updates cascade to them,
 * so deleting a batch leaves the test rows. Water meters and test results cascade every operation,
 * so they are saved and deleted along with their batch.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class BatchMap : ClassMap<Batch>
    {
        public BatchMap()
        {
            // No generator is named, so Fluent NHibernate's conventions choose how Ids are made.
            Id(x => x.Id);

            Map(x => x.BatchNr);
            Map(x => x.ProgramVersion);
            Map(x => x.TestBenchId);
            Map(x => x.TestBenchName);
            Map(x => x.Address1);
            Map(x => x.Address2);
            Map(x => x.Address3);
            Map(x => x.Address4);
            Map(x => x.Address5);
            Map(x => x.UserName);
            Map(x => x.UserNumber);
            Map(x => x.ProcedureName);
            Map(x => x.IsRemoteProcedure);
            Map(x => x.PurchaseOrder);
            Map(x => x.Workflow);
            Map(x => x.ProcedureDescription);
            Map(x => x.ProcedureRevision);
            Map(x => x.WatermetersStr);
            Map(x => x.Remark);
            Map(x => x.SampleDensity);
            Map(x => x.SampleTemp);
            Map(x => x.Buoyancy);
            Map(x => x.Counter6);
            Map(x => x.Counter7);
            Map(x => x.Counter8);
            Map(x => x.Counter9);
            Map(x => x.Counter10);
            Map(x => x.StartTime);
            Map(x => x.EndTime);
            Map(x => x.SaveTime);
            Map(x => x.Dirty);
            Map(x => x.RsltsSent);
            Map(x => x.RsltsPrinted);
            Map(x => x.Compound);
            Map(x => x.HeatMeter);
            HasManyToMany(x => x.Tests).Table("BatchTests").Cascade.SaveUpdate();
            HasMany(x => x.WaterMeters).Cascade.All();
            HasMany(x => x.TestRslts).Cascade.All();
        }
    }
}
