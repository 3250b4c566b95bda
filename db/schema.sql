-- PostgreSQL schema for the maps under src/Mappings (made with NHibernate's SchemaExport and
-- hbm2ddl.keywords = auto-quote), with the ten permission groups.

create table "Batch" (
    Id  serial,
    BatchNr int4,
    ProgramVersion varchar(255),
    TestBenchId int4,
    TestBenchName varchar(255),
    Address1 varchar(255),
    Address2 varchar(255),
    Address3 varchar(255),
    Address4 varchar(255),
    Address5 varchar(255),
    UserName varchar(255),
    UserNumber int4,
    ProcedureName varchar(255),
    IsRemoteProcedure boolean,
    PurchaseOrder varchar(255),
    Workflow varchar(255),
    ProcedureDescription varchar(255),
    ProcedureRevision int4,
    WatermetersStr varchar(255),
    Remark varchar(255),
    SampleDensity float8,
    SampleTemp float8,
    Buoyancy float8,
    Counter6 int4,
    Counter7 int4,
    Counter8 int4,
    Counter9 int4,
    Counter10 int4,
    StartTime timestamp,
    EndTime timestamp,
    SaveTime timestamp,
    Dirty boolean,
    RsltsSent boolean,
    RsltsPrinted boolean,
    Compound boolean,
    HeatMeter boolean,
    primary key (Id)
);

create table BatchTests (
    Batch_id int4 not null,
    TestData_id int4 not null
);

create table "Components" (
    Id  serial,
    TestBenchId int4,
    TestBenchName varchar(255),
    Pump varchar(255),
    RegValve varchar(255),
    Flowmeter varchar(255),
    Diverter varchar(255),
    Scale varchar(255),
    Custom1 varchar(255),
    Custom2 varchar(255),
    Custom3 varchar(255),
    primary key (Id)
);

create table "Event" (
    Id  serial,
    "TimeStamp" timestamp,
    Bench varchar(255),
    Source varchar(255),
    EventClass varchar(255),
    Severity varchar(255),
    Message varchar(255),
    MoreInfo varchar(255),
    primary key (Id)
);

create table EventSubscriber (
    Event_id int4 not null,
    Subscriber_id int4 not null
);

create table "Group" (
    Id  serial,
    Name varchar(255),
    AccessFlags int8,
    primary key (Id)
);

create table UsersGroups (
    Group_id int4 not null,
    User_id int4 not null
);

create table "MeterTestRslt" (
    Id  serial,
    CompoundMeterId int2,
    RegReaderType int4,
    PulsesMeter float8,
    PulsesMaster float8,
    PulsesPerLiter float8,
    VolumeStart float8,
    VolumeEnd float8,
    VolumeMeter float8,
    VolumeRef float8,
    TimestampStart float8,
    TimestampEnd float8,
    TestTime float8,
    Error float8,
    TestDone boolean,
    Passed boolean,
    WaterMeter_id int4,
    TestRslt_id int4,
    primary key (Id)
);

create table "OrderInfo" (
    Id  serial,
    POName varchar(255),
    POState smallint,
    Workflow varchar(255),
    TestProcedure varchar(255),
    VariantCode varchar(255),
    VacoDescription varchar(255),
    MadeInText varchar(255),
    "Year" int4,
    ModuleParam varchar(2000),
    LaserMarking varchar(255),
    Packing varchar(255),
    PiecesCount int4,
    SNPrefix varchar(255),
    SNFirst int4,
    SNDigitsCount int4,
    SNSuffix varchar(255),
    RAPrefix varchar(255),
    RAFirst int4,
    RASuffix varchar(255),
    Remark varchar(255),
    BaseNr1 int4,
    BaseNr2 int4,
    BaseNr3 int4,
    BaseNr4 int4,
    BaseNr5 int4,
    CurrentPcsCount int4,
    CurrentSN int4,
    CurrentRA int4,
    CurrentNr1 int4,
    CurrentNr2 int4,
    CurrentNr3 int4,
    CurrentNr4 int4,
    CurrentNr5 int4,
    primary key (Id)
);

