namespace SharedDatabase
{
    /// <summary>
    /// Complete item IDs that can be used to construct an arbitrary protocol.
    /// Please note that removing items from and inserting items to the list will cause incompatibility (also for all previously set logs!).
    /// When replacing items please take care to maintain compatibility to existing logs!
    /// </summary>
    public enum ItemID
    {
        /// <summary>
        /// Constant string.
        /// </summary>
        String,

        /// <summary>
        /// TEST NAME
        /// </summary>
        Test_name,

        /// <summary>
        /// Test procedure name.
        /// </summary>
        Procedure_name,

        /// <summary>
        /// Batch number.
        /// </summary>
        Batch_number,

        /// <summary>
        /// Tested method or reference, AKS<->ALP, AKS<->BLS/BLH, MPG<->DKD, MPG<->Zwilling, TA-A<->TA-Q/TAHM.
        /// </summary>
        Test_method,

        /// <summary>
        /// Density.
        /// </summary>
        Density,

        /// <summary>
        /// Q Volumen or mass from [l/h] or [kg/h] or [cm^3/h] to [l/h] or [kg/h] or [cm^3/h].
        /// </summary>
        Q_from,

        /// <summary>
        /// Q Volumen or mass to [l/h] or [kg/h] or [cm^3/h].
        /// </summary>
        Q_to,

        /// <summary>
        /// Test volume.
        /// </summary>
        Test_volume,

        /// <summary>
        /// Low error limit.
        /// </summary>
        Error_limit_Lo,

        /// <summary>
        /// High error limit.
        /// </summary>
        Error_limit_Hi,

        /// <summary>
        /// Uncertainty.
        /// </summary>
        Uncertainty,

        /// <summary>
        /// Test time start.
        /// </summary>
        Test_start_time,

        /// <summary>
        /// Test time end.
        /// </summary>
        Test_end_time,

        /// <summary>
        /// Duration of test.
        /// </summary>
        Test_time,

        /// <summary>
        /// Flow per hour.
        /// </summary>
        Flow,

        /// <summary>
        /// Temperature up mean.
        /// </summary>
        T_up_mean,

        /// <summary>
        /// Temperature down mean.
        /// </summary>
        T_down_mean,

        /// <summary>
        /// Temperature difference.
        /// </summary>
        T_div,

        /// <summary>
        /// Pressure up.
        /// </summary>
        P_up,

        /// <summary>
        /// Pressure up start.
        /// </summary>
        P_up_start,

        /// <summary>
        /// Pressure up end.
        /// </summary>
        P_up_end,

        /// <summary>
        /// Pressure down.
        /// </summary>
        P_down,

        /// <summary>
        /// Pressure down start.
        /// </summary>
        P_down_start,

        /// <summary>
        /// Pressure down end.
        /// </summary>
        P_down_end,

        /// <summary>
        /// Reference error.
        /// </summary>
        Reference_error,

        /// <summary>
        /// Ambient temperature.
        /// </summary>
        Ambient_temperature,

        /// <summary>
        /// Ambient pressure.
        /// </summary>
        Ambient_pressure,

        /// <summary>
        /// Ambient humidity.
        /// </summary>
        Ambient_humidity,

        /// <summary>
        /// Volume.
        /// </summary>
        Volume,

        /// <summary>
        /// Reference volume.
        /// </summary>
        Reference_volume,

        /// <summary>
        /// Error.
        /// </summary>
        Error,

        /// <summary>
        /// Passed or failed.
        /// </summary>
        Passed,

        /// <summary>
        /// Watermeter type.
        /// </summary>
        Watermeter_type,

        /// <summary>
        /// Producer.
        /// </summary>
        Producer,

        /// <summary>
        /// Nominal diameter.
        /// </summary>
        DN,

        /// <summary>
        /// Laying length.
        /// </summary>
        L,

        /// <summary>
        /// Installation position.
        /// </summary>
        Mounting,

        /// <summary>
        /// Q value in [l/h] or [kg/h] or [cm^3/h].
        /// </summary>
        Q4,

        /// <summary>
        /// Q value in [l/h] or [kg/h] or [cm^3/h].
        /// </summary>
        Q3,

        /// <summary>
        /// Q value in [l/h] or [kg/h] or [cm^3/h].
        /// </summary>
        Q2,

