/*
 * Maps a test definition to one table. Flow values, targets, repeat count, method and error limits
 * are each stored as a plain column with no conversion.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class TestDataMap : ClassMap<TestData>
    {
        public TestDataMap()
        {
            Id(x => x.Id);

            Map(x => x.Name);
            Map(x => x.Qtg);
            Map(x => x.Qfrom);
            Map(x => x.Qto);
            // IsFromToInPct is only a stored flag. The mapping does not rescale Qfrom or Qto.
            Map(x => x.IsFromToInPct);
            Map(x => x.TargetVolume);
            Map(x => x.TargetTime);
            Map(x => x.Repeats);
            Map(x => x.Method);
            Map(x => x.ErrLimLo);
            Map(x => x.ErrLimHi);
            Map(x => x.ErrLimMargin);
            Map(x => x.Publish);
            Map(x => x.Evaluate);
        }
    }
}