create table "Part" (
    Id  serial,
    Name varchar(255),
    Description varchar(255),
    CodeType smallint,
    CodeForm smallint,
    CodeLocation varchar(255),
    DefaultCode varchar(255),
    LifetimeManagement varchar(255),
    StepNumber int4,
    Process_id int4,
    Workstep_id int4,
    primary key (Id)
);

create table "Process" (
    Id  serial,
    ItemNr int4,
    Name varchar(255),
    Description varchar(255),
    ReleaseNotes varchar(8000),
    UserName varchar(255),
    "TimeStamp" timestamp,
    ApprovedBy varchar(255),
    TimeStamp2 timestamp,
    ReleaseStatus varchar(255),
    primary key (Id)
);

create table "Record" (
    Id  serial,
    Name varchar(255),
    Code varchar(255),
    "Result" int4,
    Note varchar(255),
    StepRecord_id int4,
    ReferenceRecord_id int4,
    primary key (Id)
);

create table "ReferenceRecord" (
    Id  serial,
    Name1 varchar(255),
    Code1 varchar(255),
    Name2 varchar(255),
    Code2 varchar(255),
    Code3 varchar(255),
    Code4 varchar(255),
    POName varchar(255),
    Workflow varchar(255),
    "Timestamp" timestamp,
    primary key (Id)
);

create table "StepRecord" (
    Id  serial,
    "Timestamp" timestamp,
    Workstep varchar(255),
    Workplace varchar(255),
    "User" varchar(255),
    "Result" int4,
    ReferenceRecord_id int4,
    primary key (Id)
);

create table "Subscriber" (
    Id  serial,
    Name varchar(255),
    Groups int8,
    DeliveryService varchar(255),
    Parameters varchar(255),
    primary key (Id)
);

create table "TestData" (
    Id  serial,
    Name varchar(255),
    Qtg float8,
    Qfrom float8,
    Qto float8,
    IsFromToInPct boolean,
    TargetVolume float8,
    TargetTime float8,
    Repeats int4,
    "Method" varchar(255),
    ErrLimLo float8,
    ErrLimHi float8,
    ErrLimMargin float8,
    Publish int4,
    Evaluate boolean,
    primary key (Id)
);