        /// <summary>
        /// Q value in [l/h] or [kg/h] or [cm^3/h].
        /// </summary>
        Q1,

        /// <summary>
        /// To specify water meters as per EN14154: Class 1, 1-2, 2.
        /// </summary>
        Metrological_class,

        /// <summary>
        /// Temperature class as per DIN 52269. Range from T30-T180.
        /// </summary>
        Temperature_class,

        /// <summary>
        /// Max pressure loss 2.5, 6.3 or 10.0 m.
        /// </summary>
        Pressure_loss_class,

        /// <summary>
        /// Maximum operating pressure 10 or 16 bar.
        /// </summary>
        Max_admissible_pressure,

        /// <summary>
        /// Flow profile sensitivity class U0 or U10.
        /// </summary>
        Flow_profile_sensitivity_class,

        /// <summary>
        /// Approval info.
        /// </summary>
        Approval_info,

        /// <summary>
        /// Certificate as per EC.
        /// </summary>
        Certificate,

        /// <summary>
        /// Pulses per liter.
        /// </summary>
        Pulses_per_liter,

        /// <summary>
        /// Just for additional info.
        /// </summary>
        Text1,

        /// <summary>
        /// Just for additional info.
        /// </summary>
        Text2,

        /// <summary>
        /// Just for additional info.
        /// </summary>
        Text3,

        /// <summary>
        /// Just for additional info.
        /// </summary>
        Text4,

        /// <summary>
        /// Just for additional info.
        /// </summary>
        Text5,

        /// <summary>
        /// Serial number.
        /// </summary>
        Serial_Nr,

        /// <summary>
        /// Purchase order.
        /// </summary>
        Purchase_order,

        /// <summary>
        /// Year in form YYYY.
        /// </summary>
        Year_of_production,

        /// <summary>
        /// At wmx4 this should be always 1.
        /// </summary>
        WM_Position,

        /// <summary>
        /// Final term of test attempt: Count if ok, Barcode error if to few impulses, Accu if too less voltage or Fault if test times out. Add "at x%" for 80% flow reduction test at Plugin or IDENT.
        /// </summary>
        End_state,

        /// <summary>
        /// Number of pulses.
        /// </summary>
        Pulses,

        /// <summary>
        /// Pulse per liter.
        /// </summary>
        Pulse__liter,

        /// <summary>
        /// Reference quantity the nominal impulse count.
        /// </summary>
        Reference_pulses_ni,

        /// <summary>
        /// Reference energy.
        /// </summary>
        Reference_energy,

        /// <summary>
        /// Bench name.
        /// </summary>
        Bench_ID,

        /// <summary>
        /// FPGA version.
        /// </summary>
        Program_version,

        /// <summary>
        /// Name of user logged into Windows.
        /// </summary>
        User_name,

        /// <summary>
        /// Identification of worker.
        /// </summary>
        User_nr,

        /// <summary>
        /// Energy.
        /// </summary>
        Energy,

        /// <summary>
        /// Number of watermeters.
        /// </summary>
        Watermeters,

        /// <summary>
        /// Protocol title.
        /// </summary>
        Protocol_title,

        /// <summary>
        /// Time and date of begin of batch.
        /// </summary>
        Batch_start_time,

        /// <summary>
        /// Time and date of end of batch.
        /// </summary>
        Batch_end_time,

        /// <summary>
        /// High accurate impulse per Liter values.
        /// </summary>
        Lite_per_pulse_Read,

        /// <summary>
        /// Code of various kind of end state of the test.
        /// </summary>
        Result_code,

        /// <summary>
        /// Test remark code.
        /// </summary>
        Remark,

        /// <summary>
        /// Mean temperature high in form xxx.x.
        /// </summary>
        T_Hi_mean,

        /// <summary>
        /// Temperature high start in form xxx.x.
        /// </summary>
        T_Hi_start,

        /// <summary>
        /// Temperature high end in form xxx.x.
        /// </summary>
        T_Hi_end,

        /// <summary>
        /// Temperature high average in form xxx.x.
        /// </summary>
        T_Hi_avg,

        /// <summary>
        /// Mean temperature low in form xxx.x.
        /// </summary>
        T_Lo_mean,

        /// <summary>
        /// Temperature low start in form xxx.x.
        /// </summary>
        T_Lo_start,

        /// <summary>
        /// Temperature low end in form xxx.x.
        /// </summary>
        T_Lo_end,

