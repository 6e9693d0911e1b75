/*
 * Talks to a multimeter over a serial port: it lists and opens ports, checks that the device
 * answers an info query, then polls readings on a background thread and keeps the newest decoded
 * value for callers. Every exchange is a six-byte command frame answered by a six-byte reply that
 * echoes the command with bit 7 set and ends in an 8-bit sum; readDevBytes checks and strips these
 * and passes on four payload bytes. MeasurementResultData holds those raw bytes with a capture
 * time, and MeasurementResultValue decodes them into display text, a scaled number, a unit and a
 * status using parallel lookup tables indexed by function code. The polling thread and callers
 * share the latest value under a lock, and the Measurement property hands out copies. The expected
 * order is InitPorts, then OpenPortByName with a name from PortList, then reading Measurement, and
 * finally ClosePort.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Windows;
using System.Windows.Forms;
using System.Threading;

namespace BTDMMlab
{
    /// <summary>
    /// Holds the single serial connection, the polling thread and the latest reading as instance
    /// fields, while the logging helper is static.
    /// </summary>
    class DeviceClass
    {
        /// <summary>
        /// Reused for every connection attempt; StartCommunication rewrites its name and line
        /// settings before each Open.
        /// </summary>
        private SerialPort serialPort1 = new SerialPort();

        /// <summary>
        /// Static so the nested measurement classes can log through it; the DeviceClass constructor
        /// assigns it, so a DeviceClass must exist before those classes are built, or their logging
        /// calls meet a null reference.
        /// </summary>
        private static MyCommonFun myCommonFun;

        // serial port name
        public List<string> PortList = new List<string>();
        /// <summary>
        /// Empty while no port is in use; OpenPortByName sets it to the matching PortList entry and
        /// ClosePort clears it.
        /// </summary>
        public string PortOpened = string.Empty;

        /// <summary>
        /// Holds the description built by StartCommunication for the last port OpenPortByName
        /// tried, or an empty string when that port gave no valid reply.
        /// </summary>
        public string DevVerStr = string.Empty;

        // FIXED PROPERTIES
        #region FIXED_PROPS

        private const int UDMM_BAUD_RATE = 115200;

        // API ERRORS
        private const byte API_ERR_UNKNOWN_COMMAND = 0x01;
        private const byte API_ERR_UNKNOWN_ERROR = 0x02;

        // API COMMANDS
        private const byte API_CMD_GET_MEAS = 0x41;
        private const byte API_CMD_GET_MEAS_EXT = 0x42;
        /// <summary>
        /// Payload length of every reply: readDevBytes returns this many bytes, and
        /// MeasurementResultData rejects any other length.
        /// </summary>
        public const int MEASUREMENT_BYTES_SIZE = 4;
        private const byte API_CMD_RESET = 0x03;
        private const byte API_CMD_SET_MEMORY_DATA = 0x04;
        private const byte API_CMD_GET_MEMORY_DATA = 0x44;
        /// <summary>
        /// Its reply carries three version bytes and a model identifier, which StartCommunication
        /// formats into DevVerStr.
        /// </summary>
        private const byte API_CMD_GET_DEVICE_INFO = 0x45;

        // API_EEPROM
        private const int API_EE_ADDR_BT_ADDRESS = 4;
        /// <summary>
        /// Each ADDR constant pairs with the SIZE constant after it; for example the block at 16
        /// spans 32 bytes, up to 47, and the next block begins at 48.
        /// </summary>
        private const int API_EE_SIZE_BT_ADDRESS = 12;
        private const int API_EE_ADDR_BT_NAME = 16;
        private const int API_EE_SIZE_BT_NAME = 32;
        private const int API_EE_ADDR_BT_PIN = 48;
        private const int API_EE_SIZE_BT_PIN = 8;
        private const int API_EE_ADDR_BT_ADDRESS_PEER = 132;
        private const int API_EE_SIZE_BT_ADDRESS_PEER = 12;
        private const int API_EE_ADDR_BT_CFG = 56;
        private const int API_EE_SIZE_BT_CFG = 32;
        private const int API_EE_ADDR_DM_CFG = 176;
        private const int API_EE_SIZE_DM_CFG = 4;
        private const int API_EE_ADDR_BT_RESET_LOG = 180;
        private const int API_EE_SIZE_BT_RESET_LOG = 4;

        /// <summary>
        /// Compared with byte 3 of the device info reply to label the device DMM50 or DMM80.
        /// </summary>
        private const byte API_DM50_ID = 10;
        private const byte API_DM80_ID = 13;

        // API_DMM_DATA_STRUCT
        private const int FunPrefixStrInx0 = 4;
        /// <summary>
        /// Unit strings used by the FunUnit table; the empty one means the function shows no unit.
        /// </summary>
        private const string FunModeUnit__ = "";
        private const string FunModeUnit_V = "V";      // Volt
        private const string FunModeUnit_A = "A";      // Ampere
        private const string FunModeUnit_Ohm = "Ohm";    // Ohm
        private const string FunModeUnit_F = "F";      // Farad
        private const string FunModeUnit_Hz = "Hz";     // Herz
        private const string FunModeUnit_oC = "°C";     // Celsius
        private const string FunModeUnit_dB = "dB";     // Decibel
        private const string FunModeUnit_EV = "EVENTS";   // EVENTS
        private const string FunModeUnit_CLK = "CLK";    // Clock
        private const string FunModeUnit_PRC = "%";      // Percentage
        /// <summary>
        /// Suffixes used by the FunModeAdd table; sPrefixUnitAdd appends one after a space unless
        /// it is empty.
        /// </summary>
        private const string FunModeAdd__ = "";
        private const string FunModeAdd_AC = "AC";
        private const string FunModeAdd_DC = "DC";
        private const string FunModeAdd_ACDC = "ACDC";
        private const string FunModeAdd_dio = "dio";

        // API_DM50_DATA_STRUCT
        private const int API_DM50_EXT1_ON = 7;
        // API_DM80_DATA_STRUCT
        private const int API_DM80_EXT1_ZERO = 7;

        // API_DM_DATA_STRUCT
        private const int API_DM_EXT1_BEEP = 6;
        private const int API_DM_EXT1_LOW_BAT = 5;
        private const int API_DM_EXT1_FUSE = 4;
        private const int API_DM_EXT2_MAN = 3;
        private const int API_DM_EXT2_MIN = 2;
        private const int API_DM_EXT2_MAX = 1;
        private const int API_DM_EXT2_DATA = 0;

        // API_DMM_DATA_STRUCT

        private const int API_DM_DIGIT_0 = 0;
        /// <summary>
        /// Nibble codes for the five display digits: 0 to 9 are digits, and decoding turns L into
        /// an overload, EMPTY into a space and MINUS into a dash; any other code, ILLEGAL included,
        /// also shows as a space.
        /// </summary>
        private const int API_DM_DIGIT_1 = 1;
        private const int API_DM_DIGIT_2 = 2;
        private const int API_DM_DIGIT_3 = 3;
        private const int API_DM_DIGIT_4 = 4;
        private const int API_DM_DIGIT_5 = 5;
        private const int API_DM_DIGIT_6 = 6;
        private const int API_DM_DIGIT_7 = 7;
        private const int API_DM_DIGIT_8 = 8;
        private const int API_DM_DIGIT_9 = 9;
        private const int API_DM_DIGIT_L = 10;
        private const int API_DM_DIGIT_EMPTY = 11;
        private const int API_DM_DIGIT_MINUS = 12;
        private const int API_DM_DIGIT_ILLEGAL = 15;

        private const int API_DM_MEAS_CNT_MAX = 60;

        #endregion FIXED_PROPS

        // MEASUREMENT DATA HANDLING
        #region MEASUREMENT_DATA        

        public class MeasurementResultData
        {
            private byte[] _bBuf = null;
            private DateTime _tTime;

            /// <summary>
            /// Empty record stamped with the current time; isOK is false for it.
            /// </summary>
            public MeasurementResultData()
            {
                _bBuf = null;
                _tTime = DateTime.Now;
            }

            /// <summary>
            /// Copies another record and clones its byte array, so the two records never share a
            /// buffer; the capture time is kept, not renewed.
            /// </summary>
            public MeasurementResultData(MeasurementResultData initVal)
            {
                if (initVal._bBuf == null)
                {
                    _bBuf = null;
                }
                else
                {
                    _bBuf = (byte[])initVal.bBuf.Clone();
                }
                _tTime = initVal.tTime;
            }

            /// <summary>
            /// Accepts only exactly four bytes that are not all 0xFF; anything else, null included,
            /// leaves the buffer null so isOK is false. The time is stamped before the checks, so
            /// rejected records still carry one.
            /// </summary>
            public MeasurementResultData(byte[] bRes)
            {
                _tTime = DateTime.Now;
                if (bRes == null || bRes.Length != MEASUREMENT_BYTES_SIZE)
                {
                    myCommonFun.dumpWrite("readDevValue - not read");
                    _bBuf = null;
                    return;
                }
                if (bRes[0] == 0xff && bRes[1] == 0xff && bRes[2] == 0xff && bRes[3] == 0xff)
                {
                    myCommonFun.dumpWrite("readDevValue - skipped FFs");
                    _bBuf = null;
                    return;
                }
                // Cloned so the caller can reuse its array without changing this record.
                _bBuf = (byte[]) bRes.Clone();
            }

            /// <summary>
            /// The four-0xFF pattern that the byte constructor and isOK treat as no data.
            /// </summary>
            public static byte[] IllegalBuf = new byte[] { 0xff, 0xff, 0xff, 0xff };

            /// <summary>
            /// Repeats the constructor checks, so a record counts as valid only with four bytes
            /// that are not all 0xFF.
            /// </summary>
            public bool isOK
            {
                get
                {
                    if (_bBuf == null || _bBuf.Length != MEASUREMENT_BYTES_SIZE)
                    {
                        return false;
                    }
                    if (_bBuf[0] == 0xff && _bBuf[1] == 0xff && _bBuf[2] == 0xff && _bBuf[3] == 0xff)
                    {
                        return false;
                    }
                    return true;
                }
            }

            /// <summary>
            /// When the record was built from bytes, or the time of the record it was copied from.
            /// </summary>
            public DateTime tTime
            {
                get { return _tTime; }
            }

            /// <summary>
            /// Returns the internal array itself, not a copy; it is null for an invalid record.
            /// </summary>
            public byte[] bBuf
            {
                get { return _bBuf; }
            }
         }

        /// <summary>
        /// Groups functions by quantity across ranges, so CompareResult treats mV and V readings,
        /// or µA, mA and A readings, as comparable.
        /// </summary>
        public enum API_DM_GROUP
        {
            G_NONE,
            G_UDC,
            G_UAC,
            G_UAD,
            G_IDC,
            G_IAC,
            G_IAD,
            G_R,
            G_C,
            G_F,
            G_DIO,
            G_T_DEGC,
            G_DB,
            G_EVENTS,
            G_CLK,
            G_PRC
        };

        /// <summary>
        /// Function codes as sent in the low five bits of reply byte 3; the four lookup tables
        /// below are indexed by these values, so their entries must follow this order.
        /// </summary>
        public enum API_DM_FUNC
        {
            F_NONE = 0,
            F_UDC_MV,
            F_UDC_V,
            F_UAC_MV,
            F_UAC_V,
            F_UAD_MV,
            F_UAD_V,
            F_IDC_UA,
            F_IDC_MA,
            F_IDC_A,
            F_IAC_UA,
            F_IAC_MA,
            F_IAC_A,
            F_IAD_UA,
            F_IAD_MA,
            F_IAD_A,
            F_R_OHM,
            F_R_KOHM,
            F_R_MOHM,
            F_C_NF,
            F_C_UF,
            F_F_HZ,
            F_F_KHZ,
            F_DIO_V,
            F_T_DEGC,
            F_DB,
            F_EVENTS,
            F_CLK,
            F_PRC,

            /// <summary>
            /// Count of defined codes, 29; decoding rejects codes 29 to 31 with it.
            /// </summary>
            F_NUM  // SENTINAL
        }

        /// <summary>
        /// Quantity group for each function code, one entry per code in enum order; the constructor
        /// checks the other tables against its length.
        /// </summary>
        private static API_DM_GROUP[] FunGroup = {
                                           API_DM_GROUP.G_NONE,             // F_NONE,
                                           API_DM_GROUP.G_UDC,              // F_UDC_MV,
                                           API_DM_GROUP.G_UDC,              // F_UDC_V,
                                           API_DM_GROUP.G_UAC,              // F_UAC_MV,
                                           API_DM_GROUP.G_UAC,              // F_UAC_V,
                                           API_DM_GROUP.G_UAD,              // F_UAD_MV,
                                           API_DM_GROUP.G_UAD,              // F_UAD_V,
                                           API_DM_GROUP.G_IDC,              // F_IDC_UA,
                                           API_DM_GROUP.G_IDC,              // F_IDC_MA,
                                           API_DM_GROUP.G_IDC,              // F_IDC_A,
                                           API_DM_GROUP.G_IAC,              // F_IAC_UA,
                                           API_DM_GROUP.G_IAC,              // F_IAC_MA,
                                           API_DM_GROUP.G_IAC,              // F_IAC_A,
                                           API_DM_GROUP.G_IAD,              // F_IAD_UA,
                                           API_DM_GROUP.G_IAD,              // F_IAD_MA,
                                           API_DM_GROUP.G_IAD,              // F_IAD_A,
                                           API_DM_GROUP.G_R,                // F_R_OHM,
                                           API_DM_GROUP.G_R,                // F_R_KOHM,
                                           API_DM_GROUP.G_R,                // F_R_MOHM,
                                           API_DM_GROUP.G_C,                // F_C_NF,
                                           API_DM_GROUP.G_C,                // F_C_UF,
                                           API_DM_GROUP.G_F,                // F_F_HZ,
                                           API_DM_GROUP.G_F,                // F_F_KHZ,
                                           API_DM_GROUP.G_DIO,              // F_DIO_V,
                                           API_DM_GROUP.G_T_DEGC,           // F_T_DEGC,
                                           API_DM_GROUP.G_DB,               // F_DB,
                                           API_DM_GROUP.G_EVENTS,           // F_EVENTS,
                                           API_DM_GROUP.G_CLK,              // F_CLK,
                                           API_DM_GROUP.G_PRC,              // F_PRC,
             };

        /// <summary>
        /// SI prefixes from pico to tera; the entry at FunPrefixStrInx0 (4) is empty, so exponent
        /// index 0 shows no prefix, -1 shows m and 2 shows M.
        /// </summary>
        private static string[] FunPrefixStr = { "p", "n", "µ", "m", "", "k", "M", "G", "T" };
        /// <summary>
        /// Power-of-1000 exponent per function code: -1 milli, -2 micro, -3 nano, 1 kilo, 2 mega.
        /// sPrefix adds it to FunPrefixStrInx0, and decoding multiplies it by 3 to scale the value.
        /// </summary>
        private static int[] FunPrefixInx = {
                                           0,           // F_NONE,
                                           -1,          // F_UDC_MV,
                                           0,           // F_UDC_V,
                                           -1,          // F_UAC_MV,
                                           0,           // F_UAC_V,
                                           -1,          // F_UAD_MV,
                                           0,           // F_UAD_V,
                                           -2,          // F_IDC_UA,
                                           -1,          // F_IDC_MA,
                                           0,           // F_IDC_A,
                                           -2,          // F_IAC_UA,
                                           -1,          // F_IAC_MA,
                                           0,           // F_IAC_A,
                                           -2,          // F_IAD_UA,
                                           -1,          // F_IAD_MA,
                                           0,           // F_IAD_A,
                                           0,           // F_R_OHM,
                                           1,           // F_R_KOHM,
                                           2,           // F_R_MOHM,
                                           -3,          // F_C_NF,
                                           -2,          // F_C_UF,
                                           0,           // F_F_HZ,
                                           1,           // F_F_KHZ,
                                           0,           // F_DIO_V,
                                           0,           // F_T_DEGC,
                                           0,           // F_DB,
                                           0,           // F_EVENTS,
                                           0,           // F_CLK,
                                           0,           // F_PRC,
    };

        /// <summary>
        /// Base unit per function code, in enum order.
        /// </summary>
        private static string[] FunUnit = {
                                           FunModeUnit__,       // F_NONE,
                                           FunModeUnit_V,       // F_UDC_MV,
                                           FunModeUnit_V,       // F_UDC_V,
                                           FunModeUnit_V,       // F_UAC_MV,
                                           FunModeUnit_V,       // F_UAC_V,
                                           FunModeUnit_V,       // F_UAD_MV,
                                           FunModeUnit_V,       // F_UAD_V,
                                           FunModeUnit_A,       // F_IDC_UA,
                                           FunModeUnit_A,       // F_IDC_MA,
                                           FunModeUnit_A,       // F_IDC_A,
                                           FunModeUnit_A,       // F_IAC_UA,
                                           FunModeUnit_A,       // F_IAC_MA,
                                           FunModeUnit_A,       // F_IAC_A,
                                           FunModeUnit_A,       // F_IAD_UA,
                                           FunModeUnit_A,       // F_IAD_MA,
                                           FunModeUnit_A,       // F_IAD_A,
                                           FunModeUnit_Ohm,     // F_R_OHM,
                                           FunModeUnit_Ohm,     // F_R_KOHM,
                                           FunModeUnit_Ohm,     // F_R_MOHM,
                                           FunModeUnit_F,       // F_C_NF,
                                           FunModeUnit_F,       // F_C_UF,
                                           FunModeUnit_Hz,      // F_F_HZ,
                                           FunModeUnit_Hz,      // F_F_KHZ,
                                           FunModeUnit_V,       // F_DIO_V,
                                           FunModeUnit_oC,      // F_T_DEGC,
                                           FunModeUnit_dB,      // F_DB,
                                           FunModeUnit_EV,      // F_EVENTS,
                                           FunModeUnit_CLK,     // F_CLK,
                                           FunModeUnit_PRC,     // F_PRC,
    };

        /// <summary>
        /// AC, DC, ACDC or diode suffix per function code, empty where none applies, in enum order.
        /// </summary>
        private static string[] FunModeAdd = {
                                              FunModeAdd__,             // F_NONE,
                                              FunModeAdd_DC,            // F_UDC_MV,
                                              FunModeAdd_DC,            // F_UDC_V,
                                              FunModeAdd_AC,            // F_UAC_MV,
                                              FunModeAdd_AC,            // F_UAC_V,
                                              FunModeAdd_ACDC,          // F_UAD_MV,
                                              FunModeAdd_ACDC,          // F_UAD_V,
                                              FunModeAdd_DC,            // F_IDC_UA,
                                              FunModeAdd_DC,            // F_IDC_MA,
                                              FunModeAdd_DC,            // F_IDC_A,
                                              FunModeAdd_AC,            // F_IAC_UA,
                                              FunModeAdd_AC,            // F_IAC_MA,
                                              FunModeAdd_AC,            // F_IAC_A,
                                              FunModeAdd_ACDC,          // F_IAD_UA,
                                              FunModeAdd_ACDC,          // F_IAD_MA,
                                              FunModeAdd_ACDC,          // F_IAD_A,
                                              FunModeAdd__,             // F_R_OHM,
                                              FunModeAdd__,             // F_R_KOHM,
                                              FunModeAdd__,             // F_R_MOHM,
                                              FunModeAdd__,             // F_C_NF,
                                              FunModeAdd__,             // F_C_UF,
                                              FunModeAdd__,             // F_F_HZ,
                                              FunModeAdd__,             // F_F_KHZ,
                                              FunModeAdd_dio,           // F_DIO_V,
                                              FunModeAdd__,             // F_T_DEGC,
                                              FunModeAdd__,             // F_DB,
                                              FunModeAdd__,             // F_EVENTS,
                                              FunModeAdd__,             // F_CLK,
                                              FunModeAdd__,             // F_PRC,
    };

        /// <summary>
        /// M_NOVALUE means no usable reading, M_OK a decoded number and M_OL an overload display.
        /// </summary>
        public enum MeasurementResultValueStatus
        {
            M_NOVALUE,
            M_OK,
            M_OL
        }

        /// <summary>
        /// Decoded reading: status, display text with sign and decimal point, function code, value
        /// in base units, and the raw record it came from. The same type also serves as an
        /// accumulator for averaging through AvrAdd and AvrCalculate.
        /// </summary>
        public class MeasurementResultValue
        {
            private MeasurementResultValueStatus _vStatus;
            private string _sValue;
            private API_DM_FUNC _iMode;
            private double _fValue;

            /// <summary>
            /// Result of CompareResult read from this value's side: CS_GT means this value is
            /// greater than the other one.
            /// </summary>
            public enum CompareResultStatus
            {
                CS_SAME = 0,
                CS_GT,
                CS_LS,
                CS_NEW,
                CS_NOVALUE,
                CS_DIFFERENT
            }

            private MeasurementResultData _mData;
            public MeasurementResultData mData
            {
                get { return _mData; }
            }

            public MeasurementResultValueStatus vStatus
            {
                get { return _vStatus; }
            }

            public string sValue
            {
                get { return _sValue; }
            }

            /// <summary>
            /// Appends the power of ten of the range prefix: " 12.34" in a milliampere range
            /// becomes " 12.34E-3". Overloads and empty values come back unchanged.
            /// </summary>
            public string sValueE
            {
                get {
                    if (_vStatus == MeasurementResultValueStatus.M_OK && iPrefix != 0)
                    {
                        int exp3 = iPrefix * 3;
                        return sValue + "E" + exp3.ToString();
                    }
                    return sValue; 
                }
            }

            /// <summary>
            /// Text followed by prefix, unit and suffix; " 12.34" in the DC milliampere range gives
            /// " 12.34 mA DC".
            /// </summary>
            public string sValueFull
            {
                get { return sValue + " " + sPrefixUnitAdd; }
            }

            /// <summary>
            /// These lookups index the tables by function code; decoding only keeps codes from 0 to
            /// 28, so every value built by this class indexes within range.
            /// </summary>
            public string sUnit
            {
                get { return FunUnit[(int)_iMode]; }
            }

            public string sPrefixUnit
            {
                get {
                    if (iPrefix == 0)
                    {
                        return sUnit;
                    }
                    return sPrefix + sUnit; 
                }
            }

            public string sPrefixUnitAdd
            {
                get {
                    if (sModeAdd == string.Empty)
                    {
                        return sPrefixUnit;
                    }
                    return sPrefixUnit + " " + sModeAdd;
                }
            }

            public string sModeAdd
            {
                get { return FunModeAdd[(int)_iMode]; }
            }

            public API_DM_FUNC iMode
            {
                get { return _iMode; }
            }

            public API_DM_GROUP iGroup
            {
                get { return FunGroup[(int)_iMode]; }
            }

            public int iPrefix
            {
                get { return FunPrefixInx[(int)_iMode]; }
            }

            public string sPrefix
            {
                // Shifts the exponent index by the position of the empty entry: -2 becomes index
                // 2, which is µ.
                get { return FunPrefixStr[FunPrefixStrInx0 + iPrefix]; }
            }

            public double fValue
            {
                get { return _fValue; }
            }

            /// <summary>
            /// Number of readings summed by AvrAdd; AvrCalculate divides by it.
            /// </summary>
            private int _nAvrSamples;
            public int nAvrSamples
            {
                get { return _nAvrSamples; }
            }

            /// <summary>
            /// Starts as M_NOVALUE with an empty raw record.
            /// </summary>
            public MeasurementResultValue()
            {
                resetMe();
                _mData = new MeasurementResultData();
            }

            /// <summary>
            /// Clears everything except the raw record, so a value rejected during decoding still
            /// keeps the bytes it was built from.
            /// </summary>
            private void resetMe()
            {
                _vStatus = MeasurementResultValueStatus.M_NOVALUE;
                _sValue = string.Empty;
                _iMode = API_DM_FUNC.F_NONE;
                _fValue = 0;
                _nAvrSamples = 0;
            }

            /// <summary>
            /// Adds a reading to a running sum. An empty reading is ignored; the first reading, or
            /// any overload, replaces the whole state and restarts the count at 1, and once the
            /// state holds an overload, later OK readings are skipped. For example 1.0, 2.0 and 3.0
            /// give a sum of 6.0 with count 3, which AvrCalculate turns into 2.0. Text, mode and
            /// raw record stay those of the reading that started the sum.
            /// </summary>
            public void AvrAdd(MeasurementResultValue initVal)
            {
                if (initVal.vStatus == MeasurementResultValueStatus.M_NOVALUE)
                {
                    return;
                }
                if (initVal.vStatus == MeasurementResultValueStatus.M_OL || _vStatus == MeasurementResultValueStatus.M_NOVALUE)
                {
                    _vStatus = initVal._vStatus;
                    _sValue = initVal._sValue;
                    _iMode = initVal._iMode;
                    _fValue = initVal._fValue;
                    _mData = new MeasurementResultData(initVal.mData);
                    _nAvrSamples = 1;
                    return;
                }
                if (_vStatus != MeasurementResultValueStatus.M_OL)
                {
                    _fValue += initVal._fValue;
                    _nAvrSamples += 1;
                }
            }

            /// <summary>
            /// Turns the sum into the mean; it divides each time it runs, so it belongs once after
            /// the last AvrAdd. Overloads keep their value.
            /// </summary>
            public void AvrCalculate()
            {
                if (_vStatus == MeasurementResultValueStatus.M_OK && _nAvrSamples > 0)
                {
                    _fValue /= _nAvrSamples;
                }
            }

            /// <summary>
            /// Copies status, text, mode and value, and copies the raw record through its own copy
            /// constructor so the two values do not share a byte array.
            /// </summary>
            public MeasurementResultValue(MeasurementResultValue initVal)
            {
                _vStatus = initVal._vStatus;
                _sValue = initVal._sValue;
                _iMode = initVal._iMode;
                _fValue = initVal._fValue;
                _mData = new MeasurementResultData(initVal.mData);
            }       
            
            /// <summary>
            /// Decodes a record: bytes 0 and 1 and the high nibble of byte 2 hold five digit codes,
            /// most significant first; byte 2 bits 0-2 set the decimal point and bit 3 the sign;
            /// byte 3 bits 0-4 give the function code. For example 12 34 52 02 yields digits 1 2 3
            /// 4 5, a point after the third digit and code 2, volts DC: text " 123.45", value
            /// 123.45. An invalid record leaves M_NOVALUE.
            /// </summary>
            public MeasurementResultValue(MeasurementResultData bData)
            {
                resetMe();
                if (bData.isOK == false)
                {
                    _mData = new MeasurementResultData();
                    return;
                }

                _mData = new MeasurementResultData(bData);

                _vStatus = MeasurementResultValueStatus.M_OK;
                _fValue = 0;
                // decimal point position: 4 - byte2 bits0-2
                int dec_places = 4 - (mData.bBuf[2] & 0x07);
                // Low bits 5 to 7 give a negative count; these fall back to 0, which puts the
                // point after the first digit.
                if (dec_places < 0 || dec_places > 4)
                {
                    dec_places = 0;
                }
                // measurement value - 5 digits - byte0,byte1,byte2
                int[] vDigits = new int[5];
                // Each byte holds two digit codes, high nibble first.
                vDigits[0] = (mData.bBuf[0] & 0xf0) >> 4; // most significant
                vDigits[1] = (mData.bBuf[0] & 0x0f);
                vDigits[2] = (mData.bBuf[1] & 0xf0) >> 4;
                vDigits[3] = (mData.bBuf[1] & 0x0f);
                vDigits[4] = (mData.bBuf[2] & 0xf0) >> 4; // least significant
                // measurement negative: byte 2: bit3
                bool negative = (mData.bBuf[2] & (1 << 3)) != 0;
                // measurement function: byte3: bits0-4
                _iMode = (API_DM_FUNC)(mData.bBuf[3] & 0x1f);

                // The sign takes the first text position, a space when positive, so the text keeps
                // the same width.
                if (negative == true)
                {
                    _sValue = "-";
                }
                else
                {
                    _sValue = " ";
                }
                // Builds an integer digit by digit by multiplying by ten and adding the digit; a
                // point goes after digit index dec_places, so with dec_places 4 it follows the
                // last digit.
                for (int i=0; i<5; i++)
                {
                    // Once an overload is seen the running value is no longer multiplied.
                    if (_vStatus != MeasurementResultValueStatus.M_OL)
                    {
                        _fValue *= 10;
                    }
                    // An L digit marks an overload; the value becomes +1 or -1 to record its
                    // direction, which CompareResult reads.
                    if (vDigits[i] == API_DM_DIGIT_L)
                    {
                        _sValue += "L";
                        _vStatus = MeasurementResultValueStatus.M_OL;
                        _fValue = (negative ? -1 : +1);
                    }
                    else if (vDigits[i] == API_DM_DIGIT_MINUS)
                    {
                        _sValue += "-";
                    }
                    else if (vDigits[i] == API_DM_DIGIT_EMPTY)
                    {
                        _sValue += " ";
                    }
                    else if (vDigits[i] >= API_DM_DIGIT_0 && vDigits[i] <= API_DM_DIGIT_9)
                    {
                        _sValue += string.Format("{0}", vDigits[i]);
                        _fValue += vDigits[i];
                    }
                    else
                    {
                        _sValue += " ";
                    }
                    if (dec_places == i)
                    {
                        _sValue += ".";
                    }
                }
                // The sign is applied once at the end and only to a normal reading; an overload
                // already got its sign when the L was read.
                if (negative && _vStatus == MeasurementResultValueStatus.M_OK)
                {
                    _fValue = -_fValue;
                }
                // The loop produced an integer, so the point position becomes a negative exponent:
                // dec_places 2 gives -2, turning 12345 into 123.45 before the range exponent is
                // added.
                int iExp = dec_places - 4;
                // order of magnitude exponent depends on measurement function  
                if (_iMode == API_DM_FUNC.F_NONE)
                {
                    // A zero function code yields no reading; the value is cleared to M_NOVALUE.
                    myCommonFun.dumpWrite("readDevValue - mode = 0");
                    resetMe();
                    return;
                }
                else if (_iMode >= API_DM_FUNC.F_NUM)
                {
                    // Codes 29 to 31 fit the five-bit field but have no table entry, so they are
                    // rejected before any table is indexed.
                    if (myCommonFun.dumpON)
                    {
                        myCommonFun.dumpWrite(string.Format("readDevValue - ill mode = {0}", _iMode));
                    }
                    resetMe();
                    return;
                }
                // Adds the range exponent: a milliampere code has prefix -1, adding -3, so digits
                // 12345 with dec_places 2 give 12345 × 10^-5 = 0.12345 A, shown as " 123.45 mA".
                iExp += FunPrefixInx[(int)_iMode] * 3;
                if (iExp != 0)
                {
                    _fValue *= Math.Pow(10, iExp);
                }
                if (myCommonFun.dumpON)
                {
                    myCommonFun.dumpWrite(string.Format("<<< readDevValue OK val = {0}", sValueFull));
                }
            }

            /// <summary>
            /// Compares this, the earlier value, with mVal2, the newer one. A missing earlier value
            /// gives CS_NOVALUE, a missing newer one CS_NEW, and different quantity groups
            /// CS_DIFFERENT. When exactly one side is an overload, the sign of that side's value
            /// decides, so a positive overload ranks above any reading. Otherwise the numeric
            /// values in base units are compared.
            /// </summary>
            public CompareResultStatus CompareResult(MeasurementResultValue mVal2)
            {
                // LAST VALUE not exists
                if (vStatus == MeasurementResultValueStatus.M_NOVALUE)
                {
                    return CompareResultStatus.CS_NOVALUE;
                }
                // NEW VALUE not exists
                if (mVal2.vStatus == MeasurementResultValueStatus.M_NOVALUE)
                {
                    return CompareResultStatus.CS_NEW;
                }
                // GROUP changed
                if (iGroup != mVal2.iGroup)
                {
                    // Groups, not function codes, are compared, so a range change within one
                    // quantity still yields a numeric comparison.
                    return CompareResultStatus.CS_DIFFERENT;
                }
                // Only ONE OL
                if ((vStatus == MeasurementResultValueStatus.M_OL) ^ (mVal2.vStatus == MeasurementResultValueStatus.M_OL))
                {
                    // Exclusive or: true only when exactly one side is an overload.
                    if (vStatus == MeasurementResultValueStatus.M_OL)
                    {
                        if (fValue > 0)
                        {
                            return CompareResultStatus.CS_GT;
                        }
                        return CompareResultStatus.CS_LS;
                    }
                    else
                    {
                        if (mVal2.fValue > 0)
                        {
                            return CompareResultStatus.CS_LS;
                        }
                        return CompareResultStatus.CS_GT;
                    }
                }
                // NO CHANGE
                if (fValue == mVal2.fValue)
                {
                    // Exact double equality; identical digits, point and range produce the
                    // identical value.
                    return CompareResultStatus.CS_SAME;
                }
                // COMPARE
                if (fValue > mVal2.fValue)
                {
                    return CompareResultStatus.CS_GT;
                }
                return CompareResultStatus.CS_LS;
            }
        }

        /// <summary>
        /// Guards _MeasurementResultValue, which the polling thread replaces while callers read it.
        /// </summary>
        private object MeasurementResultLocker = new object();

        /// <summary>
        /// Returns a copy made under the lock, so later polls never change the object a caller
        /// holds.
        /// </summary>
        public MeasurementResultValue Measurement
        {
            get 
            {
                MeasurementResultValue rRes;
                System.Threading.Monitor.Enter(MeasurementResultLocker);
                rRes = new MeasurementResultValue(_MeasurementResultValue);               
                System.Threading.Monitor.Exit(MeasurementResultLocker);
                return rRes;
            }
        }

        /// <summary>
        /// Replaced whole, never changed in place, by readDevValue; starts as M_NOVALUE.
        /// </summary>
        private MeasurementResultValue _MeasurementResultValue = new MeasurementResultValue();

        /// <summary>
        /// Tick of the last stored reading, or 0 when none has been stored since the last clear;
        /// readDevValue uses it to blank the value after more than 2 seconds without data.
        /// </summary>
        private int lastValTime = 0;

        #endregion MEASUREMENT_DATA

        // THREADS
        #region THREADS

        Thread threadDevReading;  
        /// <summary>
        /// Set true by ClosePort to end the polling loop and false by OpenPortByName before it
        /// starts the thread.
        /// </summary>
        bool flgDevReadingStop;

        /// <summary>
        /// Polls about every 100 ms plus the read time while the port is open and idles while it is
        /// closed. Setting the thread field to null on exit is the signal ClosePort waits for.
        /// </summary>
        private void DevReadingProc()
        {
            while (flgDevReadingStop == false)
            {
                if (serialPort1.IsOpen)
                {
                    readDevValue(false);                   
                }
                Thread.Sleep(100);
            }            
            threadDevReading = null;
        }

        #endregion

        // CONSTRUCTOR & DESTRUCTOR & INIT
        #region CONSTRUCTOR
        public DeviceClass(MyCommonFun _myCommonFun)
        {
            // The four tables are indexed in parallel by function code, so a length mismatch would
            // make some code index past the end of one table; construction fails at once on any
            // mismatch.
            if (FunModeAdd.Length != FunGroup.Length)
            {
                throw new System.InvalidProgramException();
            }
            if (FunUnit.Length != FunGroup.Length)
            {
                throw new System.InvalidProgramException();
            }
            if (FunPrefixInx.Length != FunGroup.Length)
            {
                throw new System.InvalidProgramException();
            }
            // Shared by every instance and by the nested measurement classes.
            myCommonFun = _myCommonFun;
            // serial port name
            PortList.Clear();
        }

        /// <summary>
        /// Stops polling and releases the port when the object is collected without a ClosePort
        /// call.
        /// </summary>
        ~DeviceClass()
        {
            ClosePort();
        }

        /// <summary>
        /// Closes any open connection first, then rebuilds PortList from the ports the system
        /// reports.
        /// </summary>
        public void InitPorts()
        {
            ClosePort();
            PortList.Clear();
            // Each name is normalized by FixPortName, so PortList holds the same form that
            // OpenPortByName compares against.
            string[] PortNames = SerialPort.GetPortNames();
            foreach (string pn in PortNames)
            {
                string pn1 = FixPortName(pn);
                myCommonFun.dumpWrite(" found port <" + pn + "> = <" + pn1 + ">");
                PortList.Add(pn1);
            }
        }
        #endregion CONSTRUCTOR &DESTRUCTOR & INIT

        // CLOSE PORT
        #region CLOSE_PORT
        public void ClosePort()
        {
            // Stops polling before closing the port: the flag ends the loop, and the wait of up to
            // 3000 ms lets the thread finish its current read and null its field; only a thread
            // still running after that is aborted. Closing last keeps the thread from reading a
            // closed port. With nothing open, only the fields are cleared.
            PortOpened = string.Empty;
            flgDevReadingStop = true;
            int t1 = Environment.TickCount;
            // TickCount differences hold across the counter's wrap because int subtraction is
            // unchecked by default.
            while (threadDevReading != null && Environment.TickCount - t1 < 3000)
            {
                Thread.Sleep(100);
            }
            try
            {
                if (threadDevReading != null)
                {
                    myCommonFun.dumpWrite("killing threadDevReading");
                    threadDevReading.Abort();
                    threadDevReading = null;
                }
            }
            catch (Exception E0)
            {
                MessageBox.Show(E0.Message);
            }
            if (serialPort1.IsOpen)
            {
                serialPort1.Close();
            }
        }

        #endregion CLOSE_PORT

        // OPEN PORT
        #region OPEN_PORT

        private string FixPortName(string sPort)
        {
            // Keeps "COM" plus the digits right after it and drops the rest, so "COM12x" becomes
            // "COM12"; names not starting with COM come back unchanged.
            if (sPort.Substring(0, 3) != "COM")
            {
                return sPort;
            }
            string sFixed = "COM";
            int ix = 3;
            while (ix < sPort.Length)
            {
                string sCh = sPort.Substring(ix,1);
                if (sCh.CompareTo("0") < 0 || sCh.CompareTo("9") > 0)
                {
                    break;
                }
                sFixed += sCh;
                ix++;
            }
            return sFixed;
        }
        
        /// <summary>
        /// Finds the system port whose normalized name equals sPortName, checks that the device
        /// answers on it, then drains buffered readings and starts polling. Returns false when no
        /// port matches or none answers; after a failed attempt DevVerStr is empty.
        /// </summary>
        public bool OpenPortByName(string sPortName)
        {
            string[] PortNames = SerialPort.GetPortNames();
            foreach (string pn in PortNames)
            {
                string pn2 = FixPortName(pn);
                if (pn2 != sPortName)
                {
                    continue;
                }
                // A COMn name is tried only with n from 1 to 255; any other listed name, such as
                // /dev/ttyUSB0, is opened by its own name. A port that does not answer the device
                // info query is skipped, and the loop moves on to the next port.
                int iPort_Number = 0;
                if (pn2.StartsWith("COM") && (!int.TryParse(pn2.Substring(3), out iPort_Number) || iPort_Number < 1 || iPort_Number > 255))
                {
                    continue;
                }
                DevVerStr = StartCommunication(pn2);
                if (DevVerStr == string.Empty)
                {
                    continue;
                }
                // PortOpened is set only when the name is also in PortList, so it stays empty if
                // InitPorts has not run since the port appeared.
                foreach (string pn1 in PortList)
                {
                    if (pn1 == pn2)
                    {
                        PortOpened = pn1;
                        break;
                    }
                }

                // Runs on the calling thread before polling starts, in purge mode, so readings
                // buffered in the device are drained and the last of them becomes the first stored
                // value.
                readDevValue(true);
                // Cleared before Start, since a loop that saw it true would exit at once.
                flgDevReadingStop = false;
                threadDevReading = new Thread(new ThreadStart(DevReadingProc));
                threadDevReading.Start();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Opens the port at 115200 baud, 8 data bits, no parity, one stop bit, and asks for device
        /// info. Returns a version string and leaves the port open on success; on any failure it
        /// returns an empty string.
        /// </summary>
        private string StartCommunication(string portName)
        {
            myCommonFun.dumpWrite(string.Format("StartCommunication({0})", portName));
            serialPort1.PortName = portName;
            serialPort1.BaudRate = UDMM_BAUD_RATE;
            serialPort1.Parity = Parity.None;
            serialPort1.DataBits = 8;
            serialPort1.StopBits = StopBits.One;
            myCommonFun.dumpWrite("StartCommunication opening device");
            try
            {
                serialPort1.Open();
            }
            catch (Exception e)
            {
                myCommonFun.dumpWrite(string.Format("StartCommunication cannot open ex={0}",e.Message));
                return string.Empty;
            }
            if (!serialPort1.IsOpen)
            {
                myCommonFun.dumpWrite("StartCommunication cannot open.");
                return string.Empty;
            }
            // try twice
            for (int i = 0; i < 2; i++)
            {
                serialPort1.DiscardInBuffer();
                if (SendCmdBytes(API_CMD_GET_DEVICE_INFO, 0, 0, 0, 0) == false)
                {
                    serialPort1.Close();
                    myCommonFun.dumpWrite("StartCommunication send err");
                    return string.Empty;
                }
                byte[] bRes = readDevBytes(API_CMD_GET_DEVICE_INFO, 200);
                if (bRes == null)
                {
                    if (i == 0)
                    {
                        Thread.Sleep(1000);
                        continue;
                    }
                    else
                    {
                        serialPort1.Close();
                        myCommonFun.dumpWrite("StartCommunication read err");
                        return string.Empty;
                    }
                }
                
                // Bytes 0-2 are the version and byte 3 the model: 1, 4, 2, 13 gives "ver: 1.4.2
                // DMM80", and an unknown model shows DMM???.
                string sVer = string.Format("ver: {0}.{1}.{2} DMM{3}", bRes[0], 
                                            bRes[1], bRes[2], 
                                            (bRes[3] == API_DM50_ID) ? "50" :
                                            (bRes[3] == API_DM80_ID) ? "80" :
                                            "???");
                myCommonFun.dumpWrite(string.Format("StartCommunication OK: ({0})", sVer));
                return sVer;
            }
            return string.Empty;
        }

        #endregion OPEN_PORT

        // READ MEASUREMENT
        #region READ_MEASUREMENT

        private void readDevValue(bool purgeMeasurements)
        {
            // Requests readings until the device flags the last one, a reply is missing or
            // invalid, or time runs out, then stores the last decodable one. With
            // purgeMeasurements true the budget is 10 s and the first request asks for the whole
            // device buffer; otherwise it is 200 ms and only the latest reading is requested.
            myCommonFun.dumpWrite(">>> readDevValue()");
            int t1 = myCommonFun.GetTickCountNZ();
            // Drops stale bytes so the next reply lines up with this request.
            serialPort1.DiscardInBuffer();
            int timeOutMs;
            if (purgeMeasurements == true)
            {
                timeOutMs = 10000; // purge live data
            }
            else
            {
                timeOutMs = 200;
            }
            MeasurementResultValue rNew = new MeasurementResultValue();
            while (myCommonFun.GetTickCountNZ() - t1 < timeOutMs)
            {
                byte byMode;
                if (purgeMeasurements == true)
                {
                    byMode = 0; // read all measurements from device buffer
                    // Only the first request drains the buffer; later requests in the same call
                    // ask for the latest reading.
                    purgeMeasurements = false;
                }
                else
                {
                    byMode = 1; // read only the last measurement
                }
                // A failed write counts as a lost device: the port is closed and the shared value
                // is cleared under the lock.
                if (SendCmdBytes(API_CMD_GET_MEAS, byMode, 0, 0, 0) == false)                    
                {
                    serialPort1.Close();
                    System.Threading.Monitor.Enter(MeasurementResultLocker);
                    _MeasurementResultValue = new MeasurementResultValue();
                    System.Threading.Monitor.Exit(MeasurementResultLocker);
                    myCommonFun.dumpWrite("<<< readDevValue - Communication err");
                    MessageBox.Show("Communication err. Cannot proceed.");                    
                    return;
                }
                // Each reply gets 100 ms; a null result becomes an invalid record and ends the
                // loop.
                byte[] bRes = readDevBytes(API_CMD_GET_MEAS, 100);
                
                MeasurementResultData rData = new MeasurementResultData(bRes);
                if (rData.isOK == false)
                {
                    // Breaking here also keeps the byte 3 check below from running on a null
                    // reply.
                    break;
                }
                MeasurementResultValue rVal = new MeasurementResultValue(rData);
                // Records rejected by decoding are skipped, so rNew holds the last valid reading
                // of this call.
                if (rVal.vStatus != MeasurementResultValueStatus.M_NOVALUE)
                {
                    rNew = new MeasurementResultValue(rVal);
                }
                // Bit 7 lies outside the five-bit function mask, so it marks the end without
                // affecting decoding.
                if ((bRes[3] & 0x80) != 0) // byte3 bit7: last data
                {
                    myCommonFun.dumpWrite("readDevValue - last data");
                    break;
                }

            }
            // A new reading replaces the shared value and restarts the 2-second staleness clock.
            if (rNew.vStatus != MeasurementResultValueStatus.M_NOVALUE)
            {
                System.Threading.Monitor.Enter(MeasurementResultLocker);
                _MeasurementResultValue = new MeasurementResultValue(rNew);
                lastValTime = myCommonFun.GetTickCountNZ();
                System.Threading.Monitor.Exit(MeasurementResultLocker);
                return;
            }

            // if lastValTime != 0 ; time > 2s -> not any measurements -> set val = NULL
            if (lastValTime != 0 && myCommonFun.GetTickCountNZ() - lastValTime > 2000)
            {
                // After more than 2000 ms without a reading the value is blanked once; resetting
                // lastValTime to 0 keeps this from repeating on every poll.
                lastValTime = 0;
                System.Threading.Monitor.Enter(MeasurementResultLocker);
                _MeasurementResultValue = new MeasurementResultValue();
                System.Threading.Monitor.Exit(MeasurementResultLocker);
                myCommonFun.dumpWrite("<<< readDevValue OK, no val, cleared displ");
                return;
            }
            myCommonFun.dumpWrite("<<< readDevValue OK, no val");
        }

        #endregion READ_MEASUREMENT

        // SEND & READ
        #region SEND_AND_READ
        private bool SendCmdBytes(byte bCmd, byte bData1, byte bData2, byte bData3, byte bData4)
        {
            // Frame: command, four data bytes, then the low byte of their sum; GET_MEAS with mode
            // 1 gives 41 01 00 00 00 42. Returns false only when the write throws.
            if (myCommonFun.dumpON)
            {
                myCommonFun.dumpWrite(string.Format("SendCmdBytes {0:X2} {1:X2} {2:X2} {3:X2} {4:X2}", bCmd, bData1, bData2, bData3, bData4));
            }

            byte[] txTxd = new byte[6];
            txTxd[0] = bCmd;
            txTxd[1] = bData1;
            txTxd[2] = bData2;
            txTxd[3] = bData3;
            txTxd[4] = bData4;
            // Masking keeps the low 8 bits of the sum: 0x41 + 0xFF = 0x140 gives 0x40.
            txTxd[5] = (byte)((bCmd + bData1 + bData2 + bData3 + bData4) & 0xff); // chksum
            try
            {
                serialPort1.Write(txTxd, 0, 6);
            }
            catch (Exception e)
            {
                myCommonFun.dumpWrite(string.Format("SendCmdBytes err ex= {0}", e.Message));
                return false;
            }
            return true;

        }

        /// <summary>
        /// Collects a six-byte reply, checks the echo and the checksum, and returns the four
        /// payload bytes, or null when the reply is short or either check fails.
        /// </summary>
        private byte[] readDevBytes(byte bCmd, int tTimeout)
        {
            if (myCommonFun.dumpON)
            {
                myCommonFun.dumpWrite(string.Format("readDevBytes(bCmd={0:X2},tTimeout={1})", bCmd, tTimeout));
            }
            int nCnt = 6;
            byte[] bRes = new byte[6];
            int n_read = 0;
            int t_exp = myCommonFun.GetTickCountNZ() + tTimeout;
            while (n_read < nCnt)
            {
                int nRead = 0;
                try
                {
                    // Each Read waits at most 100 ms; a timeout ends the loop at once, even if the
                    // tTimeout budget has time left.
                    serialPort1.ReadTimeout = 100;
                    nRead = serialPort1.Read(bRes, n_read, nCnt - n_read);
                }
                catch (TimeoutException)
                {
                    break;
                }
                if (nRead > 0 && myCommonFun.dumpON)
                {
                    myCommonFun.dumpWrite(string.Format("readDevBytes rd={0}...", nRead));
                }
                n_read += nRead;
                if (n_read >= nCnt)
                {
                    break;
                }
                // Overall deadline: with tTimeout 200, a reply arriving in pieces is collected for
                // about 200 ms, with a 50 ms pause between reads.
                if (t_exp - myCommonFun.GetTickCountNZ() <= 0)
                {
                    break;
                }
                Thread.Sleep(50);
            }
            string sHexBytes = string.Format("RD[{0}]:", n_read);
            // Logs every byte received, a short reply included, before any check.
            for (int i=0; i<n_read; i++)
            {
                sHexBytes += string.Format(" {0:X2}", bRes[i]);
            }
            myCommonFun.dumpWrite(sHexBytes);

            // A short reply is dropped whole; the bytes already read are not kept for the next
            // call.
            if (n_read != nCnt)
            {
                if (myCommonFun.dumpON)
                {
                    myCommonFun.dumpWrite(string.Format("readDevBytes err rd<{0}", nCnt));
                }
                return null;
            }
            // Replies echo the command with bit 7 set: 0x41 comes back as 0xC1.
            if (bRes[0] != (bCmd | 0x80))
            {
                myCommonFun.dumpWrite("readDevBytes err cmd");
                return null;
            }
            // The checksum covers bytes 0-4, the echoed command included.
            byte chk = (byte)((bRes[0] + bRes[1] + bRes[2] + bRes[3] + bRes[4]) & 0xff);// chksum            
            if (bRes[5] != chk)
            {
                myCommonFun.dumpWrite("readDevBytes err chk");
                return null;
            }
            // Only the four payload bytes are returned; the echo and checksum are dropped.
            byte[] rv = new byte[MEASUREMENT_BYTES_SIZE];
            System.Buffer.BlockCopy(bRes, 1, rv, 0, MEASUREMENT_BYTES_SIZE);
            myCommonFun.dumpWrite("readDevBytes OK");
            return rv;
        }

        #endregion SEND_AND_READ

    }
}