create table "TestRslt" (
    Id  serial,
    Batch_id int4,
    TestData_id int4,
    Components_id int4,
    Part int4,
    RepetitionNr int4,
    MethodClass varchar(255),
    TestDone boolean,
    Remark varchar(255),
    StartTime timestamp,
    EndTime timestamp,
    FlowSetTime int4,
    TimeBtwnMassMsrmnts int4,
    TestTime float8,
    TestTimeCorrection float8,
    PulsesMaster float8,
    TotalPulsesMstr float8,
    ConstMasterRaw float8,
    ConstMasterCorr float8,
    ConstMaster float8,
    MassStartRaw float8,
    MassStart float8,
    MassEndRaw float8,
    MassEnd float8,
    DensityIn float8,
    DensityLine float8,
    DensityDiv float8,
    MassOfEvapWater float8,
    Qdetected float8,
    Flow float8,
    VolumeCTV float8,
    VolumeMaster float8,
    ErrorMaster float8,
    DiverterStart float4,
    DivStart10 float4,
    DivStart50 float4,
    DivStart90 float4,
    DiverterEnd float4,
    DivEnd90 float4,
    DivEnd50 float4,
    DivEnd10 float4,
    ErrorFlags int8,
    InfoFlags int8,
    RefEnergy float8,
    AmbTempMean float4,
    AmbTempStart float4,
    AmbTempEnd float4,
    AmbTempMin float4,
    AmbTempMax float4,
    AmbPressMean float4,
    AmbPressStart float4,
    AmbPressEnd float4,
    AmbPressMin float4,
    AmbPressMax float4,
    AmbHumiMean float4,
    AmbHumiStart float4,
    AmbHumiEnd float4,
    AmbHumiMin float4,
    AmbHumiMax float4,
    PressUpMean float4,
    PressUpStart float4,
    PressUpEnd float4,
    PressUpMin float4,
    PressUpMax float4,
    PressDownMean float4,
    PressDownStart float4,
    PressDownEnd float4,
    PressDownMin float4,
    PressDownMax float4,
    PressDeltaMean float4,
    PressDeltaStart float4,
    PressDeltaEnd float4,
    PressDeltaMin float4,
    PressDeltaMax float4,
    TempUpMean float4,
    TempUpStart float4,
    TempUpEnd float4,
    TempUpMin float4,
    TempUpMax float4,
    TempDownMean float4,
    TempDownStart float4,
    TempDownEnd float4,
    TempDownMin float4,
    TempDownMax float4,
    TempDivMean float4,
    TempDivStart float4,
    TempDivEnd float4,
    TempDivMin float4,
    TempDivMax float4,
    FlowMean float4,
    FlowStart float4,
    FlowEnd float4,
    FlowMin float4,
    FlowMax float4,
    ConductMean float4,
    ConductStart float4,
    ConductEnd float4,
    ConductMin float4,
    ConductMax float4,
    Uncertnt float4,
    UncertntScale float4,
    UncertntDensity float4,
    UncertntTemp float4,
    UncertntPressure float4,
    Custom1 float4,
    Custom2 float4,
    Custom3 float4,
    Custom4 float4,
    Custom5 float4,
    Custom6 float4,
    Custom7 float4,
    Custom8 float4,
    Custom9 float4,
    Custom10 float4,
    Counter1 int4,
    Counter2 int4,
    Counter3 int4,
    Counter4 int4,
    Counter5 int4,
    primary key (Id)
);

create table "User" (
    Id  serial,
    UserName varchar(255),
    FullName varchar(255),
    Tag varchar(255),
    Number int4,
    Password varchar(255),
    Password2 varchar(255),
    Password3 varchar(255),
    Password4 varchar(255),
    LastPwChange timestamp,
    primary key (Id)
);

create table "WaterMeterData" (
    Id  serial,
    ProductName varchar(255),
    Producer varchar(255),
    DN float8,
    L float8,
    Mounting varchar(255),
    Qnames smallint,
    Q4_Qmax float8,
    Q3_Qn float8,
    Q2_Qt float8,
    Q1_Qmin float8,
    ErrLimHiQ float8,
    ErrLimLoQ float8,
    MetrologicalClass varchar(255),
    TemperatureClass varchar(255),
    PressureLossClass varchar(255),
    MaxAdmissiblePressure varchar(255),
    FlowProfileSensitivityClass varchar(255),
    ApprovalInfo varchar(255),
    Certificate varchar(255),
    PulsesPerLtr float8,
    ProducerAux varchar(255),
    Q3_Qn_Aux float8,
    MetrologicalClassAux varchar(255),
    ApprovalInfoAux varchar(255),
    Medium varchar(255),
    Text1 varchar(255),
    Text2 varchar(255),
    Text3 varchar(255),
    Text4 varchar(255),
    Text5 varchar(255),
    Compound boolean,
    HeatMeter boolean,
    WMTypeId int4,
    primary key (Id)
);

create table T_WaterMeter (
    Id  serial,
    SerialNr varchar(255),
    SerialNrAux varchar(255),
    RadioAddress varchar(255),
    PurchaseOrder varchar(255),
    YearOfProduction int4,
    WMPosition int4,
    EndState varchar(255),
    EndStateAux varchar(255),
    QRise float8,
    QFall float8,
    ErrorFlags int8,
    InfoFlags int8,
    Passed boolean,
    ResultCode int4,
    ArchivePath varchar(255),
    Remark varchar(255),
    AssignedSerialNr int4,
    Prefix varchar(255),
    Suffix varchar(255),
    CompleteSerialNr varchar(255),
    OriRadioAddress varchar(255),
    WMTypeRevision int4,
    Pruefindex int4,
    HydrPruefung int4,
    Workflow varchar(255),
    LastRecordIsNok boolean,
    PrintLabel boolean,
    WaterMeterData_id int4,
    Batch_id int4,
    Disabled boolean,
    primary key (Id)
);