        /// <summary>
        /// Temperature low average in form xxx.x.
        /// </summary>
        T_Lo_avg,

        /// <summary>
        /// Mean pressure in form xxx.xx.
        /// </summary>
        P_delta_mean,

        /// <summary>
        /// Pressure start in form xxx.xx.
        /// </summary>
        P_delta_start,

        /// <summary>
        /// Pressure end in form xxx.xx.
        /// </summary>
        P_delta_end,

        /// <summary>
        /// Verification field in form PASS or ERROR x.
        /// </summary>
        Meter_type,

        /// <summary>
        /// Main counter volume in Liter with two post-decimal places format, i.e. xxxxx.xx.
        /// </summary>
        Volume_main,

        /// <summary>
        /// Aux counter volume in Liter with two post-decimal places format, i.e. xxxxx.xx.
        /// </summary>
        Volume_aux,

        /// <summary>
        /// Start volume in Liter with up five post-decimal places format, i.e. xxxxx.xxxxx.
        /// </summary>
        Start_volume,

        /// <summary>
        /// Main counter start volume in Liter with up five post-decimal places format, i.e. xxxxx.xxxxx.
        /// </summary>
        Start_volume_main,

        /// <summary>
        /// Aux counter start volume in Liter with up five post-decimal places format, i.e. xxxxx.xxxxx.
        /// </summary>
        Start_volume_aux,

        /// <summary>
        /// End volume in Liter with up five post-decimal places format, i.e. xxxxx.xxxxx.
        /// </summary>
        End_volume,

        /// <summary>
        /// Main counter end volume in Liter with up five post-decimal places format, i.e. xxxxx.xxxxx.
        /// </summary>
        End_volume_main,

        /// <summary>
        /// Auxcounter end volume in Liter with up five post-decimal places format, i.e. xxxxx.xxxxx.
        /// </summary>
        End_volume_aux,

        /// <summary>
        /// Main counter verification error in percent with two post-decimal places format, i.e. xx.xx.
        /// </summary>
        Error_main,

        /// <summary>
        /// Aux counter verification error in percent with two post-decimal places format, i.e. xx.xx.
        /// </summary>
        Error_aux,

        /// <summary>
        /// Main serial or barcode number.
        /// </summary>
        Serial_Nr_main,

        /// <summary>
        /// Aux serial or barcode number.
        /// </summary>
        Serial_Nr_aux,

        /// <summary>
        /// Main counter test result code.
        /// </summary>
        End_state_main,

        /// <summary>
        /// Aux counter test result code.
        /// </summary>
        End_state_aux,

        /// <summary>
        /// Flow rise in Liter.
        /// </summary>
        Q_rise,

        /// <summary>
        /// Flow fall in Liter.
        /// </summary>
        Q_fall,

        /// <summary>
        /// Impulses per Liter.
        /// </summary>
        OrigCalibFactor,

        /// <summary>
        /// Impulses per Liter.
        /// </summary>
        CalibFactor,

        /// <summary>
        /// true if the Q2 correction mechanism kicked in based on LU logic to adapt the calibration factor; only used for type approvals.
        /// </summary>
        Q2ErrWOCorrection,

        /// <summary>
        /// Previous error for Q2 test before automatic adaptation of the ECF; both TA-A and TA-Q/TAHM.
        /// </summary>
        Q2CorrectionDone,

        /// <summary>
        /// Correctd calibration factor, i.e. impulses per Liter, only in case of LU logic for Q2 test; yields values between 1 and 2; only TA-A.
        /// </summary>
        Q2CorrRFlow,

        /// <summary>
        /// Corrected calibration factor, i.e. impulses per Liter, only in case of LU logic for Q2 test; yields values between 0.5 and 1; only TA-A.
        /// </summary>
        Q2CorrLFlow,

        /// <summary>
        /// Correctd calibration factor, i.e. impulses per Liter, produced directly from the AKS via MODBUS; only TA-A.
        /// </summary>
        Q2CorrFlowRight,

        /// <summary>
        /// Result of reference volume calculation, tested medium side independent flow.
        /// </summary>
        Q_ref_mean,

        /// <summary>
        /// Temperature up start in form xxx.x.
        /// </summary>
        T_up_start,

        /// <summary>
        /// Temperature up end in form xxx.x.
        /// </summary>
        T_up_end,

