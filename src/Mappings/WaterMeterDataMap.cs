/*
 * Maps WaterMeterData with Fluent NHibernate as a flat table: an Id and one column per listed
 * property, with no references or collections. WaterMeterMap references these rows and cascades
 * saves and updates to them, so a meter's data row is saved along with the meter.
 */
using FluentNHibernate.Mapping;
using SharedDatabase.Entities;

namespace SharedDatabase.Mappings
{
    class WaterMeterDataMap : ClassMap<WaterMeterData>
    {
        public WaterMeterDataMap()
        {
            Id(x => x.Id);

            Map(x => x.ProductName);
            Map(x => x.Producer);
            Map(x => x.DN);
            Map(x => x.L);
            Map(x => x.Mounting);
            Map(x => x.Qnames);
            Map(x => x.Q4_Qmax);
            Map(x => x.Q3_Qn);
            Map(x => x.Q2_Qt);
            Map(x => x.Q1_Qmin);
            Map(x => x.ErrLimHiQ);
            Map(x => x.ErrLimLoQ);
            Map(x => x.MetrologicalClass);
            Map(x => x.TemperatureClass);
            Map(x => x.PressureLossClass);
            Map(x => x.MaxAdmissiblePressure);
            Map(x => x.FlowProfileSensitivityClass);
            Map(x => x.ApprovalInfo);
            Map(x => x.Certificate);
            Map(x => x.PulsesPerLtr);
            Map(x => x.ProducerAux);
            Map(x => x.Q3_Qn_Aux);
            Map(x => x.MetrologicalClassAux);
            Map(x => x.ApprovalInfoAux);
            Map(x => x.Medium);
            Map(x => x.Text1);
            Map(x => x.Text2);
            Map(x => x.Text3);
            Map(x => x.Text4);
            Map(x => x.Text5);
            Map(x => x.Compound);
            Map(x => x.HeatMeter);
            // WMTypeId is a plain column, not a reference, so NHibernate makes no join through it.
            Map(x => x.WMTypeId);
        }
    }
}