create table "WorkplaceRegistration" (
    Id  serial,
    Workplace varchar(255),
    Active boolean,
    "TimeStamp" timestamp,
    ValidUntil timestamp,
    UserName varchar(255),
    IPAddress varchar(255),
    ProcessName varchar(255),
    WorkstepName varchar(255),
    Count int4,
    primary key (Id)
);

create table "Workstep" (
    Id  serial,
    WorkstepNr int4,
    Name varchar(255),
    Description varchar(255),
    CheckPartNr int4,
    AllowRepairs boolean,
    Process_id int4,
    ReferencePart_id int4,
    primary key (Id)
);

alter table BatchTests 
    add constraint FK_697FE6C9 
    foreign key (TestData_id) 
    references "TestData";

alter table BatchTests 
    add constraint FK_33913B09 
    foreign key (Batch_id) 
    references "Batch";

alter table EventSubscriber 
    add constraint FK_191DDACC 
    foreign key (Subscriber_id) 
    references "Subscriber";

alter table EventSubscriber 
    add constraint FK_38047AFA 
    foreign key (Event_id) 
    references "Event";

alter table UsersGroups 
    add constraint FK_B28AA2E9 
    foreign key (User_id) 
    references "User";

alter table UsersGroups 
    add constraint FK_31CD5F80 
    foreign key (Group_id) 
    references "Group";

alter table "MeterTestRslt" 
    add constraint FK_3176C2BF 
    foreign key (WaterMeter_id) 
    references T_WaterMeter;

alter table "MeterTestRslt" 
    add constraint FK_670B7388 
    foreign key (TestRslt_id) 
    references "TestRslt";

alter table "Part" 
    add constraint FK_D943D7FF 
    foreign key (Process_id) 
    references "Process";

alter table "Part" 
    add constraint FK_63344470 
    foreign key (Workstep_id) 
    references "Workstep";

alter table "Record" 
    add constraint FK_FAC481A7 
    foreign key (StepRecord_id) 
    references "StepRecord";

alter table "Record" 
    add constraint FK_3421A759 
    foreign key (ReferenceRecord_id) 
    references "ReferenceRecord";

alter table "StepRecord" 
    add constraint FK_736CF0DB 
    foreign key (ReferenceRecord_id) 
    references "ReferenceRecord";

alter table "TestRslt" 
    add constraint FK_BBF7393 
    foreign key (Batch_id) 
    references "Batch";

alter table "TestRslt" 
    add constraint FK_6E3FA755 
    foreign key (TestData_id) 
    references "TestData";

alter table "TestRslt" 
    add constraint FK_C2474A90 
    foreign key (Components_id) 
    references "Components";

alter table T_WaterMeter 
    add constraint FK_798A09A6 
    foreign key (WaterMeterData_id) 
    references "WaterMeterData";

alter table T_WaterMeter 
    add constraint FK_ECD4359E 
    foreign key (Batch_id) 
    references "Batch";

alter table "Workstep" 
    add constraint FK_774A02C6 
    foreign key (Process_id) 
    references "Process";

alter table "Workstep" 
    add constraint FK_A735FBB5 
    foreign key (ReferencePart_id) 
    references "Part";

insert into "Group" (Name, AccessFlags) values
    ('gid_tester', 0),
    ('gid_specialist', 0),
    ('gid_head_of_lab', 0),
    ('gid_maintenance', 0),
    ('gid_metrologist', 0),
    ('gid_calibration_specialist', 0),
    ('gid_administrator', 0),
    ('gid_production_tracing_administrator', 0),
    ('gid_metrological_authority', 0),
    ('gid_water_meter_authority', 0);