        /// <summary>
        /// Temperature up average in form xxx.x.
        /// </summary>
        T_up_avg,

        /// <summary>
        /// Temperature down start in form xxx.x.
        /// </summary>
        T_down_start,

        /// <summary>
        /// Temperature down end in form xxx.x.
        /// </summary>
        T_down_end,

        /// <summary>
        /// Temperature down average in form xxx.x.
        /// </summary>
        T_down_avg,

        /// <summary>
        /// Temperature difference start in form xxx.x.
        /// </summary>
        T_div_start,

        /// <summary>
        /// Temperature difference end in form xxx.x.
        /// </summary>
        T_div_end,

        /// <summary>
        /// Temperature difference average in form xxx.x.
        /// </summary>
        T_div_avg,

        /// <summary>
        /// Pressure up average in form xxx.xx.
        /// </summary>
        P_up_avg,

        /// <summary>
        /// Pressure down average in form xxx.xx.
        /// </summary>
        P_down_avg,

        /// <summary>
        /// Pressure difference average in form xxx.xx.
        /// </summary>
        P_delta_avg,

        /// <summary>
        /// True if test(s) for spindle has(have) been performed.
        /// </summary>
        TestDone,

        /// <summary>
        /// Verification flag of measured data, true if spindle has passed, else false.
        /// </summary>
        TestPassed,

        /// <summary>
        /// Firmware version.
        /// </summary>
        FW_Version,

        /// <summary>
        /// Start of mass measurement in form xxxxx.xx.
        /// </summary>
        Mass_start_raw,

        /// <summary>
        /// Start of mass measurement in form xxxxx.xx.
        /// </summary>
        Mass_start,

        /// <summary>
        /// End of mass measurement in form xxxxx.xx.
        /// </summary>
        Mass_end_raw,

        /// <summary>
        /// End of mass measurement in form xxxxx.xx.
        /// </summary>
        Mass_end,

        /// <summary>
        /// Mass from WMX-Scale in kg.
        /// </summary>
        Mass,

        /// <summary>
        /// Reference correction factor.
        /// </summary>
        Buoyancy,

        /// <summary>
        /// Reference density.
        /// </summary>
        Density_correction,

        /// <summary>
        /// Test error flags.
        /// </summary>
        ErrorFlags,

        /// <summary>
        /// Temperature out of range.
        /// </summary>
        E1,

        /// <summary>
        /// Flow out of range.
        /// </summary>
        E2,

        /// <summary>
        /// Legacy flag.
        /// </summary>
        E3,

        /// <summary>
        /// Pulse repeatability.
        /// </summary>
        E4,

        /// <summary>
        /// Not used anymore.
        /// </summary>
        E5,

        /// <summary>
        /// Watermeter test not passed.
        /// </summary>
        E6,

        /// <summary>
        /// Temperature difference.
        /// </summary>
        E7,

        /// <summary>
        /// Pressure difference mismatch.
        /// </summary>
        E8,

        /// <summary>
        /// Pressure upstream/downstream too high.
        /// </summary>
        E9,

        /// <summary>
        /// Test currently running.
        /// </summary>
        E10,

        /// <summary>
        /// Same pulses boost channel 1.
        /// </summary>
        E11,

        /// <summary>
        /// Same pulses boost channel 2.
        /// </summary>
        E12,

        /// <summary>
        /// Flowtube not conditioned.
        /// </summary>
        E13,

        /// <summary>
        /// Barcode format error.
        /// </summary>
        E14,

        /// <summary>
        /// Scale data not available.
        /// </summary>
        E15,

        /// <summary>
        /// Other error.
        /// </summary>
        E16,

        /// <summary>
        /// Table row number.
        /// </summary>
        Table_row_nr,

        /// <summary>
        /// Table column number.
        /// </summary>
        Table_column_nr,

        /// <summary>
        /// Water meter remark.
        /// </summary>
        WMRemark,

        /// <summary>
        /// Work order.
        /// </summary>
        User_description,

        /// <summary>
        /// legalization technician.
        /// </summary>
        Legalizator,

        /// <summary>
        /// Count of sucessfully passed meters.
        /// </summary>
        Passed_meters_count,

        /// <summary>
        /// Count of not sucessfully (failed) meters.
        /// </summary>
        Failed_meters_count,

        /// <summary>
        /// Count of legalization seals.
        /// </summary>
        Passed_seals_count,

        /// <summary>
        /// Diverter start time stamp.
        /// </summary>
        Diverter_start_time,

        /// <summary>
        /// Diverter end time stamp.
        /// </summary>
        Diverter_end_time,

        /// <summary>
        /// Accepted flow range for this protocol in form xxx.x or xxxx.
        /// </summary>
        Q_sensitivity,

        /// <summary>
        /// Minimum flow of protocol in form xxx.x or xxxx.
        /// </summary>
        Q_ref_min,

        /// <summary>
        /// Maximum flow of protocol in form xxx.x or xxxx.
        /// </summary>
        Q_ref_max,

        /// <summary>
        /// Start flow of this test attempt in form xxx.x or xxxx.
        /// </summary>
        Q_ref_start,

        /// <summary>
        /// End flow of this test attempt in form xxx.x or xxxx.
        /// </summary>
        Q_ref_end,

        /// <summary>
        /// Start and end ambient temperature.
        /// </summary>
        Amb_temp_start_end,

        /// <summary>
        /// Start and end airpressure.
        /// </summary>
        Amb_press_start_end,

        /// <summary>
        /// Start and end humidity.
        /// </summary>
        Amb_humi_start_end,

        /// <summary>
        /// Result or error flags.
        /// </summary>
        ResultOrErrorFlags,

        /// <summary>
        /// Min flow temperature in form xxx.x, only in status display.
        /// </summary>
        T_up_min,

        /// <summary>
        /// Max flow temperature in form xxx.x, only in status display.
        /// </summary>
        T_up_max,

        /// <summary>
        /// Min return temperature in form xxx.x, only in status display.
        /// </summary>
        T_down_min,

        /// <summary>
        /// Max return temperature in form xxx.x, only in status display.
        /// </summary>
        T_down_max,

        /// <summary>
        /// Min temperature difference in form xxx.x, only in status display.
        /// </summary>
        T_div_min,

        /// <summary>
        /// Max temperature difference in form xxx.x, only in status display.
        /// </summary>
        T_div_max,

        /// <summary>
        /// Min pressure at flow side in form xxx.x, only in status display.
        /// </summary>
        P_up_min,

        /// <summary>
        /// Max pressure at flow side in form xxx.x, only in status display.
        /// </summary>
        P_up_max,

        /// <summary>
        /// Min pressure at downstream side in form xxx.x, only in status display.
        /// </summary>
        P_down_min,

        /// <summary>
        /// Max pressure at downstream side in form xxx.x, only in status display.
        /// </summary>
        P_down_max,

        /// <summary>
        /// Min pressure difference in form xxx.x, only in status display.
        /// </summary>
        P_delta_min,

        /// <summary>
        /// Max pressure difference in form xxx.x, only in status display.
        /// </summary>
        P_delta_max,

        /// <summary>
        /// Current temperature of device under test , only in status display.
        /// </summary>
        T_rho_0,

        /// <summary>
        /// Density of distilled water at calculated medium temp, only in status display.
        /// </summary>
        Rho_Wa_calc,

        /// <summary>
        /// Formatted water meter ID to be used for some special customer protocols with flogen only.
        /// </summary>
        Formatted_WM_ID,

        /// <summary>
        /// Verification field of system data, true if system data flow levels are valid, false otherwise.
        /// </summary>
        E21,

        /// <summary>
        /// Mean temperature of device under test line in form xxx.x.
        /// </summary>
        T_line_mean,

        /// <summary>
        /// Temperature of device under test line at start in form xxx.x.
        /// </summary>
        T_line_start,

        /// <summary>
        /// Temperature of device under test line at end in form xxx.x.
        /// </summary>
        T_line_end,

        /// <summary>
        /// Temperature of device under test line center value in form xxx.x.
        /// </summary>
        T_line_avg,

        /// <summary>
        /// Temperature of device under test line at minimum in form xxx.x.
        /// </summary>
        T_line_min,

        /// <summary>
        /// Temperature of device under test line at maximum in form xxx.x.
        /// </summary>
        T_line_max,

        /// <summary>
        /// Result or error flags extended with E17...E33.
        /// </summary>
        ErrorFlagsEx,

        /// <summary>
        /// Current density of device under test, that's more proper than T_rho_0.
        /// </summary>
        RhoDistilledWtrAtMeLineTemp,

        /// <summary>
        /// Constant flowtube factor.
        /// </summary>
        ConstMaster,

        /// <summary>
        /// Integer part of reference pulses.
        /// </summary>
        Reference_pulses,

        /// <summary>
        /// (spare 1).
        /// </summary>
        spare,

        /// <summary>
        /// Separator line.
        /// </summary>
        Separator,

        /// <summary>
        /// Test time without idle time.
        /// </summary>
        Test_time_ni,

        /// <summary>
        /// Pressure at device under test during test at PMax condition in form xxx.xx.
        /// </summary>
        PMax_test_time,

        /// <summary>
        /// Opening time of start valve in form xx.xx.
        /// </summary>
        Start_valve_open_time,

        /// <summary>
        /// Closing time of start valve in form xx.xx.
        /// </summary>
        Start_valve_close_time,

        /// <summary>
        /// Effective flowtube quantity, before 2013/01/28 this was 4 pre-decimal places with 1 post-decimal place, i.e. xxxx.x, otherweise it is xxxxx.xxxx, i.e. 5 pre-decimal places with 4 post-decimal places.
        /// </summary>
        Qc,

        /// <summary>
        /// Angular degrees of flap valves per Liter flow in form xx.xx.
        /// </summary>
        Degree__liter,

        /// <summary>
        /// Cam angle in form xxx.xx.
        /// </summary>
        Camera_angle,

        /// <summary>
        /// Cam angle at start of test in form xxx.xx.
        /// </summary>
        Camera_angle_start,

        /// <summary>
        /// Cam angle at end of test in form xxx.xx.
        /// </summary>
        Camera_angle_end,

        /// <summary>
        /// Differential pressure in form xxx.xxx.
        /// </summary>
        P_delta_mean_per_mtr,

        /// <summary>
        /// Differential pressure in form xxx.xx.
        /// </summary>
        P_delta_mean_from_up_down,

        /// <summary>
        /// Differential pressure in form xxx.xxx.
        /// </summary>
        P_delta_mean_from_up_down_per_mtr,

        /// <summary>
        /// Date and time of start of last measuring (also in the past).
        /// </summary>
        Timestamp_start,

        /// <summary>
        /// Date and time of end of last measuring (also in the past).
        /// </summary>
        Timestamp_end,

        /// <summary>
        /// Pressure for PMax test, i.e. flow towards sum of sensors.
        /// </summary>
        P_PMax_test_mean,

        /// <summary>
        /// Temperature or density.
        /// </summary>
        Medium,

        /// <summary>
        /// Temperature compensated flow from device under test.
        /// </summary>
        Flow_ctv,

        /// <summary>
        /// Temperature compensated minimum flow from device under test.
        /// </summary>
        Flow_ctv_min,

        /// <summary>
        /// Temperature compensated maximum flow from device under test.
        /// </summary>
        Flow_ctv_max,

        /// <summary>
        /// Temperature compensated start flow from device under test.
        /// </summary>
        Flow_ctv_start,

        /// <summary>
        /// Temperature compensated end flow from device under test.
        /// </summary>
        Flow_ctv_end,

        /// <summary>
        /// Constant flowtube factor rounded to four post decimal places, often referred to as "K value", empirical factor assigned in CoolPad to each device under test.
        /// </summary>
        ConstMasterRaw,

        /// <summary>
        /// Reference error, reference correction factor corrected in form xxx.xx.
        /// </summary>
        Reference_error_corr,

        /// <summary>
        /// Test description, i.e. the current test in CoolPad.
        /// </summary>
        Proc_description,

        /// <summary>
        /// Erst or Metas names from CP_GLOBAL.INI.
        /// </summary>
        Bench_name,

        /// <summary>
        /// From CP_GLOBAL.INI.
        /// </summary>
        Bench_address1,

        /// <summary>
        /// From CP_GLOBAL.INI.
        /// </summary>
        Bench_address2,

        /// <summary>
        /// From CP_GLOBAL.INI.
        /// </summary>
        Bench_address3,

        /// <summary>
        /// From CP_GLOBAL.INI.
        /// </summary>
        Bench_address4,

        /// <summary>
        /// From CP_GLOBAL.INI.
        /// </summary>
        Bench_address5,
        /// <summary>
        /// Members without comments still take a position; their numeric value is their index in
        /// this list and must stay put.
        /// </summary>
        Max_test_index,
        VolumeCTV,
        LastError,

        /// <summary>
        /// Impulses per Liter.
        /// </summary>
        OrigCalibFactorLNA,

        /// <summary>
        /// Impulses per Liter.
        /// </summary>
        CalibFactorLNA,

        /// <summary>
        /// Water meter remark.
        /// </summary>
        WM_remark,

        /// <summary>
        /// Serial number of device under test.
        /// </summary>
        Prod_AssignedSerialNr,

        /// <summary>
        /// Serial number of device under test.
        /// </summary>
        Prod_CompleteSerialNr,

        /// <summary>
        /// RF address of device under test.
        /// </summary>
        Prod_RadioAddress,

        /// <summary>
        /// Palette number of device under test.
        /// </summary>
        Prod_PaletteNr,

        /// <summary>
        /// TK box number of device under test.
        /// </summary>
        Prod_UmkartonNr,

        /// <summary>
        /// Bench ID.
        /// </summary>
        Prod_TestBench,

        /// <summary>
        /// Will always result in 1 for WM data.
        /// </summary>
        Prod_WMPosition,

        /// <summary>
        /// Windows user name.
        /// </summary>
        Prod_UserName,

        /// <summary>
        /// Production order.
        /// </summary>
        Prod_PurchaseOrder,

        /// <summary>
        /// Part passed or failed.
        /// </summary>
        Prod_Passed,

        /// <summary>
        /// Numeric result code.
        /// </summary>
        Prod_ResultCode,

        /// <summary>
        /// Q2 correction actual value in left-right direction, only SHS data.
        /// </summary>
        Prod_Q2CorrRL,

        /// <summary>
        /// Q2 correction actual value in right-left direction, only SHS data.
        /// </summary>
        Prod_Q2CorrLR,

        /// <summary>
        /// Device under test type text.
        /// </summary>
        TestPartStr,

        /// <summary>
        /// Heat meter volume/maximum error in form xxx.xxx.
        /// </summary>
        Error_heat_mtr_vol,

        /// <summary>
        /// Start energy in form xxxxxxx.xx.
        /// </summary>
        Energy_start,

        /// <summary>
        /// End energy in form xxxxxxx.xx.
        /// </summary>
        Energy_end,

        /// <summary>
        /// For internal use.
        /// </summary>
        OraWMTypeID,

        /// <summary>
        /// For internal use.
        /// </summary>
        OraWMTypeRev,
        /// <summary>
        /// Members keep their place in this numbering even though the neighbouring flag names are
        /// not all present; adding the missing ones in between would shift every later value.
        /// </summary>
        E25,
        E26,
        E27,
        E28,

        /// <summary>
        /// QR scanner data stream for later use followed by frequency range table with S640 datastream.
        /// </summary>
        RefFlowmeter,
        Test_Method_Elde,

        /// <summary>
        /// Counter values befor and after the test.
        /// </summary>
        Counter1,
        /// <summary>
        /// Counter2 to Counter10 follow Counter1 in sequence; their numbers depend on this order.
        /// </summary>
        Counter2,
        Counter3,
        Counter4,
        Counter5,
        Counter6,
        Counter7,
        Counter8,
        Counter9,
        Counter10,

        /// <summary>
        /// Constant flowtube factor corrected for taking the mass of the auxilary counter into account.
        /// </summary>
        ConstMasterCorr,
        TimeBtwnMassMsrmnts,
        TestTimeCorrection,
        ThreeState,
        Conduct,
        Conduct_start,
        Conduct_end,
        Conduct_avg,
        Conduct_min,
        Conduct_max,
        InfoFlags,

        /// <summary>
        /// State display: full weight, empty weight and status.
        /// </summary>
        Scale,

        /// <summary>
        /// Diverter.
        /// </summary>
        Diverter,

        /// <summary>
        /// Regulating valve.
        /// </summary>
        RegValve,
        /// <summary>
        /// Placeholders X1...X9 hold their numbers so later members keep stable values.
        /// </summary>
        X1,
        X2,
        X3,
        X4,
        X5,
        X6,
        X7,
        X8,
        X9,

        /// <summary>
        /// Radio address of device under test.
        /// </summary>
        RadioAddress,

        /// <summary>
        /// Original radio address of device under test before pairing.
        /// </summary>
        OriRadioAddress,

        /// <summary>
        /// Total count of enums.
        /// </summary>
        Count
    }
}
